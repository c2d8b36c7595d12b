/*
 * Extends the shared player record with a long blind and a list of shown card ids, which is null
 * until assigned. balanceVip is passed on as the base balanceChip.
 */
using UnityEngine;
using System.Collections.Generic;


public class BacayPlayer : BasePlayer
{
	public long blind;
	public List<int> lstShowCardId;
	public BacayPlayer (string usn, string screenName,int serverPos, long balance, long balanceVip, bool isPlaying, bool isHost, int gender , string avatarName, int vipLevel) : base (usn, screenName, serverPos, balance, balanceVip, isPlaying, isHost, gender, avatarName, vipLevel) {
	}
}
