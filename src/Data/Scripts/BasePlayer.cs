/*
 * Common player record that the game-specific player classes extend, passing all their constructor
 * arguments through. It holds identity, avatar, two balances, VIP level, gender and seat and state
 * flags.
 */
using UnityEngine;

public class BasePlayer
{
	public string username;
	public string screenName;
	public string avatarName;
	public long balance;
	public long balanceChip;
	public int vipLevel;
	public int gender;
	public bool isPlaying;
	public bool isReady;
	public bool isHost;
	public string desc=string.Empty;

	/// <summary>
	/// Both positions start at -1; the constructor sets only serverPos, so clientPos stays -1 until
	/// assigned.
	/// </summary>
	public int serverPos=-1;
	public int clientPos=-1;

	/// <summary>
	/// isReady and desc are not constructor arguments, so they keep false and the empty string.
	/// </summary>
	public BasePlayer (string usn, string screenName, int serverPos, long balance, long balanceChip, bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel)
	{
		this.username = usn;
		this.screenName = screenName;
		this.avatarName = avatarName;
		this.serverPos = serverPos;
		this.balance = balance;
		this.balanceChip = balanceChip;
		this.vipLevel = vipLevel;
		this.isPlaying = isPlaying;
		this.gender = gender;
		this.isHost = isHost;
	}
}
