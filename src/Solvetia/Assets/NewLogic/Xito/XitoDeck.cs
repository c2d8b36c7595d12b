/*
 * Draws and animates a card table: each seat's card objects, the five shared board cards, each
 * seat's chip and bet label, the numbered common pots and one central pot object. Server seat
 * numbers are turned into table positions by GetTblPs, which rotates them so the seat passed as
 * srv6hPos sits at position 0. Screen anchors come from the GetAvatarPokerScreenPos delegate,
 * which must be assigned before any method that places cards, chips or pots. SetupBlindPot must
 * run before the card methods, and MatchInitCommonPot before ShowCommonPot or HideCommonPot.
 * Flight animations run as coroutines, and the chip scripts call back through the
 * FlyingChipListener methods, which then reveal the pot that was reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BemLib.MiniPoker;

public class XitoDeck : GambDeck, FlyingChipListener
{

	/// <summary>
	/// Returns the local position of a seat's avatar from the rotating seat (srv6hPos) and the
	/// server seat (srvPos); cards, chips and pots are all placed as offsets from it.
	/// </summary>
	public delegate Vector2 GetAvatarPokerScreenPositionDelegate (int srv6hPos, int srvPos);

	/// <summary>
	/// Dealer marker object; it is destroyed and set to null in ResetGame, and destroyed again when
	/// the dealer's seat is left.
	/// </summary>
	private GameObject goDealer;
	public RoundTimeScript mRoundTime;

	
	/// <summary>
	/// Blind pot objects keyed by client seat. A missing key casts to a null GameObject, and the
	/// following GetComponent call then throws.
	/// </summary>
	private Hashtable htbBlindPot = new Hashtable ();
	/// <summary>
	/// Maps each server seat to a List&lt;GameObject&gt; of its card objects. Hashtable returns
	/// null for a missing key, which some methods check and others (ClearCard, layoutCard,
	/// cardForSvpos) use directly.
	/// </summary>
	public Hashtable htbListCard = new Hashtable ();
	private Hashtable htbListChip = new Hashtable ();
	/// <summary>
	/// Server seat of the current dealer marker; -1 means none is recorded.
	/// </summary>
	private int lastDealer = -1;
	// common pot var
	public long[]	htbCommonBlindPot = new long[10];
	/// <summary>
	/// The five board cards built by MatchInitCommonCards; a cardId of -1 marks a slot that is
	/// still face down.
	/// </summary>
	public List<GameObject> lstCommonCard = new List<GameObject> ();
	/// <summary>
	/// Common pot objects indexed by pot number; MatchInitCommonPot builds it with 9 entries, or 5
	/// when maxPlayer is 5.
	/// </summary>
	private List<GameObject> lstCommonPot = new List<GameObject> ();

	public GetAvatarPokerScreenPositionDelegate GetAvatarPokerScreenPos;

	/// <summary>
	/// The BOARD_* values are distinct powers of two, so they can be OR'ed together as flags;
	/// PlayerFold reuses ROTATE_LEFT as a 15-unit sideways nudge.
	/// </summary>
	public const int BOARD_TOP = 2;
	public const int BOARD_BOTTOM = 4;
	public const int BOARD_ALIGN_X_CENTER = 8;
	public const int BOARD_ALIGN_V_RIGHT = 16;
	public const int BOARD_ALIGN_V_LEFT = 32;
	public const int BOARD_ALIGN_H_TOP = 64;
	public const int BOARD_ALIGN_H_BOTTOM = 128;
	public const int BOARD_ALIGN_Y_CENTER = 256;
	public const int BOARD_RIGHT = 512;
	public const int BOARD_LEFT = 1024;
	public const int ROTATE_LEFT = 15;
	public const int ROTATE_RIGHT = -15;
	/// <summary>
	/// Central pot object. It is hidden at setup and shown when chips fly into it, its local
	/// position is where pot flights start or end, and its PokerPotBlind2 shows the board amount.
	/// </summary>
	public GameObject xitoPot;

	public XitoDeck ()
	{
	}

	/// <summary>
	/// Each prefix is joined with a seat index to name and find objects, e.g. CHIP_3 and POT_3 for
	/// server seat 3. GameObject.Find searches the whole scene, so these names must be unique
	/// across it.
	/// </summary>
	private string PREFIX_POT = "POT_";
	private string PREFIX_COMMON_POT = "COMMON_POT_";
	private string PREFIX_CHIP = "CHIP_";

	/// <summary>
	/// Names of the child objects looked up under CHIP_n (the sprite) and POT_n (the amount label).
	/// </summary>
	private string GO_CHIP = "SpriteChip";
	private string GO_POT = "LabelKoin";

	/// <summary>
	/// Hides the central pot and replaces htbListCard with nine empty lists for keys 0..8, so every
	/// seat cast in the other methods finds a list.
	/// </summary>
	public void SetupBlindPot (GameObject goRoot)
	{
		xitoPot.SetActive (false);
		htbListCard = new Hashtable ();
		// add list card of player
		for (int i = 0; i <= 8; i++) {
			htbListCard.Add (i, new List<GameObject> ());
		}
	}

	/// <summary>
	/// Zeroes the pot totals and destroys, for seats 0..8, the card objects and the named chip and
	/// label objects, then the board cards and the dealer marker. Seat lists are cleared, not
	/// replaced, so the keys stay valid. lstCommonPot and xitoPot are left as they are.
	/// </summary>
	public void ResetGame ()
	{
		for (int i = 0; i < 10; i++) {
			htbCommonBlindPot [i] = 0;
		}
		// reset game pot:

		for (int i = 0; i < 9; i++) {
			// A seat with no entry casts to null, hence the check below.
			List<GameObject> lstCard = (List<GameObject>)htbListCard [i];
			if (lstCard != null) {
				foreach (GameObject go in lstCard) {
					Destroy (go);
				}
				lstCard.Clear ();
			}
			
			// Unity's Destroy takes effect at the end of the frame, so the named object can still
			// be found by GameObject.Find until then.
			GameObject goChip = GameObject.Find (PREFIX_CHIP + i);
			
			if (goChip != null) {
				Destroy (goChip);
			}
			GameObject goPot = GameObject.Find (PREFIX_POT + i);
			if (goPot != null) {
				Destroy (goPot);
			}
		}
		
		if (lstCommonCard != null) {
			foreach (GameObject go in lstCommonCard) {
				Destroy (go);
			}
			lstCommonCard.Clear ();
		}
		
		if (goDealer != null) {
			Destroy (goDealer);
			goDealer = null;
		}
		lastDealer = -1;
	}
	
	// active when player leave
	public void RemoveDealerWhenPlayerLeave (int srvPos)
	{
		if (srvPos == lastDealer) {
			if (goDealer != null) {
				Destroy (goDealer);
			}
			lastDealer = -1;
		}
	}
	
	/// <summary>
	/// Destroys every seat's cards while walking each list backwards, so each Remove leaves the
	/// lower indexes in place. It expects all keys 0..8 to hold a list, as set by SetupBlindPot;
	/// otherwise lstCard.Count throws.
	/// </summary>
	public void ClearCard ()
	{
		for (int i = 0; i <= 8; i++) {
			List<GameObject> lstCard = (List<GameObject>)htbListCard [i];
			for (int j = lstCard.Count - 1; j >= 0; j--) {
				GameObject go = lstCard [j];
				lstCard.Remove (go);
				Destroy (go);
			}
		}
	}


	/// <summary>
	/// Destroys one seat's card objects and empties its list in a single Clear after the loop;
	/// there is no null check for a seat without a list.
	/// </summary>
	public void ClearCard (int srvPos)
	{
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srvPos];
		for (int j = lstCard.Count - 1; j >= 0; j--) {
			GameObject go = lstCard [j];
			Destroy (go);
		}
		lstCard.Clear ();
	}
	
	/// <summary>
	/// Deactivates every object stored in htbBlindPot; the objects themselves stay alive.
	/// </summary>
	public void HideAllBindPot ()
	{
		foreach (GameObject go in htbBlindPot.Values) {
			go.SetActive (false);
		}
	}
	
	/// <summary>
	/// First makes the chip sprite and label visible through the other overload, then writes the
	/// formatted koin into the label. If POT_n does not exist, no amount is shown.
	/// </summary>
	public void ShowBlindPot (int srvPos, long koin)
	{
		ShowBlindPot (srvPos);
		
//		CHIP_0/SpriteChip
		GameObject goPot = GameObject.Find (PREFIX_POT + srvPos);
		if (goPot != null) {
			GameObject goLabelKoin = goPot.transform.Find (GO_POT).gameObject;
			goLabelKoin.GetComponent<UILabel> ().text = BemUtil.FormatCurrency (koin);
		}
	}

	/// <summary>
	/// Turns on the SpriteChip child under CHIP_n and the LabelKoin child under POT_n; each half is
	/// skipped on its own when its parent cannot be found.
	/// </summary>
	public void ShowBlindPot (int srvPos)
	{
//		CHIP_0/SpriteChip
		GameObject goChip = GameObject.Find (PREFIX_CHIP + srvPos);
		
		if (goChip != null) {
			GameObject goSpriteChip = goChip.transform.Find (GO_CHIP).gameObject;
			goSpriteChip.SetActive (true);
		}

//		CHIP_0/Label
		GameObject goPot = GameObject.Find (PREFIX_POT + srvPos);
		if (goPot != null) {
			GameObject goLabelKoin = goPot.transform.Find (GO_POT).gameObject;
			goLabelKoin.SetActive (true);
		}
	}

	/// <summary>
	/// Does in one pass what ShowBlindPot(srvPos, koin) does in two: it shows the sprite and the
	/// label, then writes the formatted amount.
	/// </summary>
	public void ShowBlindPotForTest (int srvPos, long koin)
	{
//		CHIP_0/SpriteChip
		GameObject goChip = GameObject.Find (PREFIX_CHIP + srvPos);
		
		if (goChip != null) {
			GameObject goSpriteChip = goChip.transform.Find (GO_CHIP).gameObject;
			goSpriteChip.SetActive (true);
		}

//		CHIP_0/Label
		GameObject goPot = GameObject.Find (PREFIX_POT + srvPos);
		if (goPot != null) {
			GameObject goLabelKoin = goPot.transform.Find (GO_POT).gameObject;
			goLabelKoin.SetActive (true);
			if (goLabelKoin != null) {
				goLabelKoin.GetComponent<UILabel> ().text = BemUtil.FormatCurrency (koin);	
			}
		}
	}
	
	/// <summary>
	/// The reverse of ShowBlindPot; the parent objects stay in place and only their visible
	/// children are switched off.
	/// </summary>
	public void HideBlindPot (int srvPos)
	{
//		CHIP_0/SpriteChip
		GameObject goChip = GameObject.Find (PREFIX_CHIP + srvPos);
		if (goChip != null) {
			GameObject goSpriteChip = goChip.transform.Find (GO_CHIP).gameObject;
			goSpriteChip.SetActive (false);
		}

//		CHIP_0/Label
		GameObject goPot = GameObject.Find (PREFIX_POT + srvPos);
		if (goPot != null) {
			GameObject goLabelKoin = goPot.transform.Find (GO_POT).gameObject;
			goLabelKoin.SetActive (false);
		}
	}
	
	/// <summary>
	/// PlayerSetBlind replaces the amount and PlayerAddBlind adds to it; both key by client seat,
	/// not server seat.
	/// </summary>
	public void PlayerSetBlind (int clientPos, long koin)
	{
		GameObject goBlind = (GameObject)htbBlindPot [clientPos];
		PotBlind pot = goBlind.GetComponent<PotBlind> ();
		pot.SetKoin (koin);
	}
	
	public void PlayerAddBlind (int clientPos, long koin)
	{
		GameObject goBlind = (GameObject)htbBlindPot [clientPos];
		PotBlind pot = goBlind.GetComponent<PotBlind> ();
		pot.AddKoin (koin);
	}
	
	/// <summary>
	/// Repositions a seat's cards, chip and label for a new table position newTblPos whose avatar
	/// is at `to`. With a card width of 26.7, the step is 13.35 and the total width 40.05, so the
	/// first card x is to.x - 6.675 before the ±60 shift. Example: to=(100,50), nine seats,
	/// newTblPos 0 gives the first card at (153.325,40) and the next at (166.675,40).
	/// </summary>
	public void xoayUser (int srvPos, int newTblPos, Vector2 to, bool isMe)
	{
		Debug.Log ("------xoay card = " + srvPos + "|" + newTblPos + "|" + to.x + "|" + to.y);
		
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srvPos];
		if (lstCard == null) {
			return;
		}
		
		float CARD_WIDTH_SMALL = 26.7f;
		
		float smaillDistance = CARD_WIDTH_SMALL * 0.5f;
		float wAllCard = CARD_WIDTH_SMALL + smaillDistance;
		
		float yCard = to.y;
		
		float xCard = 0;
		xCard = to.x - wAllCard / 2 + CARD_WIDTH_SMALL / 2;
		yCard = to.y;
		yCard -= 10;
		
		// Nine seats: positions 0–5 and 8 shift right by 60, and 6–7 shift left. Five seats: 0–3
		// shift right, and 4 shifts left. Any other maxPlayer gets no shift.
		if (StaticData.maxPlayer == 9) {
			if (newTblPos == 0 || newTblPos == 1 || newTblPos == 2 || newTblPos == 3 || newTblPos == 4 || newTblPos == 5 || newTblPos == 8) {
				xCard += 60;
			} else {
				xCard -= 60;
			}
		} else if (StaticData.maxPlayer == 5) {
			if (newTblPos == 0 || newTblPos == 1 || newTblPos == 2 || newTblPos == 3) {
				xCard += 60;
			} else {
				xCard -= 60;
			}
		}
		float xCardTmp = xCard;
		
		foreach (GameObject go in lstCard) {
			CardScript cs = go.GetComponent<CardScript> ();
			cs.MoveTo (new Vector2 (xCardTmp, yCard));
			xCardTmp += smaillDistance;
		}

		float playerChipOffset = 3;
		
		float CHIP_WIDTH = 35;
		
		float chipWidthDepth = 100;
		
		
		float POT_HEIGHT = 40;
		// Uses the overloads that take a table position and an anchor directly, so the delegate is
		// not called again here.
		Vector2 chipTo = GetIndividualChipPosOnTbl (newTblPos, to);
		float xChip = chipTo.x;
		float yChip = chipTo.y;
		
		Vector2 potTo = GetIndividualPotPosOnTbl (newTblPos, to);
		float xPot = potTo.x;
		float yPot = potTo.y;
		// move chip
//		CHIP_0/SpriteChip
		
		GameObject goChip = GameObject.Find (PREFIX_CHIP + srvPos);
		if (goChip != null) {
			PokerChipScript pokerChip = goChip.GetComponent<PokerChipScript> ();
			pokerChip.MoveTo (new Vector2 (xChip, yChip));
		}
		
//		CHIP_0/Label
		GameObject goPot = GameObject.Find (PREFIX_POT + srvPos);
		
		if (goPot != null) {
			PokerPotBlind pokerPot = goPot.GetComponent<PokerPotBlind> ();
			pokerPot.MoveTo (new Vector2 (xPot, yPot));
		}
	}

	/// <summary>
	/// Zeroes all ten totals and rebuilds lstCommonPot. Each child COMMON_POT_i under this
	/// transform is reused when found; otherwise a hidden PokerPotBlind2 is created with that name
	/// at GetCommonPotPosOnTbl(i). Reusing names means repeated calls add no duplicate objects.
	/// </summary>
	public void MatchInitCommonPot ()
	{
		Debug.Log ("----------MatchInitCommonPot");
		for (int i = 0; i <= 9; i++) {
			htbCommonBlindPot [i] = 0;
		}
		
		lstCommonPot = new List<GameObject> ();
		
		int iMaxPlayer = 9;
		if (StaticData.maxPlayer == 5) {
			iMaxPlayer = 5;
		}
		
		for (int i = 0; i < iMaxPlayer; i++) {
			Transform potTrans = transform.Find (PREFIX_COMMON_POT + i);
			GameObject goCommonPot = potTrans != null ? potTrans.gameObject : null;
			if (goCommonPot == null) {
				Object prefabClone = Resources.Load ("PokerPotBlind2", typeof(Object));
				GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefabClone);
				PokerPotBlind2 pokerPotBlind = go.GetComponent<PokerPotBlind2> ();
				go.name = PREFIX_COMMON_POT + i;
				pokerPotBlind.SetPostion (GetCommonPotPosOnTbl (i));
				go.SetActive (false);
				lstCommonPot.Add (go);
			} else {
				lstCommonPot.Add (goCommonPot);
			}
		}
	}

	/// <summary>
	/// The pot index must fall within lstCommonPot (9 or 5 entries), or the list indexer throws;
	/// the null check only covers a null entry. FlyingToCommonPotDone(int) passes koin as -1.
	/// </summary>
	public void ShowCommonPot (int pot, long koin)
	{
		GameObject goPot = lstCommonPot [pot];
		
		if (goPot == null) {
			return;
		}
		Debug.Log ("----show commont pot");
		goPot.SetActive (true);
		PokerPotBlind2 pokerPot = goPot.GetComponent<PokerPotBlind2> ();
		pokerPot.SetKoin (koin);
	}

	public void HideCommonPot (int pot)
	{
		GameObject goPot = lstCommonPot [pot];
		
		if (goPot == null) {
			return;
		}
		goPot.SetActive (false);
	}

	/// <summary>
	/// Finds the first face-down board slot and flips the given ids into consecutive slots starting
	/// there. Example: three cards already up and one new id means slot 3 is flipped. If the ids
	/// don't fit (three up and three new, 3+3&gt;5), nothing is flipped. If no slot is face down,
	/// cardStart stays 0.
	/// </summary>
	public void MatchDealCommonCards (List<int> aCards)
	{
		if (aCards == null || lstCommonCard == null) {
			return;
		}
		
		int cardStart = 0;
		for (int i = 0; i < lstCommonCard.Count; i++) {
			GameObject goCard = lstCommonCard [i];
			CardScript cs = goCard.GetComponent<CardScript> ();
			if (cs.cardId == -1) {
				cardStart = i;
				break;
			}
		}
		
		if (cardStart + aCards.Count <= lstCommonCard.Count) {
			for (int i = 0; i < aCards.Count; i++) {
				GameObject goCard = lstCommonCard [i + cardStart];
				CardScript cs = goCard.GetComponent<CardScript> ();
				cs.FlipToCardId (aCards [i]);
			}
		}
	}

	/// <summary>
	/// For both the seat's cards and the board, a first pass clears the highlight on every face-up
	/// card, and a second pass highlights each face-up card whose id appears in lstSelectedCard.
	/// Face-down cards (-1) are never touched, and a repeated id just sets the highlight again.
	/// </summary>
	public void SetMyCardSelected (int srv6h, List<int> lstSelectedCard)
	{
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srv6h];
		
		if (lstCard != null) {
			foreach (GameObject go in lstCard) {
				CardScript cardScript = go.GetComponent<CardScript> ();
				if (cardScript.cardId != -1)
				{
					cardScript.ShowSelected (false);
				}
			}
			
			foreach (GameObject go in lstCard) {
				CardScript cardScript = go.GetComponent<CardScript> ();
				if (cardScript.cardId != -1)
				{
					for (int i=0; i<lstSelectedCard.Count; i++)
					{
						if (cardScript.cardId == lstSelectedCard[i])
						{
							cardScript.ShowSelected (true);
						}
					}
				}
			}
		}
		
		if (lstCommonCard != null) {
			foreach (GameObject go in lstCommonCard) {
				CardScript cardScript = go.GetComponent<CardScript> ();
				if (cardScript.cardId != -1)
				{
					cardScript.ShowSelected (false);
				}
			}
			
			foreach (GameObject go in lstCommonCard) {
				CardScript cardScript = go.GetComponent<CardScript> ();
				if (cardScript.cardId != -1)
				{
					for (int i=0; i<lstSelectedCard.Count; i++)
					{
						if (cardScript.cardId == lstSelectedCard[i])
						{
							cardScript.ShowSelected (true);
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Collects the face-up ids of the seat's cards, then of the board, in list order. A seat with
	/// no list gives an empty result, and board cards are skipped only when lstCommonCard is null.
	/// </summary>
	public List<int> GetLstMyCard (int srv6h)
	{
		List<int> lstCardId = new List<int> ();

		List<GameObject> lstCard = (List<GameObject>)htbListCard [srv6h];
		
		if (lstCard == null) {
			return lstCardId;
		}
		foreach (GameObject go in lstCard) {
			CardScript cardScript = go.GetComponent<CardScript> ();
			if (cardScript.cardId != -1)
			{
				lstCardId.Add (cardScript.cardId);
			}
		}
		
		if (lstCommonCard == null) {
			return lstCardId;
		}
		foreach (GameObject go in lstCommonCard) {
			CardScript cardScript = go.GetComponent<CardScript> ();
			if (cardScript.cardId != -1)
			{
				lstCardId.Add (cardScript.cardId);
			}
		}
		
		return lstCardId;
	}

	/// <summary>
	/// Coroutine: waits one second, destroys the old board and builds five face-down cards at scale
	/// 75.65/89 (about 0.85), spaced 75.65 apart around x=0. Here wAll is 378.25, so the slots sit
	/// at -151.3, -75.65, 0, 75.65 and 151.3. Each card starts at the origin and slides to its
	/// slot, with depths 1..5 so later cards draw on top.
	/// </summary>
	public IEnumerator MatchInitCommonCards ()
	{
		yield return new WaitForSeconds (1);
		if (lstCommonCard != null) {
			for (int i=0; i<lstCommonCard.Count; i++) {
				Destroy (lstCommonCard [i]);
			}
		}

		lstCommonCard = new List<GameObject> ();
		
		float CARD_WIDTH_SMALL = 75.65f;
		
		float cardOffset = CARD_WIDTH_SMALL;
		float wAll = CARD_WIDTH_SMALL + 4 * cardOffset;
		float SH = 640;
		float SW = 640 * UICamera.mainCamera.aspect;
		
		float xCard = -wAll / 2 + CARD_WIDTH_SMALL / 2;
		float yCard = 0;
		
		
		int depth = 1;
		float xCardTmp = xCard;
		for (int i = 0; i < 5; i++) {
			Object prefabClone = Resources.Load ("Card", typeof(Object));
			GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefabClone);

			CardScript cs = go.GetComponent<CardScript> ();
			cs.SetScale (CARD_WIDTH_SMALL * 1f / 89f);
			cs.SetPostion (new Vector2 (0, 0));
			cs.SetCardId (-1);
			cs.MoveTo (new Vector2 (xCardTmp, yCard));
			cs.SetDepth (depth);
			depth++;
			xCardTmp += cardOffset;
			
			lstCommonCard.Add (go);
		}


	}

	/// <summary>
	/// Needs at least two cards, because the gap between the first two becomes the step. The start
	/// point is pushed 50 units in a direction set by table position and 15 units sideways, and
	/// each card is sent there with MoveTo(..., true). Example: nine seats, position 0, cards at
	/// (100,200) and (130,200), go to (115,250) and (145,250).
	/// </summary>
	public void PlayerFold (int srv6hPos, int srvPos)
	{
		Debug.Log ("------player fold = " + srvPos);
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srvPos];
		
		if (lstCard == null || lstCard.Count < 2) {
			return;
		}
		
		int newPos = GetTblPs (srv6hPos, srvPos);

		int offsetCont = 50;
		int xOffset = ROTATE_LEFT;
		float xCardCur = lstCard [0].transform.localPosition.x;
		float yCardCur = lstCard [0].transform.localPosition.y;
		
		float xCardNext = lstCard [1].transform.localPosition.x;
		float yCardNext = lstCard [1].transform.localPosition.y;

		float xdis = xCardNext - xCardCur;
		float ydis = yCardNext - yCardCur;

		if (StaticData.maxPlayer == 9) {
			switch (newPos) {
			case 0:
				{
					xCardCur += xOffset;
					yCardCur += offsetCont;
					break;
				}
			case 1:
				{
					xCardCur += xOffset;
					yCardCur += offsetCont;
					break;
				}
			case 2:
				{
					xCardCur += offsetCont;
					yCardCur += xOffset;
					break;
				}
			case 3:
				{
					xCardCur += xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 4:
				{
					xCardCur += xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 5:
				{
					xCardCur += xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 6:
				{
					xCardCur -= xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 7:
				{
					xCardCur -= offsetCont;
					yCardCur += xOffset;
					break;
				}
			case 8:
				{
					xCardCur -= xOffset;
					yCardCur += offsetCont;
					break;
				}
			default:
				break;
			}
		} else if (StaticData.maxPlayer == 5) {
			switch (newPos) {
			case 0:
				{
					xCardCur += xOffset;
					yCardCur += offsetCont;
					break;
				}
			case 1:
				{
					xCardCur += offsetCont;
					yCardCur += xOffset;
					break;
				}
			case 2:
				{
					xCardCur += xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 3:
				{
					xCardCur -= xOffset;
					yCardCur -= offsetCont;
					break;
				}
			case 4:
				{
					xCardCur -= offsetCont;
					yCardCur += xOffset;
					break;
				}
			default:
				break;
			}
		}
		
		// Always takes index 0 and removes it, so the cards keep their order. Removed cards are
		// detached from the seat list, so later ClearCard or ResetGame calls no longer reach them.
		while (lstCard.Count > 0) {
			GameObject go = lstCard [0];
			CardScript cs = go.GetComponent<CardScript> ();
			cs.MoveTo (new Vector2 (xCardCur, yCardCur), true);
			xCardCur += xdis;
			yCardCur += ydis;
			lstCard.Remove (go);			
		}
	}

	/// <summary>
	/// Adds one card to a seat, up to five; at five it returns. The card is placed at x = avatar x
	/// + 51.92·count and y = avatar y - 41.15, shifted by -180 for position 0, +60 for positions
	/// 1–3 and -60 otherwise. Example: two cards already held, avatar (0,0), position 1 gives
	/// (163.83,-41.15). The relayout at the end then sets the final targets.
	/// </summary>
	public void PlayerInitCards (int srv6hPos, int srvPos, bool isHide, int cardId)
	{
		int clientPos = GetTblPs (srv6hPos, srvPos);
		
		float CARD_WIDTH_SPACE = 62.3f;
		
		float smaillDistance2 = CARD_WIDTH_SPACE * 1.45f;
		float aDistance = CARD_WIDTH_SPACE + smaillDistance2;
		
		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);
			
		float yCard = posAvt.y;
		float xCard = 0;
		
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srvPos];

		if (lstCard == null || lstCard.Count >= 5) {
			return;
		}

		xCard = posAvt.x + CARD_WIDTH_SPACE / 1.2f * lstCard.Count;
		yCard = posAvt.y - CARD_WIDTH_SPACE / 2;

		yCard -= 10;
		if (clientPos == 0) {
			xCard -= 180;
		} else if (clientPos == 1 || clientPos == 2 || clientPos == 3) {
			xCard += 60;
		} else {
			xCard -= 60;
		}
		float xCardTmp = xCard;
		Debug.Log ("player init card = " + StaticData.maxPlayer + "|" + xCardTmp + "|" + yCard + "|" + clientPos);
		
		// Every new card starts at depth 10; layoutCard6h later numbers depths from 1.
		int depth = 10;
		{

			Object prefabClone = Resources.Load ("Card", typeof(Object));
			GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefabClone);
			CardScript cs = go.GetComponent<CardScript> ();
			cs.SetScale (CARD_WIDTH_SPACE * 1f / 89);
			cs.SetPostion (new Vector2 (0, 0));
			cs.SetCardId (-1);
			cs.MoveTo (new Vector2 (xCardTmp, yCard));
			xCardTmp += smaillDistance2;

			cs.SetDepth (depth);
			depth += 3;
			
			lstCard.Add (go);

			// set card id if exist
			if (cardId > -1)
			{
				cs.FlipToCardId(cardId);
			}
			
			if (isHide)
			{
				cs.SetCatched();
			}
		}

		// Position 0 is the rotating seat itself and gets the full-size bottom row; other seats
		// get the smaller layout.
		if (clientPos == 0) {
			layoutCard6h (srvPos);
		} else {
			layoutCard (srv6hPos, srvPos);
		}

	}

	/// <summary>
	/// Lays out the position-0 seat's cards at scale 1 in a centred row across the screen width SW
	/// = 640·aspect. Example: aspect 16/9 gives SW ≈ 1137.8; five cards span 89 + 4·80.1 = 409.4,
	/// so the row starts at x ≈ -160.2 and y = 138 - 320 = -182. Selected cards are raised by 34.8.
	/// </summary>
	private void layoutCard6h (int srvPos)
	{
		// relayout for 6h
		List<GameObject> lstCard = (List<GameObject>)htbListCard [srvPos];
		if (lstCard == null) {
			return;
		}
		
		float CARD_WIDTH_SPACE = 1;
		
		float SH = 640;
		float SW = 640 * UICamera.mainCamera.aspect;
		
		float width_between = 80.1f * CARD_WIDTH_SPACE;
		int count = lstCard.Count;
		// fix card
		float w_all_card = 89 * CARD_WIDTH_SPACE + (count - 1) * width_between;
		// When the row would be wider than the screen, the spacing is shrunk so the row exactly
		// fills SW. With one card this is reached only if SW is under 89.
		if (w_all_card > SW) {
			width_between = (SW - 89 * CARD_WIDTH_SPACE) / (count - 1);
			w_all_card = 89 * CARD_WIDTH_SPACE + (count - 1) * width_between;
		}
		
		float yCard = 80 + 116 * CARD_WIDTH_SPACE / 2;
		float xCard = (SW - w_all_card) / 2 + CARD_WIDTH_SPACE * 89 / 2;
		
		
		float yStart = yCard - SH / 2;
		float xStart = xCard - SW / 2;
		
		
		float xCardTmp = xStart;
		
		int depth = 1;
		
		float SELECTED_CARD_DISTANCE = 34.800003f;
		
		float dlay = 0;
		foreach (GameObject go in lstCard) {
			CardScript cs = go.GetComponent<CardScript> ();
			cs.SetScale (CARD_WIDTH_SPACE);
			float yCardReal = yStart;
			if (cs.selected) {
				yCardReal += SELECTED_CARD_DISTANCE;
			}
			cs.MoveTo (new Vector2 (xCardTmp, yCardReal));
			
			xCardTmp += width_between;
			
			cs.SetDepth (depth);
			depth++;
			
			dlay += 0.1f;
		}

	}

	/// <summary>
	/// Places the other seats' cards from a start point set by table position, then steps 55.625 to
	/// the right per card. Position 1 starts at avatar + (80.2,-20). Positions 2 and 3 start at
	/// avatar.x - (n-1)·35.6, 116 below the avatar. Position 4 starts n·71.2 to the left. Any other
	/// position keeps xCard and yCard at 0.
	/// </summary>
	private void layoutCard (int srv6hPos, int svPos)
	{
		Debug.Log ("------- init card for srv6hPos " + srv6hPos + " svPos " + svPos);
		
		int clientPos = GetTblPs (srv6hPos, svPos);
		List<GameObject> lstCard = (List<GameObject>)htbListCard [svPos];
		int iCountCard = lstCard.Count;
		// relayout card inside
		float yCard = 0;
		float xCard = 0;
		float wBetween = 0;
		float wCard = 0;
		float CARD_WIDTH_SPACE = 0.8f;
		float CARD_WIDTH_SPACE_V = 0.7f;
		
		float SW = 640 * UICamera.mainCamera.aspect;
		float SH = 640;
		
		float SELECTED_CARD_DISTANCE = 0;
		
		int INDENT = 4;
		int INDENT_V = 60;
		int INDENT_H = 60;
		
		int PADDING = 5;
		
		Vector2 avtPos = GetAvatarPokerScreenPos (srv6hPos, svPos);
		
		switch (clientPos) {
		case 1:
			{
				wBetween = iCountCard / 5 + ((iCountCard % 5) > 0 ? 1 : 0);
				xCard = avtPos.x + INDENT + PADDING + 89 * CARD_WIDTH_SPACE;
				yCard = avtPos.y - INDENT * 5;
				break;
			}
		case 2:
			{
				wCard = (iCountCard - 1) * CARD_WIDTH_SPACE * 89;
				xCard = avtPos.x - wCard / 2;
				yCard = avtPos.y - 116 - INDENT * 0;
				break;
			}
		case 3:
			{
				wCard = (iCountCard - 1) * CARD_WIDTH_SPACE * 89;
				xCard = avtPos.x - wCard / 2;
				yCard = avtPos.y - 116 - INDENT * 0;
				break;
			}
		case 4:
			{
				wCard = iCountCard * CARD_WIDTH_SPACE * 89;
				xCard = avtPos.x - wCard;
				yCard = avtPos.y - INDENT * 5;
				break;
			}
		}
		float xCardTmp = xCard;
		
		
		Debug.Log ("------- init card for pos " + clientPos + " xCard " + xCardTmp);

		float DISTANCE = 55.625f;
		foreach (GameObject go in lstCard) {
			CardScript cs = go.GetComponent<CardScript> ();
			
			cs.MoveTo (new Vector2 (xCardTmp, yCard));
			
			xCardTmp += DISTANCE;
		}

	}
	

	/// <summary>
	/// Flips at most one card. Over the first min(held, given) slots, it keeps the last face-down
	/// card and the last incoming id not already shown, then flips that card to that id if both
	/// exist. Example: shown [12,-1] and given [12,30] flip the second card to 30.
	/// </summary>
	public void cardForSvpos (int svPos, List<int> arrCardId)
	{
		Debug.Log ("------Flip card end game svPos " + svPos);
		List<GameObject> lstCard = (List<GameObject>)htbListCard [svPos];
		CardScript csSelectedCard = null;
		int cardId = -1;
		List<int> lstCurrentCard = new List<int> ();
		
		int iMaxLength = (arrCardId.Count >= lstCard.Count) ? lstCard.Count : arrCardId.Count;
		foreach (GameObject go in lstCard) {
			CardScript cs = go.GetComponent<CardScript> ();
			lstCurrentCard.Add (cs.cardId);
		}
		
		for (int i=0; i<iMaxLength; i++) {
			GameObject go = lstCard [i];
			CardScript cs = go.GetComponent<CardScript> ();
			if (cs.cardId == -1) {
				csSelectedCard = cs;
			}
			
			if (!lstCurrentCard.Contains (arrCardId [i])) {
				cardId = arrCardId [i];
			}
		}
		
		if (csSelectedCard != null && cardId > -1) {
			Debug.Log ("------Flip card ID " + cardId);
			csSelectedCard.FlipToCardId (cardId);
		}
	}
	
	/// <summary>
	/// Coroutine: after the delay, optionally hides the pot, then spawns a chip at the common pot's
	/// spot and flies it to the avatar in 0.8 seconds. Sprite depths 999 and 1000 draw it above the
	/// table. The chip reports back through FlyingToAvaDone.
	/// </summary>
	public IEnumerator PlayerFlyingCommonPotToAvatar (int srv6hPos, int srvPos, int pot, bool hide, float delay)
	{
		yield return new WaitForSeconds (delay);
		Debug.Log ("Fly form common Pot = " + pot);
		int clientPos = GetTblPs (srv6hPos, srvPos);
		float HOFFSET = 3;
		float HW_CHIP = 35;
		float W_POT = 160;
		float H_POT = 40;
		Vector2 to = GetAvatarPokerScreenPos (srv6hPos, srvPos);
		Vector2 fromChip = GetCommonPotPosOnTbl (pot);
		if (hide) {
			HideCommonPot (pot);
		}

		Object prefabClone = Resources.Load ("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefabClone);
		UISprite uiSpriteChip = go.GetComponent<UISprite> ();
		uiSpriteChip.depth = 999;
		UISprite uiSpriteInChip = go.transform.Find ("SpriteChip").GetComponent<UISprite> ();
		uiSpriteInChip.depth = 1000;

		PokerChipScript chip = go.GetComponent<PokerChipScript> ();
		chip.SetFlyingToAvatarListener (this, true);
		chip.SetPostion (fromChip);
		chip.MoveTo (to, 0.8f);
	}

	/// <summary>
	/// Coroutine: spawns a copy of the XiToPot prefab showing koin at xitoPot's local position,
	/// taken as a coordinate in this object's space, and moves it to the seat's avatar.
	/// </summary>
	public IEnumerator PlayerFlyChipFromCommonPot (int srv6hPos, int srvPos, float delay, long koin)
	{
		yield return new WaitForSeconds (delay);
		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);

		Object prefab = Resources.Load ("XiToPot", typeof(Object));
		GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		go.SetActive (true);
		PokerPotBlind2 pcs = go.GetComponent<PokerPotBlind2> ();
		
		pcs.SetKoin (koin);
		pcs.SetPostion (xitoPot.transform.localPosition);
		pcs.MoveTo (new Vector2 (posAvt.x, posAvt.y));
	}
	
	/// <summary>
	/// Coroutine: hides the sending seat's chip and label, then flies a chip from its chip spot to
	/// 54 units left of the common pot. A money of -1 means no amount, so the pot later shows -1.
	/// Otherwise the money is added to htbCommonBlindPot at launch, and the landing callback shows
	/// that running total. potIndex must be below 10.
	/// </summary>
	public IEnumerator PlayerFlyChipToCommonPot (PokerPot pokerpot, int srv6hPos, float delay)
	{
		yield return new WaitForSeconds (delay);
		Debug.Log ("PlayerFlyChipToCommonPot=" + pokerpot.fromPosition +"|"+ pokerpot.potIndex);
		int clientPos = GetTblPs (srv6hPos, (int)pokerpot.fromPosition);
		float HW_CHIP = 35;
		float W_POT = 160;
		float H_POT = 35;
		Vector2 fromChip = GetIndividualChipPosOnTbl (srv6hPos, (int)pokerpot.fromPosition);
		// to pot
		Vector2 toChip = GetCommonPotPosOnTbl ((int)pokerpot.potIndex);
		HideBlindPot ((int)pokerpot.fromPosition);

		Object prefabClone = Resources.Load ("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefabClone);
		UISprite uiSpriteChip = go.GetComponent<UISprite> ();
		uiSpriteChip.depth = 999;
		UISprite uiSpriteInChip = go.transform.Find ("SpriteChip").GetComponent<UISprite> ();
		uiSpriteInChip.depth = 1000;
		PokerChipScript chip = go.GetComponent<PokerChipScript> ();
		
		if (pokerpot.money == -1) {
			chip.SetFlyingToCommonPotListener (this, true, (int)pokerpot.potIndex);		
		} else {
			// update commonpot
			chip.SetFlyingToCommonPotListener (this, true, (int)pokerpot.potIndex, pokerpot.money);
			htbCommonBlindPot [pokerpot.potIndex] += pokerpot.money;
		}
		chip.SetPostion (fromChip);
		chip.MoveTo (new Vector2 (toChip.x - 54, toChip.y), 0.8f);
	}
	
	/// <summary>
	/// Both overloads return the enumerator without starting it, with delay 0 and koin -1 by
	/// default, so the caller must pass the result to StartCoroutine.
	/// </summary>
	public IEnumerator PlayerFlyChipToIndividualPot (int srv6hPos, int srvPos)
	{
		return PlayerFlyChipToIndividualPot (srv6hPos, srvPos, 0, -1);
	}
	
	public IEnumerator PlayerFlyChipToIndividualPot (int srv6hPos, int srvPos, long koin)
	{
		return PlayerFlyChipToIndividualPot (srv6hPos, srvPos, 0, koin);
	}
	
	/// <summary>
	/// Coroutine: after the delay, shows the central pot, then spawns an XiToPot copy showing koin
	/// at the avatar and slides it into xitoPot's position.
	/// </summary>
	public IEnumerator PlayerFlyChipToIndividualPot (int srv6hPos, int srvPos, float delay, long koin)
	{
		yield return new WaitForSeconds (delay);
		xitoPot.SetActive (true);
		Debug.LogError ("================ fly chip to pot");

		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);
		
		Object prefab = Resources.Load ("XiToPot", typeof(Object));
		GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		go.SetActive(true);
		PokerPotBlind2 pcs = go.GetComponent<PokerPotBlind2> ();
		
		pcs.SetKoin (koin);
		pcs.SetPostion (new Vector2 (posAvt.x, posAvt.y));
		pcs.MoveTo (xitoPot.transform.localPosition);
	}
	
	/// <summary>
	/// Rebuilds a seat's chip and label. It destroys the old CHIP_n and POT_n, creates new
	/// PokerChip and PokerPotBlind objects with the same names, moves them to their spots, and
	/// hides their visible children until ShowBlindPot is called.
	/// </summary>
	public void PlayerInitPot (int srv6hPos, int srvPos)
	{
		int clientPos = GetTblPs (srv6hPos, srvPos);
		
		float HOFFSET = 3;
		float HW_CHIP = 35;
		
		float W_first_POT = 100;
		float H_first_POT = 40;
		Vector2 chipPos = GetIndividualChipPosOnTbl (srv6hPos, srvPos);
		float xChip = chipPos.x;
		float yChip = chipPos.y;
		Vector2 potPos = GetIndividualPotPosOnTbl (srv6hPos, srvPos);
		float xPot = potPos.x;
		float yPot = potPos.y;
		// delete if exist
		GameObject goOldChip = GameObject.Find (PREFIX_CHIP + srvPos);
		if (goOldChip != null) {
			Destroy (goOldChip);
		}
		
		GameObject goOldPot = GameObject.Find (PREFIX_POT + srvPos);
		if (goOldPot != null) {
			Destroy (goOldPot);
		}
		
		// CHIP_0/SpriteChip
		Object prefab = Resources.Load ("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		go.name = PREFIX_CHIP + srvPos;
		PokerChipScript pcs = go.GetComponent<PokerChipScript> ();
		pcs.MoveTo (new Vector2 (xChip, yChip));
		
		// CHIP_0/Label
		Object prefab2 = Resources.Load ("PokerPotBlind", typeof(Object));
		GameObject go2 = NGUITools.AddChild (gameObject, (GameObject)prefab2);
		go2.name = PREFIX_POT + srvPos;
		PokerPotBlind pcs2 = go2.GetComponent<PokerPotBlind> ();
		pcs2.MoveTo (new Vector2 (xPot, yPot));
		
		HideBlindPot (srvPos);
	}

	/// <summary>
	/// Only the seat and lstCardId reach PlayerFlipCards, which also removes entries from the
	/// caller's list.
	/// </summary>
	public void PlayerDoShowDown (int srv6hPos, int srvPos, List<int> lstCardId, List<int> lstCardReject, int cardType)
	{
		
		PlayerFlipCards (srvPos, lstCardId);
		
	}
	 
	// flip 
	public void PlayerFlipCards (int srvPos, List<int> lstCardId)
	{
		List<GameObject> lstCard = null;
		
		lstCard = (List<GameObject>)htbListCard [srvPos];
		
		if (lstCard == null) {
			return;
		}
		
		for (int i=lstCardId.Count-1; i>=0; i--) {
			int cardId = lstCardId [i];
			foreach (GameObject go in lstCard) {
				CardScript cs = go.GetComponent<CardScript> ();
				if (cs.cardId == cardId) {
					lstCardId.RemoveAt (i);
					break;
				}
			}
		}
		
		for (int i=0; i<lstCardId.Count; i++) {
			int cardId = lstCardId [i];
			foreach (GameObject go in lstCard) {
				CardScript cs = go.GetComponent<CardScript> ();
				if (cs.cardId < 0) {
					cs.FlipToCardId (cardId);
					break;
				}
			}
		}
		
	}
	
	public void ChipMoveDone ()
	{

	}

	/// <summary>
	/// Rotates a server seat so srv6hPos becomes 0; a negative srv6hPos leaves seats unrotated.
	/// Example with nine seats: srv6hPos 6 and srvPos 2 give -4 + 9 = 5. Any maxPlayer other than 9
	/// wraps by 5.
	/// </summary>
	private int GetTblPs (int srv6hPos, int srvPos)
	{
		int result = 0;
		result = srv6hPos < 0 ? srvPos : srvPos - srv6hPos;
		
		if (result < 0) {
			result += (StaticData.maxPlayer == 9) ? 9 : 5;
		}
		
		return result;
	}
	
	/// <summary>
	/// Offsets the dealer marker from the avatar by table position. Example: nine seats, position 0
	/// gives (x-60, y-40), since 80 - 40 = 40.
	/// </summary>
	private Vector2 GetDealerPosOnTbl (int srv6hPos, int srvPos)
	{
		int clientPos = GetTblPs (srv6hPos, srvPos);
		
		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);
		
		float POT_HEIGHT = 40;
		float x = posAvt.x;
		float y = posAvt.y;
		if (StaticData.maxPlayer == 9) {
			if (clientPos == 0 || clientPos == 1 || clientPos == 2|| clientPos == 8) {
				x -= 60;
				y -= (80 - POT_HEIGHT);
			} else if (clientPos == 3 || clientPos == 4 || clientPos == 5 || clientPos == 6) {
				x -= 60;
				y += 80;
			} else if (clientPos == 7) {
				x += 60;
				y -= 80;
			}
		} else if (StaticData.maxPlayer == 5) {
			if (clientPos == 0 || clientPos == 1) {
				x -= 60;
				y -= 80;
			} else if (clientPos == 2 || clientPos == 3) {
				x -= 60;
				y += 80;
			} else if (clientPos == 4) {
				x += 60;
				y -= 80;
			}
		}
		return new Vector2 (x, y);
	}
	
	/// <summary>
	/// Offsets a seat's chip from its avatar. Example: nine seats, position 0 gives (x+80.5, y+80),
	/// where 60 + 17.5 + 3 = 80.5; positions 3–5 move down by 91.67. Any position not listed keeps
	/// the avatar position.
	/// </summary>
	private Vector2 GetIndividualChipPosOnTbl (int clientPos, Vector2 posAvt)
	{
		float HOFFSET = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;

		float x = posAvt.x;
		float y = posAvt.y;
		
		if (StaticData.maxPlayer == 9) {
			if (clientPos == 0 || clientPos == 1 || clientPos == 2 || clientPos == 8) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80;
			} else if (clientPos == 3 || clientPos == 4 || clientPos == 5) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y -= 80 + HW_CHIP  / 3;
			} else if (clientPos == 6) {
				x -= 60;
				y -= 80 + HW_CHIP / 2 - HOFFSET;
			} else if (clientPos == 7) {
				x -= 60 + HW_CHIP * 2;
				y += HW_CHIP * 2;
			}
		} else if (StaticData.maxPlayer == 5) {
			if (clientPos == 0) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80;
			} else if (clientPos == 1) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80;
			} else if (clientPos == 2 || clientPos == 3) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y -= 80 + HW_CHIP;
			} else if (clientPos == 4) {
				x -= 60 + HW_CHIP * 2;
				y += HW_CHIP * 2;
			}
		}
		return new Vector2 (x, y);
	}
	
	/// <summary>
	/// Resolves the table position and the avatar anchor, then uses the overload above.
	/// </summary>
	private Vector2 GetIndividualChipPosOnTbl (int srv6hPos, int srvPos)
	{
		int clientPos = GetTblPs (srv6hPos, srvPos);
		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);
		return GetIndividualChipPosOnTbl (clientPos, posAvt);
	}
	
	/// <summary>
	/// Fixed spots around the table's centre, not tied to seats: pots 0 (0,75), 1 (140,75), 2
	/// (222.5,0), 3 (210,-75), 4 (70,-75), 5 (-70,-75), 6 (-210,-75), 7 (-222.5,0) and 8 (-140,75).
	/// The 75 is H_POT/2 + w/2 = 58 + 17. Any other index gives (0,0).
	/// </summary>
	private Vector2 GetCommonPotPosOnTbl (int pot)
	{
		float HOFFSET = 0;
		float HW_CHIP = 89;
		float W_POT = 160;
		float H_POT = 116;
		
		float H_ALL_CHIP = HW_CHIP * 5;

		float SWReal = 640;
		float SW = 640 * UICamera.mainCamera.aspect;

		float w0 = 140;
		
		float w = 34;

		float x = 0;
		float y = 0;
		switch (pot) {
		case 0:
			{
				x = 0;
				y = H_POT / 2 + HOFFSET + w / 2;
				break;
			}
		case 1:
			{
				x = w0 / 2 + HOFFSET + w0 / 2;
				y = H_POT / 2 + HOFFSET + w / 2;
				break;
			}
		case 2:
			{
				x = H_ALL_CHIP / 2 + HOFFSET;
				y = 0;
				break;
			}
		case 3:
			{
				x = HOFFSET / 2 + w0 + HOFFSET + w0 / 2;
				y = -(H_POT / 2 + HOFFSET + w / 2);;
				break;
			}
		case 4:
			{
				x = HOFFSET  / 2 + w0 / 2;
				y = -(H_POT / 2 + HOFFSET + w / 2);
				break;
			}
		case 5:
			{
				x = -(HOFFSET / 2 + w0 / 2);
				y = -(H_POT / 2 + HOFFSET + w / 2);
				break;
			}
		case 6:
			{
				x = -(HOFFSET / 2 + w0 + HOFFSET + w0 / 2);
				y = -(H_POT / 2 + HOFFSET + w / 2);
				break;
			}
		case 7:
			{
				x = -(H_ALL_CHIP / 2 + HOFFSET);
				y = 0;
				break;
			}
		case 8:
			{
				x = -(w0 / 2 + HOFFSET + w0 / 2);
				y = H_POT / 2 + HOFFSET + w / 2;
				break;
			}
		}
		
		return new Vector2 (x, y);
	}
	
	/// <summary>
	/// Starts from a shifted version of the chip anchor and returns the label spot 40 units above
	/// or below it, or 35 to the right for nine-seat position 6. Example: nine seats, position 0
	/// gives (x+80.5, y+53.33), from 80 + 13.33 - 40.
	/// </summary>
	private Vector2 GetIndividualPotPosOnTbl (int clientPos, Vector2 posAvt)
	{
		float HOFFSET = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float POT_HEIGHT = 40;
		float x = posAvt.x;
		float y = posAvt.y;
		float x_pot = posAvt.x;
		float y_pot = posAvt.y;
		
		if (StaticData.maxPlayer == 9) {
			if (clientPos == 0 || clientPos == 1 || clientPos == 2 || clientPos == 8)
			{
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80 + POT_HEIGHT / 3;
				
				x_pot = x;
				y_pot = y - POT_HEIGHT;
			} else if (clientPos == 3 || clientPos == 4 || clientPos == 5) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y -= 80 + HW_CHIP / 3 + POT_HEIGHT / 3;
				
				x_pot = x;
				y_pot = y + POT_HEIGHT;
			} else if (clientPos == 6) {
				x -= 60;
				y -= 80 + HW_CHIP / 2 - HOFFSET;
				
				x_pot = x + HW_CHIP;
				y_pot = y;
			} else if (clientPos == 7) {
				x -= 60 + HW_CHIP * 2;
				y += HW_CHIP * 2;
				
				x_pot = x;
				y_pot = y - POT_HEIGHT;
			}
		} else if (StaticData.maxPlayer == 5) {
			if (clientPos == 0) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80;
				
				x_pot = x;
				y_pot = y - POT_HEIGHT;
			} else if (clientPos == 1) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y += 80;
				
				x_pot = x;
				y_pot = y - POT_HEIGHT;
			} else if (clientPos == 2 || clientPos == 3) {
				x += 60 + HW_CHIP / 2 + HOFFSET;
				y -= 80 + HW_CHIP;
				
				x_pot = x;
				y_pot = y + POT_HEIGHT;
			} else if (clientPos == 4) {
				x -= 60 + HW_CHIP * 2;
				y += HW_CHIP * 2;
				
				x_pot = x;
				y_pot = y - POT_HEIGHT;
			}
		}
		return new Vector2 (x_pot, y_pot);
	}
	
	private Vector2 GetIndividualPotPosOnTbl (int srv6hPos, int srvPos)
	{
		int clientPos = GetTblPs (srv6hPos, srvPos);
		Vector2 posAvt = GetAvatarPokerScreenPos (srv6hPos, srvPos);
		return GetIndividualPotPosOnTbl (clientPos, posAvt);
	}
	
	#region FlyingChipListener
	/// <summary>
	/// Called when a chip reaches a seat's pot; it reveals that seat's sprite and label, and the
	/// koin overload also writes the amount.
	/// </summary>
	public void FlyingToIndividualPotDone (int srv6hPos, int srvPos)
	{
		Debug.Log ("flying done = ");
		ShowBlindPot (srvPos);
	}
	
	public void FlyingToIndividualPotDone (int srv6hPos, int srvPos, long koin)
	{
		Debug.Log ("flying done = ");
		ShowBlindPot (srvPos, koin);
	}
	
	/// <summary>
	/// With no amount known, the pot is shown with -1.
	/// </summary>
	public void FlyingToCommonPotDone (int pot)
	{
		Debug.Log ("flying done = ");
		ShowCommonPot (pot, -1);
	}

	/// <summary>
	/// Shows the pot's running total from htbCommonBlindPot, which was already raised when the
	/// flight started.
	/// </summary>
	public void FlyingToCommonPotDone (int pot, long koin)
	{
		Debug.Log ("ShowCommonPot = " + pot +"|"+ htbCommonBlindPot [pot]);
		ShowCommonPot (pot, htbCommonBlindPot [pot]);
	}
	
	public void FlyingToAvaDone ()
	{
	}
	#endregion

	/// <summary>
	/// Waits half a second, then writes boardBlind into the central pot's PokerPotBlind2.
	/// </summary>
	public IEnumerator setBoardKoinTime(long boardBlind){
		yield return new WaitForSeconds (0.5f);
		PokerPotBlind2 potScript = xitoPot.GetComponent<PokerPotBlind2> ();
		potScript.SetKoin (boardBlind);
	}

	/// <summary>
	/// StartCoroutine only runs while this object is active, so a call on an inactive table never
	/// updates the amount.
	/// </summary>
	public void setBoardKoin(long boardBlind){
		StartCoroutine (setBoardKoinTime (boardBlind));
	}

}
