/*
 * Runs a two-tab popup: one tab lists the current user's friends, and the other sends a Xu
 * transfer to a user found by name. Start waits briefly, then asks the session for the friend list
 * and a help text. The replies arrive as events through Dispatch, which appends friend cells,
 * fills the help labels, removes a deleted friend's cell or shows a search result. Friend cells
 * are kept in mLstGoCellFriend in the same order as their vertical positions, so a deletion can
 * shift the later cells up. The transfer tab is filled by a search, by TransferToUser with a known
 * user and texture, or by TransferToMerchant, which starts a search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class PanelFriendScript : PopupBase
{
    const int BUTTON_FRIEND = 1;
    const int BUTTON_TRANSFER = 2;
    const float H_CELL_FRIEND = 112f;
    const float H_CELL_MESSAGE = 130f;

    public GameObject goGroupFriend;
    public GameObject goGroupTransfer;
    public GameObject goBtnFriend;
    public GameObject goBtnTransfer;
    public GameObject goFriend;
    public GameObject goAnchorFriend;
    bool isLoadInfo = false;
    public GameObject noFriend;
    public GameObject goScrollFriend;
    public GameObject goRuler;
    public GameObject goNote;
    public GameObject goTextuteAvt;
    public GameObject goId;
    public GameObject goValue;
    public GameObject goDesc;
    public GameObject goReceive;

    public GameObject goSearchUsername;
    public GameObject goSearchId;
    public GameObject goSearchBalance;
    public GameObject goAvatar;
    int mCurrentTab = BUTTON_FRIEND;
    /// <summary>
    /// mLstFriend collects every User appended so far, and its count sets where the next batch of
    /// cells starts.
    /// </summary>
    List<User> mLstFriend = new List<User>();
    /// <summary>
    /// This list holds the instantiated cells in top-to-bottom order; DeleteFriend relies on that
    /// order to know which cells to move up.
    /// </summary>
    List<GameObject> mLstGoCellFriend = new List<GameObject>();
    void Start()
    {
        StartCoroutine(GetData());
    }

    IEnumerator GetData()
    {
        // The 0.3 second delay puts both requests after the first frame; their answers come back
        // later through Dispatch.
        yield return new WaitForSeconds(0.3f);
        BemContext.GetInstance().session.RequestListFriend2(BemContext.GetInstance().mInfo.username);
        // Asks for a help text by a fixed key; the reply arrives as E_HELP.
        BemContext.GetInstance().session.RequestHelp("chuyenxu");
    }



    void Update()
    {
    }

    /// <summary>
    /// Handles session replies by event id; each case casts dataObject to the type that its event
    /// carries, and ids not listed here are ignored.
    /// </summary>
    public void Dispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            case EventCode.E_LIST_USER:
                {
                    ListUserResponse lstUserResponse = (ListUserResponse)kEvent.dataObject;
                    SetDataSearch(lstUserResponse.lstUser);
                    break;
                }
            case EventCode.E_HELP:
                {
                    CommonString commonString = (CommonString)kEvent.dataObject;
                    string helpStr = commonString.value;

                    // A help text containing "@@@" is split in two: the part before the first '@'
                    // goes to the ruler label and the part after the marker goes to the note. For
                    // "A@@@B", IndexOf gives 1, so the ruler shows "A", and Substring(4, 5 - 1 -
                    // 3) gives the note "B". Without the marker, both labels show the whole text.
                    goRuler.GetComponent<UILabel>().text = helpStr.Contains("@@@") ? helpStr.Substring(0, helpStr.IndexOf("@")) : helpStr;

                    int localHeight = (int)goRuler.GetComponent<UIWidget>().localSize.y;
                    Debug.Log("help = " + helpStr.IndexOf("@@@") );

                    // The note is placed directly below the ruler, using the ruler's height read
                    // after its text was set.
                    goNote.transform.localPosition = new Vector2(goRuler.transform.localPosition.x, goRuler.transform.localPosition.y - localHeight);
                    goNote.GetComponent<UILabel>().text = helpStr.Contains("@@@") ? helpStr.Substring(helpStr.IndexOf("@") + 3, helpStr.Length - helpStr.IndexOf("@") - 3) : helpStr;

                    break;
                }
            case EventCode.E_DELETE_USER:
                {

                    CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
                    Debug.Log("delete user ="+ commonVectorValue.lstStringValue.Count+"  "+ commonVectorValue.lstStringValue[0]+commonVectorValue.lstStringValue[1]);
                    // The payload must hold at least two strings; the second one is taken as the
                    // username to remove.
                    DeleteFriend(commonVectorValue.lstStringValue[1]);
                    break;
                }
            case EventCode.E_LIST_FRIEND:
                {

                    ListUserResponse lstUserResponse = (ListUserResponse)kEvent.dataObject;
                    // The empty-list placeholder is only hidden here, never shown again, so a
                    // later empty reply leaves it as it was.
                    if (lstUserResponse.lstUser.Count > 0)
                    {
                        noFriend.SetActive(false);
                    }
                    ShowMoreFriend(lstUserResponse.lstUser);


                    // Avatars are loaded after one second for the cells then visible, rather than
                    // for each cell as it is created.
                    StartCoroutine(DelayFirstLoadAvatar());

                    break;
                }
        }
    }

    IEnumerator DelayFirstLoadAvatar()
    {
        yield return new WaitForSeconds(1f);
        ScrollFriendStop();
    }

    /// <summary>
    /// Loads avatars only for active cells whose mIsLoadAvtImage is still false, so calling it
    /// again does not request the same image twice.
    /// </summary>
    public void ScrollFriendStop()
    {
        foreach (GameObject goCellFriend in mLstGoCellFriend)
        {
            if (goCellFriend.activeSelf)
            {
                CellFriend cellFriend = goCellFriend.GetComponent<CellFriend>();
                if (!cellFriend.mIsLoadAvtImage)
                {
                    cellFriend.LoadAvatarImage();
                }
            }
        }
    }

    //hien thi them man hinh
    private void ShowMoreFriend(List<User> lstFriend)
    {
        // Cells are stacked downward from the top of the panel's view, each H_CELL_FRIEND (112)
        // units tall. With a view height of 600, the first cell sits at 600/2 - 56 = 244 and the
        // next at 132. If three friends are already listed, a new batch starts at 244 - 3 * 112 =
        // -92, so repeated calls continue the column.
        UIPanel panelView = goScrollFriend.GetComponent<UIPanel>();
        float viewHeight = panelView.GetViewSize().y;
        float originPosX = 0f;
        float originPosY = 0;
        float startPosY = viewHeight / 2f - H_CELL_FRIEND / 2 + originPosY;
        float lastPosY = startPosY - mLstFriend.Count * H_CELL_FRIEND;
        float posX = originPosX;
        Object cellFriend = Resources.Load("CellFriend1", typeof(Object));
        GameObject goFriend = null;

        foreach (User user in lstFriend)
        {
            goFriend = NGUITools.AddChild(goScrollFriend, (GameObject)cellFriend);
            CellFriend cellObject = goFriend.GetComponent<CellFriend>();

            cellObject.SetUserGameInfo(user);


            cellObject.SetPosition(new Vector2(posX, lastPosY));

            lastPosY -= H_CELL_FRIEND;


            mLstGoCellFriend.Add(goFriend);
        }
        // The users are added to mLstFriend only after their cells are placed, because lastPosY
        // above was computed from the count before this batch.
        mLstFriend.AddRange(lstFriend);
        if (!isLoadInfo && mLstFriend.Count > 0)
        {
            isLoadInfo = true;
        }
    }


    /// <summary>
    /// Searches the cells in order; the first cell whose user has this username is destroyed, and
    /// every cell after it moves up by one cell height to close the gap. Later matches are not
    /// removed, because once isShift is true the username is no longer compared. An unknown
    /// username changes nothing.
    /// </summary>
    public void DeleteFriend(string username)
    {
        GameObject goRemove = null;
        bool isShift = false;
        foreach (GameObject goCellFriend in mLstGoCellFriend)
        {
            CellFriend cellFriend = goCellFriend.GetComponent<CellFriend>();
            if (isShift)
            {

                Vector3 currPos = goCellFriend.transform.localPosition;
                currPos.y += H_CELL_FRIEND;
                cellFriend.SetPosition(currPos);
            }
            else
            {
                User user = cellFriend.protoUser;
                if (username == user.username)
                {
                    isShift = true;
                    goRemove = goCellFriend;
                }
            }
        }
        if (goRemove != null)
        {
            Destroy(goRemove);
            // Removal happens after the loop, because changing mLstGoCellFriend inside the foreach
            // would break the enumeration.
            mLstGoCellFriend.Remove(goRemove);
        }
    }


    public void BtnDoTransferClick()
    {
        string userId = goId.GetComponent<UILabel>().text.Trim();
        string value = goValue.GetComponent<UILabel>().text.Trim();
        string descr = goDesc.GetComponent<UILabel>().text.Trim();

        // The placeholders written after a successful transfer fail this check on their own: the
        // recipient and amount placeholders contain spaces, and the reason placeholder is compared
        // directly, so a second send needs new input.
        if (userId.Equals(string.Empty) || value.Equals(string.Empty) || descr.Equals(string.Empty) || userId.Contains(" ") || value.Contains(" ") || descr.Equals("Lý do chuyển khoản"))
        {
            ShowToastMessage("Chưa nhập đủ thông tin để thực hiện chuyển Xu!");
        }
        else
        {
            long longValue = -1;
            try
            {
                // Text that is not a number leaves -1, which is then rejected; an input of exactly
                // -1 is rejected the same way.
                longValue = long.Parse(value);
            }
            catch (System.FormatException)
            {
                longValue = -1;
                Debug.Log("parse exception " + longValue);
            }

            if (longValue == -1)
            {
                ShowToastMessage("Nhập sai giá trị chuyển!");

            }
            else
            {
                ShowLoadingBox();
                // The request is sent and the form is reset at once; nothing here waits for the
                // server's reply.
                BemContext.GetInstance().session.TranferXu(longValue, userId, descr);


                GameObject spriteAvatar = GameObject.Find("SpriteAvatar");
                if (spriteAvatar != null)
                {
                    spriteAvatar.GetComponent<UISprite>().spriteName = "avatar_none";                   
                }

                if (goSearchUsername != null)
                {
                    goSearchUsername.GetComponent<UILabel>().text = "Tên tài khoản";
                }
                if (goSearchId != null)
                {
                    goSearchId.GetComponent<UILabel>().text = "ID:___";
                    
                }
                if (goSearchBalance != null)
                {
                    goSearchBalance.GetComponent<UILabel>().text = "___";
                    
                }

                UITexture textuteAvt = goTextuteAvt.GetComponent<UITexture>();
                textuteAvt.mainTexture = null;


                goId.GetComponent<UILabel>().text = "Tên hiển thị người nhận";
                goValue.GetComponent<UILabel>().text = "Giá trị chuyển khoản";
                goDesc.GetComponent<UILabel>().text = "Lý do chuyển khoản";
                goReceive.GetComponent<UILabel>().text = "0 Xu";
            }

        }
    }

    /// <summary>
    /// Shows the result of a name search. An empty result gives a toast and resets the recipient
    /// display. Otherwise the first user becomes the recipient: the username goes into the input,
    /// the avatar texture loads asynchronously, and the labels show the user's details.
    /// </summary>
    private void SetDataSearch(List<User> lstUser)
    {
        if (lstUser.Count == 0)
        {
            ShowToastMessage("Không tìm thấy người chơi có tên hiển thị tương ứng!");

            GameObject spriteAvatar = GameObject.Find("SpriteAvatar");
            if (spriteAvatar != null)
            {
                spriteAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
            }
            if (goSearchUsername != null)
            {
                goSearchUsername.GetComponent<UILabel>().text = "Tên tài khoản";
            }
            if (goSearchId != null)
            {
                goSearchId.GetComponent<UILabel>().text = "ID:___";
               
            }
            if (goSearchBalance != null)
            {
                goSearchBalance.GetComponent<UILabel>().text = "___";
               
            }

            UITexture textuteAvt = goTextuteAvt.GetComponent<UITexture>();
            textuteAvt.mainTexture = null;


        }
        else
        {
            User sentUser = lstUser[0];

            goId.GetComponent<UILabel>().text = sentUser.username;


            StartCoroutine(BemUtil.LoadImage(goTextuteAvt, sentUser.imgAvatar));

            if (goAvatar != null)
            {
                // Genders 0, 1 and 2 choose avatar sprites; any other value leaves the current
                // sprite.
                if (sentUser.gender == 0)
                {
                    goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
                }
                else if (sentUser.gender == 1)
                {
                    goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
                }
                else if (sentUser.gender == 2)
                {
                    goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
                }
            }
            if (goSearchUsername != null)
            {
                goSearchUsername.GetComponent<UILabel>().text = sentUser.screenName;
            }
            if (goSearchId != null)
            {
                goSearchId.GetComponent<UILabel>().text = "ID: " + sentUser.username;
            }
            // A balance of zero or less leaves the label as it was, which may still show an
            // earlier user's balance.
            if (goSearchBalance != null && sentUser.balance > 0)
            {
                goSearchBalance.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(sentUser.balance);
            }
        }
    }

    /// <summary>
    /// The input must be non-empty and contain no spaces; the result comes back as E_LIST_USER and
    /// is shown by SetDataSearch.
    /// </summary>
    public void BtnDoSearchClick()
    {
        string userId = goId.GetComponent<UILabel>().text.Trim();
        if (userId.Equals(string.Empty) || userId.Contains(" "))
        {
            ShowToastMessage("Chưa nhập đúng thông tin để thực hiện Tìm kiếm!");
        }
        else
        {
            ShowLoadingBox();
            BemContext.GetInstance().session.ListUser(userId);
        }
    }

    public void ButtonFriendClick()
    {

        goBtnFriend.GetComponent<UISprite>().spriteName = "tab-active";
        goBtnFriend.GetComponent<UIButton>().normalSprite = "tab-active";

        goBtnTransfer.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "tab-nomal";


        goGroupFriend.SetActive(true);
        goGroupTransfer.SetActive(false);
    }


    public void ButtonTransferClick()
    {
        goBtnFriend.GetComponent<UISprite>().spriteName = "tab-nomal";
        goBtnFriend.GetComponent<UIButton>().normalSprite = "tab-nomal";

        goBtnTransfer.GetComponent<UISprite>().spriteName = "tab-active";
        goBtnTransfer.GetComponent<UIButton>().normalSprite = "tab-active";


        goGroupFriend.SetActive(false);
        goGroupTransfer.SetActive(true);
    }

    /// <summary>
    /// Updates the received-amount preview as the value changes: earning is value *
    /// receiveTranferRate / 100 in integer arithmetic, so the result is truncated. For example,
    /// with a rate of 95, an input of 150 gives 14250 / 100 = 142. Unparsable input shows "0 Xu".
    /// </summary>
    public void OnInputValueChange()
    {
        string value = goValue.GetComponent<UILabel>().text.Trim();
        long longValue = -1;
        try
        {
            longValue = long.Parse(value);
        }
        catch (System.FormatException)
        {
            longValue = -1;
            Debug.Log("parse exception " + longValue);
        }

        if (longValue == -1)
        {
            goReceive.GetComponent<UILabel>().text = "0 Xu";
        }
        else
        {
            // This log line always uses 95 as the rate; the displayed amount below uses the rate
            // from BemContext.
            Debug.Log("rate = " + BemContext.GetInstance().receiveTranferRate + " " + longValue + "  " + longValue * 95 / 100);

            long earning = (longValue * BemContext.GetInstance().receiveTranferRate) / 100;



            goReceive.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(earning) + " Xu";
        }
    }

    /// <summary>
    /// Fills the transfer tab like a search result, but uses the texture it is given, passed
    /// through CalculateRoundTexture, instead of loading the avatar from a URL.
    /// </summary>
    public void TransferToUser(User user, Texture2D textture)
    {
        ButtonTransferClick();
        
        goId.GetComponent<UILabel>().text = user.username;

        if (goAvatar != null)
        {
            if (user.gender == 0)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
            }
            else if (user.gender == 1)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
            }
            else if (user.gender == 2)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
            }
        }
        if (goSearchUsername != null)
        {
            goSearchUsername.GetComponent<UILabel>().text = user.screenName;
        }
        if (goSearchId != null)
        {
            goSearchId.GetComponent<UILabel>().text = "ID: " + user.username;
        }
        if (goSearchBalance != null && user.balance > 0)
        {
            goSearchBalance.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balance);
        }

        UITexture textuteAvt = goTextuteAvt.GetComponent<UITexture>();
        textuteAvt.mainTexture = BemUtil.CalculateRoundTexture(textture);

    }

	/// <summary>
	/// Only the username is filled in directly; the search request makes the E_LIST_USER reply fill
	/// the other recipient fields through SetDataSearch.
	/// </summary>
	public void TransferToMerchant(MerchanrInfo merchant)
	{
		ButtonTransferClick();
		
		goId.GetComponent<UILabel>().text = merchant.username;

		BemContext.GetInstance().session.ListUser(merchant.username);
	}
}
