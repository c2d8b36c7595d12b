/*
 * Arranges thirteen card objects in three rows of 3, 5 and 5 under an NGUI panel. In arrange mode
 * the player drags one card onto another to swap them, and a hand-rank label is shown beside each
 * row. The order of mLstCardGo is the shared state: indices 0-2 are the top row (chi3), 3-7 the
 * middle (chi2) and 8-12 the bottom (chi1). LayoutCardList places cards from that order and
 * CheckChi rates the rows from it. InitCard and the mode setters relayout and then call CheckChi,
 * while the ShowCard overloads reveal ids with restacked depths. Start must run first, because it
 * creates the labels CheckChi and Reset use.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardMaubinh6h : MonoBehaviour {
	/// <summary>
	/// List order decides row membership and position; swapping two entries swaps the cards on
	/// screen at the next layout.
	/// </summary>
	private List<GameObject> mLstCardGo = new List<GameObject> ();
	public const float CARD_BOTTOM_PADDING = 10f;
	private const int DEPTH_START = 50;
	/// <summary>
	/// Cards take depths from 50 upward, at most 50+13+13 = 76 in ShowCard, so 100 keeps a pressed
	/// card and the labels above every card.
	/// </summary>
	private const int DEPTH_TOP_MOST = 100;
	/// <summary>
	/// True means arrange mode: full-size spacing, drags allowed and row labels shown. False means
	/// done mode with a compact overlapping layout.
	/// </summary>
	private bool mInEditMode = false;
	/// <summary>
	/// Set while a card is being dragged, so that the following release runs the swap logic once.
	/// </summary>
	private bool onDragCard = false;
	
	/// <summary>
	/// Left edge for the row labels, just right of the widest row: (89 + 89*4)/2 + 5 = 227.5.
	/// </summary>
	private float xChiNameLeft;

	
	/// <summary>
	/// Index 0 holds the bottom-row label and index 2 the top-row label, matching the chi1..chi3
	/// order in CheckChi.
	/// </summary>
	private GameObject[] arrGoChiName = new GameObject[3];	
	
	
	public void Start() {
		this.GetComponent<UIPanel>().depth = 2;	// mechanic: bat dau tu depth = 2		
		
		float cardWidth = 89f;
		float cardHeight = 116f;	
		float parentCardWindowHeight = 640f;
		
		// so khe giua cac la bai
		float padding = 5;
		float xPadding = cardWidth;
		float yPadding = cardHeight;
		
		// mac dinh arrange 4 con bai
		float cardWindowWidth = cardWidth + xPadding*4;
		xChiNameLeft = cardWindowWidth/2+padding;		
		float cardWindowHeight = cardHeight+yPadding*2;
		
		// Same formula as the edit-mode yCard in LayoutCardList: -(320 - 348 - 10 + 58) = -20. The
		// labels therefore line up with the rows at -20, -136 and -252.
		float yChiName = -(parentCardWindowHeight/2 - cardWindowHeight - CARD_BOTTOM_PADDING + 58);
		for (int i = 0; i < 3; i++) {
			Object spriteEffectPref = Resources.Load("SpriteEffect", typeof(Object));
			GameObject goChiName = NGUITools.AddChild(gameObject, (GameObject) spriteEffectPref);
			EffectSpriteScript spChiName = goChiName.GetComponent<EffectSpriteScript>();
			spChiName.SetPostion(new Vector2(xChiNameLeft, yChiName));
			spChiName.SetDepth(DEPTH_TOP_MOST);
			goChiName.SetActive(false);
			
			
			// Stored in reverse so the first label made, which sits beside the top row, lands at
			// index 2.
			arrGoChiName[2-i] = goChiName;
			
			yChiName -= yPadding;
		}
		
	}
	
	/// <summary>
	/// Removes the dark overlay from every card and restacks them at depths 50..62 in list order.
	/// </summary>
	public void ClearBlackLayoutForCards () {
		int currentDepth = DEPTH_START;
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			cs.ShowBlackOverlay(false);
			cs.SetDepth(currentDepth++);
		}
	}
	
	public void CheckChi () {
		// Labels exist only after Start; before that there is nothing to show or hide.
		if (arrGoChiName[0] == null) {
			return;	
		}
		if (mInEditMode) {
			foreach (GameObject go in arrGoChiName) {
				if (go != null) {
					go.SetActive(true);
				}
			}
			// Labels are switched on even when there are no cards yet, so they keep whatever
			// sprite they showed last.
			if (mLstCardGo.Count < 13) {
				// chua initCard
				return;
			}
			
			List<int> chi1 = new List<int>();
			List<int> chi2 = new List<int>();
			List<int> chi3 = new List<int>();
			
				
			
			// The top three slots make chi3, the middle five chi2 and the bottom five chi1.
			for (int i=0;i<=2;i++) {
				GameObject go = mLstCardGo[i];
				chi3.Add (go.GetComponent<CardScript>().cardId);

			}
			for (int i=3;i<=7;i++) {
				GameObject go = mLstCardGo[i];
				chi2.Add (go.GetComponent<CardScript>().cardId);

			}
			for (int i=8;i<=12;i++) {
				GameObject go = mLstCardGo[i];
				chi1.Add (go.GetComponent<CardScript>().cardId);
			}

			

			
			// Each row's ids are rated by MaubinhChiChecker, and the rating id is mapped to a
			// sprite name for its label.
			int chi1Id = MaubinhChiChecker.checkChi(chi1);
			int chi2Id = MaubinhChiChecker.checkChi(chi2);
			int chi3Id = MaubinhChiChecker.checkChi(chi3);
			
			string chi1Name = MaubinhChiChecker.getBinhSpriteName(chi1Id);
			string chi2Name = MaubinhChiChecker.getBinhSpriteName(chi2Id);
			string chi3Name = MaubinhChiChecker.getBinhSpriteName(chi3Id);
			
			
			EffectSpriteScript spChi1 = arrGoChiName[0].GetComponent<EffectSpriteScript>();
			spChi1.SetSpriteName(chi1Name);
			// Shifting x by half the sprite width puts a centred sprite's left edge at
			// xChiNameLeft, so labels of different widths stay left-aligned. The y position is
			// kept.
			Vector2 chi1Pos = new Vector2(xChiNameLeft+spChi1.GetSpriteSize().x/2, spChi1.GetPosition().y);
			spChi1.SetPostion(chi1Pos);
			
			
			EffectSpriteScript spChi2 = arrGoChiName[1].GetComponent<EffectSpriteScript>();
			spChi2.SetSpriteName(chi2Name);
			Vector2 chi2Pos = new Vector2(xChiNameLeft+spChi2.GetSpriteSize().x/2, spChi2.GetPosition().y);
			spChi2.SetPostion(chi2Pos);
			
			
			EffectSpriteScript spChi3 = arrGoChiName[2].GetComponent<EffectSpriteScript>();
			spChi3.SetSpriteName(chi3Name);
			Vector2 chi3Pos = new Vector2(xChiNameLeft+spChi3.GetSpriteSize().x/2, spChi3.GetPosition().y);
			spChi3.SetPostion(chi3Pos);
			
			
		} else {
			// the opposite
			foreach (GameObject go in arrGoChiName) {
				go.SetActive(false);
			}
			
		}
	}	
	
	/**
     * Init card in the first time
     */
	public void InitCard (List<int> lstCardId) {
		// Plays the staggered deal animation.
		InitCard(lstCardId, true); // default delay	
	}
	
	/// <summary>
	/// Cards are appended to any already in the list, so Reset should come first for a new deal.
	/// Layout only happens when the total is exactly 13.
	/// </summary>
	public void InitCard (List<int> lstCardId, bool dealDelay) {
		mInEditMode = true;
		foreach (int cardId in lstCardId) {
			Object cardPref = Resources.Load("Card", typeof(Object));
			GameObject cardInst = NGUITools.AddChild(gameObject, (GameObject) cardPref);
			CardScript cs = cardInst.GetComponent<CardScript>();
			cs.SetCardId(cardId);
			mLstCardGo.Add(cardInst);
			
			// Dragging moves the card; releasing after a drag runs OnDragCardEnd through
			// OnPressCard.
			UIEventListener.Get(cardInst).onDrag = OnDragCard;
			UIEventListener.Get(cardInst).onPress = OnPressCard;
		}
		
		LayoutCardList(dealDelay);
		CheckChi();
		
	}
	
	public void ToggleArrange () {
		mInEditMode = !mInEditMode;
		LayoutCardList(false);
		CheckChi();
	}
	
	public void SetArrangeMode() {
		mInEditMode = true;
		LayoutCardList(false);
		CheckChi();
	}
	
	public void SetDoneMode() {
		mInEditMode = false;
		LayoutCardList(false);
		CheckChi();
	}
	
	public void LayoutCardList() {
		LayoutCardList(false);	
	}
	
	public void LayoutCardList (bool dealDelay) {
		
		float cardWidth = 89f;
		float cardHeight = 116f;
		float cardWidthSmall = 80.1f;
		float cardHeightSmall = 58f;
		
		Debug.Log ("------- Num card: "+mLstCardGo.Count);
		
		// Any count other than 13 leaves cards where they are.
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}
		
		float parentCardWindowHeight = 640f;
		
		
		float xPadding;
		float yPadding;
		// Arrange mode spaces cards by their full size. Done mode overlaps them at 80.1 across and
		// 58 down.
		if (mInEditMode) {
			xPadding = cardWidth;
			yPadding = cardHeight;
		} else {
			xPadding = cardWidthSmall;
			yPadding = cardHeightSmall;	
		}
		
		// mac dinh arrange 4 con bai
		float cardWindowWidthBottomLust = cardWidth + xPadding*4;
		// Width of the three-card top row, used to centre it over the five-card rows.
		float cardWindowWidthMidLust = cardWidth + xPadding*2;
		
		// phai chase lai cho giong goc nhat
		float xCardFirstBottomLust = -cardWindowWidthBottomLust/2 + cardWidth/2;
		// In arrange mode the bottom rows start at -222.5 + 44.5 = -178 (x = -178, -89, 0, 89,
		// 178) and the top row starts at -89. In done mode the five-card rows start at -160.2 and
		// step by 80.1.
		float xCardFirstMidLust = -cardWindowWidthMidLust/2 + cardWidth/2;
	
		float cardWindowHeight = cardHeight+yPadding*2;
		
		// Arrange mode gives -20 and done mode -(320 - 232 - 10 + 58) = -136. Done-mode rows land
		// at -136, -194 and -252, so the bottom row stays at -252 in both modes.
		float yCard = -(parentCardWindowHeight/2 - cardWindowHeight - CARD_BOTTOM_PADDING + 58);
		
		
		
		// Each card starts 0.1 s after the previous one, so the thirteenth card waits 1.2 s.
		float delaySpan = 0;
		
		int currentCardDepth = DEPTH_START;
		
		float xCard = xCardFirstMidLust;
		// Depth rises in list order (top row 50-52, middle 53-57, bottom 58-62), so lower rows
		// draw over upper ones where they overlap.
		for (int i=0;i<=2;i++) {
			GameObject go = mLstCardGo[i];
			CardScript cs = go.GetComponent<CardScript>();
			if (dealDelay) {
				StartCoroutine(cs.MoveToAfterDelay(new Vector2(xCard, yCard), delaySpan));
			} else {
				cs.MoveTo(new Vector2(xCard, yCard));
			}
			
			Debug.Log ("--- xCard : "+xCard);
			
			cs.SetDepth(currentCardDepth);
			currentCardDepth ++;
			xCard += xPadding;	
			delaySpan += 0.1f;
		}
		
		xCard = xCardFirstBottomLust;
		// Each following row sits one yPadding lower and restarts at the left of the five-card
		// width.
		yCard -= yPadding;
		
		for (int i=3;i<=7;i++) {
			
			GameObject go = mLstCardGo[i];
			CardScript cs = go.GetComponent<CardScript>();
			
			if (dealDelay) {
				StartCoroutine(cs.MoveToAfterDelay(new Vector2(xCard, yCard), delaySpan));
			} else {
				cs.MoveTo(new Vector2(xCard, yCard));
			}
			cs.SetDepth(currentCardDepth);
			currentCardDepth ++;
			
			xCard += xPadding;
			delaySpan += 0.1f;
		}
		
		xCard = xCardFirstBottomLust;
		yCard -= yPadding;
		for (int i=8;i<=12;i++) {
			GameObject go = mLstCardGo[i];
			CardScript cs = go.GetComponent<CardScript>();
			if (dealDelay) {
				StartCoroutine(cs.MoveToAfterDelay(new Vector2(xCard, yCard), delaySpan));
			} else {
				cs.MoveTo(new Vector2(xCard, yCard));
			}
			
			cs.SetDepth(currentCardDepth);
			currentCardDepth ++;
			xCard += xPadding;
			delaySpan += 0.1f;
		}
		
		
		
	}	
	
	
	/// <summary>
	/// Ids are read from last to first: the bottom row reversed comes first, then the middle row,
	/// then the top row.
	/// </summary>
	public List<int> GetListCardIdBinh () {
		List<int> lstCardId = new List<int>();
		
		
		// make sure no change over here
		for (int i=mLstCardGo.Count-1;i>=0;i--) {
			CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
			lstCardId.Add(cs.cardId);
		}
		
		return lstCardId;
	}
	
	/**
     * reset table
     */
	
	public void Reset () {
		// Destroys all card objects and hides the labels; mInEditMode is left unchanged.
		foreach (GameObject card in mLstCardGo) {
			Destroy(card);
		}
		mLstCardGo.Clear();
		
		foreach (GameObject wrk in arrGoChiName) {
			wrk.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Darkens every face-up card (id &gt;= 0) and restacks all of them at 50..62. It then flips
	/// only the row for chi (1 bottom, 2 middle, 3 top) to the given ids at depths 63 and up, so
	/// that row draws on top.
	/// </summary>
	public void ShowCard(List<int> arrCardId, int chi) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}
		
		int z = DEPTH_START;
		
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			
			if (cs.cardId >= 0) {
				cs.ShowBlackOverlay(true);
			}
			
			cs.SetDepth(z++);
		}
		
		// arrCardId[0..4] go to slots 8..12 in order; a shorter list leaves the row untouched.
		if (chi == 1 && arrCardId.Count >= 5) {
			for (int i = 8; i <= 12; i++) {
				CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
				cs.FlipToCardId(arrCardId[i-8]);
				cs.SetDepth(z++);
			}
		}
		
		if (chi == 2 && arrCardId.Count >= 5) {
			for (int i = 3; i <= 7; i++) {
				CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
				cs.FlipToCardId(arrCardId[i-3]);
				cs.SetDepth(z++);
			}
		}
		
		if (chi == 3 && arrCardId.Count >=3 ) {
			for (int i = 0; i <= 2; i++) {
				CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
				cs.FlipToCardId(arrCardId[i]);
				cs.SetDepth(z++);
			}
		}
	}
	
	/// <summary>
	/// Reveals all 13 slots from arrCardId[0..12]; a list shorter than 13 throws when indexed.
	/// </summary>
	public void ShowCard(List<int> arrCardId) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}	
		
		int z = DEPTH_START;
		
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			
			if (cs.cardId >= 0) {
				cs.ShowBlackOverlay(true);
			}
			
			cs.SetDepth(z++);
		}
		for (int i=0;i<=12;i++) {
			CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
			cs.FlipToCardId(arrCardId[i]);
			cs.SetDepth(z++);
		}
	}
	
	/// <summary>
	/// Same as the int overload but adds no dark overlay; each id is cast to int.
	/// </summary>
	public void ShowCard(List<long> arrCardId) {
		if (mLstCardGo == null || mLstCardGo.Count != 13) {
			return;
		}	
		
		int z = DEPTH_START;
		
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			
			cs.SetDepth(z++);
		}
		for (int i=0;i<=12;i++) {
			CardScript cs = mLstCardGo[i].GetComponent<CardScript>();
			cs.FlipToCardId((int)arrCardId[i]);
			cs.SetDepth(z++);
		}
	}
	
	// lat ve di vua de so sanh
	public void FlipDownToCompareChi () {
		// Leaving arrange mode first hides the labels and compacts the layout. Ids of -1 then keep
		// ShowCard from darkening these cards.
		if (mInEditMode) {
			ToggleArrange();
		}
		
		// reset cardid ->
		
		foreach (GameObject go in mLstCardGo) {
			CardScript cs = go.GetComponent<CardScript>();
			cs.SetCardId(-1);
		}
	}	

	
	public float AdjustScreenTouchValue (float input) {
		// Converts screen pixels to the 640-unit layout height; on a 1280-pixel-high screen the
		// ratio is 0.5, so a 10-pixel drag moves 5 units.
		float ratio = 640f/Screen.height*1f;
		return input*ratio;
	} 
	
	/// <summary>
	/// Only arrange mode lets cards move. Assigning a Vector2 to localPosition sets z to 0.
	/// </summary>
	public void OnDragCard(GameObject go, Vector2 delta) {
		if (!mInEditMode) {
			return;
		}
		
		Vector3 cardPos = go.transform.localPosition;
		go.transform.localPosition = new Vector2(cardPos.x + AdjustScreenTouchValue(delta.x), cardPos.y + AdjustScreenTouchValue(delta.y));
		
		onDragCard = true;
		
	}
	
	// lazy nemaes, only for drag state, press = false
	public void OnPressCard (GameObject go, bool press) {
		if (!mInEditMode) {
			return;
		}
		
		if (press) {
			CardScript cs = go.GetComponent<CardScript>();
			// Lifts the pressed card above every other card while it is held; the next layout
			// restores list-order depths.
			cs.SetDepth(DEPTH_TOP_MOST);
			
		}
		
		// boi vi onDragCardEnd khong chinh sac lam dung ,
		// nen touch press se get back -> sua
		
		if (onDragCard && !press) {
			// Clearing the flag first means a press and release with no drag in between never
			// triggers a swap.
			onDragCard = false;
			OnDragCardEnd(go);
		}
	}
	
	/// <summary>
	/// The drop target is the first other card, in list order, whose centre lies inside the dragged
	/// card's rect.
	/// </summary>
	public void OnDragCardEnd(GameObject goDrag) {
		
		CardScript cs = goDrag.GetComponent<CardScript>();
		
		Rect rectSrc = cs.GetCardRect();
		// check overlap voi card khac ->
		
		GameObject goTargetCard = null;
		foreach (GameObject goCard in mLstCardGo) {
			CardScript csCard = goCard.GetComponent<CardScript>();
			// Cards are told apart by cardId, so any card sharing the dragged card's id is skipped
			// as well.
			if (cs.cardId == csCard.cardId) {
				continue;	
			}
			
			Rect rectCard = csCard.GetCardRect();
			
			// so sanh vi tri tam cua cac card
			bool overlapped = rectSrc.Contains(new Vector2(rectCard.x+rectCard.width/2, rectCard.y+rectCard.height/2));
			if (overlapped) {
				goTargetCard = goCard;
				break;
			}
			
		}
		
		// hv tham so
		if (goTargetCard != null) {
			// Finds the list positions of the dragged card and the target before either is
			// removed.
			int index = 0;
			int srcIdx = 0;
			int desIdx = 0;
			foreach (GameObject goCard in mLstCardGo) {
				if (goDrag == goCard) {
					srcIdx = index;
				} else if (goTargetCard == goCard) {
					desIdx = index;
				}
				index++;
			}
			
			// move tu id 1 -> 2, thi id2 -> 1, id1 -> 2
			mLstCardGo.Remove(goTargetCard);
			mLstCardGo.Remove(goDrag);
			
			if (desIdx < srcIdx) {
				mLstCardGo.Insert(desIdx, goDrag);
				mLstCardGo.Insert(srcIdx, goTargetCard);
			} else {
				mLstCardGo.Insert(srcIdx, goTargetCard);
				mLstCardGo.Insert(desIdx, goDrag);
			}
		}
		
		// Relayout snaps every card back to its slot, including a card dropped on empty space.
		// CheckChi then re-rates the rows after a swap.
		LayoutCardList();
		CheckChi();
	}
	
}
