/*
 * Drives the visible side of an NGUI poker table: it spawns, moves, flips and destroys card, chip,
 * pot and dealer-button objects as a match advances. Server seats are turned into table positions
 * by GetTblPs, counted from srv6hPos. The avatar point for a seat comes from the
 * GetAvatarPokerScreenPos delegate, which must be assigned before any seat layout call. Seat cards
 * live in htbListCard keyed by server seat, while each seat's chip and label objects are found by
 * the names CHIP_n and POT_n, so PlayerInitPot must create them before they are shown or moved.
 * Chip flights are coroutines that start a PokerChipScript with this object as listener, and the
 * FlyingChipListener methods at the end reveal the target chip, label or common pot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PokerDeck : GambDeck, FlyingChipListener
{
	/// <summary>
	/// Returns the avatar point for a server seat, with srv6hPos as the reference seat; card, chip,
	/// pot and dealer layout call it without a null check and add fixed offsets to its result.
	/// </summary>
	public delegate Vector2 GetAvatarPokerScreenPositionDelegate(int srv6hPos, int srvPos);
	
	/// <summary>
	/// Bit flags, each a distinct power of two, so several can be combined with OR.
	/// </summary>
	public const int BOARD_TOP = 2;
	public const int BOARD_BOTTOM = 4;
	public const int BOARD_ALIGN_X_CENTER = 8; //CARD CHUNG MUON DI CHUYEN DEU TU TRAI QUA PHAI
	public const int BOARD_ALIGN_V_RIGHT = 16; // PHOM. MUON DI CHUYEN DEN PANEL NAO THI SO SANH VOI X
	public const int BOARD_ALIGN_V_LEFT = 32;
	public const int BOARD_ALIGN_H_TOP = 64;
	public const int BOARD_ALIGN_H_BOTTOM = 128;
	public const int BOARD_ALIGN_Y_CENTER = 256;
	public const int BOARD_RIGHT = 512;
	public const int BOARD_LEFT = 1024;
	
	/// <summary>
	/// Tilt passed to RotateTo for the left and right hole card; PlayerFold also reuses ROTATE_LEFT
	/// as a 15-unit shift.
	/// </summary>
	public const int ROTATE_LEFT = 15;
	public const int ROTATE_RIGHT = -15;
	
	private GameObject goDealer;
	
	/// <summary>
	/// Maps a client position to a blind pot GameObject carrying PotBlind; PlayerSetBlind,
	/// PlayerAddBlind and HideAllBindPot cast its values and use them directly.
	/// </summary>
	Hashtable htbBlindPot = new Hashtable();
	/// <summary>
	/// Hole cards per server seat 0..8, each value a List of card GameObjects; SetupBlindPot must
	/// fill it first, since ClearCard casts each entry and uses it with no null check.
	/// </summary>
	public Hashtable htbListCard = new Hashtable();
	Hashtable htbListChip = new Hashtable();
	
	/// <summary>
	/// Running chip total per common pot index, added to in PlayerFlyChipToCommonPot and shown when
	/// that flight lands; zeroed by ResetGame and MatchInitCommonPot.
	/// </summary>
	public long[] htbCommonBlindPot = new long[10]; // pot
	
	/// <summary>
	/// The five board cards made by MatchInitCommonCards; a cardId of -1 marks one still face down.
	/// </summary>
	public List<GameObject> lstCommonCard = new List<GameObject>();
	
	/// <summary>
	/// Common pot display objects indexed by pot number, filled by MatchInitCommonPot;
	/// ShowCommonPot and HideCommonPot index it directly, so a pot number at or past its count
	/// throws.
	/// </summary>
	private List<GameObject> lstCommonPot = new List<GameObject>();
	
	/// <summary>
	/// Server seat holding the dealer button, or -1 when none is placed.
	/// </summary>
	int lastDealer = -1;
	
	/// <summary>
	/// Name prefixes joined with a server seat or pot number; GameObject.Find searches the whole
	/// scene by these names, so each name must belong to one object.
	/// </summary>
	string PREFIX_POT = "POT_";
	string PREFIX_COMMON_POT = "COMMON_POT_";
	string PREFIX_CHIP = "CHIP_";
	
	/// <summary>
	/// Child names under the chip and pot objects; showing or hiding a seat's blind toggles these
	/// children, not the named parent, so the parent stays active and GameObject.Find can still
	/// reach it.
	/// </summary>
	string GO_CHIP = "SpriteChip";
	string GO_POT = "LabelKoin";
	
	public RoundTimeScript mRoundTime;
	
	public GetAvatarPokerScreenPositionDelegate GetAvatarPokerScreenPos;
	
	/// <summary>
	/// Replaces the card table with nine empty lists for seats 0..8, dropping any earlier lists
	/// without destroying their cards.
	/// </summary>
	public void SetupBlindPot(){
		htbListCard = new Hashtable();
		for(int i=0; i<=8; i++){
			htbListCard.Add(i, new List<GameObject>());
		}
	}
	
	/// <summary>
	/// Empties the table between hands: zeroes all ten pot totals and destroys every seat's cards,
	/// its CHIP_ and POT_ objects, the board cards and the dealer button. Common pot objects in
	/// lstCommonPot are left in place.
	/// </summary>
	public void ResetGame(){
		for(int i=0; i<10; i++){
			htbCommonBlindPot[i] = 0;
		}
		
		for(int clientPos=0; clientPos<9; clientPos++){
			List<GameObject> lstCard = (List<GameObject>)htbListCard[clientPos];
			if(lstCard != null){
				foreach(GameObject goCard in lstCard){
					Destroy(goCard);
				}
				// Clearing keeps the list in htbListCard, so later calls still find an entry for
				// the seat.
				lstCard.Clear();
			}
			
			GameObject goChip = GameObject.Find(PREFIX_CHIP + clientPos);
			if(goChip != null){
				Destroy(goChip);
			}
			
			
			GameObject goPot = GameObject.Find(PREFIX_POT + clientPos);
			if(goPot != null){
				Destroy(goPot);
			}
		}
		if(lstCommonCard != null){
			foreach(GameObject goCard in lstCommonCard){
				Destroy(goCard);
			}
			lstCommonCard.Clear();
		}
		if(goDealer != null){
			Destroy(goDealer);
			goDealer = null;
		}
		lastDealer = -1;
	}
	
	/// <summary>
	/// Loads the dealer button once and reuses it. Each call snaps it back to this object's local
	/// origin before MoveTo, so it always travels from there to the seat offset given by
	/// GetDealerPosOnTbl.
	/// </summary>
	public void SetPokerDealer(int srv6hPos, int srvPos){
		if(goDealer == null){
			Object prefab = Resources.Load("PokerDealer", typeof(Object));
		goDealer = NGUITools.AddChild(gameObject, (GameObject)prefab);
			}
		
		// Kept so RemoveDealerWhenPlayerLeave can tell whether the leaving seat holds the button.
		this.lastDealer = srvPos;
		Vector2 pos = GetDealerPosOnTbl(srv6hPos, srvPos);
		CommonGo com = goDealer.GetComponent<CommonGo>();
		goDealer.transform.localPosition = new Vector2(0, 0);
		com.MoveTo(pos);
	}
	
	/// <summary>
	/// Only the dealer's own seat leaving removes the button; any other seat is ignored.
	/// </summary>
	public void RemoveDealerWhenPlayerLeave(int srvPos){
		if(srvPos == lastDealer){
			if(goDealer != null){
				Destroy(goDealer);
			}
			lastDealer = -1;
		}
	}
	
	/// <summary>
	/// Destroys every seat's cards, walking each list backwards so removing an item does not shift
	/// the ones still to visit. Throws if SetupBlindPot has not filled all nine seats.
	/// </summary>
	public void ClearCard(){
		for(int i=0; i<=8; i++){
			
			List<GameObject> cards = (List<GameObject>)htbListCard[i];
			for(int j = cards.Count -1; j >= 0; j--){
				GameObject go = cards[j];
				cards.Remove(go);
				Destroy (go);			
			}
		}
	}
	
	/// <summary>
	/// Single-seat version; the list is emptied once after the loop rather than item by item.
	/// </summary>
	public void ClearCard(int srvPos){
		
		List<GameObject> cards = (List<GameObject>)htbListCard[srvPos];
		for(int j = cards.Count -1; j >= 0; j--){
			GameObject go = cards[j];
				Destroy (go);			
		}
		cards.Clear();
	}
	
	/// <summary>
	/// Hides every blind pot registered in htbBlindPot by deactivating it; the entries stay in the
	/// table.
	/// </summary>
	public void HideAllBindPot(){
		var blinds = htbBlindPot.Values.GetEnumerator();
		while(blinds.MoveNext()){
			GameObject object1 = blinds.Current as GameObject;
			object1.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reveals the seat's chip and label, then writes the amount formatted by
	/// BemUtil.FormatCurrency; a seat whose POT_ object was never created gets no text.
	/// </summary>
	public void ShowBlindPot(int srvPos, long koin){
		ShowBlindPot(srvPos);
		GameObject goPot = GameObject.Find(PREFIX_POT+srvPos);
		if(goPot != null){
			GameObject goLbl = goPot.transform.Find(GO_POT).gameObject;
			goLbl.GetComponent<UILabel>().text = BemUtil.FormatCurrency(koin);
		}
	}
	
	//show chip, pot
	public void ShowBlindPot(int srvPos){
		GameObject goChip = GameObject.Find(PREFIX_CHIP + srvPos);
		if(goChip != null){
			GameObject go = goChip.transform.Find(GO_CHIP).gameObject;
			go.SetActive(true);
		}
		
		GameObject goPot = GameObject.Find(PREFIX_POT + srvPos);
		if(goPot != null){
			GameObject go = goPot.transform.Find(GO_POT).gameObject;
			go.SetActive(true);
		}
		
	}
	
	//for khi test no danm co loi~
	public void ShowBlindPotForTest(int srvPos, long koin){
		GameObject goChip = GameObject.Find(PREFIX_CHIP + srvPos);
		if(goChip != null){
			GameObject go = goChip.transform.Find(GO_CHIP).gameObject;
			go.SetActive(true);
		}
		
		GameObject goPot = GameObject.Find(PREFIX_POT + srvPos);
		if(goPot != null){
			GameObject goKoin = goPot.transform.Find(GO_POT).gameObject;
			goKoin.SetActive(true);
			if(goKoin!=null)
			{
				goKoin.GetComponent<UILabel>().text = BemUtil.FormatCurrency(koin);
			}
		}
	}
	
	/// <summary>
	/// Counterpart of ShowBlindPot: hides the chip sprite and label children while CHIP_n and POT_n
	/// stay alive for the next flight.
	/// </summary>
	public void HideBlindPot(int srvPos){
		GameObject goChip = GameObject.Find(PREFIX_CHIP + srvPos);
		if(goChip != null){
			GameObject go = goChip.transform.Find(GO_CHIP).gameObject;
			go.SetActive(false);
		}
		
		GameObject goPot = GameObject.Find(PREFIX_POT + srvPos);
		if(goPot != null){
			GameObject go = goPot.transform.Find(GO_POT).gameObject;
			go.SetActive(false);
		}
	}
	
	//set total blind 
	public void PlayerSetBlind(int clientPos, long koin){
			// Sets the blind total on the PotBlind for this client position; PlayerAddBlind below
			// adds to it instead.
			GameObject goPot = (GameObject)htbBlindPot[clientPos];
			PotBlind pot = goPot.GetComponent<PotBlind>();
			pot.SetKoin(koin);
	}

	//add to blind 
	public void PlayerAddBlind(int clientPos, long koin){
		GameObject goPot = (GameObject)htbBlindPot[clientPos];
		PotBlind pot = goPot.GetComponent<PotBlind>();
		pot.AddKoin(koin);
	}
	
	/// <summary>
	/// Moves a seat's existing cards, chip and label to a new table position, with to as the new
	/// avatar point; nothing is created or destroyed. Cards are spread 13.35 apart rather than the
	/// 26.7 used when dealt, and keep whatever rotation they had.
	/// </summary>
	public void xoayUser(int srvPos, int newTblPos, Vector2 to, bool isMe){
		
		Debug.Log("------xoay card = "+srvPos + "|"+ newTblPos+"|"+to.x+"|"+to.y);
		
		List<GameObject> cards = (List<GameObject>)htbListCard[srvPos];
		if (cards == null) {
			return;
		}
		
		float CARD_PADDING = 26.7f;
		float CARD_WIDTH_SMALL = CARD_PADDING * 0.5f;
		float CARD_WIDTH_SMALL_PADDING = CARD_PADDING + CARD_WIDTH_SMALL;	
		
		float xCard = to.y;
		float yCard = 0;
		
		
		float xBegin = 0;
		{
			
			// With CARD_PADDING 26.7 this is to.x - 40.05/2 + 13.35 = to.x - 6.675; to.x = 100
			// puts the first card at 93.325 before the side shift.
			xBegin = to.x - CARD_WIDTH_SMALL_PADDING / 2 + CARD_PADDING / 2 ;
			
			yCard = to.y;
		}	
		
		
		//minus**************
		yCard = yCard - 10;
		// Cards go 60 units right of the avatar for one side of the table and 60 left for the
		// other: in a 9-seat game positions 0-5 and 8 versus 6 and 7, in a 5-seat game 0-3 versus
		// 4. Any other maxPlayer gets no shift.
		if(StaticData.maxPlayer == 9){
			if(newTblPos == 0 || newTblPos == 1 || newTblPos == 2 || newTblPos == 3 || newTblPos == 4 || newTblPos == 5 || newTblPos == 8){
			xBegin = xBegin + 60;
			}else{
				xBegin = xBegin - 60;
			}
		}else if(StaticData.maxPlayer == 5){
			if(newTblPos == 0 || newTblPos == 1 || newTblPos == 2 || newTblPos == 3){
			xBegin = xBegin + 60;
			}else{
				xBegin = xBegin - 60;
			}
		}
		//minus
		
		
		
		float xCardTmp = xBegin;
		for(int i=0; i<cards.Count; i++){
			GameObject goCard = cards[i];
			CardScript cs = goCard.GetComponent<CardScript>();
			cs.MoveTo(new Vector2(xCardTmp,  yCard));
			xCardTmp += CARD_WIDTH_SMALL;
		}
		
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;
		// Chip and label are placed from newTblPos and the given avatar point, but found by the
		// server seat names CHIP_srvPos and POT_srvPos.
		Vector2 chip = GetIndividualChipPosOnTbl(newTblPos, to);
		float xChip = chip.x;
		float yChip = chip.y;
		
		Vector2 pot = GetIndividualPotPosOnTbl(newTblPos, to);
		float xPot = pot.x;
		float yPot = pot.y;
		
		GameObject goChip = GameObject.Find(PREFIX_CHIP+srvPos);
		if(goChip!=null){
			PokerChipScript pcs = goChip.GetComponent<PokerChipScript>();
			pcs.MoveTo(new Vector2(xChip, yChip));
		}
		
		GameObject goPot = GameObject.Find(PREFIX_POT + srvPos);
		if(goPot != null){
			PokerPotBlind ppb = goPot.GetComponent<PokerPotBlind>();
			ppb.MoveTo(new Vector2(xPot, yPot));
		}
	}
	
	/// <summary>
	/// Prepares the common pot slots for a match: zeroes the totals and builds one hidden
	/// PokerPotBlind2 per slot, 9 slots or 5 when maxPlayer is 5, each placed by
	/// GetCommonPotPosOnTbl. An object already found under the name COMMON_POT_i is reused instead
	/// of loading a new one.
	/// </summary>
	public void MatchInitCommonPot(){
		
		Debug.Log("----------MatchInitCommonPot");
		for(int i=0; i<=9; i++){
			htbCommonBlindPot[i] = 0;
		}
		
		lstCommonPot = new List<GameObject>();
		int max = 9;
		if(StaticData.maxPlayer == 5){
			max = 5;
		}
		for(int i=0; i<max; i++){ //init value for share pot on the board
			GameObject goPot = GameObject.Find(PREFIX_COMMON_POT+i);
			
			if(goPot == null){
				Object prefab = Resources.Load("PokerPotBlind2", typeof(Object));
				GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
				PokerPotBlind2 ppb = go.GetComponent<PokerPotBlind2>();
				go.name = PREFIX_COMMON_POT+i;
				
				float xPot = 0;
				float yPot = 0;
				
				Vector2 pot = GetCommonPotPosOnTbl(i);
				
				xPot = pot.x;
				yPot = pot.y;
				ppb.SetPostion(new Vector2(xPot, yPot));
				// Starts hidden; ShowCommonPot activates it when chips land.
				go.SetActive(false);
				goPot = go;
			}
			lstCommonPot.Add(goPot);
		}
	}
	
	/// <summary>
	/// Activates the slot's pot and sets its amount; koin is passed through unchanged, including
	/// the -1 sent by FlyingToCommonPotDone(int).
	/// </summary>
	public void ShowCommonPot(int pot, long koin){
		GameObject goPot = lstCommonPot[pot];
		if(goPot == null){
			return;
		}
		Debug.Log("----show commont pot");
		goPot.SetActive(true);
		PokerPotBlind2 ppb2 = goPot.GetComponent<PokerPotBlind2>();
		ppb2.SetKoin(koin);
	}
	
	public void HideCommonPot(int pot){
		GameObject goPot = lstCommonPot[pot];
		if(goPot == null){
			return;
		}
		goPot.SetActive(false);
	}
	
	/// <summary>
	/// Turns the next face-down board cards over in order: it finds the first card with cardId -1
	/// and flips aCards onto it and the cards after it. With three cards already shown and one new
	/// id, temp is 3 and card 3 flips. If the ids would run past the last board card nothing flips
	/// at all, and if no card is face down temp stays 0.
	/// </summary>
	public void MatchDealCommonCards(List<int> aCards){
		
		if(aCards == null || lstCommonCard == null){
			return;
		}
		
		int temp = 0;
		for(int i=0; i<lstCommonCard.Count; i++){
			
			GameObject goCard = lstCommonCard[i];
			CardScript cc = goCard.GetComponent<CardScript>();
			
			
			if(cc.cardId == -1){
				
				temp = i;
				break;
			}
		}
		if(temp+aCards.Count <=lstCommonCard.Count){
			for(int i=0; i<aCards.Count; i++){
				
				GameObject goCard = lstCommonCard[i+temp];
				CardScript cc = goCard.GetComponent<CardScript>();
				cc.FlipToCardId(aCards[i]);
			}
		}
	}
	
	/// <summary>
	/// Highlights the cards whose ids appear in lstSelectedCard, both among the seat's own cards
	/// and on the board. Each set is cleared of highlights first, so an empty list just removes
	/// them all; face-down cards are never touched.
	/// </summary>
	public void SetMyCardSelected(int srv6h, List<int> lstSelectedCard){
		List<GameObject> cards = (List<GameObject>)htbListCard[srv6h];
		if(cards != null){
			foreach(GameObject goCard in cards){
				CardScript cc = goCard.GetComponent<CardScript>();
				if(cc.cardId != -1){
					cc.ShowSelected(false);
				}
			}
			foreach(GameObject goCard in cards){
				CardScript cc = goCard.GetComponent<CardScript>();
				if(cc.cardId != -1){
					
					for(int j=0; j<lstSelectedCard.Count; j++){
						if(cc.cardId == lstSelectedCard[j]){
							cc.ShowSelected(true);
						}
					}
				}
			}
		}
		
		
		if(lstCommonCard != null){
			foreach(GameObject goCard in lstCommonCard){
				CardScript cc = goCard.GetComponent<CardScript>();
				if(cc.cardId != -1){
					cc.ShowSelected(false);
				}
			}
			foreach(GameObject goCard in lstCommonCard){
				CardScript cc = goCard.GetComponent<CardScript>();
				if(cc.cardId != -1){
					
					for(int j=0; j<lstSelectedCard.Count; j++){
						if(cc.cardId == lstSelectedCard[j]){
							cc.ShowSelected(true);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Collects the face-up ids of the seat's cards followed by the board's; two hole cards and
	/// three shown board cards give five ids, and an unknown seat yields an empty list.
	/// </summary>
	public List<int> GetLstMyCard(int srv6h){
		List<int> lstCard = new List<int>();
		List<GameObject> cards = (List<GameObject>)htbListCard[srv6h];
		if(cards == null){ 
			return lstCard; 
		}
		foreach(GameObject goCard in cards){
			CardScript cc = goCard.GetComponent<CardScript>();
			if(cc.cardId != -1){
				lstCard.Add(cc.cardId);
			}
		}
		if(lstCommonCard == null){ 
			return lstCard; 
		}
		foreach(GameObject goCard in lstCommonCard){
			CardScript cc = goCard.GetComponent<CardScript>();
			if(cc.cardId != -1){
				lstCard.Add(cc.cardId);
			}
		}
		return lstCard;
	}
	
	/// <summary>
	/// After a one-second wait, destroys any board cards and deals five face-down ones that slide
	/// from this object's origin into a row. Total width is 75.65 * 5 = 378.25, so xCard = -189.125
	/// + 37.825 = -151.3 and the cards land at -151.3, -75.65, 0, 75.65 and 151.3 with y 0. Depth
	/// rises 1..5 from left to right.
	/// </summary>
	public IEnumerator MatchInitCommonCards(){
		
		yield return new WaitForSeconds(1);
		
		if(lstCommonCard != null){
			for(int i=0; i<lstCommonCard.Count; i++){
				Destroy(lstCommonCard[i]);
			}
			
		}
		lstCommonCard = new List<GameObject>();
		float CARD_WIDTH_SMALL = 75.65f;
		float cardOffset = CARD_WIDTH_SMALL;
		float wAll = CARD_WIDTH_SMALL + 4 * cardOffset;
		
		float SH = 640;
		float SW = 640 * UICamera.mainCamera.aspect;
		float xCard = -wAll/2 + CARD_WIDTH_SMALL / 2;
		
		float yCard = 0;
		
		int depth = 1;
		
		float xCardTmp = xCard;
		for(int i=0; i<5; i++){
			Object prefab = Resources.Load("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
			CardScript cs = go.GetComponent<CardScript>();
			// Scale is relative to a base width of 89, the width GetCommonPotPosOnTbl also uses:
			// 75.65 / 89 = 0.85, and 53.4 / 89 = 0.6 for hole cards.
			cs.SetScale(CARD_WIDTH_SMALL*1f / 89);
			cs.SetPostion(new Vector2(0.0f,0.0f));
			cs.SetCardId(-1);
			cs.MoveTo(new Vector2(xCardTmp, yCard));
			cs.SetDepth(depth);
			
			depth ++;
			xCardTmp += cardOffset;
			lstCommonCard.Add(go);
		}
	}
	
	/// <summary>
	/// Slides a seat's two cards to a fold spot near where they lie and drops them from
	/// htbListCard, so later flips and GetLstMyCard no longer see them; the card objects are not
	/// destroyed here. A seat without exactly two cards is left alone.
	/// </summary>
	public void PlayerFold(int srv6hPos, int srvPos){
		
		Debug.Log("------player fold = " + srvPos);
		
		List<GameObject> cards = (List<GameObject>)htbListCard[srvPos];
		if(cards == null || cards.Count != 2){
			return;
		}
		
		int tblPos = GetTblPs(srv6hPos, srvPos);
		int foldOffsetA = 50;
		int foldOffsetB = ROTATE_LEFT;
		
		
		float aX = cards[0].transform.localPosition.x;
		float aY = cards[0].transform.localPosition.y;
		float bX = cards[1].transform.localPosition.x;
		float bY = cards[1].transform.localPosition.y;
		// The gap between the two cards is kept, so the pair lands with the spacing it had.
		float disX = bX - aX;
		float disY = bY - aY;
		
		// The first card's landing point shifts 50 along one axis and 15 along the other, with
		// direction set by table position: 9-seat position 0 at (100, -200) lands at (115, -150),
		// and the second card follows at the same gap. Positions without a case, or other
		// maxPlayer values, fold in place.
		if(StaticData.maxPlayer == 9){
			switch(tblPos){
			case 0 :
				aX += foldOffsetB;
				aY += foldOffsetA;
				
				break;
			case 1 :
				aX += foldOffsetB;
				aY += foldOffsetA;
				break;
			case 2 :
				aX += foldOffsetA;
				aY += foldOffsetB;
				break;
			case 3 :
				aX += foldOffsetB;
				aY -= foldOffsetA;
				break;
			case 4 :
				aX += foldOffsetB;
				aY -= foldOffsetA;
				break;
			case 5 :
				aX += foldOffsetB;
				aY -= foldOffsetA;
				break;
				//orther
			case 6 :
				aX -= foldOffsetB;
				aY -= foldOffsetA;
				break;
			case 7 :
				aX -= foldOffsetA;
				aY += foldOffsetB;
				break;
			case 8 :
				aX -= foldOffsetB;
				aY += foldOffsetA;
				break;
			}
		}else if(StaticData.maxPlayer == 5)
		{
			switch(tblPos){
			case 0 :
				aX += foldOffsetB;
				aY += foldOffsetA;
				break;
			case 1 :
				aX += foldOffsetA;
				aY += foldOffsetB;
				break;
			case 2 :
				aX += foldOffsetB;
				aY -= foldOffsetA;
				break;
			case 3 :
				aX -= foldOffsetB;
				aY -= foldOffsetA;
				break;
				//orther
			case 4 :
				aX -= foldOffsetA;
				aY += foldOffsetB;
				break;
				
			}
		}
		
		// Taking index 0 and removing it each time walks the list front to back while emptying it.
		while(cards.Count > 0){
			GameObject go = cards[0];
			CardScript cc = go.GetComponent<CardScript>();
			cc.MoveTo(new Vector2(aX, aY),true);
			aX = aX + disX;
			aY = aY + disY;
			cards.Remove(go);
		}
	}
	
	/// <summary>
	/// Deals two face-down hole cards to a seat, each starting at this object's origin and moving
	/// to its slot beside the avatar. With CARD_WIDTH 53.4 and padding 26.7 the first card sits at
	/// avatar x - 80.1/2 + 26.7 = x - 13.35, then ±60 by table side, with y lowered by 10; the
	/// second is 26.7 further right. The pair tilts by ROTATE_LEFT and ROTATE_RIGHT and gets depth
	/// 10 and 13. Cards are appended, so a second call gives the seat four.
	/// </summary>
	public void PlayerInitCards(int srv6hPos, int srvPos, bool isMe){
		int tblPos = GetTblPs(srv6hPos, srvPos);
		float CARD_WIDTH = 53.4f;
		float padding = CARD_WIDTH * 0.5f;
		float CARD_WIDTH_PADDING =( CARD_WIDTH + padding);
		
		Vector2 screenPos = GetAvatarPokerScreenPos(srv6hPos,srvPos);
		
		float yCard = screenPos.y;
		float xCard = 0;
		
		List<GameObject> cards = (List<GameObject>)htbListCard[srvPos];
		xCard = screenPos.x - CARD_WIDTH_PADDING / 2 + CARD_WIDTH / 2;
		yCard = screenPos.y;
		
		// Seats that SetupBlindPot did not create are skipped here, after the avatar point has
		// already been fetched.
		if(cards == null){
			return;
		}
		
		yCard = yCard - 10;
		if(StaticData.maxPlayer == 9){
			if(tblPos == 0 || tblPos == 1 || tblPos == 2 || tblPos == 3 || tblPos == 4 || tblPos == 5 || tblPos == 8){
				xCard = xCard + 60;
			}else{
				xCard = xCard - 60;
			}
		}else if(StaticData.maxPlayer == 5){
			if(tblPos == 0 || tblPos == 1 || tblPos == 2 || tblPos == 3){
				xCard = xCard + 60;
			}else{
				xCard = xCard - 60;
			}
		}
		
		float xCardTmp = xCard;
		Debug.Log("player init card = "+StaticData.maxPlayer + "|"+xCard+"|"+yCard+"|"+tblPos);
		int depth = 10;
		for(int i=0; i<2; i++){
			Object prefab = Resources.Load("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
			CardScript cs = go.GetComponent<CardScript>();
			cs.SetScale(CARD_WIDTH*1f / 89);
			cs.SetPostion(new Vector2(0.0f,0.0f));
			cs.SetCardId(-1);
			cs.MoveTo(new Vector2(xCardTmp, yCard));
			
			if(i==0){
				cs.RotateTo(ROTATE_LEFT);
			}else if(i==1){
				cs.RotateTo(ROTATE_RIGHT);
			}
			//init 
			
			xCardTmp += padding;
			
			cs.SetDepth(depth);
			
			depth+= 3;
			cards.Add(go);
		}
		
	}
	/// <summary>
	/// Same layout as PlayerInitCards, but each card is placed straight at its slot before MoveTo,
	/// so the pair appears without travelling from the origin.
	/// </summary>
	public void PlayerInitCardsWithoutMove(int srv6hPos, int srvPos, bool isMe){
		int tblPos = GetTblPs(srv6hPos, srvPos);
		float CARD_WIDTH = 53.4f;
		float padding = CARD_WIDTH * 0.5f;
		float CARD_WIDTH_PADDING =( CARD_WIDTH + padding);
		
		Vector2 screenPos = GetAvatarPokerScreenPos(srv6hPos,srvPos);
		
		float yCard = screenPos.y;
		float xCard = 0;
		
		List<GameObject> cards = (List<GameObject>)htbListCard[srvPos];
		xCard = screenPos.x - CARD_WIDTH_PADDING / 2 + CARD_WIDTH / 2;
		yCard = screenPos.y;
		
		if(cards == null){
			return;
		}
		
		yCard = yCard - 10;
		if(StaticData.maxPlayer == 9){
			if(tblPos == 0 || tblPos == 1 || tblPos == 2 || tblPos == 3 || tblPos == 4 || tblPos == 5 || tblPos == 8){
				xCard = xCard + 60;
			}else{
				xCard = xCard - 60;
			}
		}else if(StaticData.maxPlayer == 5){
			if(tblPos == 0 || tblPos == 1 || tblPos == 2 || tblPos == 3){
				xCard = xCard + 60;
			}else{
				xCard = xCard - 60;
			}
		}
		
		float xCardTmp = xCard;
		Debug.Log("player init card = "+StaticData.maxPlayer + "|"+xCard+"|"+yCard+"|"+tblPos);
		int depth = 10;
		for(int i=0; i<2; i++){
			Object prefab = Resources.Load("Card", typeof(Object));
			GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
			CardScript cs = go.GetComponent<CardScript>();
			cs.SetScale(CARD_WIDTH*1f / 89);
			cs.SetPostion(new Vector2(xCardTmp, yCard));
			cs.SetCardId(-1);
			cs.MoveTo(new Vector2(xCardTmp, yCard));
			
			if(i==0){
				cs.RotateTo(ROTATE_LEFT);
			}else if(i==1){
				cs.RotateTo(ROTATE_RIGHT);
			}
			//init 
			
			xCardTmp += padding;
			
			cs.SetDepth(depth);
			
			depth+= 3;
			cards.Add(go);
		}
		
	}
	
	//calculate fly from player screen pos
	public IEnumerator PlayerFlyingCommonPotToAvatar(int srv6hPos, int srvPos, int pot, bool hide, float delay){
		yield return new WaitForSeconds(delay);
		
		Debug.Log("Fly form common Pot = "+pot);
		int clientPos = GetTblPs(srv6hPos, srvPos);
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 160;
		float H_POT = 40;
		
		Vector2 pos = GetAvatarPokerScreenPos(srv6hPos, srvPos);
		float xPlayer = pos.x;
		float yPlayer = pos.y;
		
		Vector2 pot2 = GetCommonPotPosOnTbl(pot);
		float xChip =pot2.x;
		float yChip = pot2.y;
		
		if(hide){
			HideCommonPot(pot);
		}
		
		Object prefab = Resources.Load("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
		UISprite sp = go.GetComponent<UISprite>();
		sp.depth = 999;
		
		UISprite spcChip = go.transform.Find("SpriteChip").GetComponent<UISprite>();
		spcChip.depth = 1000;
		
		PokerChipScript pcs = go.GetComponent<PokerChipScript>();
		pcs.SetFlyingToAvatarListener(this, true);
		
		pcs.SetPostion(new Vector2(xChip, yChip));
		pcs.MoveTo(new Vector2(xPlayer, yPlayer), 0.3f);
		
	}
	
	
	/// <summary>
	/// After delay, hides the sending seat's blind and flies a new chip from its chip spot to 54
	/// units left of the common pot. A money of -1 carries no amount; otherwise the amount is added
	/// to htbCommonBlindPot before the flight, so FlyingToCommonPotDone shows the running total:
	/// 200 then 300 into pot 0 shows 200, then 500.
	/// </summary>
	public IEnumerator PlayerFlyChipToCommonPot(PokerPot pokerpot, int srv6hPos, float delay){
		
		yield return new WaitForSeconds(delay);
		Debug.Log("PlayerFlyChipToCommonPot="+pokerpot.fromPosition+"|"+pokerpot.potIndex);
		
		int clientPos = GetTblPs(srv6hPos, (int)pokerpot.fromPosition);
		
		float HW_CHIP = 35;
		float W_POT = 160;
		float H_POT = 35;
		Vector2 fromChip = GetIndividualChipPosOnTbl(srv6hPos, (int)pokerpot.fromPosition);
		float xFromC = fromChip.x;
		float yFromC = fromChip.y;
		
		Vector2 vToChip = GetCommonPotPosOnTbl((int)pokerpot.potIndex);
		
		float xChip = vToChip.x ;
		float yChip = vToChip.y;
		
		HideBlindPot((int)pokerpot.fromPosition);
		
		Object prefab = Resources.Load("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
		
		UISprite sp = go.GetComponent<UISprite>();
		sp.depth = 999;
		
		UISprite spcChip = go.transform.Find("SpriteChip").GetComponent<UISprite>();
		spcChip.depth = 1000;
		
		PokerChipScript pcs = go.GetComponent<PokerChipScript>();
		if(pokerpot.money == -1){
			pcs.SetFlyingToCommonPotListener(this, true, (int)pokerpot.potIndex);
		}else{
			pcs.SetFlyingToCommonPotListener(this, true, (int)pokerpot.potIndex, pokerpot.money);
			htbCommonBlindPot[pokerpot.potIndex] += pokerpot.money;
		}
		pcs.SetPostion(new Vector2(xFromC, yFromC));
		pcs.MoveTo(new Vector2(xChip-54, yChip), 0.3f); 
		
	}
	/// <summary>
	/// These overloads start at once; a koin of -1 marks no amount, so landing reveals the chip and
	/// label without changing the text.
	/// </summary>
	public IEnumerator PlayerFlyChipToIndividualPot(int srv6hPos, int srvPos){
		return PlayerFlyChipToIndividualPot(srv6hPos, srvPos, 0, -1);
	}
	
	public IEnumerator PlayerFlyChipToIndividualPot(int srv6hPos, int srvPos, long koin){
		return PlayerFlyChipToIndividualPot(srv6hPos, srvPos, 0, koin);
	}
	/// <summary>
	/// After delay, flies a new chip from the avatar to the seat's chip spot in 0.2; on landing
	/// FlyingToIndividualPotDone reveals CHIP_n and POT_n through ShowBlindPot, so PlayerInitPot
	/// must have made them.
	/// </summary>
	public IEnumerator PlayerFlyChipToIndividualPot(int srv6hPos, int srvPos, float delay, long koin){
		yield return new WaitForSeconds(delay);
		
		int clientPos = GetTblPs(srv6hPos, srvPos);
		
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;
		
		Vector2 chip = GetIndividualChipPosOnTbl(srv6hPos, srvPos);
		float xChip = chip.x;
		float yChip = chip.y;
		
		
		Vector2 posAvt = GetAvatarPokerScreenPos(srv6hPos, srvPos);
		
		Object prefab = Resources.Load("PokerChip", typeof(Object));
		GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
		PokerChipScript pcs = go.GetComponent<PokerChipScript>();
		
		if(koin == -1){
			pcs.SetFlyingListener(this, true, srv6hPos, srvPos);
		}else{
			pcs.SetFlyingListener(this, true, srv6hPos, srvPos, koin);
		}
		pcs.SetPostion(new Vector2(posAvt.x, posAvt.y));
		pcs.MoveTo(new Vector2(xChip, yChip), 0.2f);
		
		
		
	}
	
	/// <summary>
	/// Recreates a seat's chip and label objects at the spots from GetIndividualChipPosOnTbl and
	/// GetIndividualPotPosOnTbl, replacing any older pair of the same name, and leaves their
	/// visible children hidden until a chip flight lands. The names are set before HideBlindPot
	/// because it finds the objects by name.
	/// </summary>
	public void PlayerInitPot(int srv6hPos, int srvPos){
		int clientPos = GetTblPs(srv6hPos, srvPos);
		
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;
		
		Vector2 chip = GetIndividualChipPosOnTbl(srv6hPos,srvPos);
		float xChip = chip.x;
		float yChip = chip.y;
		
		Vector2 pot = GetIndividualPotPosOnTbl(srv6hPos, srvPos);
		float xPot = pot.x;
		float yPot = pot.y;
		
		GameObject goChip = GameObject.Find(PREFIX_CHIP+srvPos);
		if(goChip != null){
			Destroy(goChip);
		}
		
		GameObject goPot = GameObject.Find(PREFIX_POT+srvPos);
		if(goPot!=null){
			Destroy(goPot);
		}
		
		Object prefabChip = Resources.Load("PokerChip", typeof(Object));
		GameObject goC = NGUITools.AddChild(gameObject, (GameObject)prefabChip);
		goC.name = PREFIX_CHIP+srvPos;
		PokerChipScript pcs = goC.GetComponent<PokerChipScript>();
		pcs.MoveTo(new Vector2(xChip, yChip));
		
		Object prefabPot = Resources.Load("PokerPotBlind", typeof(Object));
		GameObject goP = NGUITools.AddChild(gameObject, (GameObject)prefabPot);
		goP.name = PREFIX_POT + srvPos;
		PokerPotBlind ppb = goP.GetComponent<PokerPotBlind>();
		ppb.MoveTo(new Vector2(xPot, yPot));
		
		HideBlindPot(srvPos);
	}
	
	/// <summary>
	/// Only the card ids are used; the rejected cards and hand type are accepted but not read here.
	/// </summary>
	public void PlayerDoShowDown (int srv6hPos , int srvPos , List<int> lstCardId , List<int> lstCardReject , int cardType) {
		PlayerFlipCards(srvPos, lstCardId);
	}
	
	/// <summary>
	/// Reveals a seat's cards without repeating ones already shown: ids already on a card are
	/// removed first, then each remaining id turns the first face-down card. For a seat showing
	/// [12, -1] and ids [12, 40], 12 is dropped and the second card flips to 40. The caller's list
	/// is changed in place.
	/// </summary>
	public void PlayerFlipCards(int srvPos, List<int> lstCardId){
		List<GameObject> cards = null;
		
		cards = (List<GameObject>)htbListCard[srvPos];
		
		
		if(cards==null){
			return;
		}
		
		// Walking backwards keeps RemoveAt from shifting ids not yet checked.
		for(int i=lstCardId.Count-1; i>=0; i--){
			int cardId = lstCardId[i];
			foreach(GameObject goCard in cards){
				CardScript cs = goCard.GetComponent<CardScript>();
				if(cs.cardId == cardId){
					lstCardId.RemoveAt(i);
					break;
				}
			}
		}
		
		for(int i=0; i<lstCardId.Count; i++){
			int cardId = lstCardId[i];
			foreach(GameObject goCard in cards){
				CardScript cs = goCard.GetComponent<CardScript>();
				if(cs.cardId < 0){
					cs.FlipToCardId(cardId);
					break;
				}
			}
		}
	}
	

	public void ChipMoveDone(){
		/* neu muon xu ly gi do khi chip di chuyen den noi thi code vao day */
	}
	
	/// <summary>
	/// Turns a server seat into a table position counted from srv6hPos, wrapping by the table size:
	/// with 9 seats, srv6hPos 7 and srvPos 2 give 2 - 7 + 9 = 4. For any maxPlayer other than 9 or
	/// 5 a negative difference is returned as is.
	/// </summary>
	int GetTblPs(int srv6hPos, int srvPos){
		int tblPos = 0;
		tblPos = srvPos - srv6hPos;
		if(tblPos < 0){
			if(StaticData.maxPlayer == 9){
				tblPos += 9;
			}
			if(StaticData.maxPlayer == 5){
				tblPos += 5;
			}
		}
		return tblPos;
	}
	
	/// <summary>
	/// Offsets the dealer button from the avatar by table side: in a 9-seat game positions 0-2 and
	/// 8 get (-60, -40), since 80 - offset is 40, positions 3-6 get (-60, +80) and 7 gets (+60,
	/// -80). The 5-seat cases use ±80 with no 40 offset.
	/// </summary>
	Vector2 GetDealerPosOnTbl(int srv6hPos, int srvPos){
		
		int clientPos = GetTblPs(srv6hPos, srvPos);
		
		Vector2 posAvt = GetAvatarPokerScreenPos(srv6hPos, srvPos);
		float offset = 40;
		float xDealer = posAvt.x;
		float yDealer = posAvt.y;
		
		if(StaticData.maxPlayer == 9){
			if(clientPos == 0 || clientPos == 1 || clientPos == 2 || clientPos == 8){
				xDealer -= 60;
				yDealer -= 80 - offset;
			}else if(clientPos == 3 || clientPos == 4 || clientPos == 5 || clientPos == 6){ 
				xDealer -= 60;
				yDealer += 80;
			}else if(clientPos == 7){
				xDealer += 60;
				yDealer -= 80;
			}
		}else if(StaticData.maxPlayer == 5){
			if(clientPos == 0 || clientPos == 1){
				xDealer -= 60;
				yDealer -= 80 ;
			}else if(clientPos == 2 || clientPos == 3){ 
				xDealer -= 60;
				yDealer += 80;
			}else if(clientPos == 4){
				xDealer += 60;
				yDealer -= 80;
			}
		}
		return new Vector2(xDealer, yDealer);
	}
	
	/// <summary>
	/// Chip spot for a table position from an avatar point: in a 9-seat game position 0 moves by 60
	/// + 17.5 + 3 = +80.5 in x and +80 in y, position 6 by -60 and -94.5, and position 7 by -130
	/// and +70. Positions without a case return the avatar point.
	/// </summary>
	Vector2 GetIndividualChipPosOnTbl(int clientPos, Vector2 posAvt){
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;
		
		float xChip = posAvt.x;
		float yChip = posAvt.y;
		if(StaticData.maxPlayer == 9){
			if(clientPos == 0 || clientPos == 1 || clientPos == 2 || clientPos == 8){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80;
			}else if(clientPos == 3 || clientPos == 4 || clientPos == 5){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip -= 80 + HW_CHIP/3;
			}else if(clientPos == 6){
				xChip -= 60;
				yChip -= 80 +HW_CHIP/2 - PADDING;
			}else if(clientPos == 7){
				xChip -= 60 + 2*HW_CHIP;
				yChip += 2*HW_CHIP;
			}
		}else if(StaticData.maxPlayer == 5){
			if(clientPos == 0){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80;
			}else if(clientPos == 1 ){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80;
			}else if(clientPos == 2 || clientPos == 3){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip -= 80 + HW_CHIP;
			}else if(clientPos == 4){
				xChip -= 60 + 2*HW_CHIP;
				yChip += 2*HW_CHIP;
			}
		}
		return new Vector2(xChip, yChip);
	}
	
	/// <summary>
	/// Derives the table position and avatar point from server seats; calls with two ints resolve
	/// here, calls with a Vector2 go to the table-position overload above.
	/// </summary>
	Vector2 GetIndividualChipPosOnTbl(int srv6hPos, int srvPos){
		int clientPos = GetTblPs(srv6hPos, srvPos);
		Vector2 posAvt = GetAvatarPokerScreenPos(srv6hPos,srvPos);
		
		return GetIndividualChipPosOnTbl(clientPos, posAvt);
	}
	
	/// <summary>
	/// Fixed common pot slots around the board centre, independent of seats. With cardOffset 116
	/// and yTmp 34 the rows sit at y = ±(58 + 17) = ±75; xTmp 140 gives x of 0, ±70, ±140 and ±210,
	/// and the side slots use wAll/2 = 222.5. Pot 0 is (0, 75), pot 2 is (222.5, 0) and pot 6 is
	/// (-210, -75); any index outside 0..8 returns (0, 0).
	/// </summary>
	Vector2 GetCommonPotPosOnTbl(int pot){
		
		float CARD_WIDTH_SMALL = 89;
		float cardOffset = 116;
		float wAll = CARD_WIDTH_SMALL * 5;
		float SH = 640;
		float SW = 640 * UICamera.mainCamera.aspect;
		
		float xTmp = 140;
		float yTmp = 34;
		
		float PADDING = 0;
		
		float xChip = 0;
		float yChip = 0;
		
		switch(pot){
		case 0 : // bottom middle
			xChip = 0;
			yChip = cardOffset / 2 + PADDING + yTmp / 2;
			break;
		case 1 : // bottom right
			xChip = xTmp / 2 + PADDING + xTmp / 2;
			yChip = cardOffset / 2 + PADDING + yTmp / 2;
			break;
		case 2 ://middle right
			
			xChip = wAll / 2 + PADDING;
			yChip = 0;
			
			break;
		case 3 : //top right
			xChip = PADDING / 2 + xTmp + PADDING + xTmp / 2;
			yChip = -(cardOffset / 2 + PADDING + yTmp / 2);
			break;
		case 4 : // top middle
			xChip = PADDING / 2 + xTmp / 2;
			yChip = -(cardOffset / 2 + PADDING + yTmp / 2);
			break;
		case 5 : //top left
			xChip = -(PADDING / 2 + xTmp / 2);
			yChip = -(cardOffset / 2 + PADDING + yTmp / 2);
			break;
		case 6 : // botom left
			xChip = -(PADDING / 2 + xTmp + PADDING + xTmp / 2);
			yChip = -(cardOffset / 2 + PADDING + yTmp / 2);
			break;
		case 7 : // middle left
			xChip = -(wAll / 2 + PADDING);
			yChip = 0;
			break;
		case 8 :
			xChip = -(xTmp / 2 + PADDING + xTmp / 2);
			yChip = cardOffset / 2 + PADDING + yTmp / 2;
			break;
		}
		
		return new Vector2(xChip, yChip);
	}
	
	/// <summary>
	/// Label spot built from the chip spot: the same offsets, with an extra H_POT/3 on y for some
	/// positions, then the label is put 40 away in y, or 35 further in x for 9-seat position 6. For
	/// 9-seat position 0 the chip point is y + 93.33 and the label y + 53.33 from the avatar.
	/// </summary>
	Vector2 GetIndividualPotPosOnTbl(int clientPos, Vector2 posAvt){
		float PADDING = 3;
		float HW_CHIP = 35;
		float W_POT = 100;
		float H_POT = 40;
		float xChip = posAvt.x;
		float yChip = posAvt.y;
		float xPot = posAvt.x;
		float yPot = posAvt.y;
		if(StaticData.maxPlayer == 9){
			if(clientPos == 0 || clientPos == 1 || clientPos == 2 || clientPos == 8){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80+H_POT/3;
				xPot = xChip;
				yPot = yChip - H_POT;
			}else if(clientPos == 3 || clientPos == 4 || clientPos == 5){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip -= 80 + HW_CHIP/3+H_POT/3;
				xPot = xChip;
				yPot = yChip +H_POT;
			}else if(clientPos == 6){
				xChip -= 60;
				yChip -= 80 +HW_CHIP/2 - PADDING;
				xPot = xChip+HW_CHIP;
				yPot = yChip;
			}else if(clientPos == 7){
				xChip -= 60 + 2*HW_CHIP;
				yChip += 2*HW_CHIP;
				xPot = xChip;
				yPot = yChip - H_POT;
			}
		}else if(StaticData.maxPlayer == 5){
			if(clientPos == 0){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80;
				xPot = xChip;
				yPot = yChip - H_POT;
			}else if(clientPos == 1 ){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip += 80;
				xPot = xChip;
				yPot = yChip - H_POT;
			}else if(clientPos == 2 || clientPos == 3){
				xChip += 60+HW_CHIP/2 + PADDING;
				yChip -= 80 + HW_CHIP;
				xPot = xChip;
				yPot = yChip + H_POT;
			}else if(clientPos == 4){
				xChip -= 60 + 2*HW_CHIP;
				yChip += 2*HW_CHIP;
				xPot = xChip;
				yPot = yChip - H_POT;
			}
		}
		return new Vector2(xPot, yPot);
	}
	
	Vector2 GetIndividualPotPosOnTbl(int srv6hPos, int srvPos){
		int clientPos = GetTblPs(srv6hPos, srvPos);
		Vector2 posAvt = GetAvatarPokerScreenPos(srv6hPos,srvPos);
		return GetIndividualPotPosOnTbl(clientPos, posAvt);
	}
	
	#region FlyingChipListener implementation
	
	/// <summary>
	/// Landing callback for a flight started by PlayerFlyChipToIndividualPot with no amount;
	/// reveals the chip and label as they are.
	/// </summary>
	public void FlyingToIndividualPotDone(int srv6hPos, int srvPos)
	{
		Debug.Log("flying done = ");
		ShowBlindPot(srvPos);
	}
	public void FlyingToIndividualPotDone (int srv6hPos, int srvPos, long koin)
	{
		Debug.Log("flying done = ");
		ShowBlindPot(srvPos, koin);
	}
	
	/// <summary>
	/// Passes -1 as the amount to ShowCommonPot, which hands it to PokerPotBlind2.SetKoin
	/// unchanged.
	/// </summary>
	public void FlyingToCommonPotDone (int pot)
	{
		Debug.Log("flying done = ");
		ShowCommonPot(pot, -1);
	}
	
	/// <summary>
	/// Shows the total kept in htbCommonBlindPot rather than koin, so several flights into one pot
	/// display their sum.
	/// </summary>
	public void FlyingToCommonPotDone (int pot, long koin)
	{
		Debug.Log("ShowCommonPot = "+pot+"|"+htbCommonBlindPot[pot]);
		ShowCommonPot(pot, htbCommonBlindPot[pot]);
	}
	
	public void FlyingToAvaDone ()
	{
		
	}
	
	#endregion
}
