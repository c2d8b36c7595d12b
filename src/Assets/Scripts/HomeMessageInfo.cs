/*
 * Holds a name with two long values, type and money, all set together by the constructor.
 */
using UnityEngine;

public class HomeMessageInfo
{
	public string name ;
	public long type ;
	public long money ;
	
	public HomeMessageInfo (string name, long type, long money)
	{
		this.name = name;
		this.type = type;
		this.money = money;	
	}
}
