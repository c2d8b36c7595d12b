/*
 * Handles the blind pot boards and three-card hands for the seats at client positions 0, 3, 6 and
 * 9. SetupBlindPot makes one hidden PotBlind board per seat and stores it in htbBlindPot under
 * that position. ShowBlindPot, HideBlindPot, PlayerSetBlind and PlayerAddBlind look boards up
 * there, so SetupBlindPot has to run first. PlayerInitCards deals three face-down cards into a
 * list for each seat except 6. PlayerFlipCards reveals ids onto those cards, IsPlayerFlipAll3Cards
 * checks them and ClearCard destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BacayDeck : GambDeck
{
	/// <summary>
	/// Maps a client position to its board; a second SetupBlindPot call throws, because
	/// Hashtable.Add rejects an existing key.
	/// </summary>
	Hashtable htbBlindPot = new Hashtable();

	
	public void SetupBlindPot()
	{
		float blindOffset = 10;

		// Horizontal UI extent used for clamping; a 16:9 aspect gives about 1137.8, so the edges
		// sit near ±568.9.
		float screenWidth = 640 * UICamera.mainCamera.aspect;

		UnityEngine.Object prefab = Resources.Load ("PotBlind", typeof(UnityEngine.Object));

		Vector2 avatarPos;

		GameObject go;
		PotBlind script;

		float posX = 0, posY = 0;
		float boardWidth = 0, boardHeight = 0;

		avatarPos = GetAvatarScreenPos (0);
		go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		script = go.GetComponent<PotBlind> ();
		htbBlindPot.Add (0, go);

		boardWidth = script.GetSize ().x;
		boardHeight = script.GetSize ().y;

		// The board's left edge sits 70 units right of the avatar, so a 100-wide board is centred
		// at avatar.x + 120.
		script.SetPostion (new Vector2 (avatarPos.x + 60 + blindOffset + boardWidth/2, avatarPos.y));
		go.SetActive (false);
		
		avatarPos = GetAvatarScreenPos (6);
		go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		script = go.GetComponent<PotBlind> ();
		htbBlindPot.Add (6, go);
		
		posX = avatarPos.x ;
		// Keeps the board inside the left edge: with screenWidth 1137.8, a 100-wide board and
		// avatar x -560, the left edge at -610 is past -568.9, so posX becomes -518.9.
		if (posX - boardWidth/2 < -screenWidth/2) {
			posX = -screenWidth/2 + boardWidth/2;
		}
		posY = avatarPos.y + 80 + blindOffset + boardHeight/2;
		script.SetPostion (new Vector2 (posX, posY));
		go.SetActive (false);
		
		avatarPos = GetAvatarScreenPos (3);
		go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		script = go.GetComponent<PotBlind> ();
		htbBlindPot.Add (3, go);
		
		posX = avatarPos.x ;
		posY = avatarPos.y + 80 + blindOffset + boardHeight/2;
		if (posX + boardWidth/2 > screenWidth/2) {
			posX = screenWidth/2 - boardWidth/2;
		}
		script.SetPostion (new Vector2 (posX, posY));
		go.SetActive (false);

		avatarPos = GetAvatarScreenPos (9);
		go = NGUITools.AddChild (gameObject, (GameObject)prefab);
		script = go.GetComponent<PotBlind> ();
		htbBlindPot.Add (9, go);
		
		posX = avatarPos.x ;
		if (posX - boardWidth/2 < -screenWidth/2) {
			posX = -screenWidth/2 + boardWidth/2;
		}
		posY = avatarPos.y + 80 + blindOffset + boardHeight/2;
		script.SetPostion (new Vector2 (posX, posY));
		go.SetActive (false);
	}

	public void ClearCard()
	{
		// Walks backwards so removing the current card never shifts one not yet visited.
		for (int i = lstGoCard12h.Count-1; i >= 0; i--) {
			GameObject card = lstGoCard12h[i];
			
			lstGoCard12h.Remove(card);
			Destroy(card);
		}

		for (int i = lstGoCard9h.Count-1; i >= 0; i--) {
			GameObject card = lstGoCard9h[i];
			
			lstGoCard9h.Remove(card);
			Destroy(card);
		}

		for (int i = lstGoCard3h.Count-1; i >= 0; i--) {
			GameObject card = lstGoCard3h[i];
			
			lstGoCard3h.Remove(card);
			Destroy(card);
		}
	}

	public void ShowBlindPot(int clientPos){
		// A position without a board gives null from the Hashtable indexer, and SetActive then
		// throws NullReferenceException.
		GameObject go = (GameObject)htbBlindPot [clientPos];

		go.SetActive (true);
	}

	public void HideBlindPot(int clientPos){
		GameObject go = (GameObject)htbBlindPot [clientPos];
		go.SetActive (false);
	}

	public void PlayerSetBlind(int clientPos, long koin){
		GameObject go = (GameObject)htbBlindPot [clientPos];
		PotBlind blindScript = go.GetComponent<PotBlind> ();
		blindScript.SetKoin (koin);
	}

	public void PlayerAddBlind(int clientPos, long koin){
		GameObject go = (GameObject)htbBlindPot [clientPos];
		PotBlind blindScript = go.GetComponent<PotBlind> ();
		blindScript.AddKoin (koin);
	}

	List<GameObject> lstGoCard3h = new List<GameObject>();
	List<GameObject> lstGoCard9h = new List<GameObject>();
	List<GameObject> lstGoCard12h = new List<GameObject>();

	public void PlayerInitCards(int clientPos)
	{
		float cardWidth = 57.85f;
		float cardHeight = 75.4f;
		float overlapX = cardWidth * 0.8f;
		// Three cards each shifted by overlapX span 57.85 + 2 × 46.28 = 150.41 units, from the
		// first card's left edge to the last card's right edge.
		float xSpace = cardWidth + 2 * overlapX;
		
		Vector2 avatarPos = GetAvatarScreenPos(clientPos);
		
		if (clientPos == 6) {
			return;
		}

		float yOffset = 10f;
		float posX = 0, posY = 0;
		List<GameObject> lstCardObj = null;

		switch (clientPos) {
		case 9:
			posX = avatarPos.x + 60 + yOffset + cardWidth/2;
			posY = avatarPos.y;
			lstCardObj = lstGoCard9h;
			break;
		case 0:
			// Centres the fan on the avatar: the first card sits at avatar.x - 46.28 and the last
			// at avatar.x + 46.28, with the card tops 90 units below the avatar.
			posX = avatarPos.x - xSpace / 2 + cardWidth/2;
			posY = avatarPos.y - ( 80 + yOffset + cardHeight/2);
			lstCardObj = lstGoCard12h;
			break;
		case 3:
			// Ends the fan 70 units left of the avatar: the first card's centre is at avatar.x -
			// 191.485 and the last card's right edge at avatar.x - 70.
			posX = avatarPos.x - ( 60 + yOffset - cardWidth/2 + xSpace);
			posY = avatarPos.y;
			lstCardObj = lstGoCard3h;
			break;
		}
		if (lstCardObj == null) {
			return;
		}
		
		float initPosX = posX;
		int depth = 0;
		for (int i = 0; i < 3; i ++)
		{
			UnityEngine.Object prefab = Resources.Load("Card", typeof(UnityEngine.Object));
			GameObject card = NGUITools.AddChild(gameObject, (GameObject) prefab);
			
			CardScript cardScript = card.GetComponent<CardScript>();
			cardScript.SetScale(cardWidth/89f);	
			// Each card starts on the first slot and moves to its own slot, overlapX further right
			// each time. An id of -1 marks the card face-down, and the rising depth draws later
			// cards over earlier ones.
			cardScript.SetPostion(new Vector2(posX, posY));
			cardScript.SetCardId(-1);
			cardScript.MoveTo(new Vector2(initPosX, posY));
			
			initPosX += overlapX;
			cardScript.SetDepth(depth);
			depth ++;
			
			lstCardObj.Add(card);
		}
	}
	
	public void PlayerFlipCards(int clientPos, List<int> lstCardId)
	{
		List<GameObject> lstCardObj = null;

		switch (clientPos) {
		case 9:
			lstCardObj = lstGoCard9h;
			break;
		case 0:
			lstCardObj = lstGoCard12h;
			break;
		case 3:
			lstCardObj = lstGoCard3h;
			break;
		}
		
		if (lstCardObj == null) {
			return;
		}

		//Loại bỏ nhưng thằng giống id nhau
		for (int i = lstCardId.Count - 1; i >= 0; i--)
		{
			// Drops ids already shown on this seat's cards, which edits the caller's list; cards
			// [5, -1, -1] with ids [5, 12] leave [12].
			int cardId = lstCardId[i];
			
			foreach (GameObject card in lstCardObj)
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
			// Each remaining id goes to the first card in dealing order whose cardId is still
			// negative; if no such card is left, the id is ignored.
			int cardId = lstCardId[i];
			
			foreach (GameObject card in lstCardObj)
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
		List<GameObject> lstCardObj = null;
		
		switch (clientPos) {
		case 9:
			lstCardObj = lstGoCard9h;
			break;
		case 0:
			lstCardObj = lstGoCard12h;
			break;
		case 3:
			lstCardObj = lstGoCard3h;
			break;
		}

		if (lstCardObj == null)
		{
			return false;
		}

		// Cards count as revealed when cardId >= 0; a seat with no list returns false.
		int flipCount = 0;

		foreach (GameObject card in lstCardObj)
		{
			CardScript script = card.GetComponent<CardScript>();
			
			if (script.cardId >= 0)
			{
				flipCount ++;
			}
		}
		
		return (flipCount >= 3);
	}
}
