/*
 * Player record with four card lists: dropped ids, sets as nested lists, ids on hand and caught
 * ids. The constructor creates none of them, so each is null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;


public class PhomPlayer : BasePlayer {
	public List<int> lstCardIdDrop;
	public List<List<int>> lstPhom;
	public List<int> lstCardIdOnHand;
	public List<int> lstCardIdCatched;
	public PhomPlayer (string usn, string screenName,int serverPos, long balance, long balanceVip, bool isPlaying, bool isHost, int gender , string avatarName, int vipLevel) : base (usn, screenName, serverPos, balance, balanceVip, isPlaying, isHost, gender, avatarName, vipLevel) {
	}
}
