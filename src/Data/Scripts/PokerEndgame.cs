/*
 * Holds one player's end-of-hand money figures. Both constructors copy realmoney into balance; the
 * first also sets turn, the second sets isWin, and username stays empty in both.
 */
using UnityEngine;

public class PokerEndgame
{
	public long index;
	public string username = string.Empty;
	public long turn;
	public long winmoney;
	public long pokermoney;

	public long realmoney;

	public long balance;
	
	public bool isWin;
	
	public PokerEndgame(long index, long turn, long winmoney, long realmoney, long pokermoney){
		this.index = index;
		this.winmoney = winmoney;
		this.pokermoney = pokermoney;
		this.realmoney = realmoney;
		this.balance = realmoney;
		this.turn = turn;
	}
	
	/// <summary>
	/// Takes its arguments in a different order from the other overload, with pokermoney before
	/// isWin and winmoney last.
	/// </summary>
	public PokerEndgame(long index, long realmoney, long pokermoney, bool isWin, long winmoney){
		this.index = index;
		this.pokermoney = pokermoney;
		this.realmoney = realmoney;
		this.balance = realmoney;
		this.isWin = isWin;
		this.winmoney = winmoney;
	}
}
