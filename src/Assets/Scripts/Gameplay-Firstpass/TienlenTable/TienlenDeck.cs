/*
 * Creates, places and animates card objects on a table: a player's revealed cards go in rows
 * beside the avatar, and played cards are centered on the table. Every card is instantiated from
 * the "Card" resource as a child of this object and stacked by a rising depth counter. Each card
 * is also recorded in mLstCardDrop, which the two clear methods use to remove them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TienlenDeck : GambDeck {
	public const float CARD_WIDTH_SMALL = 57.85f;
	public const float CARD_HEIGHT_SMALL = 75.40f;
	
    /// <summary>
    /// Incremented for each card so that later cards draw above earlier ones, and reset by both
    /// clear methods.
    /// </summary>
    private int mCardDepth = 0;
	private List<GameObject> mLstCardDrop = new List<GameObject>();

	public void PlayerShowCard(int clientPos, List<int> lstCardId) {
		if (lstCardId.Count <= 0)
			return;
		
		int MAX_CARD_IN_A_LINE = 5;
		int cardCount = lstCardId.Count;
		float CARD_SPACE = 43.3875f; //CARD_WIDTH_SMALL * 0.75f;
		float CARD_SPACE_V = 37.700f;

		// Width of the first row; with 7 cards it is 57.85 + 4 × 43.3875 = 231.4.
		float totalCardLen = CARD_WIDTH_SMALL + ((cardCount > MAX_CARD_IN_A_LINE? MAX_CARD_IN_A_LINE : cardCount) - 1) * CARD_SPACE;
		Vector2 avatarPos = GetAvatarScreenPos(clientPos);
		float yPos = avatarPos.y;

		float space = 10;
		float xPos = 0f;
		// Positions 0 and 9 start the row to the right of the avatar, and position 3 ends it to
		// the left. Any other position leaves xPos at 0.
		switch (clientPos) {
		case 9:
		case 0:
			xPos = avatarPos.x + 60.0f + space +  28.925f;
			break;
		case 3:
			xPos = avatarPos.x - (60.0f + space - 28.925f + totalCardLen);
			break;
		}
		
		float xPosDrop = xPos;
		int countCardItem = 0;
		float xFrom = xPosDrop;
		float yFrom = yPos;
		
		foreach (int cardId in lstCardId) {
			Object cardResource = Resources.Load ("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(this.gameObject, cardResource as GameObject);
			mLstCardDrop.Add(go);
			
			CardScript cs = go.GetComponent<CardScript>();
            cs.SetScale(0.65f);
			cs.SetPostion(new Vector2(xFrom, yFrom));
			cs.SetCardId(cardId);
			// Within a row, every card starts at the row's left edge and slides to its own slot,
			// 43.3875 apart.
			cs.MoveTo(new Vector2(xPosDrop, yFrom));
			xPosDrop += CARD_SPACE;
			cs.SetDepth(mCardDepth ++);
			
			countCardItem ++;
			// After five cards, the next row starts at xPos again, 37.7 lower.
			if (countCardItem >= MAX_CARD_IN_A_LINE) {
				xPosDrop = xPos;
				xFrom = xPos;
				yFrom -= CARD_SPACE_V;
				countCardItem = 0;
			}
		}
	}
	
	public void SetCardOnTable(List<int> lstCardId) {
		if (lstCardId == null || lstCardId.Count == 0)
			return;
		
		float CARD_WIDTH = 89f;
		float CARD_SPACE_3 = 0.75f * CARD_WIDTH;
		float yFrom = 0;
			
		float total_width = CARD_WIDTH + (lstCardId.Count - 1) * CARD_SPACE_3;
		// Centers the row on 0: with three cards, total_width is 222.5 and the slots fall at
		// -66.75, 0 and 66.75.
		float xPosDrop = -total_width/2 + CARD_WIDTH/2;
		float yPosDrop = 0;
		
		float delayTime = 0;
		float xPosFrom = xPosDrop;
		
		foreach (int cardId in lstCardId) {
			Object cardResource = Resources.Load ("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(this.gameObject, cardResource as GameObject);
			mLstCardDrop.Add(go);
			
			CardScript cs = go.GetComponent<CardScript>();
			cs.SetPostion(new Vector2(xPosDrop, yFrom));
			cs.SetCardId(cardId);
			
			// Integer Random.Range excludes the upper bound, so the tilt runs from -35 to 34
			// degrees.
			float degree = Random.Range(-35, 35);
			// delayTime stays 0 here, so all cards start moving at once from the first slot.
			StartCoroutine(cs.MoveToAfterDelay(new Vector2(xPosFrom, yPosDrop), degree, delayTime));
			xPosFrom += CARD_SPACE_3;
			cs.SetDepth(mCardDepth ++);
		}
	}
	
	public void PlayerDropCard(int clientPos, List<int> lstCardId, List<CardInfo> lstCardInfo) {

		if (GetAvatarScreenPos == null || lstCardId == null) {
			return;
		}
		Vector2 avatarPos = GetAvatarScreenPos ( clientPos );

		float CARD_WIDTH = 89f;
		float CARD_SPACE_3 = 0.75f * CARD_WIDTH;
		
		float total_width = CARD_WIDTH + (lstCardId.Count - 1) * CARD_SPACE_3;
		float xPosDrop = -total_width/2 + CARD_WIDTH/2;
		float yPosDrop = 0;
		
		float delayTime = 0;
		float xPosFrom = xPosDrop;
		
		foreach (int cardId in lstCardId) {
			Object cardResource = Resources.Load ("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(this.gameObject, cardResource as GameObject);
			mLstCardDrop.Add(go);
			
			CardScript cs = go.GetComponent<CardScript>();
			// A card with no matching CardInfo keeps its prefab position, and without any list all
			// cards start from the avatar.
			if (lstCardInfo != null) {
				foreach (CardInfo ci in lstCardInfo) {
					if (ci.cardId == cardId) {
						cs.SetPostion(ci.postion);
					}
				}
			}
			else {
				cs.SetPostion(avatarPos);
			}
			
			cs.SetCardId(cardId);
			
			float degree = Random.Range(-35, 35);
			StartCoroutine(cs.MoveToAfterDelay(new Vector2(xPosFrom, yPosDrop), degree, delayTime));
			xPosFrom += CARD_SPACE_3;
			cs.SetDepth(mCardDepth ++);
			// Staggers the launches by 0.05 s per card.
			delayTime += 0.05f;
		}
	}
	
	public void ClearDropCard() {
		int count = mLstCardDrop.Count;
		for (int i = count - 1; i >= 0; i --) {
			GameObject go = mLstCardDrop[i];
			Destroy(go);
		}
		
		mLstCardDrop.Clear();
		mCardDepth = 0;
	}
	
	/// <summary>
	/// Destroys every child of this object, including any not recorded in mLstCardDrop.
	/// </summary>
	public void ClearCardOnTable() {
		mCardDepth = 0;
		int count = gameObject.transform.childCount;
		for (int i = count - 1; i >= 0; i --) {
			GameObject go = gameObject.transform.GetChild(i).gameObject;
			Destroy(go);
		}
		
		mLstCardDrop.Clear();
	}
}
