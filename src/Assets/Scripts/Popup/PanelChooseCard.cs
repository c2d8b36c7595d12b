/*
 * Two-card pick popup. setCard deals two card ids and resets the view; the first click on either
 * card reports it to mScence.chooseCard, stores the other id in mScence.cardIdHide and locks both
 * cards. isChoose lets the pick happen at most once per setCard, and isClose keeps the close
 * button from closing twice.
 */
using UnityEngine;
using System.Collections.Generic;

using bem.proto;
using tenthree;
public class PanelChooseCard : PopupBase
{
    public delegate void PasswordInputDoneDelegate(string pwd);
    public PasswordInputDoneDelegate mPasswordInputDone;
    public GameXito mScence;

    public GameObject card1;
    public GameObject card2;
    public GameObject card1Check;
    public GameObject card2Check;

    // nếu cart1 đã đc check rồi thì click cart2 cũng sẽ k hoạt động
    private bool isClose = false;
    /// <summary>
    /// Set by the first card click and cleared by setCard; while it is true, card clicks do
    /// nothing.
    /// </summary>
    private bool isChoose = false;

    public void ButtonCloseClick()
    {
        if (!isClose)
        {
            ClosePopup();
            isClose = true;
        }

    }

    public List<int> arrCards = new List<int>() ;
    /// <summary>
    /// Needs at least two ids; the parameter shadows the field arrCards, which is left unchanged.
    /// Resets both check marks to half alpha and both cards to full alpha, then re-enables their
    /// buttons.
    /// </summary>
    public void setCard(List<int> arrCards)
    {
        CardScript cs1 = card1.GetComponent<CardScript>();
        CardScript cs2 = card2.GetComponent<CardScript>();
        cs1.SetCardId(arrCards[0]);
        cs2.SetCardId(arrCards[1]);


        // khi xuất hiện panel lại thì phải ẩn đi hiệu ứng chọn thẻ
        isChoose = false;
        TweenAlpha.Begin(card1Check, 0.2f, 0.5f);
        TweenAlpha.Begin(card2Check, 0.2f, 0.5f);

        TweenAlpha.Begin(card1, 0.2f, 1f);
        TweenAlpha.Begin(card2, 0.2f, 1f);

        card1.SetActive(true);
        card2.SetActive(true);
        card1.GetComponent<UIButton>().enabled = true;
        card2.GetComponent<UIButton>().enabled = true;
    }
    /// <summary>
    /// The chosen card's check mark fades to full alpha while the other card fades to half. Both
    /// buttons are then disabled so the pick stands.
    /// </summary>
    public void card1Click()
    {
        if (!isChoose)
        {
            CardScript cs1 = card1.GetComponent<CardScript>();
            CardScript cs2 = card2.GetComponent<CardScript>();
            mScence.chooseCard(cs1.cardId);
            TweenAlpha.Begin(card1Check, 0.5f, 1f);
            TweenAlpha.Begin(card2, 1f, 0.5f);

            isChoose = true;
            mScence.cardIdHide = cs2.cardId;
            card1.GetComponent<UIButton>().enabled = false;
            card2.GetComponent<UIButton>().enabled = false;
        }
    }
    public void card2Click()
    {
        if (!isChoose)
        {
            CardScript cs1 = card1.GetComponent<CardScript>();
            CardScript cs2 = card2.GetComponent<CardScript>();
            mScence.chooseCard(cs2.cardId);
            isChoose = true;
            TweenAlpha.Begin(card2Check, 0.2f, 1f);
            TweenAlpha.Begin(card1, 0.2f, 0.5f);
            mScence.cardIdHide = cs1.cardId;
            card1.GetComponent<UIButton>().enabled = false;
            card2.GetComponent<UIButton>().enabled = false;
        }
    }

}
