/*
 * Lays out per-seat chip pots and three-card rows around player avatars. SetupBlindPot must run
 * first: it creates one PotBlind for each seat 0–8, placed by AddBoardBlind from layout flags, and
 * builds the card lists for seats 1–8 that the card methods read. Pots stay alive and are later
 * shown, hidden, or given koin amounts by seat. Cards are spawned face down with id -1, slide into
 * an overlapping row, and are flipped to real ids later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lieng9pDeck : GambDeck
{
	/// <summary>
	/// Each layout flag is a distinct bit (2, 4, 8 up to 1024), so flags combine with |. TOP,
	/// BOTTOM, LEFT and RIGHT place the pot outside the 120×160 box around the avatar; the ALIGN
	/// flags center the pot on the box or line it up inside one of its edges.
	/// </summary>
	public const int BOARD_TOP = 2;
	public const int BOARD_BOTTOM = 4;
	public const int BOARD_ALIGN_X_CENTER = 8;
	public const int BOARD_ALIGN_V_RIGHT = 8 << 1;
	public const int BOARD_ALIGN_V_LEFT = 8 << 2;
	public const int BOARD_ALIGN_H_TOP =  8 << 3;
	public const int BOARD_ALIGN_H_BOTTOM =  8 << 4;
	public const int BOARD_ALIGN_Y_CENTER = 8 << 5;
	public const int BOARD_RIGHT = 8 << 6;
	public const int BOARD_LEFT = 8 << 7;

	private Hashtable htbBlindPot = new Hashtable ();
	/// <summary>
	/// Maps a seat number to its List&lt;GameObject&gt; of cards. Only seats 1–8 get a list, so
	/// seat 0 maps to null.
	/// </summary>
	private Hashtable htbListCard = new Hashtable ();

	public void SetupBlindPot ()
	{
		// add top
		AddBoardBlind (0, BOARD_TOP | BOARD_ALIGN_X_CENTER);
		AddBoardBlind (1, BOARD_TOP | BOARD_ALIGN_X_CENTER);
		AddBoardBlind (8, BOARD_TOP | BOARD_ALIGN_X_CENTER);
		
		// add middle left
		AddBoardBlind (2, BOARD_ALIGN_Y_CENTER | BOARD_LEFT);
		AddBoardBlind (3, BOARD_ALIGN_Y_CENTER | BOARD_LEFT);
		
		// add bottom
		AddBoardBlind (4, BOARD_BOTTOM | BOARD_ALIGN_X_CENTER);
		AddBoardBlind (5, BOARD_BOTTOM | BOARD_ALIGN_X_CENTER);

		// add middle right
		AddBoardBlind (6, BOARD_ALIGN_Y_CENTER | BOARD_RIGHT);
		AddBoardBlind (7, BOARD_ALIGN_Y_CENTER | BOARD_RIGHT);

		htbListCard = new Hashtable ();
		for (int i = 1; i <= 8; i++) {
			htbListCard.Add (i, new List<GameObject> ());
		}
	}

	public void AddBoardBlind (int clientPos, int lp)
	{
		Debug.Log ("--------------- add board blind for pos: " + clientPos);
		Vector2 center = GetAvatarScreenPos (clientPos);
		
		Object resPotBlind = Resources.Load("PotBlind", typeof(Object));
		GameObject objPot = NGUITools.AddChild(this.gameObject, (GameObject)resPotBlind);

		
		PotBlind pot = objPot.GetComponent<PotBlind>();

		float POS_X = 0;
		float POS_Y = 0;

		float MARGIN_AVATAR = 2;

		float POT_WIDTH = pot.GetSize ().x;
		float POT_HEIGHT = pot.GetSize ().y;

		float DECK_WIDTH = 120;
		float DECK_HEIGHT = 160;
		

		// set position
		bool top = (lp & BOARD_TOP) == BOARD_TOP;
		bool bottom = (lp & BOARD_BOTTOM) == BOARD_BOTTOM;
		bool right = (lp & BOARD_RIGHT) == BOARD_RIGHT; 
		bool left = (lp & BOARD_LEFT) == BOARD_LEFT;
		
		
		bool yCenter = (lp & BOARD_ALIGN_Y_CENTER) == BOARD_ALIGN_Y_CENTER;
		bool xCenter = (lp & BOARD_ALIGN_X_CENTER) == BOARD_ALIGN_X_CENTER;
		

		bool vLeft = (lp & BOARD_ALIGN_V_LEFT) == BOARD_ALIGN_V_LEFT; 
		bool vRight = (lp & BOARD_ALIGN_V_RIGHT) == BOARD_ALIGN_V_RIGHT;
		

		bool hTop = (lp & BOARD_ALIGN_H_TOP) == BOARD_ALIGN_H_TOP;
		bool hBottom = (lp & BOARD_ALIGN_H_BOTTOM) == BOARD_ALIGN_H_BOTTOM;
		// The ifs run in order and later ones overwrite earlier ones. X_CENTER and Y_CENTER
		// override the outside flags, V_LEFT and V_RIGHT override X_CENTER, and H_TOP and H_BOTTOM
		// override Y_CENTER. An axis with no flag stays at 0. Example: TOP|X_CENTER with the
		// avatar at (0,-200) and a pot 40 high gives y = -200 + 80 + 2 + 20 = -98 and x = 0.
		if (top) {
			POS_Y = center.y + DECK_HEIGHT / 2 + MARGIN_AVATAR + POT_HEIGHT / 2;
		}

		if (bottom) {
			POS_Y = center.y - DECK_HEIGHT / 2 - MARGIN_AVATAR - POT_HEIGHT / 2;
		}
		
		if (left) {
			POS_X = center.x - DECK_WIDTH / 2 - MARGIN_AVATAR - POT_WIDTH / 2;
		}
		
		if (right) {
			POS_X = center.x + DECK_WIDTH / 2 + MARGIN_AVATAR + POT_WIDTH / 2;
		}
		
		if (xCenter) {
			POS_X = center.x;
		}
		
		if (yCenter) {
			POS_Y = center.y;
		}
		
		if (vLeft) {
			POS_X = center.x - DECK_WIDTH / 2 + POT_WIDTH / 2;
		}
		
		if (vRight) {
			POS_X = center.x + DECK_WIDTH / 2 - POT_WIDTH / 2;
		}
		
		if (hTop) {
			POS_Y = center.y + DECK_HEIGHT / 2 - POT_HEIGHT / 2;
		}
		
		if (hBottom) {
			POS_Y = center.y - DECK_HEIGHT / 2 + POT_HEIGHT / 2;
		}
		pot.SetPostion (new Vector2 (POS_X, POS_Y));
		// Hashtable.Add throws on a key that is already present, so each seat can be added only
		// once per deck object.
		htbBlindPot.Add (clientPos, objPot);


		objPot.SetActive (true);
	}

	public void ClearCard ()
	{
		// Walks each list backwards so that Remove does not shift entries not yet visited. The
		// lists must already exist, which needs SetupBlindPot to have run.
		for (int i = 1; i <= 8; i++) {
			List<GameObject> lstCard = (List<GameObject> )htbListCard [i];
			for (int j = lstCard.Count - 1; j >= 0; j--) {
				GameObject obj = lstCard [j];
				lstCard.Remove (obj);
				Destroy (obj);
			}
		}
	}
	public void ClearCard (int clientPos)
	{
		// Only seats 1–8 can match; any other clientPos removes nothing.
		for (int i = 1; i <= 8; i++) {
			if ( clientPos == i )
			{
				List<GameObject> lstCard = (List<GameObject> )htbListCard [i];
				for (int j = lstCard.Count - 1; j >= 0; j--) {
					GameObject obj = lstCard [j];
					lstCard.Remove (obj);
					Destroy (obj);
				}
			}
		}
	}

	public void HideAllBindPot ()
	{
		foreach (GameObject obj in htbBlindPot.Values) {
			obj.SetActive (false);
		}
	}

	public void ShowBlindPot (int clientPos)
	{
		// Seats above 8 are ignored, since pots exist only for seats 0–8.
		if (clientPos > 8)
			return;

		GameObject objPot = (GameObject)htbBlindPot [clientPos];
		objPot.SetActive(true);
	}

	public void HideBlindPot (int clientPos)
	{
		if (clientPos > 8)
			return;

		GameObject objPot = (GameObject)htbBlindPot [clientPos];
		objPot.SetActive(false);
	}

	public void PlayerSetBlind (int clientPos, long koin)
	{
		GameObject objPot = (GameObject)htbBlindPot [clientPos];
		
		PotBlind pot = objPot.GetComponent<PotBlind>();
		pot.SetKoin(koin);
	}

	public void PlayerAddBlind (int clientPos, long koin)
	{
		GameObject objPot = (GameObject)htbBlindPot [clientPos];
		
		PotBlind pot = objPot.GetComponent<PotBlind>();
		pot.AddKoin(koin);
	}

	public void PlayerInitCards (int clientPos)
	{
		// Each card after the first is shifted by 80% of the 57.85 width, which is 46.28. The row
		// therefore spans 57.85 + 2 × 46.28 = 150.41, and firstX = center.x − 46.28 puts the
		// middle card on the avatar's x.
		float CARD_WIDTH = 57.85f;

		float OVERLAP_MARGIN = CARD_WIDTH * 0.8f;
		float TOTAL_WIDTH = CARD_WIDTH + 2 * OVERLAP_MARGIN;

		Vector2 center = GetAvatarScreenPos (clientPos);

		if (clientPos == 0)
		{
			return;
		}
		float y = center.y;
		float firstX = 0;
		List<GameObject> lstCard = (List<GameObject> )htbListCard [clientPos];

		firstX = center.x - TOTAL_WIDTH / 2 + CARD_WIDTH / 2;
		y = center.y;

		if (lstCard == null)
			return;

		float destX = firstX;
		
		int depth = 10;
		// there are 3 card per player
		for (int i = 0; i < 3; i++) {
			// Each card is created on the first slot, and MoveTo slides it to its own slot. Depths
			// 10, 11 and 12 make later cards draw over earlier ones. Calling this again appends
			// three more cards to the list.
			Object resCard = Resources.Load ("Card", typeof(Object));
			GameObject objCard = NGUITools.AddChild (this.gameObject, (GameObject)resCard);
			
			CardScript c = objCard.GetComponent<CardScript> ();
			c.SetScale (CARD_WIDTH * 1/89);
			c.SetPostion (new Vector2 (firstX, y));
			// An id of -1 marks a face-down card. PlayerFlipCards and IsPlayerFlipAll3Cards treat
			// any negative id as not yet shown.
			c.SetCardId(-1);
			c.MoveTo (new Vector2 (destX, y));
			
			destX += OVERLAP_MARGIN;
			
			c.SetDepth(depth);
			depth++;
			
			lstCard.Add(objCard);
		}
		
		
	}
	
	public void PlayerFlipCards(int clientPos, List<int> lstCardId)
	{
		List<GameObject> lstCard = null;
		lstCard = (List<GameObject> ) htbListCard [clientPos];
		if (lstCard == null)
			return;

		// if card id is existed then remove from lstCardId
		for (int i = lstCardId.Count-1; i >= 0; i--) {
			int cardId = lstCardId [i];
			
			foreach (GameObject obj in lstCard)
			{
				CardScript c = obj.GetComponent<CardScript>();
				if ( c.cardId == cardId)
				{
					lstCardId.RemoveAt(i);
					break;
				}
			}
		}

		// for each card, flip to card id

		for (int i = 0; i < lstCardId.Count; i++) {
			int cardId = lstCardId[i];
			foreach (GameObject obj in lstCard)
			{
				CardScript c = obj.GetComponent<CardScript>();
				if (c.cardId < 0)
				{
					c.FlipToCardId(cardId);
					break;
				}
			}
		}
	}
	public bool IsPlayerFlipAll3Cards(int clientPos)
	{
		List<GameObject> lstCard = null;
		lstCard = (List<GameObject> ) htbListCard [clientPos];
		if (lstCard == null)
			return false;
		
		int cardCount = 0;
		foreach (GameObject obj in lstCard)
		{
			CardScript c = obj.GetComponent<CardScript>();
			if (c.cardId >= 0)
			{
				cardCount++;
			}
		}

		// Counts the cards showing an id of 0 or more. An unknown seat returns false.
		return cardCount >= 3;
	}
}
