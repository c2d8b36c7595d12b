/*
 * Extends the shared player record with a count of cards left, which starts at zero.
 */
using UnityEngine;


public class TienlenPlayer : BasePlayer
{
	public int numCardLeft;
	
	public TienlenPlayer (string usn, string screenName,int serverPos, long balance, long balanceVip, bool isPlaying, bool isHost, int gender , string avatarName, int vipLevel) : base (usn, screenName, serverPos, balance, balanceVip, isPlaying, isHost, gender, avatarName, vipLevel) {
	}
}
