/*
 * Groups a long total with four lists of long values. Each list is created empty, so callers can
 * add to it without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuayInfo
{
	public long mQuayTotal;
	public List<long> lstValueInside = new List<long>();
	public List<long> lstValueOutside = new List<long>();
	public List<long> lstValueByDateLogin = new List<long>();
	public List<long> lstValueByFriendList = new List<long>();
	
	public QuayInfo(){}
}
