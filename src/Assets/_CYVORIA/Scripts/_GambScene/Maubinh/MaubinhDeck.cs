/*
 * Lays out and reveals the 13-card hands of the players seated at client positions 0, 3 and 9,
 * each hand kept in its own list of card objects. InitCardView builds a face-down hand in three
 * rows around the seat's avatar, and the ShowCard overloads and ShowSuperWinCard later flip those
 * cards to real ids. Every reveal path looks up the hand by client position and expects exactly 13
 * cards: 3 in the top row at indices 0–2, 5 at 3–7 and 5 at 8–12. Reset and
 * ClearBlackLayoutForCards undo what the reveal paths did.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaubinhDeck : GambDeck
{
	//bài chia cho nguoi chơi
	private const float CARD_WIDTH = 57.85f;
	private const float CARD_HEIGHT = 75.4f;
	private const float CARD_OFFSET_X = 52.065f;
	private const float CARD_OFFSET_Y = 37.7f;

	/// <summary>
	/// Base draw depth for each hand. Its 13 cards take depths 30–42, and revealed cards are pushed
	/// above that.
	/// </summary>
	private const int DEPTH_START = 30;
	/// <summary>
	/// Hands keyed by seat: 12h is client position 0, 3h is position 3 and 9h is position 9.
	/// </summary>
	List<GameObject> lstGoCard3h 	= new List<GameObject> ();
	List<GameObject> lstGoCard12h 	= new List<GameObject> ();
	List<GameObject> lstGoCard9h 	= new List<GameObject> ();
  public  MaubinhDeck(){
  }
	public  void Start () {
		this.GetComponent<UIPanel>().depth = 1;
	}

	/// <summary>
	/// Uses a fixed 640-unit height and derives the width from the camera aspect. For example, at
	/// 16:9 the width is about 1137.8, so position 3 gives (468.9, 0) and position 0 gives (0,
	/// 220).
	/// </summary>
	public Vector2 TestGetAvtPos(int clientPos){
		float height = 640.0f;
		float width = height * UICamera.mainCamera.aspect;
		switch (clientPos) {
		case 0:
			return new Vector2 (0, height / 2 - 100);
		case 3:
			return new Vector2 (width / 2 - 100, 0);
		case 9:
			return new Vector2 (- width / 2 + 100, 0);
		default:
			return new Vector2 (0, 0);
		}
	}
		
	public void InitCardView(int clientPos){
		// Every row start below is measured from this avatar anchor.
		Vector2 avatarScreenPos = GetAvatarScreenPos (clientPos);

		//card
		const float CARD_WIDTH = 161.98f;
		const float CARD_HEIGHT = 266.11f;
		const float AVT_HEIGHT = 150.8f;

		float start_x_1 = 0.0f; 
		float start_x_2 = 0.0f; 
		float start_x_3 = 0.0f; 

		float start_y_1 = 0.0f; 
		float start_y_2 = 0.0f; 
		float start_y_3 = 0.0f; 

		List<GameObject> lstGoCard = null;

		// Any seat other than 0, 3 or 9 leaves its hand untouched.
		if (clientPos != 9 && clientPos != 3 && clientPos != 0) {
			return;
		} else {
			switch (clientPos) {
			case 0:
				// Worked example: x3 = ax − 133.055 + 28.925 = ax − 104.13, and x1 = ax − 80.99 +
				// 28.925 = ax − 52.065. The 3-card row therefore starts one step (52.065) right of
				// the 5-card rows, which centres it above them.
				start_x_3 = avatarScreenPos.x - CARD_HEIGHT / 2 + 28.925f;
				start_x_2 = start_x_3;
				start_x_1 = avatarScreenPos.x - CARD_WIDTH / 2 + 28.925f;

				start_y_1 = avatarScreenPos.y + 0;
				start_y_2 = start_y_1  - CARD_OFFSET_Y;
				start_y_3 = start_y_2 - CARD_OFFSET_Y;

				lstGoCard = lstGoCard12h;
				break;
			

			case 3:

				start_x_3 = avatarScreenPos.x - CARD_HEIGHT + 28.925f;
				start_x_2 = start_x_3;
				// (266.11 − 161.98) / 2 = 52.065, one card step. This centres the 3-card row over
				// the two 5-card rows, as in case 0.
				start_x_1 = start_x_3 + (CARD_HEIGHT - CARD_WIDTH) / 2;

				// With AVT_HEIGHT / 2 = 75.4, the top row sits at ay + 37.7. The next rows sit
				// 37.7 and 75.4 below it.
				start_y_1 = avatarScreenPos.y + AVT_HEIGHT / 2 - 37.70f;
				start_y_2 = start_y_1  - CARD_OFFSET_Y;
				start_y_3 = start_y_2 - CARD_OFFSET_Y;

				lstGoCard = lstGoCard3h;
				break;
			case 9:
				start_x_3 = avatarScreenPos.x + 28.925f;
				start_x_2 = start_x_3;
				start_x_1 = start_x_3 + (CARD_HEIGHT - CARD_WIDTH) / 2;

				start_y_1 = avatarScreenPos.y + AVT_HEIGHT / 2 - 37.70f;
				start_y_2 = start_y_1  - CARD_OFFSET_Y;
				start_y_3 = start_y_2 - CARD_OFFSET_Y;
				lstGoCard = lstGoCard9h;
				break;
			default:
				break;
			}

			// Destroying the previous cards of this seat first keeps the list at exactly 13 after
			// the rebuild.
			if (lstGoCard.Count > 0) {
				foreach (GameObject card in lstGoCard) {
					Destroy (card);
				}
				lstGoCard.Clear ();
			}


			//dat kich thuoc 13 card

			int depth = DEPTH_START;

			//*****chi 1
			for (int i = 0; i <= 2; i++) {
				Object prefCard = Resources.Load ("Card", typeof(Object));
				GameObject goCard = NGUITools.AddChild (this.gameObject, prefCard as GameObject);
				CardScript csCard = goCard.GetComponent<CardScript> ();

				csCard.SetScale (0.65f);

				// Each card is placed at its row start and given a target of start + i × 52.065. A
				// 5-card row therefore spans 208.26 units.
				csCard.SetPostion (new Vector2 (start_x_1, start_y_1));
				csCard.MoveTo (new Vector2 (start_x_1 + i * CARD_OFFSET_X, start_y_1));
				// An id of −1 marks the card as face-down. ShowCard's overlay step only dims cards
				// whose id is 0 or more.
				csCard.SetCardId (-1);
				csCard.SetDepth (depth++);
				lstGoCard.Add (goCard);
			}

			///chi2
			for (int i = 0; i <= 4; i++) {
				Object prefCard = Resources.Load ("Card", typeof(Object));
				GameObject goCard = NGUITools.AddChild (this.gameObject, prefCard as GameObject);
				CardScript csCard = goCard.GetComponent<CardScript> ();
				csCard.SetScale (0.65f);

				csCard.SetPostion (new Vector2 (start_x_2, start_y_2));
				csCard.MoveTo (new Vector2 (start_x_2 + i * CARD_OFFSET_X, start_y_2));
				csCard.SetCardId (-1);
				csCard.SetDepth (depth++);
				lstGoCard.Add (goCard);
			}

			//chi3
			for (int i = 0; i <= 4; i++) {
				Object prefCard = Resources.Load ("Card", typeof(Object));
				GameObject goCard = NGUITools.AddChild (this.gameObject, prefCard as GameObject);
				CardScript csCard = goCard.GetComponent<CardScript> ();
				csCard.SetScale (0.65f);

				csCard.SetPostion (new Vector2 (start_x_3, start_y_3));
				csCard.MoveTo (new Vector2 (start_x_3 + i * CARD_OFFSET_X, start_y_3));
				csCard.SetCardId (-1);
				csCard.SetDepth (depth++);
				lstGoCard.Add (goCard);
			}
		}
	}


	/// <summary>
	/// Destroys the card objects of all three seats and empties their lists, so a later ShowCard
	/// returns early until InitCardView runs again.
	/// </summary>
	public void Reset(){
		foreach (GameObject card in lstGoCard12h) {
			Destroy (card);
		}

		foreach (GameObject card in lstGoCard3h) {
			Destroy (card);
		}

		foreach (GameObject card in lstGoCard9h) {
			Destroy (card);
		}

		lstGoCard3h.Clear ();
		lstGoCard9h.Clear ();
		lstGoCard12h.Clear ();
	}

	/// <summary>
	/// Removes the dimming and restores each seat's depths to 30–42 in list order.
	/// </summary>
	public void ClearBlackLayoutForCards(){
		int depth = DEPTH_START;

		foreach (GameObject card in lstGoCard12h) {
			CardScript cs = card.GetComponent<CardScript> ();
			cs.ShowBlackOverlay (false);
			cs.SetDepth (depth++);
		}

		depth = DEPTH_START;
		foreach (GameObject card in lstGoCard3h) {
			CardScript cs = card.GetComponent<CardScript> ();
			cs.ShowBlackOverlay (false);
			cs.SetDepth (depth++);
		}

		depth = DEPTH_START;
		foreach (GameObject card in lstGoCard9h) {
			CardScript cs = card.GetComponent<CardScript> ();
			cs.ShowBlackOverlay (false);
			cs.SetDepth (depth++);
		}
	}

	/// <summary>
	/// Reveals one row of the seat's hand: chi 1 is indices 8–12, chi 2 is 3–7 and chi 3 is 0–2.
	/// The row is filled from the first ids in arrCardId.
	/// </summary>
	public void ShowCard(List<int> arrCardId, int chi, int clientPos){
		List<GameObject> lstGoCard = null;
		switch (clientPos) {
		case 0:
			lstGoCard = lstGoCard12h;
			break;
		case 3:
			lstGoCard = lstGoCard3h;
			break;
		case 9:
			lstGoCard = lstGoCard9h;
			break;
		default:
			break;
		}

		// An unknown seat, or a hand that is not fully built, makes this a no-op.
		if (lstGoCard == null || lstGoCard.Count != 13) {
			return;
		}


		int depth = DEPTH_START;

		//**Khoi tao lop phu mau den
		foreach (GameObject card in lstGoCard) {
			CardScript cs = card.GetComponent<CardScript> ();
			if (cs.cardId >= 0) {
				cs.ShowBlackOverlay (true);
			}
			cs.SetDepth (depth++);
		}

		//show card chi cuoi
		if (chi == 1 && arrCardId.Count >= 5) {
			for (int i = 8; i <= 12; i++) {
				GameObject cardObj = lstGoCard [i];
				CardScript cs = cardObj.GetComponent<CardScript> ();
				cs.FlipToCardId (arrCardId [i - 8]);
				cs.SetDepth (depth++);
			}
		}

		if (chi == 2 && arrCardId.Count >= 5) {
			for (int i = 3; i <= 7; i++) {
				GameObject cardObj = lstGoCard [i];
				CardScript cs = cardObj.GetComponent<CardScript> ();
				cs.FlipToCardId (arrCardId [i - 3]);
				cs.SetDepth (depth++);
			}
		}



		if (chi == 3 && arrCardId.Count >= 3) {
			for (int i = 0; i <= 2; i++) {
				GameObject cardObj = lstGoCard [i];
				CardScript cs = cardObj.GetComponent<CardScript> ();
				cs.FlipToCardId (arrCardId [i]);
				cs.SetDepth (depth++);
			}
		}
	}

	#region eff up bai

	/// <summary>
	/// Flips all 13 cards in index order and needs at least 13 ids. Earlier reveals are dimmed
	/// first, as in the per-row overload.
	/// </summary>
	public void ShowCard(List<int> arrCardId, int clientPos){
		List<GameObject> lstGoCard = null;
		switch (clientPos) {
		case 0:
			lstGoCard = lstGoCard12h;
			break;
		case 3:
			lstGoCard = lstGoCard3h;
			break;
		case 9:
			lstGoCard = lstGoCard9h;
			break;
		default:
			break;
		}

		if (lstGoCard == null || lstGoCard.Count != 13) {
			return;
		}
			

		int depth = DEPTH_START;

		//**Khoi tao lop phu mau den
		foreach (GameObject card in lstGoCard) {
			CardScript cs = card.GetComponent<CardScript> ();
			if (cs.cardId >= 0) {
				cs.ShowBlackOverlay (true);
			}
			cs.SetDepth (depth++);
		}
		for (int i = 0; i <= 12; i++) {
			GameObject cardObj = lstGoCard [i];
			CardScript cs = cardObj.GetComponent<CardScript> ();
			cs.FlipToCardId (arrCardId [i]);
			cs.SetDepth (depth++);
		}
	}

	/// <summary>
	/// The same as the 13-card reveal, except that no overlay is applied and each long id is cast
	/// to int.
	/// </summary>
	public void ShowCard(List<long> arrCardId, int clientPos){
		List<GameObject> lstGoCard = null;
		switch (clientPos) {
		case 0:
			lstGoCard = lstGoCard12h;
			break;
		case 3:
			lstGoCard = lstGoCard3h;
			break;
		case 9:
			lstGoCard = lstGoCard9h;
			break;
		default:
			break;
		}

		if (lstGoCard == null || lstGoCard.Count != 13) {
			return;
		}

		int depth = DEPTH_START;
		foreach (GameObject card in lstGoCard) {
			CardScript cs = card.GetComponent<CardScript> ();
			cs.SetDepth (depth++);
		}
		for (int i = 0; i <= 12; i++) {
			GameObject cardObj = lstGoCard [i];
			CardScript cs = cardObj.GetComponent<CardScript> ();
			cs.FlipToCardId ((int)arrCardId [i]);
			cs.SetDepth (depth++);
		}
	}
	#endregion

	/// <summary>
	/// Flips a whole hand after a delay and builds the hand first if it is not complete.
	/// </summary>
	public void ShowSuperWinCard(List<int> arrCardId, int clientPos)
	{
		// xu p 13 la
		List<GameObject> lstGoCard = null;
		switch (clientPos) 
		{
			case 0:
				lstGoCard = lstGoCard12h;
				break;
			case 3:
				lstGoCard = lstGoCard3h;
				break;
			case 9:
				lstGoCard = lstGoCard9h;
				break;
			default:
				break;
		}
		if (lstGoCard.Count != 13) 
		{
			// InitCardView refills this same list object, so the coroutine below sees the new
			// cards.
			InitCardView (clientPos);
		}
		StartCoroutine(ShowCardForArrCardView(lstGoCard, arrCardId));
	}

	IEnumerator ShowCardForArrCardView(List<GameObject> lstGoCard, List<int> lstCardId)
	{
		// The flip starts one second after the call. It does nothing unless both the hand and the
		// id list hold exactly 13 entries.
		yield return new WaitForSeconds(1f);
		if (lstGoCard.Count == 13 && lstCardId.Count == 13) {
			int startIdxCard = 0;
			int count = 0;
			// The ids map in blocks: ids 0–4 go to indices 8–12, ids 5–9 to 3–7, and ids 10–12 to
			// 0–2.
			for (int i = 8; i <= 12; i++) 
			{
				GameObject goCard = lstGoCard [i];
				CardScript csCardScript = goCard.GetComponent<CardScript> ();
				csCardScript.FlipToCardId (lstCardId [startIdxCard + count]);
				count++;
			}

			startIdxCard = 5;
			count = 0;
			for (int i = 3; i <= 7; i++) 
			{
				GameObject goCard = lstGoCard [i];
				CardScript csCardScript = goCard.GetComponent<CardScript> ();
				csCardScript.FlipToCardId (lstCardId [startIdxCard + count]);
				count++;
			}

			startIdxCard = 10;
			count = 0;
			for (int i = 0; i <= 2; i++) 
			{
				GameObject goCard = lstGoCard [i];
				CardScript csCardScript = goCard.GetComponent<CardScript> ();
				csCardScript.FlipToCardId (lstCardId [startIdxCard + count]);
				count++;
			}
		}
	}


}
