/*
 * Lays out the table for a three-card game around the seat avatars: a blind pot board per seat, a
 * star marker moved beside a chosen seat, and rows of face-down cards that are flipped to real ids
 * later. SetupBlindPot must run before the other methods, since it creates the pot boards for
 * seats 0 to 8, the card lists for seats 1 to 8, the star and the round timer. Both hashtables are
 * keyed by client position, and every placement starts from GetAvatarScreenPos, which the base
 * class provides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BacayChuongDeck : GambDeck
{
	/// <summary>
	/// Placement flags that callers OR together into the lp argument of AddBoardBlind. The side
	/// flags put the board outside the avatar's edge, the CENTER flags center it on the avatar, and
	/// the V and H align flags make it flush with an avatar edge.
	/// </summary>
	public const int BOARD_TOP = 1 << 1;
	public const int BOARD_BOTTOM = 1 << 2;
	public const int BOARD_ALIGN_X_CENTER = 1 << 3;
	public const int BOARD_ALIGN_V_RIGHT = 1 << 4;
	public const int BOARD_ALIGN_V_LEFT = 1 << 5;
	public const int BOARD_ALIGN_H_TOP = 1 << 6;
	public const int BOARD_ALIGN_H_BOTTOM = 1 << 7;
	public const int BOARD_ALIGN_Y_CENTER = 1 << 8;
	public const int BOARD_RIGHT = 1 << 9;
	public const int BOARD_LEFT = 1 << 10;
	
	/// <summary>
	/// Maps each client position to its PotBlind GameObject. Hashtable.Add throws on a duplicate
	/// key, so each seat can get a board only once.
	/// </summary>
	Hashtable htbBlindPot = new Hashtable();

	public void SetupBlindPot()
	{
		AddBoardBlind(0, (BOARD_TOP | BOARD_ALIGN_X_CENTER));
		AddBoardBlind(1, (BOARD_TOP | BOARD_ALIGN_X_CENTER));
		AddBoardBlind(8, (BOARD_TOP | BOARD_ALIGN_X_CENTER));
		AddBoardBlind(2, (BOARD_LEFT | BOARD_ALIGN_Y_CENTER));
		AddBoardBlind(3, (BOARD_LEFT | BOARD_ALIGN_Y_CENTER));
		AddBoardBlind(4, (BOARD_BOTTOM | BOARD_ALIGN_X_CENTER));
		AddBoardBlind(5, (BOARD_BOTTOM | BOARD_ALIGN_X_CENTER));
		AddBoardBlind(6, (BOARD_RIGHT | BOARD_ALIGN_Y_CENTER));
		AddBoardBlind(7, (BOARD_RIGHT | BOARD_ALIGN_Y_CENTER));

		// Seat 0 gets a pot board but no card list, which matches PlayerInitCards returning early
		// for seat 0.
		htbListCard = new Hashtable();

		for (int i = 1; i <= 8; i++)
		{
			htbListCard.Add(i, new List<GameObject>());
		}

		UnityEngine.Object prefab = Resources.Load ("Star", typeof(UnityEngine.Object));
		// goChuongStar stays null until this runs, so SetChuongPlayer depends on SetupBlindPot
		// having run first.
		goChuongStar = NGUITools.AddChild(gameObject, (GameObject) prefab);

		prefab = Resources.Load("RoundRunTime", typeof(UnityEngine.Object));
		GameObject roundTime = NGUITools.AddChild (gameObject, (GameObject) prefab);
		mRoundTime = roundTime.GetComponent<RoundTimeScript>();
	}
	public void SetChuongPlayer(int clientPos)
	{
		Vector2 avatarPos = GetAvatarScreenPos (clientPos);
		float posX=0,posY=0;
		float fSilverAvatarSizeWidth = 120;
		float fSilverAvatarSizeHeight = 160;
		float offsetChuong = 4;
		float sizeChuongStar = 45;
		// Seats 0, 4, 6 and 7 place the star to the right of the avatar, and every other seat
		// places it to the left. For an avatar at x=100, right gives 100+30+4+45=179 and left
		// gives 21. In both cases y is avatar.y+80-15, which is 65 above the avatar's center.
		switch (clientPos) 
		{
		case 0:
				posX = avatarPos.x + fSilverAvatarSizeWidth/4 + offsetChuong +sizeChuongStar;
			posY = avatarPos.y + fSilverAvatarSizeHeight/2-sizeChuongStar/3;
			break;
		case 4:
			posX = avatarPos.x + fSilverAvatarSizeWidth/4 + offsetChuong +sizeChuongStar;
			posY = avatarPos.y + fSilverAvatarSizeHeight/2-sizeChuongStar/3;
			break;
		case 6:
			posX = avatarPos.x + fSilverAvatarSizeWidth/4 + offsetChuong +sizeChuongStar;
			posY = avatarPos.y + fSilverAvatarSizeHeight/2-sizeChuongStar/3;
			break;
		case 7:
			posX = avatarPos.x + fSilverAvatarSizeWidth/4 + offsetChuong +sizeChuongStar;
			posY = avatarPos.y + fSilverAvatarSizeHeight/2-sizeChuongStar/3;
			break;
		default:
			posX = avatarPos.x - fSilverAvatarSizeWidth/4 - offsetChuong - sizeChuongStar;
			posY = avatarPos.y + fSilverAvatarSizeHeight/2-sizeChuongStar/3;
			break;
		}
		goChuongStar.GetComponent<CommonGo> ().MoveTo(new Vector2 (posX, posY), 0.5f);
	}
	public void AddBoardBlind(int clientPos, int lp)
	{
		Debug.Log ("--------------- add board blind for pos: " + clientPos);
		Vector2 avatarPos = GetAvatarScreenPos(clientPos);
		UnityEngine.Object prefab = Resources.Load("PotBlind", typeof(UnityEngine.Object));
		GameObject potBlind = NGUITools.AddChild(gameObject, (GameObject) prefab);
		PotBlind blindScript = potBlind.GetComponent<PotBlind>();
		float posX = 0, posY = 0;
		float offsetblind = 2;
		float boardWidth = blindScript.GetSize().x;
		float boardHeight = blindScript.GetSize().y;
		float fSilverAvatarSizeWidth = 120;
		float fSilverAvatarSizeHeight = 160;

		bool top = (lp & BOARD_TOP) == BOARD_TOP;
		bool bottom = (lp & BOARD_BOTTOM) == BOARD_BOTTOM; 
		bool right = (lp & BOARD_RIGHT) == BOARD_RIGHT;
		bool left = (lp & BOARD_LEFT) == BOARD_LEFT;
		bool xcenter = (lp & BOARD_ALIGN_X_CENTER) == BOARD_ALIGN_X_CENTER;
		bool leftV = (lp & BOARD_ALIGN_V_LEFT) == BOARD_ALIGN_V_LEFT;
		bool rightV = (lp & BOARD_ALIGN_V_RIGHT) == BOARD_ALIGN_V_RIGHT;

		bool topH = (lp & BOARD_ALIGN_H_TOP) == BOARD_ALIGN_H_TOP;
		bool bottomH = (lp & BOARD_ALIGN_H_BOTTOM) == BOARD_ALIGN_H_BOTTOM;

		bool ycenter = (lp & BOARD_ALIGN_Y_CENTER) == BOARD_ALIGN_Y_CENTER;

		// The checks run in order, and later ones overwrite earlier ones. The CENTER flags
		// override the side flags, and the V and H align flags override both. An axis that no flag
		// sets stays at 0. Example: TOP|ALIGN_X_CENTER for an avatar at (0,0) with a board 30 high
		// gives posY=80+2+15=97 and posX=0.
		if (top) {
			posY = avatarPos.y + fSilverAvatarSizeHeight/2 + offsetblind + boardHeight/2;
		}
		if (bottom) {
			posY = avatarPos.y - fSilverAvatarSizeHeight/2 - offsetblind - boardHeight/2;
		}
		if (left) {
			posX = avatarPos.x - fSilverAvatarSizeWidth/2 - offsetblind - boardWidth/2;
		}
		if (right) {
			posX = avatarPos.x + fSilverAvatarSizeWidth/2 + offsetblind + boardWidth/2;
		}
		if (xcenter) {
			posX = avatarPos.x;
		}
		if(ycenter){
			posY = avatarPos.y;
		}
		if (leftV) {
			posX = avatarPos.x - fSilverAvatarSizeWidth/2 + boardWidth/2;
		}
		if (rightV) {
			posX = avatarPos.x + fSilverAvatarSizeWidth/2 - boardWidth/2;
		}
		if (topH) {
			posY = avatarPos.y + fSilverAvatarSizeHeight/2 - boardHeight/2;
		}
		if (bottomH) {
			posY = avatarPos.y - fSilverAvatarSizeHeight/2 + boardHeight/2;
		}
		blindScript.SetPostion (new Vector2 (posX, posY));
		// A second call for the same clientPos throws here, but only after the new board has
		// already been added as a child.
		htbBlindPot.Add (clientPos, potBlind);
		potBlind.SetActive (true);
	}

	public void ClearCard()
	{
		for (int clientPos = 1; clientPos <= 8; clientPos ++)
		{
			List<GameObject> lstCardObj = (List<GameObject>)htbListCard[clientPos];
			// Walks backward so that removing an item never shifts the entries still to be
			// visited. The emptied lists stay in htbListCard, so the same seats can be dealt
			// again.
			for (int i = lstCardObj.Count-1; i >= 0; i--) {
				GameObject card = lstCardObj[i];
				
				lstCardObj.Remove(card);
				Destroy(card);
			}
		}
	}
	
	public void HideAllBindPot()
	{
		foreach (GameObject go in htbBlindPot.Values)
		{
			go.SetActive(false);
		}
	}
	
	public void ShowBlindPot(int clientPos)
	{
		// Rejects positions above 8, the highest seat that SetupBlindPot gives a board.
		if (clientPos > 8) {
			return;
		}
		GameObject go = (GameObject)htbBlindPot[clientPos];
		
		go.SetActive(true);
	}
	

	public void HideBlindPot(int clientPos)
	{
		if (clientPos > 8) {
			return;
		}
		GameObject go = (GameObject)htbBlindPot[clientPos];
		go.SetActive(false);
	}
	
	public void PlayerSetBlind(int clientPos, long koin)
	{
		// The same lookup is used for adding blinds, so the seat must already have a board from
		// AddBoardBlind.
		GameObject go = (GameObject)htbBlindPot[clientPos];
		PotBlind blindScript = go.GetComponent<PotBlind>();
		blindScript.SetKoin(koin);
	}
	
	public void PlayerAddBlind(int clientPos, long koin)
	{
		GameObject go = (GameObject)htbBlindPot[clientPos];
		PotBlind blindScript = go.GetComponent<PotBlind>();
		blindScript.AddKoin(koin);
	}
	
	Hashtable htbListCard = new Hashtable();
	GameObject goChuongStar;
	public RoundTimeScript mRoundTime;
	
	public void PlayerInitCards(int clientPos)
	{
		// The three cards end up centered on the avatar. xSpace is 57.85+2*46.28=150.41, so the
		// first card sits at avatar.x-46.28, the second at avatar.x and the third at
		// avatar.x+46.28. The scale is 57.85/89, which is about 0.65.
		float cardWidth = 57.85f;
		float overlapX = cardWidth * 0.8f;
		float xSpace = cardWidth + 2 * overlapX;
		
		Vector2 avatarPos = GetAvatarScreenPos(clientPos);
		
		// Seat 0 is never dealt face-down cards here, and it has no entry in htbListCard anyway.
		if (clientPos == 0)
		{
			return;
		}
		
		float initPosX, initPosY = avatarPos.y;
		float posX = 0;
		List<GameObject> lst = (List<GameObject>)htbListCard[clientPos];
		
		posX = avatarPos.x - xSpace/2 + cardWidth/2;
		initPosY = avatarPos.y;
		
		if (lst == null)
		{
			return;
		}
		
		initPosX = posX;
		int depth = 10;
		for (int i = 0; i < 3; i ++)
		{
			UnityEngine.Object prefab = Resources.Load("Card", typeof(UnityEngine.Object));
			GameObject card = NGUITools.AddChild(gameObject, (GameObject) prefab);
			
			CardScript cardScript = card.GetComponent<CardScript>();
			cardScript.SetScale(cardWidth/89f);
			// Every card is placed at the first slot and then moved to its own slot, so the three
			// cards spread out from one point. A card id of -1 marks the card as unflipped for
			// PlayerFlipCards and IsPlayerFlipAll3Cards, and the rising depth draws later cards
			// over earlier ones.
			cardScript.SetPostion(new Vector2(posX, initPosY));
			cardScript.SetCardId(-1);
			cardScript.MoveTo(new Vector2(initPosX, initPosY));
			
			initPosX += overlapX;
			cardScript.SetDepth(depth);
			depth++;
			
			lst.Add(card);
		}
	}
	
	public void PlayerFlipCards(int clientPos, List<int> lstCardId)
	{
		List<GameObject> lst = null;
			
		lst = (List<GameObject>)htbListCard[clientPos];
		if (lst == null)
		{
			return;
		}
		
		//Loại bỏ nhưng thằng giống id nhau
		for (int i = lstCardId.Count - 1; i >= 0; i--)
		{
			// The backward loop removes ids that some card on this seat already shows, and it
			// changes the caller's list in place. Example: a seat already showing 5 receives
			// {5,12}, which becomes {12}.
			int cardId = lstCardId[i];
			
			foreach (GameObject card in lst)
			{
				CardScript script = card.GetComponent<CardScript>();
				if (script.cardId == cardId)
				{
					lstCardId.RemoveAt(i);
					break;
				}
			}
		}
		
		for (int i = 0; i < lstCardId.Count; i++)
		{
			// Each remaining id goes to the first card in deal order whose cardId is still
			// negative. Any ids beyond the number of unflipped cards are ignored.
			int cardId = lstCardId[i];
			
			foreach (GameObject card in lst)
			{
				CardScript script = card.GetComponent<CardScript>();
				if (script.cardId < 0)
				{
					script.FlipToCardId(cardId);
					break;
				}
			}
		}			
	}
	
	public bool IsPlayerFlipAll3Cards(int clientPos)
	{
		List<GameObject> lst = null;
		
		lst = (List<GameObject>)htbListCard[clientPos];
		if (lst == null)
		{
			return false;
		}
		
		int flipCount = 0;
		
		foreach (GameObject card in lst)
		{
			CardScript script = card.GetComponent<CardScript>();
			
			if (script.cardId >= 0)
			{
				flipCount ++;
			}
		}
		
		// The check uses at least 3 rather than exactly 3, so a list holding more than three
		// flipped cards also counts as all flipped. A seat with no list returns false.
		return (flipCount >= 3);
	}
}
