using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a minimum and maximum balance with a list of fixed long values. The full constructor keeps
/// the caller's list itself in place of the empty default.
/// </summary>
public class BlindRange
{
	public long minBalance;
	public long maxBalance;
	public List<long> lstFixedValue = new List<long>();
	
	public BlindRange (){
		
	}
	
	public BlindRange(long minBlc, long maxBlc, List<long> lstFixedValue) {
		this.minBalance = minBlc;
		this.maxBalance = maxBlc;
		this.lstFixedValue = lstFixedValue;
	}
}
