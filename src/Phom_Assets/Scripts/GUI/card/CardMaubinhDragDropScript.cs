/*
 * Manages a hand of card GameObjects under this object. It creates them from the Card resource,
 * keeps them in mLstCardGo, and lays them out as three rows of 5, 5 and 3 cards, so a card's list
 * index alone decides its row and slot. While onSort is true, dragging a card onto another swaps
 * the two in mLstCardGo and lays the hand out again, and CheckChi ranks each row with
 * MaubinhChiChecker and shows one label sprite per row. A second group of methods searches card
 * ids for phom groups, meaning runs of ids spaced 4 apart or ids sharing the same quotient by 4,
 * to suggest, catch and auto-arrange cards. Start must run before CheckChi indexes the three label
 * objects, and LayoutCardList does nothing unless exactly 13 cards are held.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardMaubinhDragDropScript : MonoBehaviour {

    /// <summary>
    /// Depth given to the first card that a layout or CheckCardsDepth visits; each later card
    /// counts up from it.
    /// </summary>
    private const int DEPTH_START = 1;
    /// <summary>
    /// Depth for the three row label sprites and for a pressed card, and it is passed to card moves
    /// during arranging, so these draw above row cards whose depths run from 1 to 13.
    /// </summary>
    private const int DEPTH_TOP_MOST = 100;
    public const float CARD_BOTTOM_PADDING = 50;

    /// <summary>
    /// Id of the card currently showing the black overlay under a dragged card; -1 means none.
    /// OnDragCardEnd reads it to decide whether to swap.
    /// </summary>
    private int cardIdOverlap = -1;
    /// <summary>
    /// Set by OnDragCard and cleared on release, so a press and release without movement does not
    /// reorder the hand.
    /// </summary>
    private bool onDragCard;
    /// <summary>
    /// True while the hand can still be arranged. It gates OnDragCard and OnPressCard and decides
    /// whether CheckChi shows the row labels. LayoutCardList sets it from its sortDone and
    /// dealDelay arguments.
    /// </summary>
    private bool onSort;
    /// <summary>
    /// Base x for the row labels; each full layout recomputes it from the current card spacing.
    /// </summary>
    private float xChiNameLeft;
    public GetCardToFlipDelegate GetCardToFlipCallback;

    /// <summary>
    /// Card objects in slot order: indices 0-4 form the first row, 5-9 the second and 10-12 the
    /// third. Cards change places by reordering this list.
    /// </summary>
    private List<GameObject> mLstCardGo = new List<GameObject>();
    /// <summary>
    /// The three row label objects created in Start; index k labels row k.
    /// </summary>
    private List<GameObject> arrGoChiName = new List<GameObject>();
    /// <summary>
    /// Filled by LayTatCaPhom with each complete grouping it finds; GetListPhomTotNhat clears it
    /// before every search.
    /// </summary>
    private List<PhomCase> mArrPhomCase = new List<PhomCase>();

	/// <summary>
	/// Creates the three hidden row labels from the SpriteEffect resource. yChiName steps from -8
	/// to 108, 224 and 340, which gives y = -212, -96 and 20 after the -320 offset. These match the
	/// y values LayoutCardList gives rows 0, 1 and 2 when the hand is not compacted. The x comes
	/// from the current xChiNameLeft, which is 0 until a layout sets it; CheckChi later recomputes
	/// x.
	/// </summary>
	public void Start () {
        float yChiName = -8;
        for(int i = 0; i< 3; i ++)
        {
            yChiName += 116;
            var objectChiName = Resources.Load("SpriteEffect", typeof(Object));

            GameObject goChiName = NGUITools.AddChild(gameObject, (GameObject)objectChiName);
            UISprite effectSprite = goChiName.GetComponent<UISprite>();
            effectSprite.depth = DEPTH_TOP_MOST;

            EffectSpriteScript em = goChiName.GetComponent<EffectSpriteScript>();
            em.SetPostion(new Vector2(xChiNameLeft, yChiName - 320));
            em.SetDepth(DEPTH_TOP_MOST);
            goChiName.SetActive(false);
            arrGoChiName.Add(goChiName);
        }
	}

    /// <summary>
    /// Builds the hand with the staggered dealing animation.
    /// </summary>
    public void InitCard(List<int> lstCardId)
    {
        InitCard(lstCardId, true);
    }

    /// <summary>
    /// Instantiates one Card prefab per id in the given order, wires the drag and press handlers,
    /// and appends the card to the hand. Layout takes effect only if the hand now holds exactly 13
    /// cards. With dealDelay, each card moves to its slot after its own delay.
    /// </summary>
    public void InitCard(List<int> lstCardId, bool dealDelay)
    {
        foreach (int cardId in lstCardId)
        {
            var cardObj = Resources.Load("Card", typeof(Object));
            var go = NGUITools.AddChild(gameObject, (GameObject)cardObj);
            CardScript script = go.GetComponent<CardScript>();
            script.SetCardId(cardId);

            mLstCardGo.Add(go);

            UIEventListener.Get(go).onDrag = OnDragCard;
            UIEventListener.Get(go).onPress = OnPressCard;
        }

        LayoutCardList(dealDelay, false);
    }

    /// <summary>
    /// Collects the id and local position of every held card whose id is in lstCardId, and
    /// optionally destroys those cards. The loop runs backward so removing an entry does not shift
    /// the ones not yet visited, which means results come out in reverse slot order. After
    /// destroying cards, the layout call has effect only if 13 cards still remain.
    /// </summary>
    public List<CardInfo> GetCardsInfo(List<int> lstCardId, bool destroyCard)
    {
        List<CardInfo> lstCardInfo = new List<CardInfo>();

        for (int i = mLstCardGo.Count - 1; i >= 0; i--)
        {
            GameObject go = mLstCardGo[i];
            CardScript script = go.GetComponent<CardScript>();
            int cardId = script.cardId;
            if(lstCardId.Contains(cardId))
            {
                lstCardInfo.Add(new CardInfo(cardId, go.transform.localPosition));

                if (destroyCard)
                {
                    mLstCardGo.Remove(go);

                    Destroy(go);
                }
            }
        }

        if(destroyCard)
            LayoutCardList();

        return lstCardInfo;
    }

    public void LayoutCardList()
    {
        LayoutCardList(false, false);
    }

    /// <summary>
    /// Switches between the compact finished layout (true) and the arrangeable layout (false).
    /// </summary>
    public void sortCardDone(bool sortdone)
    {
        if (sortdone)
        {
            LayoutCardList(false, true); 
        }
        else
        {
            LayoutCardList(false,false);
        }
    }

    /// <summary>
    /// Places the 13 cards in three rows and sets their depths. Rows are processed bottom-up (chi
    /// 2, 1, 0), so indices 10-12 get depths 1-3, indices 5-9 get 4-8 and indices 0-4 get 9-13.
    /// With full spacing of 89, the first row's x values are -178, -89, 0, 89, 178 and the third
    /// row's are -89, 0, 89. With sortDone spacing of 62.3, the first row is -124.6, -62.3, 0,
    /// 62.3, 124.6. The screen width cancels out, so rows stay centred on x = 0.
    /// </summary>
    public void LayoutCardList(bool dealDelay, bool sortDone)
    {
        // Any count other than 13 leaves every card where it is, both while a hand is being built
        // and after cards have been removed.
        if (mLstCardGo == null || mLstCardGo.Count != 13)
        {
            return;
        }

        float stageHeight = 640;
        // Visible width in layout units: the 640-unit stage height times the camera aspect.
        float stageWidht = 640 * UICamera.mainCamera.aspect;
        float cardWidth = 89;
        float cardHeight = 116;

        //overlap theo chiều ngang trên cùng
        float cardOverlapHorizontal = cardWidth;



        // sortDone packs the cards closer, halves the row step to 58 and locks the hand (onSort
        // false); otherwise the hand stays arrangeable.
        if (sortDone)
        {
            cardOverlapHorizontal = 62.3f;
            cardHeight = (58f);
            onSort = false;
         } else
        {
            onSort = true;
        }

        // A dealing layout always leaves the hand arrangeable, whatever sortDone says.
        if (dealDelay)
        {
            onSort = true;
        }
        int totalCard = mLstCardGo.Count;
        int nCardChiTren = 5;
        int nCardChiGiua = 3;
        float cardYTu = 74 + 34;
        // These starting values are overwritten for each row inside the loop below.
        float cardXTopLeft = (stageWidht - (nCardChiTren * cardWidth) + (nCardChiTren - 1) * (cardWidth - cardOverlapHorizontal)) / 2 + 44.5f;
        float cardY = cardYTu - stageHeight / 2;
        cardXTopLeft -= stageWidht / 2;
        int zOrder = DEPTH_START;

        float animationUnit = 0.1f;
        float animationDelay = 0f;

        // Row y values: chi 0 sits at 108 - 320 = -212, chi 1 one cardHeight higher and chi 2 two
        // higher. With cardHeight 116 those are -96 and 20; with the compact 58 they are -154 and
        // -96.
        for(int chi = 2; chi >= 0; chi--)
        {
            int indexCardStart = 0;
            int indexCardEnd = 0;
            if (chi == 0)
            {
                indexCardStart = 0;
                indexCardEnd = nCardChiTren;

                cardXTopLeft = (stageWidht - (nCardChiTren * cardWidth) + (nCardChiTren - 1) * (cardWidth - cardOverlapHorizontal)) / 2 + 44.5f;
                cardYTu = 74 + 34;
            } else if (chi == 1)
            {
                indexCardStart = nCardChiTren;
                indexCardEnd = 2*nCardChiTren;

                cardXTopLeft = (stageWidht - (nCardChiTren * cardWidth) + (nCardChiTren - 1) * (cardWidth - cardOverlapHorizontal)) / 2 + 44.5f;

                cardYTu = 74 + 34 + cardHeight;
            } else if (chi == 2)
            {
                indexCardStart = 2 * nCardChiTren;
                indexCardEnd = 2 * nCardChiTren + nCardChiGiua;



                cardYTu = 74 + 34 + 2 * cardHeight;
                // The third row holds 3 cards, so its start x is centred on 3 card widths instead
                // of 5; at full spacing that is -89.
                cardXTopLeft = (stageWidht - (nCardChiGiua * cardWidth) + (nCardChiGiua - 1) * (cardWidth - cardOverlapHorizontal)) / 2 + 44.5f;
            }

            cardY = cardYTu - stageHeight / 2;
            cardXTopLeft -= stageWidht/2;

            for (int j = indexCardStart; j < indexCardEnd; j ++)
            {
                GameObject goCard = mLstCardGo[j];
                CardScript s = goCard.GetComponent<CardScript>();
                s.SetDepth(zOrder);

                float valueFinalY = cardY;
                // Dealing: each card waits animationDelay, which grows by 0.1 per card in
                // processing order. Index 10 starts at 0, and index 4, the 13th card visited,
                // starts at 1.2.
                if (dealDelay)
                {
                    StartCoroutine(s.MoveToAfterDelay(new Vector2(cardXTopLeft, valueFinalY), animationDelay, DEPTH_TOP_MOST, zOrder));
                } else
                {
                    float curPosX = goCard.transform.localPosition.x;
                    float curPosY = goCard.transform.localPosition.y;
                    // Cards already at their target are not moved, so a relayout after a swap only
                    // moves cards whose position differs from their slot.
                    if (curPosX != cardXTopLeft || curPosY != valueFinalY)
                    {
                        // While arranging, the move also receives DEPTH_TOP_MOST and the card's
                        // final depth; the compact move passes only the target position.
                        if (sortDone == false)
                        {
                            s.MoveTo(new Vector2(cardXTopLeft, valueFinalY), DEPTH_TOP_MOST, zOrder);
                        }
                        else
                        {
                            s.MoveTo(new Vector2(cardXTopLeft, valueFinalY));
                        }
                    } 
                }

                cardXTopLeft += (cardOverlapHorizontal);
                zOrder++;
                animationDelay += animationUnit;
            }
        }
        // Half the width of a 5-card row: 222.5 at full spacing and (445 - 4 * 26.7) / 2 = 169.1
        // when compact. CheckChi uses it as the labels' base x.
        xChiNameLeft = (nCardChiTren * cardWidth - (nCardChiTren-1) * (cardWidth - cardOverlapHorizontal)) / 2;
        // Shows and refreshes the row labels or hides them, according to the onSort value just
        // set.
        CheckChi();
        
    }

    /// <summary>
    /// Hides the labels without changing onSort, so the next CheckChi call with onSort true shows
    /// them again.
    /// </summary>
    public void hideChiName()
    {
        Debug.Log("----hide chi name");
        foreach (GameObject goChiName in arrGoChiName)
        {
            goChiName.SetActive(false);
        }

    }

    /// <summary>
    /// When the hand is arrangeable, shows all three labels, ranks each row's ids with
    /// MaubinhChiChecker.checkChi and gives each label the matching sprite. Each label keeps its y
    /// and gets x = xChiNameLeft plus half its sprite's width; the third label sits a further 89 to
    /// the left. With fewer than 13 cards the labels are shown but not updated. When onSort is
    /// false, every label is hidden.
    /// </summary>
    public void CheckChi()
    {

        if (arrGoChiName == null)
        {
            return;
        }

        if (onSort == true)
        {
            foreach (GameObject goChiName in arrGoChiName)
            {
                if (goChiName != null)
                {
                    goChiName.SetActive(true);
                }
            }
            if (mLstCardGo.Count < 13)
            {
                return;
            }

            List<int> lstCard1 = new List<int>();
            List<int> lstCard2 = new List<int>();
            List<int> lstCard3 = new List<int>();

            // Row id lists come from fixed index ranges that match the slots LayoutCardList
            // assigns: 10-12, 5-9 and 0-4.
            for (int i = 10; i <= 12; i++)
            {
                GameObject go = mLstCardGo[i];
                lstCard3.Add(go.GetComponent<CardScript>().cardId);
            }

            for (int i = 5; i < 10; i++)
            {
                GameObject go = mLstCardGo[i];
                lstCard2.Add(go.GetComponent<CardScript>().cardId);
            }

            for (int i = 0; i < 5; i++)
            {
                GameObject go = mLstCardGo[i];
                lstCard1.Add(go.GetComponent<CardScript>().cardId);
            }

            int rankChiDau = MaubinhChiChecker.checkChi(lstCard1);
            int rankChiGiua = MaubinhChiChecker.checkChi(lstCard2);
            int rankChiCuoi = MaubinhChiChecker.checkChi(lstCard3);

            string spriteChiDauName = MaubinhChiChecker.getBinhSpriteName(rankChiDau);
            string spriteChiGiuaName = MaubinhChiChecker.getBinhSpriteName(rankChiGiua);
            string spriteChiCuoiName = MaubinhChiChecker.getBinhSpriteName(rankChiCuoi);

            EffectSpriteScript emChiDau = arrGoChiName[0].GetComponent<EffectSpriteScript>();
            emChiDau.SetSpriteName(spriteChiDauName);
            Vector2 spriteSizeChiDau = emChiDau.GetSpriteSize();
            Vector2 positionChiDau = new Vector2(xChiNameLeft + spriteSizeChiDau.x / 2, emChiDau.GetPosition().y);
            emChiDau.SetPostion(positionChiDau);

            EffectSpriteScript emChiGiua = arrGoChiName[1].GetComponent<EffectSpriteScript>();
            emChiGiua.SetSpriteName(spriteChiGiuaName);
            Vector2 spriteSizeChiGiua = emChiGiua.GetSpriteSize();
            Vector2 positionChiGiua = new Vector2(xChiNameLeft + spriteSizeChiGiua.x / 2, emChiGiua.GetPosition().y);
            emChiGiua.SetPostion(positionChiGiua);

            EffectSpriteScript emChiCuoi = arrGoChiName[2].GetComponent<EffectSpriteScript>();
            emChiCuoi.SetSpriteName(spriteChiCuoiName);
            Vector2 spriteSizeChiCuoi = emChiCuoi.GetSpriteSize();
            Vector2 positionChiCuoi = new Vector2(xChiNameLeft - 89 + spriteSizeChiCuoi.x / 2, emChiCuoi.GetPosition().y);
            emChiCuoi.SetPostion(positionChiCuoi);
        } else
        {
            foreach (GameObject goChiName in arrGoChiName)
            {
                goChiName.SetActive(false);
            }
        }
    } 
    
    /// <summary>
    /// Raises the held cards that could extend the partner's groups. First, groups whose first two
    /// ids share the same remainder mod 4 are moved to the front. Removing a group at i and
    /// reinserting it at 0 leaves that same group at index i, so the loop skips nothing. The
    /// caller's outer list is reordered in place, and each of its group lists is sorted in place
    /// below.
    /// </summary>
    public void SuggestCardGui(List<List<int>> arrPhomOfPartner)
    {
        //sắp xếp bộ mùi lên đầu
        for (int i = 0; i < arrPhomOfPartner.Count; i++ )
        { 
            List<int> suggestPhom = arrPhomOfPartner[i];
            int card1 = suggestPhom[0];
            int card2 = suggestPhom[1];
            if (card1 % 4 == card2 % 4)
            {
                arrPhomOfPartner.Remove(suggestPhom);
                arrPhomOfPartner.Insert(0, suggestPhom);
            } 
        }

        // Working copy of the held ids; each suggested card is removed from it so two groups
        // cannot claim the same card.
        List<int> arrPlayerCardAvail = new List<int>();
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            arrPlayerCardAvail.Add(cs.cardId);
        }

        
        //tìm các lá bài để hiển thị
        List<int> arrSuggestCardInt = new List<int>();
        foreach (List<int> phomSuggest in arrPhomOfPartner)
        {
            phomSuggest.Sort();
            int minPhom = phomSuggest[0];

            int maxPhom = phomSuggest[phomSuggest.Count - 1];
           
            // Every id in the group shares one quotient by 4, so every held card with that
            // quotient is suggested.
            if (minPhom / 4 == maxPhom / 4)
            {
                int typeCheck = minPhom / 4;
                for (int j = arrPlayerCardAvail.Count - 1; j >= 0; j--)
                {
                    int cardInt = arrPlayerCardAvail[j]; 
                    int typeCardArrPlayer = cardInt / 4;

                    if (typeCheck == typeCardArrPlayer)
                    {
                        arrSuggestCardInt.Add(cardInt);
                        arrPlayerCardAvail.RemoveAt(j);
                    }
                }
            } else
            { 

                // Otherwise the group is treated as a run. It is extended downward by min-4, and
                // by min-8 only when min-4 is also held, then upward the same way with max+4 and
                // max+8. Example: for group 20, 24, 28 with 16 and 12 held, both 16 and 12 are
                // suggested.
                if (arrPlayerCardAvail.Contains(minPhom - 4))
                {
                    if (arrPlayerCardAvail.Contains(minPhom - 2 * 4))
                    {

                        arrSuggestCardInt.Add(minPhom - 4);
                        arrSuggestCardInt.Add(minPhom - 2 * 4);

                        arrPlayerCardAvail.Remove(minPhom - 4);
                        arrPlayerCardAvail.Remove(minPhom - 2 * 4);
                    } else
                    {
                        arrSuggestCardInt.Add(minPhom - 4);
                        arrPlayerCardAvail.Remove(minPhom - 4);
                    }
                } 
                if (arrPlayerCardAvail.Contains(maxPhom + 4))
                {
                    if (arrPlayerCardAvail.Contains(maxPhom + 2 * 4))
                    {

                        arrSuggestCardInt.Add(maxPhom + 4);
                        arrSuggestCardInt.Add(maxPhom + 2 * 4);

                        arrPlayerCardAvail.Remove(maxPhom + 4);
                        arrPlayerCardAvail.Remove(maxPhom + 2 * 4);
                    }
                    else
                    {
                        arrSuggestCardInt.Add(maxPhom + 4);
                        arrPlayerCardAvail.Remove(maxPhom + 4);
                    }
                } 

            }
        }

        // Each suggested card is raised to y = 108 + 34.8 - 320 = -177.2.
        float maxWidth = 640;
        float cardOverlapHorizontal = 34.8f;
        float cardTopPosY = 108;
        float cardYTu = cardTopPosY + cardOverlapHorizontal;
        float cardY = cardYTu - maxWidth / 2;

        foreach (int suggestCardId in arrSuggestCardInt)
        {
            GameObject cardViewSuggest = FindCardView(suggestCardId);
            CardScript csSuggest = cardViewSuggest.GetComponent<CardScript>();
            if (cardViewSuggest)
            {
                csSuggest.SetSelectedCard(cardY);
            }
        } 

    } 

    /// <summary>
    /// Marks the first card with this id as catched; the search methods below treat catched cards
    /// separately from the rest.
    /// </summary>
    public void SetCatchedCard(int cardId)
    {
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                cs.SetCatched();

                break;
            }
        }
    }

    /// <summary>
    /// Assigns depths 1..n in list order, unlike LayoutCardList, which numbers the third row first.
    /// </summary>
    public void CheckCardsDepth()
    {
        if (mLstCardGo == null)
        {
            return;
        }

        int zOrder = DEPTH_START;
        foreach(GameObject go in mLstCardGo)
        {
            CardScript script = go.GetComponent<CardScript>();
            script.SetDepth(zOrder);
            zOrder++;
        }
    }

    /// <summary>
    /// Ids of the cards whose selected flag is set, in slot order.
    /// </summary>
    public List<int> GetSelectedCard()
    {
        List<int> lstCardInt = new List<int>();

        foreach(GameObject go in mLstCardGo)
        {
            CardScript script = go.GetComponent<CardScript>();
            if(script.selected)
            {
                lstCardInt.Add(script.cardId);
            }
        }

        return lstCardInt;
    }

    /// <summary>
    /// Empties the hand. The backward loop means each removal happens at the end of the list, so no
    /// entry is skipped.
    /// </summary>
    public void ClearCard()
    {
        for (int i = mLstCardGo.Count-1; i>=0; i --)
        {
            GameObject go = mLstCardGo[i];
            mLstCardGo.Remove(go);
            Destroy(go);
        }
    }

    /// <summary>
    /// Converts a screen-pixel delta to units of the 640-unit-tall stage: on a screen 1280 pixels
    /// high, a 10-pixel drag becomes 5 units. The trailing factor is 1.
    /// </summary>
    public float AdjustScreenTouchValue(float input)
    {
        return input * ((640 / (float)Screen.height) * (1 / 1f));
    }

    /// <summary>
    /// Counts the cards with a non-negative id and returns true once there are at least 3.
    /// </summary>
    public bool IsPlayerFlipAll3Cards()
    {
        int num = 0;
        foreach (GameObject go in mLstCardGo)
        {
            CardScript s = GetCardScript(go);
            if (s.cardId >= 0)
            {
                num++;
            }
        }
        return num >= 3;
    }

    /// <summary>
    /// First drops from lstCardId every id already present in the hand; this modifies the caller's
    /// list, and the backward loop keeps RemoveAt from skipping entries. Each remaining id is then
    /// passed to FlipToCardId on the first card found with a negative id. lstGameObject is the same
    /// list object as mLstCardGo, not a copy.
    /// </summary>
    public void FlipCards(List<int> lstCardId)
    {
        List<GameObject> lstGameObject = mLstCardGo;
        for (int i = lstCardId.Count - 1; i >= 0; i--)
        {
            int cardId = lstCardId[i];
            foreach (GameObject go in lstGameObject)
            {
                CardScript cardScripti = go.GetComponent<CardScript>();
                if (cardScripti.cardId == cardId)
                {
                    lstCardId.RemoveAt(i);
                    break;
                }
            }
        }

        for(int i = 0; i< lstCardId.Count; i++)
        {
            int cardId = lstCardId[i];
            foreach(GameObject go in lstGameObject)
            {
                CardScript cardScripti = go.GetComponent<CardScript>();
                if (cardScripti.cardId < 0)
                {
                    cardScripti.FlipToCardId(cardId);
                    break;
                }
                
            }

           
        }
        

    }

	/// <summary>
	/// Catch card on table.
	/// </summary>
	/// <param name="cardId">The card id that user clicked to catch.</param>
    public void CatchCard(int cardId, Vector2 pointCard)
    {
        //update UI showing the catched phom
        List<int> arrPhomOfCard = GetListCardCanMakePhomWithACardId(cardId);
        // When no held card can join cardId, nothing changes and the table card is not added.
        if(arrPhomOfCard == null || arrPhomOfCard.Count == 0)
        {
            return;
        }
        
        //di chuyen cac la bai bat tren ban len dau 
        foreach(int cardIdOfPhom in arrPhomOfCard)
        { 
            // Each matching card is moved to index 0, so the cards end up at the front in reverse
            // of the returned order and fall into the first row.
            GameObject cardViewPhom = FindCardView(cardIdOfPhom); 
            if (cardViewPhom != null)
            {
                mLstCardGo.Remove(cardViewPhom);

                mLstCardGo.Insert(0, cardViewPhom);
                
            }
        }


        //tao ra la bai bi bat len ban
        var cardObj = Resources.Load("Card", typeof(Object));
        // The catched card is a new object placed at pointCard, marked catched and put first. The
        // following layout moves it and the rest into slots only if the hand totals 13.
        var go = NGUITools.AddChild(gameObject, (GameObject)cardObj);
        CardScript script = go.GetComponent<CardScript>();
        script.SetCardId(cardId);
        script.SetPostion(pointCard);
        script.SetCatched();

        mLstCardGo.Insert(0, go);


        //xep lai la bai theo vi tri
        LayoutCardList();
        
    }

    /// <summary>
    /// Adds a new card at the origin to the end of the hand, with drag and press handlers; it gets
    /// a slot only once the hand holds 13 cards.
    /// </summary>
    public void DrawCard(int cardId)
    {
        var cardObj = Resources.Load("Card", typeof(Object));
        var go = NGUITools.AddChild(gameObject, (GameObject)cardObj);
        CardScript script = go.GetComponent<CardScript>();
        script.SetCardId(cardId);
        script.SetPostion(new Vector2(0, 0));
        mLstCardGo.Add(go);

        UIEventListener.Get(go).onDrag = OnDragCard;
        UIEventListener.Get(go).onPress = OnPressCard;

        //xep lai la bai theo vi tri
        LayoutCardList();
    }



    /// <summary>
    /// Returns (0, 0) when no held card has the id, and that result cannot be told apart from a
    /// card at the origin.
    /// </summary>
    public Vector2 GetCardPostion(int cardId)
    {
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                return cs.GetPostion();
            }
        }

        return new Vector2(0, 0);
    }

    /// <summary>
    /// Destroys each held card whose id is listed, iterating backward so removals do not skip
    /// entries, then lays the hand out again.
    /// </summary>
    public void DestroyListCard(List<int> lstCardId)
    {

        for (int i = mLstCardGo.Count - 1; i >= 0; i--)
        {
            GameObject go = mLstCardGo[i];
            CardScript cs = go.GetComponent<CardScript>();
            if (lstCardId.Contains(cs.cardId))
            {
                Destroy(go);
                mLstCardGo.Remove(go);
            }
        }

        //xep lai la bai theo vi tri
        LayoutCardList();
    }

    /// <summary>
    /// Rebuilds the slot order. Cards in the best grouping from GetListPhomTotNhat come first, in
    /// group order, with selected set to movePhomUp. All other cards follow in ascending id order
    /// with selected cleared. When no grouping exists, every card goes into the sorted part. The
    /// new list replaces mLstCardGo before the layout.
    /// </summary>
    public void XepBai(bool movePhomUp)
    {
        List<GameObject> lstGoArrange = new List<GameObject>();

        {
            List<List<int>> lstPhom = GetListPhomTotNhat();
            
            //duyệt đi set up lên trên
            if (lstPhom != null && lstPhom.Count > 0)
            {
                foreach (List<int> lstCardId in lstPhom)
                {
                    foreach (int cardId in lstCardId)
                    {
                        GameObject cardView = FindCardView(cardId);
                        if (cardView != null)
                        {
                            CardScript cs = cardView.GetComponent<CardScript>();
                            cs.selected = movePhomUp;
                            lstGoArrange.Add(cardView);
                        }
                    }
                }
            }

            //duyệt đi set up dưới cùng
            List<int> lstCardAfterArrange = new List<int>();
            foreach (GameObject go in mLstCardGo)
            {
                CardScript cs = go.GetComponent<CardScript>();
                int cardId = cs.cardId;
                if (!IsListPhomContainsCardId(lstPhom, cardId))
                {
                    lstCardAfterArrange.Add(cardId);
                }
            }
            lstCardAfterArrange.Sort();
            //duyệt từ nhỏ đến lớn
            foreach (int cardId in lstCardAfterArrange)
            {
                GameObject cardView = FindCardView(cardId);
                if (cardView != null)
                {
                    CardScript cs = cardView.GetComponent<CardScript>();
                    cs.selected = false;
                    lstGoArrange.Add(cardView);
                }
            }
        } 

        mLstCardGo = lstGoArrange;
        LayoutCardList(false, false); 
    }

    /// <summary>
    /// Linear search that returns the first card with the id, or null.
    /// </summary>
    GameObject FindCardView(int cardId)
    {
        GameObject cardView = null;
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            if (cs.cardId == cardId)
            {
                cardView = go;
                break;
            }
        }

        return cardView;
    }

    /// <summary>
    /// Returns false for a null or empty group list, so XepBai can pass a null search result
    /// straight in.
    /// </summary>
    public bool IsListPhomContainsCardId(List<List<int>> aArrPhom, int cardId)
    {
        if (aArrPhom == null || aArrPhom.Count == 0)
        {
            return false;
        }
        foreach (List<int> lstPhom in aArrPhom)
        {
            if (lstPhom.Contains(cardId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gathers the held ids and their catched subset, runs the recursive search, and returns the
    /// groups of the case with the lowest point. The comparison is strict, so the first case found
    /// wins a tie, and a case whose point is 10000 or more is never chosen. Returns null when the
    /// search records no case.
    /// </summary>
    public List<List<int>> GetListPhomTotNhat()
    {
        List<int> catchCards = new List<int> { };
        List<int> lstCardId = new List<int>();
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            lstCardId.Add(cs.cardId);
            if (cs.isCatched == true)
            {
                catchCards.Add(cs.cardId);
            }
        }
        mArrPhomCase.Clear();

        List<List<int>> lstPhomReturn = new List<List<int>>();

        LayTatCaPhom(lstCardId, catchCards, lstPhomReturn);

        if (mArrPhomCase.Count == 0)
        {
            return null;
        }

        int minDiem = 10000; 
        List<List<int>> arrPhomMinDiem = null;
        foreach (PhomCase phomCase in mArrPhomCase)
        {
            if (phomCase.point < minDiem)
            {
                minDiem = phomCase.point;
                arrPhomMinDiem = phomCase.arrPhom;
            }
        }
        return arrPhomMinDiem; 
    }
     

    /// <summary>
    /// Depth-first search over the ways of taking groups out of lstCardId; lstPhomReturn holds the
    /// groups chosen so far on this path. A case is recorded only when the remaining cards contain
    /// no further group, so every recorded case is a grouping that cannot be extended.
    /// </summary>
    void LayTatCaPhom(List<int> lstCardId, List<int> lstCatchCardId, List<List<int>> lstPhomReturn)
    {   
        //neu list card khong chua bo phom nao => them tu list phom vao case 
        bool hasPhom = HasPhomOnListCard(lstCardId);

        if (hasPhom == false)
        {
            //ktra la bai bi an chua dung nhau
            bool breakCheck = false;
            // Accepts the path only if no group holds more than one catched card and the catched
            // cards counted across groups equal the number of catched ids. Because chosen cards
            // leave the pool, groups do not overlap, so this means each catched card lies in some
            // group. Example: catched ids x and y in one group give demLaBiAn 2, which rejects the
            // path.
            int checkCountCardPhom = 0;
            foreach (List<int> lstCardPhom in lstPhomReturn)
            {
                //list phom goi vao
                int demLaBiAn = 0;
                foreach (int cardCatched in lstCatchCardId)
                {
                    if (lstCardPhom.Contains(cardCatched))
                    {
                        demLaBiAn++;

                        checkCountCardPhom++;
                    }
                }
                if (demLaBiAn > 1)
                {
                    breakCheck = true;
                    break;
                }
            }
            if (breakCheck == false && checkCountCardPhom == lstCatchCardId.Count)
            {
                List<int> lstCardIdClone = CloneListInt(lstCardId);
                PhomCase phomCase = new PhomCase(lstPhomReturn, lstCardIdClone);

                mArrPhomCase.Add(phomCase);
            }
        }

        // Candidate groups for each card: the three runs of ids 4 apart that include it (centred
        // on it, starting at it and ending at it), plus triples built from cards that share its
        // quotient by 4.
        for (int i = 0; i < lstCardId.Count; i = i + 1)
        {
            List<List<int>> arrCardPossible = new List<List<int>>();

            int cardId = lstCardId[i];
            if (lstCardId.Contains(cardId - 4) && lstCardId.Contains(cardId + 4))
            {
                List<int> lstPossible1 = new List<int>();
                lstPossible1.Add(cardId - 4);
                lstPossible1.Add(cardId);
                lstPossible1.Add(cardId + 4);

                arrCardPossible.Add(lstPossible1);
            }
            if (lstCardId.Contains(cardId + 4) && lstCardId.Contains(cardId + 2 * 4))
            {
                List<int> lstPossible1 = new List<int>();
                lstPossible1.Add(cardId);
                lstPossible1.Add(cardId + 4);
                lstPossible1.Add(cardId + 2 * 4);

                arrCardPossible.Add(lstPossible1);
            }
            if (lstCardId.Contains(cardId - 4) && lstCardId.Contains(cardId - 2 * 4))
            {
                List<int> lstPossible1 = new List<int>();
                lstPossible1.Add(cardId - 2 * 4);
                lstPossible1.Add(cardId - 4);
                lstPossible1.Add(cardId);

                arrCardPossible.Add(lstPossible1);
            }

            List<int> lstMui = new List<int>();
            int cardMui = cardId / 4;

            for (int j = 0; j < lstCardId.Count; j++)
            {
                //ko lay la info cua chinh no
                if (j == i)
                {
                    continue;
                }

                int cardIdj = lstCardId[j];
                int cardMuij = cardIdj / 4;
                if (cardMui == cardMuij)
                {
                    lstMui.Add(cardIdj);
                }
            }

            // With two same-quotient partners there is one triple. With three partners, two
            // triples are tried: the card with partners 0 and 1, and the card with partners 1 and
            // 2.
            if (lstMui.Count == 2)
            {
                List<int> lstPossible1 = new List<int>();
                lstPossible1.Add(cardId);
                lstPossible1.Add(lstMui[0]);
                lstPossible1.Add(lstMui[1]);

                arrCardPossible.Add(lstPossible1);
            }
            else if (lstMui.Count == 3)
            {
                List<int> lstPossible1 = new List<int>();
                lstPossible1.Add(cardId);
                lstPossible1.Add(lstMui[0]);
                lstPossible1.Add(lstMui[1]);

                arrCardPossible.Add(lstPossible1);


                List<int> lstPossible2 = new List<int>();
                lstPossible2.Add(cardId);
                lstPossible2.Add(lstMui[1]);
                lstPossible2.Add(lstMui[2]);

                arrCardPossible.Add(lstPossible2);
            }

            // Each candidate opens a branch: a new outer list holding the earlier groups plus this
            // one, and a copy of the pool without the candidate's cards. The pool shrinks by three
            // cards at every level, so the recursion ends.
            foreach (List<int> lstPossibleCase in arrCardPossible)
            {
                List<List<int>> lsPhomInList = CloneListPhom(lstPhomReturn);
                lsPhomInList.Add(lstPossibleCase);

                List<int> lstCardLeft = CloneListInt(lstCardId);
                foreach (int cardIdRemove in lstPossibleCase)
                {
                    lstCardLeft.Remove(cardIdRemove);
                }

                LayTatCaPhom(lstCardLeft, lstCatchCardId, lsPhomInList);
            }
        }
    }


    /// <summary>
    /// Gets the list card can make phom with a card id.
    /// </summary>
    public List<int> GetListCardCanMakePhomWithACardId(int cardIdCheck)
    {
        // Splits the hand into catched and not-catched ids. Only not-catched cards may be offered,
        // and every catched card must still be able to form a group after the offer is taken.
        List<int> lstCardAvail = new List<int>();
        List<int> lstCardCatched = new List<int>();

        //tìm chỉ ra các lá có thể xếp thành bộ
        foreach (GameObject go in mLstCardGo)
        {
            CardScript cs = go.GetComponent<CardScript>();
            if (cs.isCatched == true)
            {
                lstCardCatched.Add(cs.cardId);
            } else
            {
                lstCardAvail.Add(cs.cardId);
            }
        }

        //tìm các lá cùng mùi có thể ghép được
        int muiOfCardCheck = cardIdCheck / 4;
        // Options are tried in this order: same-quotient cards, then ids -4 and -8, then +4 and
        // +8, then -4 and +4. The first option that keeps at least 2 cards after
        // CheckListCardCanRemoveFromCardAvail is returned, and null is returned if none does.
        List<int> lstPossibleInt = new List<int>();
        foreach (int cardPlayerHold in lstCardAvail)
        {
            int muiCardPlayerHold = cardPlayerHold / 4;
            if (muiOfCardCheck == muiCardPlayerHold)
            {
                lstPossibleInt.Add(cardPlayerHold);
            }
        }
        if (lstPossibleInt.Count >= 2)
        {
            List<int> lstCheckCardRemove = CheckListCardCanRemoveFromCardAvail(lstPossibleInt, lstCardAvail, lstCardCatched);
            // A same-quotient result of exactly 3 is cut to its last 2; other counts are returned
            // as they are.
            if (lstCheckCardRemove.Count >= 2)
            { 
                //chỉ lấy 1 trong 2 hoặc hoặc 2 trong  3  
                if(lstCheckCardRemove.Count == 3)
                {
                    lstCheckCardRemove.RemoveAt(0);
                }

                return lstCheckCardRemove;
            }
        }
        //tìm kiếm bên phải của la mui hien tai
        if (lstCardAvail.Contains(cardIdCheck - 4) && lstCardAvail.Contains(cardIdCheck - 4 * 2))
        {

            List<int> lstRightRange = new List<int>();
            lstRightRange.Add(cardIdCheck - 4);
            lstRightRange.Add(cardIdCheck - 4 * 2);

            List<int> lstCheckCardRemove = CheckListCardCanRemoveFromCardAvail(lstRightRange, lstCardAvail, lstCardCatched);
            if (lstCheckCardRemove.Count >= 2)
            {
                return lstCheckCardRemove;
            }
        }

        
        //tìm kiếm bên trai của la mui hien tai
        if (lstCardAvail.Contains(cardIdCheck + 4) && lstCardAvail.Contains(cardIdCheck + 4 * 2))
        {
            List<int> leftRange = new List<int>();
            leftRange.Add(cardIdCheck + 4);
            leftRange.Add(cardIdCheck + 4 * 2);

            List<int> lstCheckCardRemove = CheckListCardCanRemoveFromCardAvail(leftRange, lstCardAvail, lstCardCatched);
            if (lstCheckCardRemove.Count >= 2)
            {
                return lstCheckCardRemove;
            }
        }

        //xem co 2 la hai ben co the bat duoc khong
        if (lstCardAvail.Contains(cardIdCheck - 4) && lstCardAvail.Contains(cardIdCheck + 4))
        {

            List<int> lstBothSide = new List<int>();
            lstBothSide.Add(cardIdCheck - 4);
            lstBothSide.Add(cardIdCheck + 4);

            List<int> lstCheckCardRemove = CheckListCardCanRemoveFromCardAvail(lstBothSide, lstCardAvail, lstCardCatched);
            if (lstCheckCardRemove.Count >= 2)
            {
                return lstCheckCardRemove;
            }
        }
        return null;
    }

    /// <summary>
    /// Filters lstCardNeedRemove in place and returns that same list. A candidate stays only if,
    /// once it is taken out of the available ids, every catched card can still form a group with
    /// what is left. The loop runs backward so RemoveAt does not disturb unvisited indices, and
    /// each candidate is tested on its own rather than together with the others.
    /// </summary>
    List<int> CheckListCardCanRemoveFromCardAvail(List<int> lstCardNeedRemove, List<int> lstCardAvail, List<int> lstCardCatched)
    {

        for (int i = lstCardNeedRemove.Count - 1; i >= 0; i--)
        {
            int cardIntNeedLoai = lstCardNeedRemove[i];

            //clone ra cac quan bai khac trong player card
            List<int> lstCardToSeeWhenRemove = CloneListInt(lstCardAvail);
            lstCardToSeeWhenRemove.Remove(cardIntNeedLoai);
            
            //kiem tra xem khi loại bỏ quân đo rồi có thể hạ được các quân khác không
            if (IsArrayCardCanMakePhomWithArray(lstCardCatched, lstCardToSeeWhenRemove) == false)
            {
                //remove quan bai do khi xep vao bo vi no se lam mat les la bi bat 
                lstCardNeedRemove.RemoveAt(i);
            }
 
        }
        return lstCardNeedRemove;
    }

    /// <summary>
    /// Copy of a list of ints, so the search can remove cards without touching the caller's list.
    /// </summary>
    List<int> CloneListInt(List<int> lstInput)
    {
        return new List<int>(lstInput);
    }
    /// <summary>
    /// Copies only the outer list; the inner group lists are shared, and the search code never
    /// modifies a group after adding it.
    /// </summary>
    List<List<int>> CloneListPhom(List<List<int>> lstInput)
    {
        return new List<List<int>>(lstInput);
    }



    /// <summary>
    /// Returns true as soon as one card can form a group with the other cards in the list; checks
    /// one card at a time.
    /// </summary>
    bool HasPhomOnListCard(List<int> arrCardId)
    {
        foreach (int cardId in arrCardId)
        {
            //lay a la bai, check xem co tao thanh phom voi cac la con lai khong?
            List<int> lstCardIdA = new List<int>(new int[] { cardId });

            List<int> lstCardIdB = CloneListInt(arrCardId);
            lstCardIdB.Remove(cardId);

            bool res = IsArrayCardCanMakePhomWithArray(lstCardIdA, lstCardIdB);
            if (res == true)
            {
                return true;
            }
            
        }
        return false;
    }

    /// <summary>
    /// Returns true when every id in lstCardCheck has a partner pair in lstCardAvail: at least 2
    /// ids with the same quotient by 4, or ids at (-4, -8), (+4, +8) or (-4, +4) around it. An
    /// empty lstCardCheck yields true. Example: checking 20 against {16, 24} passes through the
    /// -4/+4 pair.
    /// </summary>
    bool IsArrayCardCanMakePhomWithArray(List<int> lstCardCheck, List<int> lstCardAvail)
    {
        foreach (int cardIdCheck in lstCardCheck)
        {
            //tìm các lá cùng mùi với la cardIdCheck
            int muiOfCardCheck = cardIdCheck / 4;
            int demCardMui = 0;
            foreach (int cardId in lstCardAvail)
            {
                int muiOfCardAvailClient = cardId / 4;
                if (muiOfCardAvailClient == muiOfCardCheck)
                {
                    demCardMui++;
                }
            }
            //có từ 2 lá bài mùi trở lên thì kết thúc vòng check card cardIdCheck
            if (demCardMui >= 2)
            {
                continue;
            }
            //tìm kiếm bên phải của la mui hien tai
            if (lstCardAvail.Contains(cardIdCheck - 4) && lstCardAvail.Contains(cardIdCheck - 4 * 2))
            {
                continue;
            }

            //tìm kiếm bên trai của la mui hien tai
            if (lstCardAvail.Contains(cardIdCheck + 4) && lstCardAvail.Contains(cardIdCheck + 4 * 2))
            {
                continue;
            }

            //xem co 2 la trai phai cua card co the bat duoc khong
            if (lstCardAvail.Contains(cardIdCheck - 4) && lstCardAvail.Contains(cardIdCheck + 4))
            {
                continue;
            }

            //không hạ được phom
            return false;

        }
        //hạ được phom
        return true;
    }


    /// <summary>
    /// While arranging, moves the dragged card by the scaled delta, then gives the first other card
    /// whose rect overlaps it a black overlay and clears the overlay on the previously marked card.
    /// When nothing overlaps, the mark is cleared and cardIdOverlap goes back to -1. The
    /// two-argument Vector3 constructor sets z to 0.
    /// </summary>
    public void OnDragCard(GameObject go, Vector2 delta)
    {
        if (!onSort)
        {
            return;
        }
        //di chuyen vi tri cua quan bai dang keo chua tha 
        Vector3 _position = go.transform.localPosition;
        go.transform.localPosition = new Vector3(_position.x + AdjustScreenTouchValue(delta.x), _position.y + AdjustScreenTouchValue(delta.y));
        onDragCard = true;

        //sensor check card dang keo va card dang mien nhien tren ban
        CardScript csDrag = GetCardScript(go);
        Rect rectDragCard = csDrag.GetCardRect();

        bool isChecked = false;
        foreach (GameObject g in mLstCardGo)
        {
            CardScript csMien = GetCardScript(g);
            if (csDrag.cardId == csMien.cardId)
            {
                continue;
            }
            else
            {
                Rect rectMienCard = csMien.GetCardRect();
                if (rectDragCard.Overlaps(rectMienCard))
                {
                    if (cardIdOverlap != csMien.cardId)
                    {
                        //clear lap trước khi gặp card xui
                        if (cardIdOverlap >= 0)
                        {
                            CardScript csCardOverlapTampRemove = GetCardScript(cardIdOverlap);
                            if(csCardOverlapTampRemove != null)
                            {
                                csCardOverlapTampRemove.ShowBlackOverlay(false);
                            }
                        }
                        cardIdOverlap = csMien.cardId;
                        csMien.ShowBlackOverlay(true);
                    }
                    isChecked = true;
                    break;
                }
            }
        }
        if (!isChecked)
        {
            if (cardIdOverlap >= 0)
            {
                CardScript cs = GetCardScript(cardIdOverlap);
                if (cs != null)
                {
                    cs.ShowBlackOverlay(false);
                }
                cardIdOverlap = -1;
            }
        }
    }

    /// <summary>
    /// Linear lookup by id; returns null when no held card has it.
    /// </summary>
    public CardScript GetCardScript(int cardId)
    {
        foreach (GameObject go in mLstCardGo)
        {
            CardScript csScript = GetCardScript(go);
            if (cardId == csScript.cardId)
            {
                return csScript;
            }
        }
        return null;
    }

    public CardScript GetCardScript(GameObject go)
    {
        return go.GetComponent<CardScript>();
    }

    /// <summary>
    /// If a card is marked, swaps the dragged card and the marked card in mLstCardGo, then lays the
    /// hand out so each snaps into the other's slot. With no mark, the layout just returns the
    /// dragged card to its slot. Trace for [A,B,C,D] with B dropped onto D: remove D gives [A,B,C],
    /// remove B gives [A,C], insert D at 1 gives [A,D,C], insert B at 3 gives [A,D,C,B].
    /// </summary>
    public void OnDragCardEnd(GameObject go)
    {
        if (cardIdOverlap >= 0)
        {
            int indexCurItem = mLstCardGo.IndexOf(go);
            int indexDesItem = 0;
            GameObject cardView = null;
            for (int i = 0; i < mLstCardGo.Count; i++)
            {
                cardView = mLstCardGo[i];
                CardScript cs = GetCardScript(cardView);
                // Overlays are cleared on every card visited, up to and including the marked one.
                cs.ShowBlackOverlay(false);
                int cardId = cs.cardId;
                if (cardIdOverlap == cardId)
                {
                    indexDesItem = i;
                    mLstCardGo.Remove(cardView);
                    break;
                }
                // cardView is reset after each card that does not match, so it is non-null after
                // the loop only if the marked id was found.
                cardView = null;
            }

            if (cardView != null)
            {
                mLstCardGo.Remove(go);
                // The order of the two inserts depends on which index is lower, so that both cards
                // land at their original indices.
                if (indexCurItem >= indexDesItem)
                {
                    mLstCardGo.Insert(indexDesItem, go);
                    mLstCardGo.Insert(indexCurItem, cardView);
                }
                else
                {
                    mLstCardGo.Insert(indexCurItem, cardView);
                    mLstCardGo.Insert(indexDesItem, go);
                }
            }

        }

        LayoutCardList();
    }

    /// <summary>
    /// While arranging, a press raises the card to DEPTH_TOP_MOST so it draws over the others
    /// during a drag. A release that follows a drag ends the drag and may swap cards.
    /// </summary>
    public void OnPressCard(GameObject go, bool press)
    {
        if (!onSort)
        {
            return;
        }
        if (press == true)
        {
            //day con bai dang chon len top 
            CardScript script = go.GetComponent<CardScript>();
            script.SetDepth(DEPTH_TOP_MOST);
        }

        if (onDragCard == true && press == false)
        {
            onDragCard = false;

            OnDragCardEnd(go);
        }
    }

    /// <summary>
    /// Ids in slot order, so positions 0-4, 5-9 and 10-12 give the three rows as arranged.
    /// </summary>
    public List<int> GetListCardIdBinh()
    {
        List<int> lstCardId = new List<int>();

        for (int i = 0; i < mLstCardGo.Count; i++)
        {
            CardScript binh_sprite_script = mLstCardGo[i].GetComponent<CardScript>();
            lstCardId.Add(binh_sprite_script.cardId);
        }
        return lstCardId;
    }

    /// <summary>
    /// Signature for a callback that returns an int; GetCardToFlipCallback holds one.
    /// </summary>
    public delegate int GetCardToFlipDelegate();
}
