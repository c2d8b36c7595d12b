/*
 * Cash-out popup with four tabs: a rate table, an issuer and value form, a history list and a
 * merchant list, plus help text. Start fills the rate table and both dropdowns straight from the
 * pair lists in BemContext, then a coroutine asks the session for history, merchants and help.
 * Replies come back later through Dispatch, which builds the history and merchant rows or sets the
 * help label. The form turns the chosen dropdown labels back into the values passed to Cashout by
 * looking them up in the same pair lists. Each tab handler highlights its own tab button and shows
 * only its layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using bem.proto;

public class PanelCahsout : PopupBase
{
    public GameObject goScrollListCard;
    public GameObject goScrollHistory;
    public GameObject goScrollMerchant;
    public GameObject goHelp;
    //layout phia duoi
    public GameObject goListIssuer;
    public GameObject goListValue;
    public GameObject goInputTotal;
    public GameObject goLabelMoney;
    public GameObject goBtnCard;
    public GameObject goBtnHistory;
    public GameObject goBtnMerchant;
    public GameObject goLayoutCard;
    public GameObject goLayoutHistory;
    public GameObject goLayoutMerchant;
    public GameObject goLayoutHelp;
    public GameObject goLabelHelp;
    /// <summary>
    /// Row spacing for the rate table built by InitCashoutTygia.
    /// </summary>
    public const float CELL_HEIGHT = 68f;
    /// <summary>
    /// Row spacing for merchant rows; SetDataMerchant also uses it to offset a new batch below the
    /// rows already added.
    /// </summary>
    private const float H_CELL = 70;



    /// <summary>
    /// Merchants shown so far, in the same order as mLstGoMerchant; its count before a batch
    /// decides where that batch starts.
    /// </summary>
    private List<MerchanrInfo> mLstMerchant = new List<MerchanrInfo>();
    /// <summary>
    /// Row objects for merchants; its count gives each new cell its index.
    /// </summary>
    private List<GameObject> mLstGoMerchant = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        // These three read only BemContext lists, so they can run before any server reply has
        // arrived.
        InitCashoutTygia();
        InitCashoutIssuer();
        InitCashoutCardValue();

        StartCoroutine(GetData());
    }

    /// <summary>
    /// Results are handled in Dispatch: event 3022 builds history rows, 3520 builds merchant rows
    /// and 345 sets the help label.
    /// </summary>
    IEnumerator GetData()
    {
        yield return new WaitForSeconds(0.3f);
        BemContext.GetInstance().session.CashoutHistory();
        BemContext.GetInstance().session.ListMerchant();
        // Cached help text is shown at once; only when it is empty is "cashout" help requested,
        // and the reply sets the label through Dispatch.
        if (!BemContext.GetInstance().helpCashout.Equals(string.Empty))
        {
            goLabelHelp.GetComponent<UILabel>().text = BemContext.GetInstance().helpCashout;
        }
        else
            BemContext.GetInstance().session.RequestHelp("cashout");
    }
    /// <summary>
    /// lstCashoutIssuer is read as pairs: the even entry is the value passed to Cashout and the odd
    /// entry is the label shown. For [c0, n0, c1, n1] the dropdown gets [n0, n1]; an odd trailing
    /// entry is dropped by the integer division.
    /// </summary>
    void InitCashoutIssuer()
    {
        List<string> lstCashoutIssuer = BemContext.GetInstance().lstCashoutIssuer;

        int size = lstCashoutIssuer.Count / 2;
        List<string> lstItemIssuer = new List<string>();
        for (int i = 0; i < size; i++)
            lstItemIssuer.Add(lstCashoutIssuer[i * 2 + 1]);
        goListIssuer.GetComponent<UIPopupList>().items = lstItemIssuer;

    }

    /// <summary>
    /// lstCashoutCardValue is read as pairs of card value and rate; only the even entries (card
    /// values) become dropdown items, as plain decimal strings, so GetValueByName can match them
    /// back.
    /// </summary>
    void InitCashoutCardValue()
    {
        List<long> lstCashoutCardValue = BemContext.GetInstance().lstCashoutCardValue;
        int size = lstCashoutCardValue.Count / 2;
        List<string> lstItemCardValue = new List<string>();
        for (int i = 0; i < size; i++)
            lstItemCardValue.Add(lstCashoutCardValue[i * 2] + string.Empty);
        goListValue.GetComponent<UIPopupList>().items = lstItemCardValue;
    }

    //Khoi tao tiygia
    void InitCashoutTygia()
    {
        // Builds one row per (card value, rate) pair, top to bottom, with both amounts formatted
        // by BemUtil.FormatCurrencyAndRoundUp.
        List<long> lstCashoutCardValue = BemContext.GetInstance().lstCashoutCardValue;
        int size = lstCashoutCardValue.Count / 2;

        UIPanel p = goScrollListCard.GetComponent<UIPanel>();
        float vheight = p.GetViewSize().y;

        float cx = 0;
        // The first row's centre sits half a row below the top of the panel view, and each later
        // row moves down CELL_HEIGHT; with a view height of 340, rows land at y 136, 68, 0, -68
        // and so on.
        float Py = vheight / 2 - CELL_HEIGHT / 2;
        for (int j = 0; j < size; j++)
        {
            long cardValue = lstCashoutCardValue[j * 2];
            long enablerate = lstCashoutCardValue[j * 2 + 1];
            // The prefab is loaded on every pass; NGUITools.AddChild parents the copy under the
            // scroll panel, so the positions are local to it.
            Object prefabCell = Resources.Load("TigiaItem", typeof(Object));
            GameObject goCell = null;
            ButtonBaseScript script = null;
            goCell = NGUITools.AddChild(goScrollListCard, (GameObject)prefabCell);
            script = goCell.GetComponent<ButtonBaseScript>();
            script.SetPostion(new Vector2(cx, Py));

            GameObject goLabel = goCell.transform.Find("LabelMoney").gameObject;
            goLabel.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(cardValue);

            GameObject goLabel2 = goCell.transform.Find("LabelGMoney").gameObject;
            goLabel2.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(enablerate);

            Py -= CELL_HEIGHT;
        }
    }

    /// <summary>
    /// cvv pairs each history entry with one string (its time) and three longs in the order status,
    /// money, gold. The row count comes from the string list, so lstIntValue needs at least three
    /// times as many entries. Rows are 50 units apart and numbered from 1.
    /// </summary>
    void InitCashoutHistory(CommonVectorValue cvv)
    {
        float heightCell = 50f;
        List<long> lstLogInt = cvv.lstIntValue;
        List<string> lstLogString = cvv.lstStringValue;
        int size = lstLogString.Count;

        UIPanel p = goScrollHistory.GetComponent<UIPanel>();
        float vheight = p.GetViewSize().y;

        float cx = 0;
        float Py = vheight / 2 - heightCell / 2;
        for (int i = 0; i < size; i++)
        {
            long status = lstLogInt[i * 3];
            long money = lstLogInt[i * 3 + 1];
            long gold = lstLogInt[i * 3 + 2];
            string stime = lstLogString[i];
            Object prefabCell = Resources.Load("CellCashoutHistory", typeof(Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollHistory, (GameObject)prefabCell);
            goCell.transform.localPosition = new Vector2(cx, Py);
            CellCashoutHistory script = goCell.GetComponent<CellCashoutHistory>();
            // Entry i reads longs 3i to 3i+2; for i = 1 that means indexes 3, 4 and 5.
            script.SetData(i + 1, gold, stime, status, money);
            Py -= heightCell;
        }
    }

    /// <summary>
    /// Appends a batch of merchants below any rows already shown, so repeated replies extend the
    /// list rather than replace it.
    /// </summary>
    protected void SetDataMerchant(List<MerchanrInfo> ms)
    {
        UIPanel p = goScrollMerchant.GetComponent<UIPanel>();
        float vheight = p.GetViewSize().y;
        // 35 is half of H_CELL, so the first row's centre sits half a row below the top.
        float Py = vheight / 2 - 35;
        // Skips past rows from earlier batches. With a view height of 400 and 3 merchants already
        // listed, Py is 165 and the batch starts at 165 - 210 = -45.
        float Py2 = Py - mLstMerchant.Count * H_CELL;
        float cx = 0f;

        foreach (MerchanrInfo rk in ms)
        {
            Object prefabCell = Resources.Load("CellXuMerchant", typeof(Object));
            GameObject goCell = null;

            goCell = NGUITools.AddChild(goScrollMerchant, (GameObject)prefabCell);
            CellXuMerchant script = goCell.GetComponent<CellXuMerchant>();
            // The index continues from earlier batches because mLstGoMerchant grows with every
            // row.
            int index = mLstGoMerchant.Count;
            script.SetXuMerchant(index, rk);

            script.SetPostion(new Vector2(cx, Py2));
            ButtonBaseScript btScript = goCell.GetComponent<ButtonBaseScript>();
            // Every row sends its clicks to TableCellMerchantClick, which reads the merchant back
            // from the cell.
            btScript.callback = new ButtonBaseCallback(TableCellMerchantClick);
           
            Py2 -= H_CELL;
            mLstGoMerchant.Add(goCell);
        }

        // Added only after the loop, so the offset above used the count from before this batch.
        this.mLstMerchant.AddRange(ms);
  
    }

    /// <summary>
    /// Hands the clicked cell's merchant to the scene on the "UI Root" object; if that object is
    /// not found, nothing happens and the popup stays open.
    /// </summary>
    public void TableCellMerchantClick(GameObject go)
    {
        Debug.Log("------- TableCellMerchantClick");
        CellXuMerchant cell = go.GetComponent<CellXuMerchant>();
        MerchanrInfo merchant = cell.merchant;
        GameObject goUIRoot = GameObject.Find("UI Root");
        if (goUIRoot != null)
        {
            BaseScene sce = goUIRoot.GetComponent<BaseScene>();
            sce.TransferToMerchant(merchant);
            ClosePopup();
        }
    }

    /// <summary>
    /// Handles session events by id, and each case casts dataObject to the type that event carries.
    /// Ids not listed, including 3021, are ignored.
    /// </summary>
    public void Dispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            case 345:
                {
                    string res = ((CommonString)kEvent.dataObject).value;
                    goLabelHelp.GetComponent<UILabel>().text = res;
                }
                break;
            case 3021:
                break;
            case 3022:
                {
                    CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                    InitCashoutHistory(cvv);
                }
                break;
            case 3520:
                {
                    LstCommonVectorValue lscvv = (LstCommonVectorValue)kEvent.dataObject;
                    List<MerchanrInfo> ms = new List<MerchanrInfo>();
                    // Each entry must hold at least six strings, read in the fixed order username,
                    // screen name, address, mobile, facebook, email.
                    foreach (CommonVectorValue cvv in lscvv.lstCommonVector)
                    {
                        MerchanrInfo m = new MerchanrInfo();
                        m.username = cvv.lstStringValue[0];
                        m.screenname = cvv.lstStringValue[1];
                        m.address = cvv.lstStringValue[2];
                        m.mobile = cvv.lstStringValue[3];
                        m.facebook = cvv.lstStringValue[4];
                        m.email = cvv.lstStringValue[5];
                        ms.Add(m);

                    }
                    SetDataMerchant(ms);
                }
                break;
        }
    }


    /// <summary>
    /// Sends the selected issuer and card value, turning the issuer label back into its paired
    /// value with GetIssuerByName. long.Parse throws on an empty or non-numeric selection; in that
    /// case Cashout is not called and the popup stays open.
    /// </summary>
    public void ButtonCashoutClick()
    {
        string issuer = goListIssuer.GetComponent<UIPopupList>().value;
        string cardValue = goListValue.GetComponent<UIPopupList>().value;
        Debug.Log("cashout = " + GetIssuerByName(issuer) + " " + long.Parse(cardValue));
        BemContext.GetInstance().session.Cashout(GetIssuerByName(issuer), long.Parse(cardValue), 1);

        ClosePopup();
    }


    public void OnCardValueChange()
    {
        string strCardValue = goListValue.GetComponent<UIPopupList>().value;
        // Shows the rate paired with the chosen card value; if the label matches no entry,
        // GetValueByName returns -1 and that value is what gets formatted.
        goLabelMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(GetValueByName(strCardValue));

    }

    /// <summary>
    /// Reverse of InitCashoutIssuer: finds the shown label and returns the entry before it, so for
    /// [c0, n0, c1, n1] the name n1 gives c1. Returns an empty string when nothing matches.
    /// </summary>
    string GetIssuerByName(string name)
    {
        List<string> lstCashoutIssuer = BemContext.GetInstance().lstCashoutIssuer;

        for (int i = 0; i < lstCashoutIssuer.Count; i++)
        {
            if (lstCashoutIssuer[i].Equals(name))
                return lstCashoutIssuer[i - 1];
        }
        return string.Empty;
    }
    /// <summary>
    /// Reverse of InitCashoutCardValue: compares each entry's decimal string with name and returns
    /// the entry after it, which is the rate. Returns -1 when nothing matches.
    /// </summary>
    long GetValueByName(string name)
    {
        List<long> lstCashoutCardValue = BemContext.GetInstance().lstCashoutCardValue;
        for (int i = 0; i < lstCashoutCardValue.Count; i++)
        {
            if ((lstCashoutCardValue[i] + string.Empty).Equals(name))
                return lstCashoutCardValue[i + 1];
        }
        return -1;
    }
    /// <summary>
    /// Sets this tab's button to "tab-active" and the other three to "tab-nomal", then shows only
    /// the history layout. Both the sprite and the UIButton normalSprite change, because NGUI's
    /// button puts normalSprite back when it returns to its normal state.
    /// </summary>
    public void ButtonHistoryClick()
    {
        goHelp.GetComponent<UISprite>().spriteName = "tab-nomal";
        goHelp.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnHistory.GetComponent<UISprite>().spriteName = "tab-active";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "tab-active";

        goBtnCard.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnCard.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnMerchant.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goLayoutHelp.SetActive(false);
        goLayoutHistory.SetActive(true);
        goLayoutCard.SetActive(false);
        goLayoutMerchant.SetActive(false);
    }

    /// <summary>
    /// Same pattern, with the card tab active and the card layout shown.
    /// </summary>
    public void ButtonCardClick()
    {
        goHelp.GetComponent<UISprite>().spriteName = "tab-nomal";
        goHelp.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnCard.GetComponent<UISprite>().spriteName = "tab-active";
        goBtnCard.GetComponent<UIButton>().normalSprite = "tab-active";

        goBtnHistory.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnMerchant.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goLayoutHelp.SetActive(false);
        goLayoutHistory.SetActive(false);
        goLayoutCard.SetActive(true);
        goLayoutMerchant.SetActive(false);
    }

    /// <summary>
    /// Same pattern, with the merchant tab active and the merchant layout shown.
    /// </summary>
    public void ButtonMerchantClick()
    {
        goHelp.GetComponent<UISprite>().spriteName = "tab-nomal";
        goHelp.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnCard.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnCard.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnHistory.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnMerchant.GetComponent<UISprite>().spriteName = "tab-active";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "tab-active";

        goLayoutHelp.SetActive(false);
        goLayoutHistory.SetActive(false);
        goLayoutCard.SetActive(false);
        goLayoutMerchant.SetActive(true);
    }

    /// <summary>
    /// goHelp is the help tab button, while goLayoutHelp holds the help content it reveals.
    /// </summary>
    public void ButtonHelpClick()
    {
        goHelp.GetComponent<UISprite>().spriteName = "tab-active";
        goHelp.GetComponent<UIButton>().normalSprite = "tab-active";

        goBtnCard.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnCard.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnHistory.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnMerchant.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goLayoutHelp.SetActive(true);
        goLayoutHistory.SetActive(false);
        goLayoutCard.SetActive(false);
        goLayoutMerchant.SetActive(false);
    }
}
