/*
 * Extends the shared player record with a poker status code, a poker money amount and the current
 * blind, all left at zero by the constructor.
 */
using UnityEngine;
using bem.proto;

public class PokerPlayer:BasePlayer
{
	public int pokerStatus;
	public long pokerMoney;
	public long currentBlind;
	
	public PokerPlayer (string usn, string screenName, int serverPos, long balance, long balanceVip, bool isPlaying, bool isHost, int gender, string avatarName, int vipLevel):base (usn, screenName, serverPos, balance, balanceVip, isPlaying, isHost, gender, avatarName, vipLevel)
	{
	}
	
}
