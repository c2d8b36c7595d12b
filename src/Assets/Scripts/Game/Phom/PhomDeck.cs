/*
 * Keeps the card views of a Phom table for four seats, client positions 0, 3, 6 and 9, which map
 * to the lists and flags suffixed 12h, 3h, 6h and 9h. Each seat has an off-hand list of played
 * cards and a catch list that holds caught cards and, later, laid-down phom cards. Every view is
 * an instance of the Card resource, added as a child of this object at scale 0.6. Callers report
 * drops, draws, catches, transfers, lay-downs and gives; each changes the lists and then re-lays
 * the affected rows, using positions derived from GetAvatarScreenPos and a screen 640 units high.
 * Seat 6 cards come from an outside view reached through the two delegates, which supply a start
 * position and then remove those cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhomDeck : GambDeck
{
    /// <summary>
    /// Card view size used by every layout. The _2 values are exactly half the width and half the
    /// height. Layout positions are card centres, so adding a _2 value to an edge gives the first
    /// card's centre.
    /// </summary>
    public const float CARD_WIDTH_SMALL = 53.4f;
    public const float CARD_HEIGHT_SMALL = 69.600006f;
    public const float CARD_WIDTH_SMALL_2 = 26.7f;
    public const float CARD_HEIGHT_SMALL_2 = 34.800003f;
    /// <summary>
    /// Step between neighbouring cards: 42.72 is 80% of the width and 41.76 is 60% of the height,
    /// so cards in a row overlap and rows overlap. A row of n cards spans CARD_WIDTH_SMALL + (n -
    /// 1) * CARD_OFFSET_X; for four cards that is 53.4 + 3 * 42.72 = 181.56, the fixed width used
    /// for position 3.
    /// </summary>
    public const float CARD_OFFSET_X = 42.72f;
    public const float CARD_OFFSET_Y = 41.760006f;

    /// <summary>
    /// Offsets from an avatar centre to its side (60) and to its top or bottom (80), used when
    /// placing rows beside, above or below an avatar.
    /// </summary>
    public const float AVATAR_WIDTH_2 = 60;
    public const float AVATAR_HEIGHT_2 = 80;


    /// <summary>
    /// Off-hand lists hold the views of the cards each seat has played, in row order from left to
    /// right; their index order also sets draw depth in the single-row layouts.
    /// </summary>
    private List<GameObject> mLstCardOffHand6h = new List<GameObject>();
    private List<GameObject> mLstCardOffHand3h = new List<GameObject>();
    private List<GameObject> mLstCardOffHand9h = new List<GameObject>();
    private List<GameObject> mLstCardOffHand12h = new List<GameObject>();

    /// <summary>
    /// Catch lists hold caught cards and laid-down phom cards per seat. PlayerGuiCard appends to
    /// the lists for positions 0 and 9, so the last element is the rightmost card. It inserts at
    /// index 0 for positions 3 and 6, so the first element stays the leftmost card.
    /// </summary>
    private List<GameObject> mLstCardCatch3h = new List<GameObject>();
    private List<GameObject> mLstCardCatch12h = new List<GameObject>();
    private List<GameObject> mLstCardCatch6h = new List<GameObject>();
    private List<GameObject> mLstCardCatch9h = new List<GameObject>();

	/// <summary>
	/// Each flag is set the first time a seat lays down a non-empty phom list, and only Reset
	/// clears it. While it is set, PlayerHaPhom removes only the matching catch views instead of
	/// destroying all of them.
	/// </summary>
	private bool is3hHa = false;
	private bool is12hHa = false;
	private bool is9hHa = false;
    private bool is6hHa = false;

    /// <summary>
    /// Phoms laid down by every seat except 6, stored as the same sorted list objects the caller
    /// passed in. GetNextPhomCardPoint appends given cards to them in place, so the caller's lists
    /// change too.
    /// </summary>
    public List<List<int>> mLstPhomOfPartner = new List<List<int>>();
	
    /// <summary>
    /// The last card view switched to the can-catch state by ShowCardCanCatch or PlayerDropCard.
    /// HideCardCanCatch turns it off but keeps the reference.
    /// </summary>
    private CardScript cardCanCatch;

    /// <summary>
    /// Supplied from outside, it returns where the seat-6 view of a card id currently is.
    /// Player6hHaPhom and PlayerGuiCard with giver 6 call it without a null check, so it must be
    /// set before they run.
    /// </summary>
    public delegate Vector2 Get6hCardPostionDelegate (int cardId);
    public Get6hCardPostionDelegate Get6hCardPostion;

    /// <summary>
    /// Supplied from outside, it removes the seat-6 views of the given ids. Every caller here reads
    /// positions through Get6hCardPostion before calling it. Player6hHaPhom calls it without a null
    /// check.
    /// </summary>
    public delegate void DestroyListCard6hDelegate (List<int> lstCardId);
	public DestroyListCard6hDelegate DestroyListCard6h;

    public PhomDeck()
    {

    }

    /// <summary>
    /// Clears all four lay-down flags and the recorded phoms, and destroys every view in all eight
    /// lists. cardCanCatch and both delegates keep their current values.
    /// </summary>
    public void Reset()
    {
        is3hHa = false;
		is12hHa = false;
		is9hHa = false;
        is6hHa = false;

        mLstPhomOfPartner.Clear();

        ClearArrayCard(mLstCardOffHand3h);
        ClearArrayCard(mLstCardOffHand6h);
        ClearArrayCard(mLstCardOffHand9h);
        ClearArrayCard(mLstCardOffHand12h);


        ClearArrayCard(mLstCardCatch3h);
        ClearArrayCard(mLstCardCatch6h);
        ClearArrayCard(mLstCardCatch9h);
        ClearArrayCard(mLstCardCatch12h);
    }

    /// <summary>
    /// Unity's Destroy only marks an object for removal at the end of the frame and does not touch
    /// the list, so the foreach is not disturbed. Clear then drops the references.
    /// </summary>
    void ClearArrayCard(List<GameObject> lstGoCard)
    {
        foreach (GameObject goCard in lstGoCard)
        {
            Destroy(goCard);
        }
        lstGoCard.Clear();
    }

    /// <summary>
    /// Destroys and removes every view whose card id appears in any phom. The index advances only
    /// when nothing was removed, because List.Remove shifts the next view into slot i. Example:
    /// views with ids [5, 9, 13] and phoms {{9}}. 5 is kept and i becomes 1. 9 is removed, the list
    /// becomes [5, 13], i stays 1, and 13 is checked next.
    /// </summary>
    void RemoveCatchedCard (List<GameObject> lstGoCard, List<List<int>> listPhom){
        int i = 0;
        while (i < lstGoCard.Count)
        {
            GameObject goCard = lstGoCard[i];
            CardScript cs = goCard.GetComponent<CardScript>();
            bool haveRemove = false;
            foreach (List<int> phom in listPhom)
            {
                foreach (int cardId in phom)
                {
                    if (cs.cardId == cardId)
                    {
                        Destroy(goCard);
                        lstGoCard.Remove(goCard);
                        haveRemove = true;
                    }
                }
            }
            if (!haveRemove)
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Rebuilds a list from ids. All old views are destroyed first. Then one new Card view per id
    /// is created in id order, scaled to 0.6 and given its id. Positions are left to the caller's
    /// layout call, and an empty id list leaves the list empty.
    /// </summary>
    void SetListCardIdToListCardView(List<int> lstCardId, List<GameObject> lstCardView)
    {
        int oldCardViewNumber = lstCardView.Count;
        for (int i = 0; i < oldCardViewNumber; i++)
        {
            GameObject oldCardView = lstCardView[i];
            Destroy(oldCardView);
        }
        lstCardView.Clear();

        foreach (int cardId in lstCardId)
        {
            Object resPrefab = Resources.Load("Card", typeof(Object));
            // AddChild parents the new instance under this deck's object; the prefab is loaded
            // again for every card.
            GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);
            lstCardView.Add(goCard);

            CardScript cs = goCard.GetComponent<CardScript>();
            cs.SetScale(0.6f);
            cs.SetCardId(cardId);
        }
    }


    /// <summary>
    /// Replaces a seat's played cards wholesale and snaps them into place without animation. An
    /// unknown position returns before any view is created.
    /// </summary>
    public void SetPlayerOffHandCard(int clientPos, List<int> lstCardId)
    {
        List<GameObject> arrCardView = null;
        switch (clientPos)
        {
            case 0:
                arrCardView = mLstCardOffHand12h;
                break;
				
			case 3:
                arrCardView = mLstCardOffHand3h;
                break;
				
            case 6:
                arrCardView = mLstCardOffHand6h;
                break;
				
			case 9:
                arrCardView = mLstCardOffHand9h;
                break;
        }

        if (arrCardView == null)
        {
            return;
        }
        SetListCardIdToListCardView(lstCardId, arrCardView);
        // Layout off hand card
        LayoutOffHandCard(clientPos, false);
    }

    /// <summary>
    /// Fills the off-hand list of seat 0, 3 or 9 with the given ids and lays it out as a
    /// four-column grid on the animated path. Position 6 and any other value return without change.
    /// </summary>
    public void SetPlayerOnHandCard(int clientPos, List<int> lstCardId)
    {
        List<GameObject> arrCardView = null;
        switch (clientPos)
        {
            case 0:
                arrCardView = mLstCardOffHand12h;
                break;

            case 3:
                arrCardView = mLstCardOffHand3h;
                break;

            case 9:
                arrCardView = mLstCardOffHand9h;
                break;
        }

        if (arrCardView == null)
        {
            return;
        }
        SetListCardIdToListCardView(lstCardId, arrCardView);
        // Layout on hand card
        LayoutOnHandCard(clientPos, true);
    }

    /// <summary>
    /// Replaces the caught cards of seat 0, 3 or 9 and places them in one row without animation.
    /// Other positions, 6 included, return without change.
    /// </summary>
    public void SetPlayerCatchedCard(int clientPos, List<int> lstCardId)
    {
        List<GameObject> arrCardView = null;
        switch (clientPos)
        {
            case 0:
                arrCardView = mLstCardCatch12h;
                break;

            case 3:
                arrCardView = mLstCardCatch3h;
                break;

            case 9:
                arrCardView = mLstCardCatch9h;
                break;
        }

        if (arrCardView == null)
        {
            return;
        }
        SetListCardIdToListCardView(lstCardId, arrCardView);
        // Layout catched card
        LayoutCatchedCard(clientPos, false);
    }
	
	/// <summary>
	/// Reports the lay-down flag of a seat; an unknown position gives false.
	/// </summary>
	public bool IsPlayerAtPosHasHaPhom(int clientPos)
	{
		switch (clientPos)
        {
            case 0:
                return is12hHa;

            case 3:
                return is3hHa;
				
			case 6:
				return is6hHa;
				
			case 9:
				return is9hHa;
        }
		return false;
	}

    /// <summary>
    /// Lays a seat's off-hand views out in a grid four columns wide. Each row fills left to right,
    /// and each new row steps down one CARD_OFFSET_Y. Seat 0 centres the first row's width under
    /// the avatar, seat 9 starts to the avatar's right, and seat 3 ends to its left with the grid
    /// height centred on the avatar. Seat 6 has no case, so nothing moves.
    /// </summary>
    void LayoutOnHandCard(int clientPos, bool animated)
    {
        float rootX = 0f;
        float rootY = 0f;
        int cardCount = 0;
        float layoutWidth;
        float layoutHeight;
        int layoutColumn = 4;
        float margin = 5f;
        int layoutRow = 0;
        Vector2 screenAvatarPos = GetAvatarScreenPos(clientPos);

        List<GameObject> arrGoCard = null;

        switch (clientPos)
        {
            case 0:
                cardCount = mLstCardOffHand12h.Count;
                // Width counts at most four columns. Example: 6 cards give colNumber 4 and
                // layoutWidth 53.4 + 3 * 42.72 = 181.56. Then rootX = avatar.x - 90.78 + 26.7, the
                // centre of the leftmost card.
                float colNumber = cardCount > layoutColumn ? layoutColumn : cardCount;
                layoutWidth = CARD_WIDTH_SMALL + (colNumber - 1) * CARD_OFFSET_X;
                rootX = screenAvatarPos.x - layoutWidth / 2 + CARD_WIDTH_SMALL_2;
                rootY = screenAvatarPos.y - AVATAR_HEIGHT_2 - margin - CARD_HEIGHT_SMALL_2;
                arrGoCard = mLstCardOffHand12h;
                break;

            case 9:
                cardCount = mLstCardOffHand9h.Count;
                // Row count is the ceiling of cardCount / 4: 6 cards give 1 + 1 = 2 rows, and 8
                // cards give 2 + 0 = 2.
                layoutRow = cardCount / layoutColumn + (cardCount % layoutColumn > 0 ? 1 : 0);
                layoutHeight = CARD_WIDTH_SMALL + (layoutRow - 1) * CARD_OFFSET_Y;
                rootX = screenAvatarPos.x + AVATAR_WIDTH_2 + margin + CARD_WIDTH_SMALL_2;
                rootY = screenAvatarPos.y + layoutHeight / 2 - CARD_HEIGHT_SMALL_2;
                arrGoCard = mLstCardOffHand9h;
                break;

            case 3:
                cardCount = mLstCardOffHand3h.Count;
                layoutRow = cardCount / layoutColumn + (cardCount % layoutColumn > 0 ? 1 : 0);
                // With 2 rows the height is 69.6 + 41.76 = 111.36. Then rootY = avatar.y + 55.68 -
                // 34.8, which centres the whole grid vertically on the avatar.
                layoutHeight = CARD_HEIGHT_SMALL + (layoutRow - 1) * CARD_OFFSET_Y;
                colNumber = cardCount > layoutColumn ? layoutColumn : cardCount;
                layoutWidth = CARD_WIDTH_SMALL + (colNumber - 1) * CARD_OFFSET_X;
                // Subtracting the full layout width puts the grid's right edge one margin left of
                // the avatar's side.
                rootX = screenAvatarPos.x - AVATAR_WIDTH_2 - margin - layoutWidth + CARD_WIDTH_SMALL_2;
                rootY = screenAvatarPos.y + layoutHeight / 2 - CARD_HEIGHT_SMALL_2;
                arrGoCard = mLstCardOffHand3h;
                break;
        }
        if (arrGoCard != null)
        {
            int colIndex = 0;
            float x = rootX;
            float realX = rootX;
            float y = rootY;
            int depth = 0;
            foreach (GameObject goCard in arrGoCard)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                cs.SetDepth(depth);
                // Without animation each card snaps to its slot. With animation each card is first
                // placed at the row's left edge (realX) and then slides along the row to its
                // column.
                if (!animated)
                {
                    cs.SetPostion(new Vector2(x, y));
                }
                else
                {
                    cs.SetPostion(new Vector2(realX, y));
                    cs.MoveTo(new Vector2(x, y)); 
                }
                // After the fourth card the column counter wraps: x returns to the left edge and y
                // drops one row.
                x += CARD_OFFSET_X;
                colIndex++;
                if (colIndex >= layoutColumn)
                {
                    y -= CARD_OFFSET_Y;
                    x = realX;
                    colIndex = 0;
                }
            }
        }
    }


    /// <summary>
    /// Lays a seat's off-hand views out in a single left-to-right row. Depth rises by one per card,
    /// so later cards draw over earlier ones. On the animated path each card moves from wherever it
    /// is now to its slot.
    /// </summary>
    void LayoutOffHandCard(int clientPos, bool animated)
    {
        float screenHeight = 640; // bang 720 - 80 o top dashboard

        Vector2 screenAvatarPos = GetAvatarScreenPos(clientPos);
        float margin = 5f;
        float rootX = 0;
        float rootY = 0;
        float layoutWidth = 0;
        int cardCount = 0;
        List<GameObject> arrGoCard = null;
        switch (clientPos)
        {
            case 0:
                {
                    cardCount = mLstCardOffHand12h.Count;
                    // Seat 0 centres the row under the avatar. Example: 3 cards give width 53.4 +
                    // 2 * 42.72 = 138.84, so rootX = avatar.x - 69.42 + 26.7.
                    layoutWidth = CARD_WIDTH_SMALL + (cardCount - 1) * CARD_OFFSET_X;
                    rootX = screenAvatarPos.x - layoutWidth / 2 + CARD_WIDTH_SMALL_2;
                    rootY = screenAvatarPos.y - AVATAR_HEIGHT_2 - margin - CARD_HEIGHT_SMALL_2;
                    arrGoCard = mLstCardOffHand12h;
                    break;
                }
            case 6:
                {
                    cardCount = mLstCardOffHand6h.Count;
                    layoutWidth = CARD_WIDTH_SMALL + (cardCount - 1) * CARD_OFFSET_X;
                    // Seat 6 ignores its avatar and centres the row on x = 0; rootY works out to
                    // -320 + 50 + 116 + 34.8 = -119.2.
                    rootX = 0 - layoutWidth / 2 + CARD_WIDTH_SMALL_2;
                    rootY = -screenHeight / 2 + 50 + 116 + CARD_HEIGHT_SMALL_2;
                    arrGoCard = mLstCardOffHand6h;
                    break;
                }

            case 9:
                {
                    // Seat 9 starts one margin right of the avatar's side, at the avatar's height,
                    // and grows rightward with no width limit.
                    rootX = screenAvatarPos.x + AVATAR_WIDTH_2 + margin + CARD_WIDTH_SMALL_2;
                    rootY = screenAvatarPos.y;
                    arrGoCard = mLstCardOffHand9h;
                    break;
                }

            case 3:
                {
                    // Seat 3 reserves the width of a four-card row (181.56), so its first four
                    // cards end one margin left of the avatar. A fifth card and any after it
                    // extend past that point toward the avatar.
                    layoutWidth = 181.56f;
                    rootX = screenAvatarPos.x - AVATAR_WIDTH_2 - margin - layoutWidth + CARD_WIDTH_SMALL_2;
                    rootY = screenAvatarPos.y;
                    arrGoCard = mLstCardOffHand3h;
                    break;
                }
        }
        int depth = 0;
        if (arrGoCard != null)
        {
            foreach (GameObject goCard in arrGoCard)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                if (!animated)
                {
                    cs.SetPostion(new Vector2(rootX, rootY));
                }
                else
                {
                    cs.MoveTo(new Vector2(rootX, rootY));
                }
                cs.SetDepth(depth);
                rootX += CARD_OFFSET_X;
                depth++;
            }
        }
    }

    /// <summary>
    /// Places a seat's catch views in one row with rising depth, anchored to the avatar or to a
    /// screen edge. Screen width is the fixed 640 height times the UI camera's aspect, so a 16:9
    /// aspect gives about 1137.8. Seat 6 has no case, so nothing moves.
    /// </summary>
    void LayoutCatchedCard(int clientPos, bool animated)
    {

        float screenWidth = 640 * UICamera.mainCamera.aspect;
        float screenHeight = 640;

        Vector2 screenAvatarPos = GetAvatarScreenPos(clientPos);
        float margin = 5f;
        float rootX = 0;
        float rootY = 0;
        float layoutWidth = 0; // De voi player o ria luon
        List<GameObject> arrGoCard = null;
        switch (clientPos)
        {
            case 0:
                {
                    // Seat 0 starts right of the avatar, with its centre 34.8 + 5 below the top
                    // edge, at y = 280.2.
                    rootX = screenAvatarPos.x + AVATAR_WIDTH_2 + margin + CARD_WIDTH_SMALL_2;
                    rootY = screenHeight / 2 - CARD_HEIGHT_SMALL_2 - margin;
                    arrGoCard = mLstCardCatch12h;
                    break;
                }

            case 9:
                {
                    // Seat 9 starts at the left screen edge plus margin, with the row's bottom
                    // edge 5 above the avatar's top.
                    rootX = -screenWidth / 2 + margin + CARD_WIDTH_SMALL_2;
                    rootY = screenAvatarPos.y + AVATAR_HEIGHT_2 + margin + CARD_HEIGHT_SMALL_2;
                    arrGoCard = mLstCardCatch9h;
                    break;
                }

            case 3:
                {
                    // Seat 3 ends a four-card row at the right screen edge minus margin, also just
                    // above the avatar.
                    layoutWidth = 181.56f;
                    rootX = screenWidth / 2 - margin - layoutWidth + CARD_WIDTH_SMALL_2;
                    rootY = screenAvatarPos.y + AVATAR_HEIGHT_2 + margin + CARD_HEIGHT_SMALL_2;
                    arrGoCard = mLstCardCatch3h;
                    break;
                }
        }
        int depth = 0;
        if (arrGoCard != null)
        {
            foreach (GameObject goCard in arrGoCard)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                if (!animated)
                {
                    cs.SetPostion(new Vector2(rootX, rootY));
                }
                else
                {
                    cs.MoveTo(new Vector2(rootX, rootY));
                }
                cs.SetDepth(depth);
                rootX += CARD_OFFSET_X;
                depth++;
            }
        }
    }

    /// <summary>
    /// Removes the first view with the card id from a seat's off-hand list and returns its
    /// position, read before the view is destroyed. The removal inside the foreach is followed
    /// straight away by return, so enumeration never continues on the changed list. When no view
    /// matches, the result is (0, 0). A position other than 0, 3, 6 or 9 leaves the list null, and
    /// the foreach throws NullReferenceException.
    /// </summary>
    public Vector2 RemoveOffHandCard(int clientPos, int cardId)
    {
        List<GameObject> arrGoCard = null;
        if (clientPos == 0)
        {
            arrGoCard = mLstCardOffHand12h;
        }
        else if (clientPos == 9)
        {
            arrGoCard = mLstCardOffHand9h;
        }
        else if (clientPos == 3)
        {
            arrGoCard = mLstCardOffHand3h;
        }
        else if (clientPos == 6)
        {
            arrGoCard = mLstCardOffHand6h;
        }

        foreach (GameObject goCard in arrGoCard)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                arrGoCard.Remove(goCard);
                Vector2 pos = cs.GetPostion();
                Destroy(goCard);
                return pos;
            }
        }
        return new Vector2(0, 0);
    }

    /// <summary>
    /// Turns off the highlight on the remembered view. The reference is kept, and nothing happens
    /// if none was ever set.
    /// </summary>
    public void HideCardCanCatch()
    {
        if (cardCanCatch != null)
        {
            cardCanCatch.TurnOffCanCatch();
        }
    }

    /// <summary>
    /// Highlights the first off-hand view with the card id, searching seats 0, 3 and 9 in that
    /// order, and remembers it for HideCardCanCatch. Seat 6's list is not searched, and an id that
    /// is not found leaves cardCanCatch unchanged.
    /// </summary>
    public void ShowCardCanCatch(int cardId)
    {
        foreach (GameObject goCard in mLstCardOffHand12h)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                cs.TurnOnCanCatch();
                cardCanCatch = cs;
                return;
            }
        }
        foreach (GameObject goCard in mLstCardOffHand3h)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                cs.TurnOnCanCatch();
                cardCanCatch = cs;
                return;
            }
        }
        foreach (GameObject goCard in mLstCardOffHand9h)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                cs.TurnOnCanCatch();
                cardCanCatch = cs;
                return;
            }
        }
    }

    /// <summary>
    /// Animates a played card. The new view starts at GetDropCardStartPoint, is appended to the
    /// seat's off-hand list, and the row is re-laid with MoveTo. For seat 6 the start-point call
    /// also removes the outside view of that id. An unknown position still creates the view but
    /// adds it to no list, so no layout moves it from its start point.
    /// </summary>
    public void PlayerDropCard(int clientPos, int cardId, bool canCatch)
    {
        Vector2 startPoint = GetDropCardStartPoint(clientPos, cardId);

        Object resPrefab = Resources.Load("Card", typeof(Object));
        GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);

        CardScript cs = goCard.GetComponent<CardScript>();
        // A canCatch drop becomes the new cardCanCatch, replacing any earlier reference without
        // turning that view off.
        if (canCatch)
        {
            cs.TurnOnCanCatch();
            cardCanCatch = cs;
        }


        cs.SetPostion(startPoint);
        cs.SetCardId(cardId);
        cs.SetScale(0.6f);

        switch (clientPos)
        {
            case 0:
                mLstCardOffHand12h.Add(goCard);
                break;

            case 6:
                mLstCardOffHand6h.Add(goCard);
                break;

            case 9:
                mLstCardOffHand9h.Add(goCard);
                break;

            case 3:
                mLstCardOffHand3h.Add(goCard);
                break;
        }
        LayoutOffHandCard(clientPos, true);
    }

    public void PlayerDropCard(int clientPos, int cardId)
    {
        this.PlayerDropCard(clientPos, cardId, false);
    }

    /// <summary>
    /// Returns the origin for a card moving to or from a seat. Seats 0, 3 and 9 use the avatar
    /// centre. For seat 6, when Get6hCardPostion is set, it returns the outside view's position for
    /// the id and also asks DestroyListCard6h to remove that view, so the call has a side effect.
    /// Without that delegate, and for unknown positions, it returns (0, 0).
    /// </summary>
    Vector2 GetDropCardStartPoint(int clientPos, int cardId)
    {
        Vector2 screenAvatarPos = GetAvatarScreenPos(clientPos);
        float x = 0;
        float y = 0;
        switch (clientPos)
        {
            case 0:
            case 3:
            case 9:
                // bat dau tu avatar
                x = screenAvatarPos.x;
                y = screenAvatarPos.y;
                break;

            case 6:
                // bat dau tu cac la bai vua chia hoac vua chui vo
                if (Get6hCardPostion != null)
                {
                    Vector2 cardPostion = Get6hCardPostion(cardId);
					if (DestroyListCard6h != null){
						DestroyListCard6h (new List<int>(){cardId});
					} 
                    return cardPostion;
                }
                break;
        }
        return new Vector2(x, y);
    }


    /// <summary>
    /// Shows a draw. A Card view with id -1 appears at (0, 0), moves toward the seat's origin, and
    /// is destroyed by a coroutine one second later. It joins no list. For seat 6 the origin call
    /// passes -1 to both delegates.
    /// </summary>
    public void PlayerDrawCard(int clientPos)
    {

        Object resPrefab = Resources.Load("Card", typeof(Object));
        GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);

        CardScript cs = goCard.GetComponent<CardScript>();
        cs.SetPostion(new Vector2(0, 0));
        cs.SetCardId(-1);
        cs.SetScale(0.6f);

        cs.MoveTo(GetDropCardStartPoint(clientPos, -1));

        StartCoroutine(RemoveGameObject(goCard, 1));
    }

    /// <summary>
    /// Moves an existing view from the victim's off-hand list to the catcher's catch list and
    /// re-lays both rows with animation. Seat 6 can be caught from but has no catcher case. If
    /// either position is unknown, or the id is not in the victim's list, nothing changes.
    /// </summary>
    public void PlayerCatchedCard(int posCatched, int posBeCatched, int cardId)
    {
        List<GameObject> arrCatchedCardView = null;
        List<GameObject> arrBeCatchedCardView = null;

        if (posCatched == 0)
        {
            arrCatchedCardView = mLstCardCatch12h;
        }
        else if (posCatched == 9)
        {
            arrCatchedCardView = mLstCardCatch9h;
        }
        else if (posCatched == 3)
        {
            arrCatchedCardView = mLstCardCatch3h;
        }


        if (posBeCatched == 0)
        {
            arrBeCatchedCardView = mLstCardOffHand12h;
        }
        else if (posBeCatched == 9)
        {
            arrBeCatchedCardView = mLstCardOffHand9h;
        }
        else if (posBeCatched == 3)
        {
            arrBeCatchedCardView = mLstCardOffHand3h;
        }
        else if (posBeCatched == 6)
        {
            arrBeCatchedCardView = mLstCardOffHand6h;
        }

        if (arrCatchedCardView != null && arrBeCatchedCardView != null)
        {
            GameObject beCatchedCardView = FindCardViewInList(cardId, arrBeCatchedCardView);
            if (beCatchedCardView != null)
            {
                arrBeCatchedCardView.Remove(beCatchedCardView);
                arrCatchedCardView.Add(beCatchedCardView);
                LayoutOffHandCard(posBeCatched, true);
                LayoutCatchedCard(posCatched, true);
            }
        }
    }

    /// <summary>
    /// Moves a view between two off-hand lists and re-lays both with animation. Only the giver's
    /// list is checked for null, so posNhan must be 0, 3, 6 or 9 whenever the card is found.
    /// Otherwise Add throws after the view has already left the giver's list.
    /// </summary>
    public void ChuyenCard(int cardId, int posChuyen, int posNhan)
    {
        List<GameObject> arrGiveCardView = null;
        List<GameObject> arrGetCardView = null;

        if (posChuyen == 0)
        {
            arrGiveCardView = mLstCardOffHand12h;
        }
        else if (posChuyen == 9)
        {
            arrGiveCardView = mLstCardOffHand9h;
        }
        else if (posChuyen == 3)
        {
            arrGiveCardView = mLstCardOffHand3h;
        }
        else if (posChuyen == 6)
        {
            arrGiveCardView = mLstCardOffHand6h;
        }


        if (posNhan == 0)
        {
            arrGetCardView = mLstCardOffHand12h;
        }
        else if (posNhan == 9)
        {
            arrGetCardView = mLstCardOffHand9h;
        }
        else if (posNhan == 3)
        {
            arrGetCardView = mLstCardOffHand3h;
        }
        else if (posNhan == 6)
        {
            arrGetCardView = mLstCardOffHand6h;
        }

        if (arrGiveCardView != null)
        {
            GameObject givelCardView = FindCardViewInList(cardId, arrGiveCardView);
            if (givelCardView != null)
            {
                arrGiveCardView.Remove(givelCardView);
                arrGetCardView.Add(givelCardView);
                LayoutOffHandCard(posChuyen, true);
                LayoutOffHandCard(posNhan, true);
            }
        }
    }

    /// <summary>
    /// Lays down phoms for seat 0, 3 or 9. Phoms are first sorted and recorded in
    /// mLstPhomOfPartner. Then the catch list is cleaned: the first lay-down destroys every catch
    /// view, and later ones remove only views whose ids appear in the new phoms. The flag is set
    /// unless this is a first call with no phoms. New views then stack one phom per row, and each
    /// card slides from the row's left edge to its column.
    /// </summary>
    public void PlayerHaPhom(int clientPos, List<List<int>> lstPhom)
    {
        List<GameObject> arrCatchedCardView = null;
        bool isPlayerHasHaPhom = false;

        if (clientPos != 6)
        {
            foreach (List<int> phom in lstPhom)
            {
                // Sorting happens in place, and the same list object is stored. Recording runs
                // before the position check, so an unknown position other than 6 is still recorded
                // before it returns.
                phom.Sort();
                mLstPhomOfPartner.Add(phom);
            }
        }

        switch (clientPos)
        {
            case 0:
                arrCatchedCardView = mLstCardCatch12h;
                isPlayerHasHaPhom = is12hHa;
                break;
            case 3:
                arrCatchedCardView = mLstCardCatch3h;
                isPlayerHasHaPhom = is3hHa;
                break;
            case 9:
                arrCatchedCardView = mLstCardCatch9h;
                isPlayerHasHaPhom = is9hHa;
                break;
        }

        if (arrCatchedCardView == null)
        {
            return;
        }

        if (!isPlayerHasHaPhom)
        {
            ClearArrayCard(arrCatchedCardView);
        }
        else
        {
            // Remove nhung la da di guoi co
            RemoveCatchedCard(arrCatchedCardView, lstPhom);
        }

        // Khong ha phom lan nao, va khong co phom de ha
        if (lstPhom.Count == 0 && !isPlayerHasHaPhom)
        {
            return;
        }

        switch (clientPos)
        {
            case 0:
                is12hHa = true;
                break;
            case 3:
                is3hHa = true;
                break;
            case 9:
                is9hHa = true;
                break;
        }
        isPlayerHasHaPhom = true;

        // With the flag now set, an empty phom list from a seat that had already laid down returns
        // here, with nothing removed or added.
        if (lstPhom.Count == 0)
        {
            return;
        }
        float screenWidth = 640 * UICamera.mainCamera.aspect;
        float screenHeight = 640;


        float layoutX = 0;
        float layoutY = 0;

        // Stack height grows by one CARD_OFFSET_Y per phom, and the width follows the longest
        // phom. Example: phoms of 3 and 4 cards give height 69.6 + 41.76 = 111.36 and width 53.4 +
        // 3 * 42.72 = 181.56.
        float layoutHeight = CARD_HEIGHT_SMALL + (lstPhom.Count - 1) * CARD_OFFSET_Y;

        int maxElement = 0;
        foreach (List<int> phom in lstPhom)
        {
            if (phom.Count > maxElement)
            {
                maxElement = phom.Count;
            }
        }
        float layoutWidth = CARD_WIDTH_SMALL + (maxElement - 1) * CARD_OFFSET_X;

        float margin = 5f;

        Vector2 screenAvatarPos = GetAvatarScreenPos(clientPos);
        switch (clientPos)
        {
            case 0:
                // Seat 0 continues below what is already there: x comes from the first remaining
                // catch view and y is one row below the last one. With no views left, it uses the
                // spot beside the avatar near the top edge, the same as LayoutCatchedCard.
                if (arrCatchedCardView.Count > 0)
                {
                    GameObject firstCard = arrCatchedCardView[0];
                    GameObject lastCard = arrCatchedCardView[arrCatchedCardView.Count - 1];
                    layoutX = firstCard.transform.localPosition.x;
                    layoutY = lastCard.transform.localPosition.y - CARD_OFFSET_Y;
                }
                else
                {
                    layoutX = screenAvatarPos.x + AVATAR_WIDTH_2 + margin + CARD_WIDTH_SMALL_2;
                    layoutY = screenHeight / 2 - margin - CARD_HEIGHT_SMALL_2;
                }
                break;

            case 9:
                layoutX = -screenWidth / 2 + margin + CARD_WIDTH_SMALL_2;
                // Seats 9 and 3 place the top row so that the bottom of the whole stack sits one
                // margin above the avatar's top, at the left and right screen edges respectively.
                layoutY = screenAvatarPos.y + AVATAR_HEIGHT_2 + margin + layoutHeight - CARD_HEIGHT_SMALL_2;
                break;

            case 3:
                layoutX = screenWidth / 2 - margin - layoutWidth + CARD_WIDTH_SMALL_2;
                layoutY = screenAvatarPos.y + AVATAR_HEIGHT_2 + margin + layoutHeight - CARD_HEIGHT_SMALL_2;
                break;
        }
        float startX = layoutX;
        float startY = layoutY;
        float realStartX = layoutX;


        // Existing catch views of seats 3 and 9 slide up one row. Seat 0 is left out, because its
        // new rows already start below its existing views.
        if (clientPos == 3 || clientPos == 9)
        {
            foreach (GameObject goCard in arrCatchedCardView)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                Vector2 vit = cs.GetPostion();
                cs.MoveTo(new Vector2(vit.x, vit.y + CARD_OFFSET_Y));
            }
        }

        Debug.Log("--------  So phom cua user :  " + lstPhom.Count);
        foreach (List<int> phom in lstPhom)
        {
            foreach (int cardId in phom)
            {
                Object resPrefab = Resources.Load("Card", typeof(Object));
                GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);
                CardScript cs = goCard.GetComponent<CardScript>();
                // Each card starts at the row's left edge and slides to its column. realStartX is
                // reset to startX after each row, so every row starts from the same x.
                Vector2 startPoint = new Vector2(realStartX, startY);
                cs.SetPostion(startPoint);
                cs.SetCardId(cardId);
                cs.SetScale(0.6f);
                cs.MoveTo(new Vector2(layoutX, startY));
                arrCatchedCardView.Add(goCard);
                layoutX += CARD_OFFSET_X;
            }
            layoutX = startX;
            startY -= CARD_OFFSET_Y;
            realStartX = startX;
        }
    }

    /// <summary>
    /// Lays down phoms for seat 6, stacking them at the bottom-right corner with the bottom of the
    /// stack at y = -320 + 5 + 50. Each new view starts at the outside view's position from
    /// Get6hCardPostion and then moves into place. The outside views are removed in one
    /// DestroyListCard6h call only after all views are created, so every position is read first.
    /// These phoms are not added to mLstPhomOfPartner, and mLstCardCatch6h is not cleared first.
    /// </summary>
    public void Player6hHaPhom(List<List<int>> lstPhom)
    {


        int maxElement = 0;
        foreach (List<int> phom in lstPhom)
        {
            if (phom.Count > maxElement)
            {
                maxElement = phom.Count;
            }
        }

        float layoutWidth = CARD_WIDTH_SMALL + (maxElement - 1) * CARD_OFFSET_X;
        float layoutHeight = CARD_HEIGHT_SMALL + (lstPhom.Count - 1) * CARD_OFFSET_Y;

        float screenWidth = 640 * UICamera.mainCamera.aspect;
        float screenHeight = 640;

        float margin = 5f;

        float layoutX = screenWidth / 2 - margin - layoutWidth + CARD_WIDTH_SMALL_2;
        float layoutY = -screenHeight / 2 + margin + 50 + layoutHeight - CARD_HEIGHT_SMALL_2;

        // Same flag rule as PlayerHaPhom: an empty list returns before setting the flag only when
        // seat 6 has not laid down before.
        if (lstPhom.Count == 0 && !is6hHa)
        {
            return;
        }
        else
        {
            is6hHa = true;
        }
        if (lstPhom.Count == 0)
        {
            return;
        }
        // Earlier seat-6 catch views slide up one row before the new views arrive.
        foreach (GameObject goCard in mLstCardCatch6h)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            Vector2 vit = cs.GetPostion();
            cs.MoveTo(new Vector2(vit.x, vit.y + CARD_OFFSET_Y));
        }

        foreach (List<int> phom in lstPhom)
        {
            float startX = layoutX;
            foreach (int cardId in phom)
            {
                Vector2 oldPos = Get6hCardPostion(cardId);
                Vector2 newPos = new Vector2(startX, layoutY);
                Object resPrefab = Resources.Load("Card", typeof(Object));
                GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);
                CardScript cs = goCard.GetComponent<CardScript>();
                cs.SetPostion(oldPos);
                cs.SetCardId(cardId);
                cs.SetScale(0.6f);
                cs.MoveTo(newPos);
                mLstCardCatch6h.Add(goCard);
                startX += CARD_OFFSET_X;
            }
            layoutY -= CARD_OFFSET_Y;
        }
		List<int> lstCardId = new List<int> ();
		foreach(List<int> phom in lstPhom){
			lstCardId.AddRange (phom);
		}
        
		DestroyListCard6h (lstCardId);
    }

    /// <summary>
    /// Finds which seat's off-hand list holds a view with the card id, checking 0, 6, 9 and 3 in
    /// that order. The test uses Unity's GameObject-to-bool conversion, which is true only for a
    /// live object. A miss also returns 0, so a result of 0 does not tell found from not found.
    /// </summary>
    public int FindPosOfPlayerHasDropCard(int cardId)
    {
        if (FindCardViewInList(cardId, mLstCardOffHand12h))
        {
            return 0;
        }

        if (FindCardViewInList(cardId, mLstCardOffHand6h))
        {
            return 6;
        }

        if (FindCardViewInList(cardId, mLstCardOffHand9h))
        {
            return 9;
        }

        if (FindCardViewInList(cardId, mLstCardOffHand3h))
        {
            return 3;
        }

        return 0;
    }

    /// <summary>
    /// Animates cards given onto a receiver's laid-down phoms. GetNextPhomCardPoint finds the first
    /// free slot and also appends the ids to every recorded phom they extend. Each view is created
    /// at the giver's origin and moves after a delay that grows by 0.3 s per card, so three cards
    /// move at 0, 0.3 and 0.6 s. Receivers 0 and 9 grow rightward by appending. Receivers 3 and 6
    /// grow leftward by inserting at index 0, which keeps index 0 the leftmost view for the next
    /// call.
    /// </summary>
    public void PlayerGuiCard(int posGui, int posNhan, List<int> lstCardId)
    {

        float count = 0;
        float time = 0.3f;
        Vector2 startPos = GetNextPhomCardPoint(posNhan, lstCardId);

        // A slot of exactly (0, 0), which is what an unknown receiver yields, stops the call
        // before any view is made. The ids have already been appended to the recorded phoms by
        // this point.
        if (startPos.x == 0 && startPos.y == 0)
        {
            return;
        }

        float x = startPos.x;
        float y = startPos.y;

        foreach (int cardId in lstCardId)
        {
            Vector2 startPoint;
            // A seat-6 giver starts each card at its outside view. Other givers start at their
            // avatar, through GetDropCardStartPoint with id -1.
            if (posGui == 6)
            {
                startPoint = Get6hCardPostion(cardId);
            }
            else
            {
                startPoint = GetDropCardStartPoint(posGui, -1);
            }
            Vector2 newPos = new Vector2(x, y);

            Object resPrefab = Resources.Load("Card", typeof(Object));
            GameObject goCard = NGUITools.AddChild(gameObject, resPrefab as GameObject);

            CardScript cs = goCard.GetComponent<CardScript>();
            cs.SetScale(0.6f);
            cs.SetCardId(cardId);
            cs.SetPostion(startPoint);

            StartCoroutine(MoveCardDelay(goCard, newPos, count));

            if (posNhan == 0)
            {
                x += CARD_OFFSET_X;
                mLstCardCatch12h.Add(goCard);
            }
            else if (posNhan == 9)
            {
                x += CARD_OFFSET_X;
                mLstCardCatch9h.Add(goCard);
            }
            else if (posNhan == 3)
            {
                x -= CARD_OFFSET_X;
                mLstCardCatch3h.Insert(0, goCard);
            }
            else if (posNhan == 6)
            {
                x -= CARD_OFFSET_X;
                mLstCardCatch6h.Insert(0, goCard);
            }
            count += time;
        }
        // The outside seat-6 views are removed only after all their positions have been read, and
        // a copy of the id list is passed.
        if (posGui == 6 && DestroyListCard6h != null)
        {
            DestroyListCard6h(new List<int>(lstCardId));
        }

        // Front insertion puts the new left-hand views at the start of the list, so depths are
        // renumbered from 0 going left to right.
        if (posNhan == 3)
        {
            int depth = 0;
            foreach (GameObject goCard in mLstCardCatch3h)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                cs.SetDepth(depth);

                depth++;
            }
        }
        else if (posNhan == 6)
        {
            int depth = 0;
            foreach (GameObject goCard in mLstCardCatch6h)
            {
                CardScript cs = goCard.GetComponent<CardScript>();
                cs.SetDepth(depth);

                depth++;
            }
        }
    }

    /// <summary>
    /// Coroutine that PlayerGuiCard uses to stagger card moves: it waits delay seconds, then starts
    /// MoveTo toward newPos.
    /// </summary>
    IEnumerator MoveCardDelay(GameObject goCard, Vector2 newPos, float delay)
    {
        yield return new WaitForSeconds(delay);
        CardScript cs = goCard.GetComponent<CardScript>();
        cs.MoveTo(newPos);
    }

    /// <summary>
    /// Finds the slot for the next given card without touching the recorded phoms. For seats 0 and
    /// 9 the slot is one CARD_OFFSET_X right of the last catch view; for seats 3 and 6 it is one
    /// step left of the first. An empty list gives the seat's drop origin, and an unknown position
    /// gives (0, 0).
    /// </summary>
    Vector2 GetNextPhomCardPoint(int clientPos)
    {
        switch (clientPos)
        {
            case 0:
                if (mLstCardCatch12h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch12h[mLstCardCatch12h.Count - 1];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x + CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }

            case 9:
                if (mLstCardCatch9h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch9h[mLstCardCatch9h.Count - 1];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x + CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }

            case 6:
                if (mLstCardCatch6h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch6h[0];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x - CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }
            case 3:
                if (mLstCardCatch3h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch3h[0];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x - CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }
        }
        return new Vector2(0, 0);
    }


    /// <summary>
    /// Tests whether a card id extends a phom. The first check needs every id to share the card's
    /// id % 4 and the phom to hold card - 4 or card + 4, ids whose id / 4 differs by one. Example:
    /// phom {5, 9} and card 13: every id % 4 is 1 and 9 = 13 - 4, so true. The second check needs
    /// every id to share card / 4: phom {8, 9} and card 10 all give 2, so true. An empty phom
    /// passes the second check for any card.
    /// </summary>
    bool makePhom(List<int> phom, int card)
    {
        // ghep thanh sam
        bool haveSam = true;
        foreach (int c in phom)
        {
            if (c % 4 != card % 4)
            {
                haveSam = false;
                break;
            }
        }

        if (haveSam)
        {
            if (phom.Contains(card - 4) || phom.Contains(card + 4))
            {
                return true;
            }
        }

        bool haveChat = true;
        foreach (int c in phom)
        {
            if (c / 4 != card / 4)
            {
                haveChat = false;
                break;
            }
        }
        if (haveChat)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same slot search as the one-argument overload, preceded by a pass that appends each given id
    /// to every recorded phom it extends. The phom loop is outer and the card loop inner, so within
    /// one phom a card added earlier can let a later one match. Example: phom {5, 9} with cards
    /// {13, 17} takes 13 through 9, then 17 through 13. One card can join several phoms, appended
    /// lists are not re-sorted, and the returned slot does not depend on which phom matched.
    /// </summary>
    Vector2 GetNextPhomCardPoint(int clientPos, List<int> cardgui)
    {

        foreach (List<int> phom in mLstPhomOfPartner)
        {
            foreach (int card in cardgui)
            {
                if (makePhom(phom, card))
                {
                    phom.Add(card);
                }
            }
        }

        switch (clientPos)
        {
            case 0:
                if (mLstCardCatch12h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch12h[mLstCardCatch12h.Count - 1];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x + CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }

            case 9:
                if (mLstCardCatch9h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch9h[mLstCardCatch9h.Count - 1];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x + CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }

            case 6:
                if (mLstCardCatch6h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch6h[0];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x - CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }
            case 3:
                if (mLstCardCatch3h.Count > 0)
                {
                    GameObject goCard = mLstCardCatch3h[0];
                    CardScript cs = goCard.GetComponent<CardScript>();
                    return new Vector2(cs.GetPostion().x - CARD_OFFSET_X, cs.GetPostion().y);
                }
                else
                {
                    return GetDropCardStartPoint(clientPos, -1);
                }
        }
        return new Vector2(0, 0);
    }



    /// <summary>
    /// Returns the first view whose CardScript carries the id, or null when none does.
    /// </summary>
    GameObject FindCardViewInList(int cardId, List<GameObject> arrCardView)
    {
        foreach (GameObject goCard in arrCardView)
        {
            CardScript cs = goCard.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                return goCard;
            }
        }
        return null;
    }

    /// <summary>
    /// Coroutine that destroys a view after delayTime seconds; PlayerDrawCard uses it to remove its
    /// draw animation card.
    /// </summary>
    IEnumerator RemoveGameObject(GameObject go, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Destroy(go);
    }




}
