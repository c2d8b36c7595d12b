/*
 * Keeps one player's hand of card objects under an NGUI parent: it creates them from the "Card"
 * resource, lays them out in an overlapping row, and turns click, drag and press input into
 * selection, flipping or reordering. The order of mLstCardGo is the visual order, because
 * LayoutCardList assigns x positions and depths from it, so every method that reorders the list
 * (drag-drop, XepBai, CatchCard) ends with a relayout. mMode, set through the SetMode methods,
 * picks the scale, the side padding and which input is ignored. The grouping helpers treat ids
 * arithmetically: ids sharing id/4, or ids spaced 4 apart, form groups of three. LayTatCaPhom
 * searches these groups recursively, and the results are collected in mArrPhomCase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CardDragDropScript:MonoBehaviour
{
	/// <summary>
	/// Depth of the first card in the row; each later card adds 5, so 20 cards reach 1+5*19 = 96
	/// and stay below DEPTH_TOP_MOST, while a 21st card would get 101.
	/// </summary>
	private const int DEPTH_START = 1;
	private const int DEPTH_TOP_MOST = 100;
	/// <summary>
	/// Gap below the row; resting card centre y is 50 + 116*scale/2, e.g. 102.2 at scale 0.9.
	/// </summary>
	public const float CARD_BOTTOM_PADDING = 50;
	/// <summary>
	/// Id of the card currently raised because a dragged card overlaps it, or -1 for none; set in
	/// OnDragCard and consumed by OnDragCardEnd.
	/// </summary>
	private int cardIdOverlap = -1;
	/// <summary>
	/// Set by any drag; on release OnPressCard reads it to decide whether to run OnDragCardEnd.
	/// </summary>
	private bool onDragCard;
	/// <summary>
	/// Only LayoutCardList changes this (0.65 for lieng 2-9, 0.9 for tienlen); other modes keep the
	/// current value, which starts at 1.
	/// </summary>
	private float scale = 1f;
	/// <summary>
	/// Asked in bacay mode for the id to reveal on a clicked face-down card; a negative answer
	/// leaves the card unchanged.
	/// </summary>
	public GetCardToFlipDelegate GetCardToFlipCallback;
	/// <summary>
	/// Left-to-right order of the hand; index also decides draw depth.
	/// </summary>
	private List<GameObject> mLstCardGo = new List<GameObject>();
	public const int MODE_BACAY = 1;
	public const int MODE_LIENG = 4;
	public const int MODE_LIENG_9p = 5;//lieng 2-9 
	public const int MODE_TIENLEN = 2;
	public const int MODE_PHOM = 3;
	public const int MODE_MAUBINH = 6;
	private int mMode = MODE_TIENLEN;
	/// <summary>
	/// Candidate groupings found by LayTatCaPhom; cleared before each search so results from an
	/// earlier hand do not mix in.
	/// </summary>
	private List<PhomCase> mArrPhomCase = new List<PhomCase>();

	public void SetModeBacay()
	{
		mMode = MODE_BACAY;
	}

	public void SetModeLieng()
	{
		mMode = MODE_LIENG;
	}

	public void SetModeLieng9p()
	{
		mMode = MODE_LIENG_9p;
	}

	public void SetModePhom()
	{
		mMode = MODE_PHOM;
	}
	public void SetModeTienlen()
	{
		mMode = MODE_TIENLEN;
	}
	public void SetModeMaubinh()
	{
		mMode = MODE_MAUBINH;
	}

	public void InitCard(List<int> lstCardId)
	{
		InitCard(lstCardId, true);
	}

	/// <summary>
	/// Instantiates one card per id in list order, wires the three input handlers, then lays out
	/// all cards; with dealDelay each card starts moving 0.1 s after the previous one.
	/// </summary>
	public void InitCard(List<int> lstCardId, bool dealDelay)
	{
		foreach (int cardId in lstCardId) {
			var prefab = Resources.Load("Card", typeof(Object));
			var newObj = NGUITools.AddChild(gameObject, (GameObject)prefab);
			var cs = newObj.GetComponent<CardScript>();
			cs.SetCardId(cardId);
			mLstCardGo.Add(newObj);

			UIEventListener.Get(newObj).onClick = OnClickCard;
			UIEventListener.Get(newObj).onDrag = OnDragCard;
			UIEventListener.Get(newObj).onPress = OnPressCard;
		}

		LayoutCardList(dealDelay);
	}
	
	/// <summary>
	/// Walks backward so removing cards does not shift unvisited indices; the returned info is
	/// therefore in reverse hand order, and the row is only re-laid out when cards were destroyed.
	/// </summary>
	public List<CardInfo> GetCardsInfo(List<int> lstCardId, bool destroyCard)
	{
		List<CardInfo> lstCardInfo = new List<CardInfo>();

		for (int i = mLstCardGo.Count - 1; i >= 0; i--) {
			GameObject cardGo = mLstCardGo[i];
			CardScript cs = cardGo.GetComponent<CardScript>();
			int cardId = cs.cardId;

			if (lstCardId.Contains(cardId)) {
				lstCardInfo.Add(new CardInfo(cardId, cardGo.transform.localPosition));
				
				if (destroyCard) {
					mLstCardGo.Remove(cardGo);
					Destroy(cardGo);
				}
			}
		}

		if (destroyCard) {
			LayoutCardList();
		}

		return lstCardInfo;
	}

	public void LayoutCardList()
	{
		LayoutCardList(false);
	}

	/// <summary>
	/// Computes each card's centre from the design width, the scale and an overlap step, then moves
	/// cards in list order, raising selected ones and stacking depths.
	/// </summary>
	public void LayoutCardList(bool dealDelay)
	{
		if (mLstCardGo == null)
			return;

		if (mMode == MODE_LIENG_9p) {
			scale = 0.65f;
		}

		if (mMode == MODE_TIENLEN) {
			scale = 0.9f;
		}

		// Layout works in a 1136-unit-wide space; height follows the camera aspect, e.g.
		// 1136/1.775 = 640 at a 1136x640 aspect.
		float mScreenWidth = 1136f;
		float mScreenHeight = 1136f / UICamera.mainCamera.aspect;

		float CARD_OVERLAP_WIDTH = 80.1f * scale;
		float CARD_WIDTH = 89f;
		float CARD_HEIGHT = 116f;

		// The 160 leaves 80 units free on each side; bacay and lieng use the full width.
		float SCREEN_PADDING = 160; //de 80 tru 2 ben
		if (mMode == MODE_BACAY || mMode == MODE_LIENG || mMode == MODE_LIENG_9p)
			SCREEN_PADDING = 0;

		int cardCount = mLstCardGo.Count;
		// Example for 13 cards in tienlen at scale 0.9: card width 80.1, step 72.09, total
		// 80.1+12*72.09 = 945.18, which fits inside 1136-160 = 976.
		float totalWidth = CARD_WIDTH * scale + (cardCount-1)*CARD_OVERLAP_WIDTH;

		//Resize

		if (totalWidth > mScreenWidth - SCREEN_PADDING) {
			// Shrinks the step so the row fills exactly the free width; e.g. 20 cards at scale 0.9
			// would need 1449.81, so the step becomes (976-80.1)/19 ≈ 47.15. With one card the
			// total never exceeds the limit, so the division by zero is not reached.
			CARD_OVERLAP_WIDTH = (mScreenWidth - SCREEN_PADDING - CARD_WIDTH * scale) / (cardCount - 1);
			totalWidth = CARD_WIDTH * scale + (cardCount-1)*CARD_OVERLAP_WIDTH;
		}

		//Padding bottom
		float posY = CARD_BOTTOM_PADDING + CARD_HEIGHT * scale/2;

		if (mMode == MODE_LIENG_9p) {
			posY = 140;
		}

		// Centre x of the first card: the row is centred and then shifted right by half the
		// padding; phom mode below drops that shift.
		float startX = (mScreenWidth - totalWidth) / 2 + CARD_WIDTH * scale/2 + SCREEN_PADDING / 2;
		
		if (mMode == MODE_PHOM) {
			startX = (mScreenWidth - totalWidth) / 2 + CARD_WIDTH * scale/2;
		}
		
		// Converts from a bottom-left origin to coordinates centred on the parent by subtracting
		// half the screen size.
		float cardTransPosY = posY - mScreenHeight/2;
		float cardTransPosX = startX - mScreenWidth/2;

		float startXArrangePhom = cardTransPosX;

		int depth = DEPTH_START;

		float SELECTED_OFFSET_Y = 34.800003f;
		float time = 0;

		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			cs.SetScale(scale);
			float newPosY = cardTransPosY;
			if (cs.selected) {
				newPosY += SELECTED_OFFSET_Y;
			}

			if (dealDelay) {
				// Each card gets its own coroutine with delays 0, 0.1, 0.2 … s, giving a dealing
				// effect.
				StartCoroutine(cs.MoveToAfterDelay(new Vector2(startXArrangePhom, newPosY), time));
			} else {
				cs.MoveTo(new Vector2(startXArrangePhom, newPosY));
			}

			startXArrangePhom += CARD_OVERLAP_WIDTH;
			// Depths 1, 6, 11 … so each later card is drawn over the one before it.
			cs.SetDepth(depth);
			depth += 5;

			time += 0.1f;
		}
	}

	/// <summary>
	/// Raises hand cards that could extend the partner groups: groups whose first two ids share
	/// id%4 are moved to the front, then each group is sorted. A group with equal id/4 at both ends
	/// selects every hand card with that id/4; otherwise the code looks for up to two cards below
	/// the minimum and up to two above the maximum in steps of 4. Example: group {9,13,17} with 5
	/// and 1 in hand selects both. Chosen ids leave the pool so no card is picked twice.
	/// </summary>
	public void SuggestCardGui(List<List<int>> arrPhomOfPartner)
	{
		for (int i = 0; i < arrPhomOfPartner.Count; i++) {
			List<int> phomId = arrPhomOfPartner[i];
			int card1 = phomId[0];
			int card2 = phomId[1];
			if (card1 % 4 == card2 % 4) {
				arrPhomOfPartner.Remove(phomId);
				arrPhomOfPartner.Insert(0, phomId);
			}
		}

		List<int> mLstCardIdSuggest = new List<int>();
		foreach (GameObject cardGoPromote in mLstCardGo) {
			CardScript csPromote = cardGoPromote.GetComponent<CardScript>();
			mLstCardIdSuggest.Add(csPromote.cardId);
		}

		List<int> lstCardIdNeedSelect = new List<int>();
		foreach (List<int> lstCardPhomBo in arrPhomOfPartner) {
			lstCardPhomBo.Sort();
			int minValue = lstCardPhomBo[0];
			int maxValue = lstCardPhomBo[lstCardPhomBo.Count - 1];

			//Same mau
			if (minValue / 4 == maxValue / 4) {
				int sameMau = minValue / 4;
				for (int j = mLstCardIdSuggest.Count - 1; j >= 0; j--) {
					int cardId = mLstCardIdSuggest[j];
					int cardMau = cardId / 4;

					if (cardMau == sameMau) {
						lstCardIdNeedSelect.Add(cardId);
						mLstCardIdSuggest.RemoveAt(j);
					}
				}
			} else {
				//Kep 2 con
				if (mLstCardIdSuggest.Contains(minValue - 4) && mLstCardIdSuggest.Contains(minValue - 8)) {
					lstCardIdNeedSelect.Add(minValue - 4);
					lstCardIdNeedSelect.Add(minValue - 8);
					mLstCardIdSuggest.Remove(minValue - 4);
					mLstCardIdSuggest.Remove(minValue - 8);
				} else if (mLstCardIdSuggest.Contains(minValue - 4)) {//Kep 1 con
					lstCardIdNeedSelect.Add(minValue - 4);
					mLstCardIdSuggest.Remove(minValue - 4);
				}

				if (mLstCardIdSuggest.Contains(maxValue + 4) && mLstCardIdSuggest.Contains(maxValue + 8)) {
					lstCardIdNeedSelect.Add(maxValue + 4);
					lstCardIdNeedSelect.Add(maxValue + 8);
					mLstCardIdSuggest.Remove(maxValue + 4);
					mLstCardIdSuggest.Remove(maxValue + 8);
				} else if (mLstCardIdSuggest.Contains(maxValue + 4)) {
					lstCardIdNeedSelect.Add(maxValue + 4);
					mLstCardIdSuggest.Remove(maxValue + 4);
				}
			}
		}

		// Selected y here is derived from a fixed 640 height rather than the camera aspect used in
		// LayoutCardList.
		float mScreenHeight = 640f;
		float SELECTED_OFFSET_Y = 34.800003f;
		float posY = CARD_BOTTOM_PADDING + 116f * scale/2;
		float newPosY = posY + SELECTED_OFFSET_Y;
		float cardTransPosY = newPosY - mScreenHeight/2;

		foreach (int cardIdNeedSelect in lstCardIdNeedSelect) {
			GameObject cardGoSelected = FindCardView(cardIdNeedSelect);
			CardScript cs = cardGoSelected.GetComponent<CardScript>();
			if(cardGoSelected){
				cs.SetSelectedCard(cardTransPosY);
			}
		}
	}

	/// <summary>
	/// Marks the first card with this id as catched and re-registers its click, drag and press
	/// handlers.
	/// </summary>
	public void SetCatchedCard(int cardId)
	{
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			if (cs.cardId == cardId) {
				cs.SetCatched();

				UIEventListener.Get(cardGo).onClick = OnClickCard;
				UIEventListener.Get(cardGo).onDrag = OnDragCard;
				UIEventListener.Get(cardGo).onPress = OnPressCard;
				break;
			}
		}
	}

	/// <summary>
	/// Reassigns the 1, 6, 11 … depths in list order without moving cards, undoing the top-most
	/// depth given on press.
	/// </summary>
	public void CheckCardsDepth()
	{
		if (mLstCardGo == null)
			return;

		int depth = DEPTH_START;
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			cs.SetDepth(depth);
			depth += 5;
		}
	}

	public List<int> GetSelectedCard()
	{
		List<int> lstCardSelected = new List<int>();
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			if (cs.selected)
				lstCardSelected.Add(cs.cardId);
		}
		return lstCardSelected;
	}

	/// <summary>
	/// Destroys every card in the list, then every object in the scene tagged CARD_CARD, including
	/// ones not held in this list.
	/// </summary>
	public void ClearCard()
	{
		for (int i = mLstCardGo.Count - 1; i >= 0; i--) {
			GameObject cardGo = mLstCardGo[i];
			mLstCardGo.Remove(cardGo);
			Destroy(cardGo);
		}
		GameObject[] lstOthersCard = GameObject.FindGameObjectsWithTag("CARD_CARD");
		foreach (GameObject cardClone in lstOthersCard) {
			Destroy(cardClone);
		}
	}

	/// <summary>
	/// Converts a pixel delta into UI units against a 640-unit height; on a 1280-pixel-tall screen
	/// a 10-pixel drag becomes 5 units.
	/// </summary>
	public float AdjustScreenTouchValue(float input)
	{
		return input * (640f / Screen.height);
	}

	/// <summary>
	/// Lieng modes ignore clicks; bacay reveals a face-down card (negative id) using the callback;
	/// other modes toggle the card between its resting and raised y.
	/// </summary>
	public void OnClickCard(GameObject go)
	{
		if (mMode == CardDragDropScript.MODE_LIENG || mMode == CardDragDropScript.MODE_LIENG_9p)
			return;

		if (mMode == CardDragDropScript.MODE_BACAY) {
			Debug.Log("----- Click on card");
			if (GetCardToFlipCallback == null)
				return;

			CardScript cs = GetCardScript(go);
			//Ignore flipped card
			if (cs.cardId >= 0)
				return;

			int fc = GetCardToFlipCallback();
			if (fc >= 0) {
				cs.FlipToCardId(fc);
			}
		} else {
			float mScreenWidth = 1136f;
			float mScreenHeight = 1136f / UICamera.mainCamera.aspect;
			float SELECTED_OFFSET_Y = 34.800003f;

			//Padding bottom
			float posY = CARD_BOTTOM_PADDING + 116f * scale/2;

			float newPosY = posY + SELECTED_OFFSET_Y;

			// Same resting and raised y formulas as LayoutCardList, so a toggled card lines up
			// with cards placed by layout.
			float orginalTransPosY = posY - mScreenHeight/2;

			float newTransPosY = newPosY - mScreenHeight/2;

			CardScript cs = GetCardScript(go);
			cs.ToggleSelectCard(orginalTransPosY, newTransPosY);

			CheckCardsDepth();
		}
	}

	/// <summary>
	/// A card counts as revealed when its id is not negative; only bacay can return true.
	/// </summary>
	public bool IsPlayerFlipAll3Cards()
	{
		if (mMode != CardDragDropScript.MODE_BACAY)
			return false;

		int count = 0;
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = GetCardScript(cardGo);
			if (cs.cardId >= 0) {
				count++;
			}
		}

		return count >= 3;
	}

	/// <summary>
	/// First removes from the caller's list every id already shown in the hand, so the caller's
	/// list is changed; then each remaining id flips the first still-face-down card. Example: hand
	/// {-1,7,-1} with ids {7,12,30} ends as {12,7,30}.
	/// </summary>
	public void FlipCards(List<int> lstCardId)
	{
		// Same list object as mLstCardGo, not a copy.
		List<GameObject> lstCardGo = mLstCardGo;
		for (int i = lstCardId.Count - 1; i >= 0; i--) {
			int cardId = lstCardId[i];
			foreach (GameObject cardGo in lstCardGo) {
				CardScript cs = cardGo.GetComponent<CardScript>();
				if (cs.cardId == cardId) {
					lstCardId.RemoveAt(i);
					break;
				}
			}
		}

		for (int i = 0; i < lstCardId.Count; i++) {
			int newCardId = lstCardId[i];
			foreach (GameObject cardGo in lstCardGo) {
				CardScript cs = cardGo.GetComponent<CardScript>();
				if (cs.cardId < 0) {
					cs.FlipToCardId(newCardId);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless some hand cards can group with cardId. Otherwise those cards move to the
	/// front (each inserted at 0, so their order reverses), and the new catched card is created at
	/// pointCard and inserted before them; the relayout then moves everything into the row.
	/// </summary>
	public void CatchCard(int cardId, Vector2 pointCard)
	{
		List<int> cardIdToPhom = GetListCardCanMakePhomWithACardId(cardId);
		if (cardIdToPhom == null || cardIdToPhom.Count == 0)
			return;
		
		foreach (int cId in cardIdToPhom) {
			GameObject go = FindCardView(cId);
			if (go != null) {
				mLstCardGo.Remove(go);
				mLstCardGo.Insert(0, go);
			}
		}

		//Create the catched card in hand
		Object prefab = Resources.Load("Card", typeof(Object));
		GameObject newObj = NGUITools.AddChild(gameObject, (GameObject)prefab);
		
		UIEventListener.Get(newObj).onClick = OnClickCard;
		UIEventListener.Get(newObj).onDrag = OnDragCard;
		UIEventListener.Get(newObj).onPress = OnPressCard;
		
		CardScript cs = newObj.GetComponent<CardScript>();
		cs.SetCardId(cardId);
		cs.SetPostion(pointCard);
		cs.SetCatched();
		mLstCardGo.Insert(0, newObj);
		
		LayoutCardList();
	}

	/// <summary>
	/// Appends the new card at the end, starting at the parent origin, and lets LayoutCardList move
	/// it into place.
	/// </summary>
	public void DrawCard(int cardId)
	{
		Object prefab = Resources.Load("Card", typeof(Object));
		GameObject newObj = NGUITools.AddChild(gameObject, (GameObject)prefab);
		CardScript cs = newObj.GetComponent<CardScript>();
		cs.SetCardId(cardId);
		cs.SetPostion(new Vector2(0,0));
		mLstCardGo.Add(newObj);
		
		UIEventListener.Get(newObj).onClick = OnClickCard;
		UIEventListener.Get(newObj).onDrag = OnDragCard;
		UIEventListener.Get(newObj).onPress = OnPressCard;

		LayoutCardList();
	}
	
	/// <summary>
	/// Returns (0,0) when no card has the id, which cannot be told apart from a card actually at
	/// the origin.
	/// </summary>
	public Vector2 GetCardPostion(int cardId)
	{
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			if (cs.cardId == cardId) {
				return cs.GetPostion();
			}
		}
		return new Vector2(0,0);
	}
	
	public void DestroyListCard(List<int> lstCardId)
	{
		for (int i = mLstCardGo.Count - 1; i >= 0; i--) {
			GameObject cardGo = mLstCardGo[i];
			CardScript cs = cardGo.GetComponent<CardScript>();
			if (lstCardId.Contains(cs.cardId)) {
				Destroy(cardGo);
				mLstCardGo.Remove(cardGo);
			}
		}
		LayoutCardList();
	}
	
	/// <summary>
	/// Rebuilds the hand order: cards of the best grouping come first, in group order, and are
	/// flagged selected when movePhomUp is true. The rest follow in ascending id order, unselected.
	/// The layout is applied without deal delay.
	/// </summary>
	public void XepBai(bool movePhomUp)
	{
		List<GameObject> newLstCardGo = new List<GameObject>();
		// May be null when no grouping case exists; IsListPhomContainsCardId then reports false
		// for every card, so the whole hand is sorted by id.
		List<List<int>> lstPhomToSort = GetListPhomTotNhat();
		
		if (lstPhomToSort != null && lstPhomToSort.Count > 0) {
			foreach (List<int> lstPhomBo in lstPhomToSort) {
				foreach (int cardId in lstPhomBo) {
					GameObject go = FindCardView(cardId);
					if (go != null) {
						CardScript cs = go.GetComponent<CardScript>();
						cs.selected = movePhomUp;
						newLstCardGo.Add(go);
					}
				}
			}
		}
		
		List<int> lstCardToSort = new List<int>();
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			int cardId = cs.cardId; 
			if (!IsListPhomContainsCardId(lstPhomToSort, cardId)) {
				lstCardToSort.Add(cardId);
			}
		}
		
		lstCardToSort.Sort();
		
		foreach (int cardId in lstCardToSort) {
			GameObject go = FindCardView(cardId);
			if (go != null) {
				CardScript cs = go.GetComponent<CardScript>();
				cs.selected = false;
				newLstCardGo.Add(go);
			}
		}
		
		mLstCardGo = newLstCardGo;
		LayoutCardList(false);
	}

	/// <summary>
	/// Linear search; returns the first card with the id, or null.
	/// </summary>
	private GameObject FindCardView(int cardId)
	{
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			if (cs.cardId == cardId) {
				return go;
			}
		}
		return null;
	}
	
	public bool IsListPhomContainsCardId(List<List<int>> aArrPhom, int cardId)
	{
		if (aArrPhom == null || aArrPhom.Count == 0)
			return false;
		
		foreach (List<int> phom in aArrPhom) {
			if (phom.Contains(cardId))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Same search as GetListPhomTotNhat but over selected cards only. Catched cards are collected
	/// whether selected or not, so an unselected catched card can never be used and the result
	/// becomes null.
	/// </summary>
	public List<List<int>> GetListPhomTotNhatSauKhiUserChon()
	{
		List<int> lstCardCatched = new List<int>();
		List<int> lstCardId = new List<int>();
		
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			
			if (cs.selected) {
				lstCardId.Add(cs.cardId);
			}

			if (cs.isCatched) {
				lstCardCatched.Add(cs.cardId);
			}
		}
		
		mArrPhomCase.Clear();
		List<List<int>> lstPhomReturn = new List<List<int>>();
		
		LayTatCaPhom(lstCardId, lstCardCatched, lstPhomReturn);
		
		if (mArrPhomCase.Count == 0)
			return null;
		
		// Keeps the case with the lowest point; on ties the earliest case found wins.
		int minPointInMap = 10000;
		List<List<int>> result = null;
		foreach (PhomCase phomCase in mArrPhomCase) {
			if (phomCase.point < minPointInMap) {
				minPointInMap = phomCase.point;
				result = phomCase.arrPhom;
			}
		}
		return result;
	}
	
	public List<List<int>> GetListPhomTotNhat()
	{
		List<int> lstCardCatched = new List<int>();
		List<int> lstCardId = new List<int>();
		
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			
			lstCardId.Add(cs.cardId);

			if (cs.isCatched) {
				lstCardCatched.Add(cs.cardId);
			}
		}
		
		mArrPhomCase.Clear();
		List<List<int>> lstPhomReturn = new List<List<int>>();
		
		LayTatCaPhom(lstCardId, lstCardCatched, lstPhomReturn);
		
		if (mArrPhomCase.Count == 0)
			return null;
		
		int minPointInMap = 10000;
		List<List<int>> result = null;
		foreach (PhomCase phomCase in mArrPhomCase) {
			if (phomCase.point < minPointInMap) {
				minPointInMap = phomCase.point;
				result = phomCase.arrPhom;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Depth-first search over group choices. A node whose remaining cards can form no group is a
	/// leaf. The leaf is stored only if no group holds more than one catched card and every catched
	/// card sits in some group. Otherwise each remaining card proposes runs (ids spaced 4 apart)
	/// and triples sharing id/4, and the search recurses on each choice. The same grouping reached
	/// in a different order is stored again.
	/// </summary>
	private void LayTatCaPhom(List<int> lstCardId, List<int> lstCatchCardId, List<List<int>> lstPhomReturn)
	{
		if (HasPhomOnListCard(lstCardId) == false) {
			bool daBatCardEat = false;
			int totalCardCatchUsed = 0;
			
			foreach (List<int> phomUsed in lstPhomReturn) {
				int count = 0;
				foreach (int cardId in lstCatchCardId) {
					if (phomUsed.Contains(cardId)) {
						count++;
						totalCardCatchUsed ++;
					}
				}
				if (count > 1) {
					daBatCardEat = true;
					break;
				}
			}
			
			// Example: with catched {20} and groups [[16,20,24]], count is 1 and the total used
			// equals 1, so the case is kept.
			if (daBatCardEat == false && totalCardCatchUsed == lstCatchCardId.Count) {
				List<int> newList = CloneListInt(lstCardId);
				PhomCase pCase = new PhomCase(lstPhomReturn, newList);
				mArrPhomCase.Add(pCase);
			}
		}
		
		for (int i = 0; i < lstCardId.Count; i++) {
			List<List<int>> lstPhom = new List<List<int>>();
			int cardId = lstCardId[i];
			
			//Straight
			if (lstCardId.Contains(cardId - 4) && lstCardId.Contains(cardId + 4)) {
				List<int> phom = new List<int>();
				phom.Add(cardId - 4);
				phom.Add(cardId);
				phom.Add(cardId + 4);
				lstPhom.Add(phom);
			}
			if (lstCardId.Contains(cardId + 4) && lstCardId.Contains(cardId + 8)) {
				List<int> phom = new List<int>();
				phom.Add(cardId);
				phom.Add(cardId + 4);
				phom.Add(cardId + 8);
				lstPhom.Add(phom);
			}
			if (lstCardId.Contains(cardId - 4) && lstCardId.Contains(cardId - 8)) {
				List<int> phom = new List<int>();
				phom.Add(cardId - 8);
				phom.Add(cardId - 4);
				phom.Add(cardId);
				lstPhom.Add(phom);
			}
			
			//Sam AKA Tu Quy
			List<int> lstCardSameMau = new List<int>();
			int mau = cardId / 4;
			for (int j = 0; j < lstCardId.Count; j++) {
				if (j == i)
					continue;
				int cardToCheck = lstCardId[j];
				int mauToCheck = cardToCheck / 4;
				
				if (mau == mauToCheck) {
					lstCardSameMau.Add(lstCardId[j]);
				}
			}
			// Two other cards sharing id/4 give one triple; three others give two triples, made
			// from others [0,1] and [1,2].
			if (lstCardSameMau.Count == 2) {
				List<int> phom = new List<int>();
				phom.Add(cardId);
				phom.Add(lstCardSameMau[0]);
				phom.Add(lstCardSameMau[1]);
				lstPhom.Add(phom);
			} else if (lstCardSameMau.Count == 3) {
				//Add them 2 phom
				List<int> phom1 = new List<int>();
				phom1.Add(cardId);
				phom1.Add(lstCardSameMau[0]);
				phom1.Add(lstCardSameMau[1]);
				
				List<int> phom2 = new List<int>();
				phom2.Add(cardId);
				phom2.Add(lstCardSameMau[1]);
				phom2.Add(lstCardSameMau[2]);
				
				lstPhom.Add(phom1);
				lstPhom.Add(phom2);
			}
			
			foreach (List<int> phom in lstPhom) {
				// Deep copies keep sibling branches from seeing each other's groups or removed
				// cards.
				List<List<int>> newPhomReturn = CloneListPhom(lstPhomReturn);
				newPhomReturn.Add(phom);
				List<int> newList = CloneListInt(lstCardId);
				foreach (int cId in phom) {
					newList.Remove(cId);
				}
				
				LayTatCaPhom(newList, lstCatchCardId, newPhomReturn);
			}
		}
	}
	
	/// <summary>
	/// Splits the hand into uncatched and catched cards. It then tries, in order: cards sharing
	/// cardIdCheck/4, the two cards 4 and 8 below, the two 4 and 8 above, and one card on each
	/// side. Each candidate list is filtered by CheckListCardCanRemoveFromCardAvail, and the first
	/// list that keeps two cards is returned; otherwise the result is null.
	/// </summary>
	public List<int> GetListCardCanMakePhomWithACardId(int cardIdCheck)
	{
		List<int> lstCardAviable = new List<int>();
		List<int> lstCardCatched = new List<int>();
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = cardGo.GetComponent<CardScript>();
			if (cs.isCatched == false) {
				lstCardAviable.Add(cs.cardId);
			} else {
				lstCardCatched.Add(cs.cardId);
			}
		}
		
		int mau = cardIdCheck / 4;
		List<int> lstCardSameMau = new List<int>();
		foreach (int cId in lstCardAviable) {
			int mauOfCid = cId / 4;
			if (mau == mauOfCid) {
				lstCardSameMau.Add(cId);
			}
		}
		
		if (lstCardSameMau.Count >= 2) {
			List<int> newList = CheckListCardCanRemoveFromCardAvail(lstCardSameMau, lstCardAviable, lstCardCatched);
			if (newList.Count >= 2) {
				// Three cards sharing id/4 survived, so the first is dropped to return a pair.
				if (newList.Count == 3){
					newList.RemoveAt(0);
				}
				return newList;
			}
		}
		
		if (lstCardAviable.Contains(cardIdCheck - 4) && lstCardAviable.Contains(cardIdCheck - 8)){
			List<int> listCardToRemove = new List<int>();
			listCardToRemove.Add(cardIdCheck - 4);
			listCardToRemove.Add(cardIdCheck - 8);

			List<int> newListCardToRemove = CheckListCardCanRemoveFromCardAvail(listCardToRemove, lstCardAviable, lstCardCatched);
			
			if (newListCardToRemove.Count >= 2)
			{
				return newListCardToRemove;
			}
		}

		if (lstCardAviable.Contains(cardIdCheck + 4) && lstCardAviable.Contains(cardIdCheck + 8)){
			List<int> listCardToRemove = new List<int>();
			listCardToRemove.Add(cardIdCheck + 4);
			listCardToRemove.Add(cardIdCheck + 8);
			
			List<int> newListCardToRemove = CheckListCardCanRemoveFromCardAvail(listCardToRemove, lstCardAviable, lstCardCatched);
			
			if (newListCardToRemove.Count >= 2)
			{
				return newListCardToRemove;
			}
		}
		
		if (lstCardAviable.Contains(cardIdCheck - 4) && lstCardAviable.Contains(cardIdCheck + 4)){
			List<int> listCardToRemove = new List<int>();
			listCardToRemove.Add(cardIdCheck - 4);
			listCardToRemove.Add(cardIdCheck + 4);

			List<int> newListCardToRemove = CheckListCardCanRemoveFromCardAvail(listCardToRemove, lstCardAviable, lstCardCatched);
			
			if (newListCardToRemove.Count >= 2)
			{
				return newListCardToRemove;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Mutates and returns the given list, dropping any card whose removal from the available cards
	/// would leave some catched card unable to group. Example: catched 20 with available {16,24};
	/// removing 16 breaks 20's run, so 16 is dropped.
	/// </summary>
	private List<int> CheckListCardCanRemoveFromCardAvail(List<int> lstCardNeedRemove, List<int> lstCardAvail, List<int> lstCardCatched)
	{
		for (int i = lstCardNeedRemove.Count - 1; i >= 0; i--) {
			int cardRemoveCheck = lstCardNeedRemove[i];
			List<int> lstCardAfterRemove = CloneListInt(lstCardAvail);
			lstCardAfterRemove.Remove(cardRemoveCheck);
			if (IsArrayCardCanMakePhomWithArray(lstCardCatched, lstCardAfterRemove) == false) {
				lstCardNeedRemove.RemoveAt(i);
			}
		}
		return lstCardNeedRemove;
	}
	
	private List<int> CloneListInt(List<int> lstInput)
	{
		return new List<int>(lstInput);
	}
	
	private List<List<int>> CloneListPhom(List<List<int>> lstInput)
	{
		return lstInput.ConvertAll(phom => new List<int>(phom));
	}
	
	/// <summary>
	/// True when any card can form a triple with two of the other cards, either by sharing id/4 or
	/// by a run spaced 4 apart.
	/// </summary>
	private bool HasPhomOnListCard(List<int> arrCardId)
	{
		foreach (int cardId in arrCardId) {
			List<int> arr = new List<int>(new int[]{cardId});
			List<int> arrCard = CloneListInt(arrCardId);
			arrCard.Remove(cardId);
			
			if (IsArrayCardCanMakePhomWithArray(arr, arrCard)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only when every card in lstCardCheck finds two partners in lstCardAvail; an empty check
	/// list returns true. Example: 20 with {16,24} passes through the last run test.
	/// </summary>
	private bool IsArrayCardCanMakePhomWithArray(List<int> lstCardCheck, List<int> lstCardAvail)
	{
		foreach (int cardId in lstCardCheck) {
			int mau = cardId / 4;
			int count = 0;
			foreach (int cid in lstCardAvail) {
				int mauConsider = cid / 4;
				if (mauConsider == mau) {
					count ++;
				}
			}
			if (count >= 2) {
				continue;
			}
			
			if (lstCardAvail.Contains(cardId - 4) && lstCardAvail.Contains(cardId - 8)) {
				continue;
			}
			
			if (lstCardAvail.Contains(cardId + 4) && lstCardAvail.Contains(cardId + 8)) {
				continue;
			}
			
			if (lstCardAvail.Contains(cardId - 4) && lstCardAvail.Contains(cardId + 4)) {
				continue;
			}
			
			return false;
		}
		return true;
	}

	/// <summary>
	/// Moves the dragged card by the touch delta in UI units, then raises the first other card
	/// whose rect overlaps it and lowers the one raised before; bacay and lieng ignore drags.
	/// </summary>
	public void OnDragCard(GameObject go, Vector2 delta)
	{
		if (mMode == CardDragDropScript.MODE_BACAY || mMode == CardDragDropScript.MODE_LIENG ||
		    mMode == CardDragDropScript.MODE_LIENG_9p)
			return;
		
		float mScreenWidth = 1136f;
		float mScreenHeight = 1136f / UICamera.mainCamera.aspect;
		float SELECTED_OFFSET_Y = 34.800003f;
		
		//Padding bottom
		float posY = CARD_BOTTOM_PADDING + 116f * scale/2;
		
		float newPosY = posY + SELECTED_OFFSET_Y;
		
		float orginalTransPosY = posY - mScreenHeight/2;
		float newTransPosY = newPosY - mScreenHeight/2;
		
		Vector3 currentPos = go.transform.localPosition;
		
		// Assigning a Vector2 to localPosition sets z to 0.
		go.transform.localPosition = new Vector2(currentPos.x + AdjustScreenTouchValue(delta.x), currentPos.y + AdjustScreenTouchValue(delta.y));
		
		onDragCard = true;
		
		CardScript cs = GetCardScript(go);
		Rect rect = cs.GetCardRect();
		
		bool isOverlap = false;
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cardCheck = GetCardScript(cardGo);
			if (cs.cardId == cardCheck.cardId)
				continue;
			
			Rect card2 = cardCheck.GetCardRect();
			if (rect.Overlaps(card2)) {
				if (cardIdOverlap != cardCheck.cardId) {
					if(cardIdOverlap >= 0) {
						CardScript oldCard = GetCardScript(cardIdOverlap);
						if (oldCard != null)
							oldCard.MoveTo(new Vector2(oldCard.GetCardRect().x, orginalTransPosY));
					}
					
					cardIdOverlap = cardCheck.cardId;
					cardCheck.MoveTo(new Vector2(cardCheck.GetCardRect().x, newTransPosY));
				}
				isOverlap = true;
				break;
			}
		}
		
		// Nothing overlaps any more, so the previously raised card returns to resting height.
		if (!isOverlap && cardIdOverlap >= 0) {
			CardScript cardCheck = GetCardScript(cardIdOverlap);
			cardCheck.MoveTo(new Vector2(cardCheck.GetCardRect().x, orginalTransPosY));
			cardIdOverlap = -1;
		}
	}

	/// <summary>
	/// Linear search through the hand; null when no card has the id.
	/// </summary>
	public CardScript GetCardScript(int cardId)
	{
		foreach (GameObject cardGo in mLstCardGo) {
			CardScript cs = GetCardScript(cardGo);
			if (cardId == cs.cardId) {
				return cs;
			}
		}
		return null;
	}

	public CardScript GetCardScript(GameObject go)
	{
		return go.GetComponent<CardScript>();
	}

	/// <summary>
	/// If a card was raised under the drop, the dragged card is reinserted right after it; if that
	/// id is not found, index stays 0 and the card goes to position 1. The relayout then puts the
	/// raised card back at resting height unless it is selected.
	/// </summary>
	public void OnDragCardEnd(GameObject go)
	{
		if (mMode == CardDragDropScript.MODE_BACAY)
			return;

		if (cardIdOverlap >= 0) {
			mLstCardGo.Remove(go);
			
			int index = 0;
			for (int i = 0; i < mLstCardGo.Count; i++) {
				GameObject cardGoCheck = mLstCardGo[i];
				int cId = GetCardScript(cardGoCheck).cardId;
				if (cId == cardIdOverlap) {
					index = i;
					break;
				}
			}
			
			mLstCardGo.Insert(index + 1, go);
			cardIdOverlap = -1;
		}
		LayoutCardList();
	}

	/// <summary>
	/// Press lifts the card to depth 100 so it draws above the row while dragged; releasing after a
	/// drag completes the drop. Bacay ignores presses.
	/// </summary>
	public void OnPressCard(GameObject go, bool press)
	{
		if (mMode == CardDragDropScript.MODE_BACAY)
			return;

		Debug.Log("OnPress Card");
		if (press) {
			CardScript cs = go.GetComponent<CardScript>();
			cs.SetDepth(DEPTH_TOP_MOST);
		}
		
		if (onDragCard && !press) {
			onDragCard = false;
			OnDragCardEnd(go);
		}
	}
	
	/// <summary>
	/// Returns the id to reveal for a clicked face-down card, or a negative value for none.
	/// </summary>
	public delegate int GetCardToFlipDelegate();
}
