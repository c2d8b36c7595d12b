/*
 * Records one pot entry: the source position, the pot index and the money amount.
 */
using UnityEngine;

public class PokerPot
{
	public long fromPosition;
	public long potIndex;
	public long money;
	
	public PokerPot(long fromPosition, long potIndex, long money){
		this.fromPosition = fromPosition;
		this.potIndex = potIndex;
		this.money = money;
	}
}
