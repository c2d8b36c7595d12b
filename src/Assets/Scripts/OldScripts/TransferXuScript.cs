/*
 * Runs a coin transfer screen with four visible panels (send, incoming transfers, history and a
 * merchant list) plus a search-only mode that hides them all. Tab buttons set mCurrentTab, clear
 * that tab's cached rows and send a session request. Server replies arrive through OnDispatch by
 * event id and go to SetData methods, which draw rows only when mCurrentTab still names their tab.
 * Each list panel keeps a data list and a matching list of spawned row objects; both must be
 * cleared together so new rows line up from the top. Clicking a row either claims a pending
 * transfer or fills the recipient fields and switches back to the send panel.
 */
using System;
using System.Collections;
using bem.proto;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tab state lives in mCurrentTab, and the TAB_* values are what the button handlers and the
/// SetData guards compare against.
/// </summary>
public class TransferXuScript : BaseScene {
    /// <summary>
    /// Vertical spacing in pixels between rows in every scroll list this class builds.
    /// </summary>
    const float H_CELL = 70f;
    const float H_CELL_FRIEND = 112f;
    const int TAB_TRANSFER = 1;
    const int TAB_RECEIVE = 2;
    const int TAB_HISTORY = 3;
    const int TAB_SEARCH = 4;
    const int TAB_MERCHANT = 5;

    public GameObject goBtnTransfer;
    public GameObject goBtnReceive;
    public GameObject goBtnHistory;
    public GameObject goBtnMerchant;
    public GameObject goTabTransfer;
    public GameObject goTabReceive;
    public GameObject goTabHistory;
    public GameObject goTabMerchant;
    public GameObject goTextuteAvt;
    public GameObject goInputId;
    public GameObject goInputReId;
    public GameObject goInputReceiveXu;

    public GameObject goScrollRuler;
    public GameObject goScrollReceive;
    public GameObject goScrollHistory;
    public GameObject goScrollMerchant;
    UIScrollView uiScrollRuler;
    UIScrollView uiScrollReceive;
    UIScrollView uiScrollHistory;
    UIScrollView uiScrollMerchant;

    public GameObject goRuler;
    public GameObject goNote;

    /// <summary>
    /// Data lists and row-object lists are kept in pairs, and each pair grows together. The data
    /// list's Count gives the y offset for the next appended row.
    /// </summary>
    List<Message> mLstReceive = new List<Message>();
    List<GameObject> mLstGoReceive = new List<GameObject>();

    List<Message> mLstHistory = new List<Message>();
    List<GameObject> mLstGoHistory = new List<GameObject>();

    List<MerchanrInfo> mLstMerchant = new List<MerchanrInfo>();
    List<GameObject> mLstGoMerchant = new List<GameObject>();

    List<User> mLstSearch = new List<User>();
    List<GameObject> mLstGoSearch = new List<GameObject>();

    /// <summary>
    /// Starts on the send tab, which matches Start turning the other three buttons purple;
    /// BtnTransferClick returns at once on this value until another tab is opened.
    /// </summary>
    int mCurrentTab = TAB_TRANSFER;

    private void Start()
    {
        // Calls the base setup before this scene's own setup, then asks for a fresh balance and
        // the help text; their replies arrive later as events 32 and 345.
        base.Start();

        BemContext.GetInstance().session.UpdateBalance();
        BemContext.GetInstance().session.RequestHelp("chuyenxu");
        uiScrollRuler = goScrollRuler.GetComponent<UIScrollView>();
        uiScrollReceive = goScrollReceive.GetComponent<UIScrollView>();
        uiScrollHistory = goScrollHistory.GetComponent<UIScrollView>();
        uiScrollMerchant = goScrollMerchant.GetComponent<UIScrollView>();
        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_purple";

        // One-shot flag set elsewhere; it is cleared before use so that reloading the scene opens
        // the default tab unless the flag is set again.
        if (StaticData.mGoToMerchant)
        {
            StaticData.mGoToMerchant = false;
            BtnMerchantClick();
        }
    }
    /// <summary>
    /// Empty override, so whatever the base version does is not run for this scene.
    /// </summary>
    public override void AddButtonMiniGame()
    {
    }

    /// <summary>
    /// Live preview of what the recipient gets: the typed amount times receiveTranferRate, divided
    /// by 100 in integer arithmetic. Example: rate 95 and input 1000 show "950 Xu"; input 15 gives
    /// 1425/100, shown as "14 Xu".
    /// </summary>
    public void OnInputValueChange()
    {
        String strValue = GameObject.Find("InputValue/Label").GetComponent<UILabel>().text.Trim();
        // -1 marks "not a number", so non-numeric text and a literal -1 both show "0 Xu".
        long value = -1;
        try
        {
            value = System.Int64.Parse(strValue);
        }
        catch (System.FormatException)
        {
            value = -1;
            Debug.Log("parse exception " + value);
        }
        if (value == -1)
        {
            GameObject.Find("LabelReceiveXu").GetComponent<UILabel>().text = "0 Xu";
        }
        else
        {
            Debug.Log("rate = " + BemContext.GetInstance().receiveTranferRate + " " + value + "  " + ((value * 95) / 100));
            long x = (value * (BemContext.GetInstance().receiveTranferRate)) / 100;
            GameObject.Find("LabelReceiveXu").GetComponent<UILabel>().text = x + " Xu";
        }
    }

    /// <summary>
    /// Routes server events by numeric id after the base class has handled them; ids not listed
    /// here are ignored by this scene.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            // Help text comes as one string. If it contains "@@@", the part before the first "@"
            // goes to goRuler and the part three characters after that "@" goes to goNote. For
            // example "Rules@@@Note" gives "Rules" and "Note". Without the marker, both labels get
            // the whole text.
            case 345:
                CommonString myString = (CommonString)kEvent.dataObject;
                String helps = myString.value;
                goRuler.GetComponent<UILabel>().text = helps.Contains("@@@") ? helps.Substring(0, helps.IndexOf("@")) : helps;
                // goNote is placed directly under goRuler by using the ruler label's height after
                // its new text is set. That is why the ruler text must be assigned first.
                int ss = (int)goRuler.GetComponent<UIWidget>().localSize.y;
                Debug.Log("help = " + helps.IndexOf("@@@"));
                goNote.transform.localPosition = new Vector2(goRuler.transform.localPosition.x, goRuler.transform.localPosition.y - ss);
                goNote.GetComponent<UILabel>().text = helps.Contains("@@@") ? helps.Substring(helps.IndexOf("@") + 3, helps.Length - helps.IndexOf("@") - 3) : helps;
                break;
            // Throws away every incoming-transfer row, lowers the context's totalTransfer count by
            // one and asks the server again with argument 1, which is the same request the receive
            // tab sends. The clear means the reply is drawn from the top and not appended below
            // stale rows.
            case 3516:
                mLstReceive = new List<Message>();
                foreach (GameObject gox in mLstGoReceive)
                {
                    Destroy(gox);
                }
                mLstGoReceive = new List<GameObject>();
                BemContext.GetInstance().totalTransfer--;
                BemContext.GetInstance().session.ListTransferXu(1);
                break;
            // Search result; SetDataSearch shows only the first user in the list.
            case 3519:
                ListUserResponse listUserResponse = (ListUserResponse)kEvent.dataObject;
                SetDataSearch(listUserResponse.lstUser);
                break;
            // Each merchant is a vector of strings read by position: username, screen name,
            // address, mobile, facebook, email. Each entry needs at least six strings.
            case 3520:
                LstCommonVectorValue lstMerchant = (LstCommonVectorValue)kEvent.dataObject;
                List<MerchanrInfo> tmpMerchant = new List<MerchanrInfo>();
                foreach (CommonVectorValue merchant in lstMerchant.lstCommonVector)
                {
                    MerchanrInfo merchantInfo = new MerchanrInfo();
                    merchantInfo.username = merchant.lstStringValue[0];
                    merchantInfo.screenname = merchant.lstStringValue[1];
                    merchantInfo.address = merchant.lstStringValue[2];
                    merchantInfo.mobile = merchant.lstStringValue[3];
                    merchantInfo.facebook = merchant.lstStringValue[4];
                    merchantInfo.email = merchant.lstStringValue[5];
                    tmpMerchant.Add(merchantInfo);
                }
                SetDataMerchant(tmpMerchant);
                break;
            // Incoming transfers and history share this reply type, so the current tab decides
            // which list receives it. Any other tab drops the reply.
            case 3517:
                ListMessageResponse listMsg = (ListMessageResponse)kEvent.dataObject;
                if (mCurrentTab == TAB_RECEIVE)
                {
                    SetDataReceive(listMsg);
                }
                else if (mCurrentTab == TAB_HISTORY)
                {
                    SetDataHistory(listMsg);
                }
                break;
            // Balance reply: index 0 is the normal balance and index 1 the VIP balance. Both are
            // stored in the shared context first, then the header labels are refreshed if they
            // exist in the scene.
            case 32:
                CommonVectorValue loadBalacneResponse = (CommonVectorValue)kEvent.dataObject;

                long balance = loadBalacneResponse.lstIntValue[0];
                long balanceVip = loadBalacneResponse.lstIntValue[1];
                Debug.Log("Balance = " + balance + "  " + balanceVip);
                BemContext.GetInstance().mInfo.balance = balance;
                BemContext.GetInstance().mInfo.balanceVip = balanceVip;

                GameObject goButtonXu = GameObject.Find("Button Xu/Label");
                if (goButtonXu != null)
                {
                    UILabel label = goButtonXu.GetComponent<UILabel>();
                    label.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balance);
                }
                GameObject goButtonChip = GameObject.Find("Button Chip/Label");
                if (goButtonChip != null)
                {
                    UILabel label = goButtonChip.GetComponent<UILabel>();
                    label.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balanceVip);
                }
                break;

        }
    }

    /// <summary>
    /// Fills the recipient card from a search. An empty list resets the card to its placeholders
    /// and clears the avatar texture. Otherwise the first user's screen name is copied into both
    /// recipient inputs, so the match check in BtnDoTransferClick passes.
    /// </summary>
    void SetDataSearch(List<User> lstUser)
    {
        if (lstUser.Count == 0)
        {
            ShowToastMessage("Không tìm thấy người chơi có tên hiển thị tương ứng!");
            GameObject goAvt = GameObject.Find("SpriteAvatar");
            if (goAvt != null)
            {
                goAvt.GetComponent<UISprite>().spriteName = "avatar_none";
            }
            GameObject goName = GameObject.Find("Label Name");
            if (goName != null)
            {
                goName.GetComponent<UILabel>().text = "Tên tài khoản";
            }
            GameObject goId = GameObject.Find("Label ID");
            if (goId != null)
            {
                goId.GetComponent<UILabel>().text = "ID:___";
            }
            GameObject goXu = GameObject.Find("Label Xu");
            if (goXu != null)
            {
                goXu.GetComponent<UILabel>().text = "___";
            }
            UITexture avatarTexture = goTextuteAvt.GetComponent<UITexture>();
            avatarTexture.mainTexture = null;
            goInputReId.GetComponent<UILabel>().text = "Nhập lại tên hiển thị người nhận";
        }
        else
        {
            User user = lstUser[0];
            goInputId.GetComponent<UILabel>().text = user.screenName;
            goInputReId.GetComponent<UILabel>().text = user.screenName;
            StartCoroutine(DownloadAndShowAvatar(user.imgAvatar));
            GameObject goAvt = GameObject.Find("SpriteAvatar");
            if (goAvt != null)
            {
                // Gender 0, 1 and 2 choose a sprite; any other value leaves whatever sprite was
                // shown before.
                if (user.gender == 0)
                {
                    goAvt.GetComponent<UISprite>().spriteName = "avatar_none";
                }
                else if (user.gender == 1)
                {
                    goAvt.GetComponent<UISprite>().spriteName = "avatar_boy";
                }
                else if (user.gender == 2)
                {
                    goAvt.GetComponent<UISprite>().spriteName = "avatar_girl";
                }
            }
            GameObject goName = GameObject.Find("Label Name");
            if (goName != null)
            {
                goName.GetComponent<UILabel>().text = user.screenName;
            }
            GameObject goId = GameObject.Find("Label ID");
            if (goId != null)
            {
                goId.GetComponent<UILabel>().text = "ID: " + user.username;
            }
            GameObject goXu = GameObject.Find("Label Xu");
            // The coin label is only written for a positive balance; zero or below keeps the
            // label's previous text.
            if (goXu != null && user.balance > 0)
            {
                goXu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balance);
            }
        }
    }

    /// <summary>
    /// Coroutine: waits for the download to finish, then decodes the bytes into a texture and gives
    /// it a round mask through BemUtil before showing it. An empty download leaves the current
    /// avatar as it is.
    /// </summary>
    IEnumerator DownloadAndShowAvatar(String urlAvt)
    {
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        Debug.Log("------ Load avatar ok - size:" + arr.Length);
        if (arr != null && arr.Length > 0)
        {
            // The 200x200 size is only a starting value; LoadImage resizes the texture to the
            // decoded image.
            Texture2D tex = new Texture2D(200, 200);
            tex.LoadImage(arr);
            UITexture avatarTexture = goTextuteAvt.GetComponent<UITexture>();
            avatarTexture.mainTexture = BemUtil.CalculateRoundTexture(tex);
        }
    }


    /// <summary>
    /// Appends merchant rows below any already shown. The first row's y is half the panel's view
    /// height minus 35, less 70 for each row already there. Example: view height 500 and 3 existing
    /// rows give 250 - 35 - 210 = 5, then -65, -135 for the new rows.
    /// </summary>
    protected void SetDataMerchant(List<MerchanrInfo> ms)
    {
        // A reply that arrives after the user has left the merchant tab is dropped, so no rows are
        // built into a hidden panel.
        if (mCurrentTab != TAB_MERCHANT)
        {
            return;
        }
        UIPanel uip = goScrollMerchant.GetComponent<UIPanel>();
        float s = uip.GetViewSize().y;
        float yy = s / 2 - 35;
        float posY = yy - (mLstMerchant.Count * H_CELL);
        float posX = 0;

        foreach (MerchanrInfo merchant in ms)
        {
            UnityEngine.Object o = Resources.Load("CellXuMerchant", typeof(UnityEngine.Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollMerchant, (GameObject)o);
            CellXuMerchant cell = goCell.GetComponent<CellXuMerchant>();
            // The row index is the count of row objects before this one is added, so indexes
            // continue from earlier batches.
            int nF = mLstGoMerchant.Count;
            cell.SetXuMerchant(nF, merchant);
            cell.SetPostion(new Vector2(posX, posY));
            ButtonBaseScript bbsx = goCell.GetComponent<ButtonBaseScript>();
            bbsx.callback = new ButtonBaseCallback(TableCellMerchantClick);
            posY -= H_CELL;

            mLstGoMerchant.Add(goCell);
        }
        // Data is added after the loop, so mLstMerchant.Count used for the start offset stays the
        // old count during layout.
        mLstMerchant.AddRange(ms);
    }

    /// <summary>
    /// Same layout as the merchant list, using "CellXuReceive" rows with the last flag set to true.
    /// No click callback is attached, so history rows do not react to taps.
    /// </summary>
    protected void SetDataHistory(ListMessageResponse proto)
    {
        if (mCurrentTab != TAB_HISTORY)
        {
            return;
        }
        UIPanel uip = goScrollHistory.GetComponent<UIPanel>();
        float s = uip.GetViewSize().y;
        float yy = s / 2 - 35;
        float posY = yy - (mLstHistory.Count * H_CELL);
        float posX = 0;
        foreach (Message msg in proto.lstMessage)
        {
            UnityEngine.Object o = Resources.Load("CellXuReceive", typeof(UnityEngine.Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollHistory, (GameObject)o);
            CellXuReceive cell = goCell.GetComponent<CellXuReceive>();
            int nF = mLstGoHistory.Count;
            cell.SetXuReceive(nF, msg, proto.messageConfig, true);
            cell.SetPostion(new Vector2(posX, posY));
            posY -= H_CELL;

            mLstGoHistory.Add(goCell);
        }
        mLstHistory.AddRange(proto.lstMessage);
    }

    /// <summary>
    /// Builds incoming-transfer rows the same way as history, but with the flag false and a click
    /// handler so a row can be claimed.
    /// </summary>
    protected void SetDataReceive(ListMessageResponse proto)
    {
        if (mCurrentTab != TAB_RECEIVE)
        {
            return;
        }
        UIPanel uip = goScrollReceive.GetComponent<UIPanel>();
        float s = uip.GetViewSize().y;
        float yy = s / 2 - 35;
        float posY = yy - (mLstReceive.Count * H_CELL);
        float posX = 0;

        foreach (Message msg in proto.lstMessage)
        {
            UnityEngine.Object o = Resources.Load("CellXuReceive", typeof(UnityEngine.Object));
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollReceive, (GameObject)o);
            CellXuReceive cell = goCell.GetComponent<CellXuReceive>();
            int nF = mLstGoReceive.Count;
            cell.SetXuReceive(nF, msg, proto.messageConfig, false);
            cell.SetPostion(new Vector2(posX, posY));
            ButtonBaseScript bbsx = goCell.GetComponent<ButtonBaseScript>();
            bbsx.callback = new ButtonBaseCallback(TableCellReceiveClick);
            posY -= H_CELL;

            mLstGoReceive.Add(goCell);
        }
        mLstReceive.AddRange(proto.lstMessage);
    }

    /// <summary>
    /// Picking a merchant fills both recipient inputs with its username and switches to the send
    /// tab. The switch works because the merchant tab is active at that point, so BtnTransferClick
    /// does not return early.
    /// </summary>
    public void TableCellMerchantClick(GameObject go)
    {
        Debug.Log("------- TableCellMerchantClick");
        CellXuMerchant cell = go.GetComponent<CellXuMerchant>();
        MerchanrInfo mc = cell.merchant;
        goInputId.GetComponent<UILabel>().text = mc.username;
        goInputReId.GetComponent<UILabel>().text = mc.username;
        BtnTransferClick();
    }

    /// <summary>
    /// Only a row with status 0 can be claimed; other statuses ignore the tap. The message title is
    /// parsed as the amount sent with the claim, so it must hold a whole number.
    /// </summary>
    public void TableCellReceiveClick(GameObject go)
    {
        Debug.Log("------- Click on player");
        CellXuReceive cell = go.GetComponent<CellXuReceive>();
        Message msg = cell.msg;
        if (msg.status == 0)
        {
            ShowLoadingBox();
            BemContext.GetInstance().session.ReceiveXu(msg.id, System.Int64.Parse(msg.title));
        }
    }

    /// <summary>
    /// Checks run in order: all four inputs filled, no spaces in any but the description, and the
    /// description not still its placeholder text; then the two recipient inputs must match; then
    /// the amount must parse.
    /// </summary>
    public void BtnDoTransferClick()
    {
        String id = GameObject.Find("InputIdReceive/Label").GetComponent<UILabel>().text.Trim();
        String reid = GameObject.Find("InputReIdReceive/Label").GetComponent<UILabel>().text.Trim();
        String strValue = GameObject.Find("InputValue/Label").GetComponent<UILabel>().text.Trim();
        String strDes = GameObject.Find("InputDescription/Label").GetComponent<UILabel>().text.Trim();

        // The description may contain spaces, but it is rejected if it still equals the
        // placeholder that the reset below writes back.
        if (id.Equals(string.Empty) || reid.Equals(string.Empty) || strValue.Equals(string.Empty)
            || strDes.Equals(string.Empty)
            || id.Contains(" ") || reid.Contains(" ") || strValue.Contains(" ") || strDes.Equals("Lý do chuyển khoản"))
        {
            ShowToastMessage("Chưa nhập đủ thông tin để thực hiện chuyển Xu!");
        }
        else if (!id.Equals(reid))
        {
            ShowToastMessage("Id không đồng nhất! ");
        }
        else
        {
            long value = -1;
            try
            {
                value = System.Int64.Parse(strValue);
            }
            catch (System.FormatException)
            {
                value = -1;
                Debug.Log("parse exception " + value);
            }
            if (value == -1)
            {
                ShowToastMessage("Nhập sai giá trị chuyển!");
            }
            else
            {

                // The request is sent and the form is reset at once, without waiting for the
                // server's reply. A second transfer needs the recipient and amount entered again.
                ShowLoadingBox();
                BemContext.GetInstance().session.TranferXu(value, id, strDes);
                GameObject goAvt = GameObject.Find("SpriteAvatar");
                if (goAvt != null)
                {
                    goAvt.GetComponent<UISprite>().spriteName = "avatar_none";
                }
                GameObject goName = GameObject.Find("Label Name");
                if (goName != null)
                {
                    goName.GetComponent<UILabel>().text = "Tên tài khoản";
                }
                GameObject goId = GameObject.Find("Label ID");
                if (goId != null)
                {
                    goId.GetComponent<UILabel>().text = "ID:___";
                }
                GameObject goXu = GameObject.Find("Label Xu");
                if (goXu != null)
                {
                    goXu.GetComponent<UILabel>().text = "___";
                }
                UITexture avatarTexture = goTextuteAvt.GetComponent<UITexture>();
                avatarTexture.mainTexture = null;
                // These placeholder strings are the same values the validation above treats as not
                // filled in, so the two places must change together.
                GameObject.Find("InputIdReceive/Label").GetComponent<UILabel>().text = "Tên hiển thị người nhận";
                GameObject.Find("InputReIdReceive/Label").GetComponent<UILabel>().text = "Nhập lại tên hiển thị người nhận";
                GameObject.Find("InputValue/Label").GetComponent<UILabel>().text = "Giá trị chuyển khoản";
                GameObject.Find("InputDescription/Label").GetComponent<UILabel>().text = "Lý do chuyển khoản";
                GameObject.Find("LabelReceiveXu").GetComponent<UILabel>().text = "0 Xu";
            }
        }
    }

    /// <summary>
    /// Search takes the name from the first recipient input; blank text or text with spaces is
    /// rejected before any request is made.
    /// </summary>
    public void BtnDoSearchClick()
    {
        String id = goInputId.GetComponent<UILabel>().text.Trim();

        if (id.Equals(string.Empty) || id.Contains(" "))
        {
            ShowToastMessage("Chưa nhập đúng thông tin để thực hiện Tìm kiếm!");
        }
        else
        {
            ShowLoadingBox();
            BemContext.GetInstance().session.ListUser(id);
        }


    }
    /// <summary>
    /// Each tab handler returns early when its tab is already active, so clicking the active tab
    /// does not clear or fetch anything again. The active button is blue and the others purple.
    /// </summary>
    public void BtnTransferClick()
    {
        if (mCurrentTab == TAB_TRANSFER)
        {
            return;
        }
        mCurrentTab = TAB_TRANSFER;
        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTransfer.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goTabTransfer.SetActive(true);
        goTabReceive.SetActive(false);
        goTabHistory.SetActive(false);
        goTabMerchant.SetActive(false);
    }
    /// <summary>
    /// Rows are cleared and mCurrentTab is set before ListTransferXu(1) is sent. This way the reply
    /// passes the SetDataReceive guard and is laid out from the top.
    /// </summary>
    public void BtnReceiveClick()
    {
        if (mCurrentTab == TAB_RECEIVE)
        {
            return;
        }
        mCurrentTab = TAB_RECEIVE;
        mLstReceive = new List<Message>();
        foreach (GameObject gox in mLstGoReceive)
        {
            Destroy(gox);
        }
        mLstGoReceive = new List<GameObject>();
        BemContext.GetInstance().session.ListTransferXu(1);
        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTransfer.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goTabTransfer.SetActive(false);
        goTabReceive.SetActive(true);
        goTabHistory.SetActive(false);
        goTabMerchant.SetActive(false);
    }

    /// <summary>
    /// Unlike the receive tab, the request (argument 0) goes out last, after the panels are
    /// switched; mCurrentTab is already TAB_HISTORY by then.
    /// </summary>
    public void BtnHistoryClick()
    {
        if (mCurrentTab == TAB_HISTORY)
        {
            return;
        }
        mCurrentTab = TAB_HISTORY;
        mLstHistory = new List<Message>();
        foreach (GameObject gox in mLstGoHistory)
        {
            Destroy(gox);
        }
        mLstGoHistory = new List<GameObject>();

        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTransfer.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goTabTransfer.SetActive(false);
        goTabReceive.SetActive(false);
        goTabHistory.SetActive(true);
        goTabMerchant.SetActive(false);
        BemContext.GetInstance().session.ListTransferXu(0);


    }

    /// <summary>
    /// Search mode hides all four panels and turns every button purple. Its results go only to the
    /// recipient card fields.
    /// </summary>
    public void BtnSearchClick()
    {
        if (mCurrentTab == TAB_SEARCH)
        {
            return;
        }
        mCurrentTab = TAB_SEARCH;

        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnTransfer.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goTabTransfer.SetActive(false);
        goTabReceive.SetActive(false);
        goTabHistory.SetActive(false);
        goTabMerchant.SetActive(false);
    }

    /// <summary>
    /// Clears merchant rows before asking for the list, so SetDataMerchant starts its layout at the
    /// top of the panel.
    /// </summary>
    public void BtnMerchantClick()
    {
        if (mCurrentTab == TAB_MERCHANT)
        {
            return;
        }
        mCurrentTab = TAB_MERCHANT;
        mLstMerchant = new List<MerchanrInfo>();
        foreach (GameObject gox in mLstGoMerchant)
        {
            Destroy(gox);
        }
        mLstGoMerchant = new List<GameObject>();
        BemContext.GetInstance().session.ListMerchant();
        goBtnReceive.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnReceive.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnHistory.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnHistory.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goBtnMerchant.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goBtnMerchant.GetComponent<UIButton>().normalSprite = "bt_all_blue";
        goBtnTransfer.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goTabTransfer.SetActive(false);
        goTabReceive.SetActive(false);
        goTabHistory.SetActive(false);
        goTabMerchant.SetActive(true);


    }

    /// <summary>
    /// The device back key behaves the same as the on-screen back button.
    /// </summary>
    override protected void OnKeyBack()
    {
        ButtonBackClick();
    }

    /// <summary>
    /// Shows the loading box, then loads the "SceneGames" scene by name.
    /// </summary>
    public void ButtonBackClick()
    {
        ShowLoadingBox();
        Application.LoadLevel("SceneGames");
    }
}
