/*
 * Holds an update instruction: an action code compared against the three constants, a message and
 * a wap string. It defaults to ACT_NONE.
 */
using UnityEngine;

public class VersionUpdate
{
	
	public  const int ACT_NONE = 0;
	public const int  ACT_RECOMMEND_UPDATE = 1;
	public const int ACT_FORCE_UPDATE = 2;
	public int action =0;
	public string message = string.Empty;
	public string wap = string.Empty;
	
	
	public VersionUpdate (){
	}
}
