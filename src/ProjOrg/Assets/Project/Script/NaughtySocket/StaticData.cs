/*
 * Holds process-wide static state shared between scenes; because the fields are static, values
 * persist across scene loads until overwritten. Reference fields such as listPlayer, lstblind and
 * lstblindvip start null until some code assigns them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class StaticData {
	public static bool mGoToMerchant;
	public static string eventTime = string.Empty;
	/// <summary>
	/// Starts at -1 while eventTime starts empty, both before any event is set.
	/// </summary>
	public static int eventId = -1;


	public static bool mTaixiuOnNan;
	public static NewsInfo selectedNews;
	
	public static bool isKicked;
	public static bool isResume;

	//--------- Player list ---------------

	public static string tableName;
	
	public static ArrayList listPlayer;
	
	public static KEvent kEventTimePlay;
	
	/// <summary>
	/// Defaults to 9 until overwritten.
	/// </summary>
	public static long maxPlayer = 9;
	public static long tableBlind;
	public static long minBlind;
	public static long maxBlind;
	public static long maxTo;
	public static long host;
	public static long time;
	public static int chuongBetTime;
	public static int chuongFlipTime;
	public static long minChuong;
	public static long maxChuong;
	public static long maxPrivateBet;
	public static long bacaychuongStatus;
	public static string turn;
	public static long commonPot;
	public static List<long> lstblind;
	public static List<long> lstblindvip;

	public static string changeServerMsg = string.Empty;

	public static bool goHome;
}
