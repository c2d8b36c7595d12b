/*
 * Extends the shared player record with a current position, two long money amounts and datChanLe,
 * which starts at -1 rather than 0.
 */
using UnityEngine;
 

public class XocdiaPlayer : BasePlayer {
	public long currentPos;
	public long moneyPos1;
	public long moneyPos2;
	public int datChanLe = -1;
	public XocdiaPlayer (string usn, string screenName,int serverPos, long balance, long balanceVip, bool isPlaying, bool isHost, int gender , string avatarName, int vipLevel) : base (usn, screenName, serverPos, balance, balanceVip, isPlaying, isHost, gender, avatarName, vipLevel) {
	}
}
