/*
 * Pairs a card id with a 2D position, both set by the constructor.
 */
using UnityEngine;

public class CardInfo
{
		public int cardId;
		public Vector2 postion;
	
		public CardInfo (int cardId, Vector2 pos)
		{
				this.cardId = cardId;
				postion = pos;
		}
}
