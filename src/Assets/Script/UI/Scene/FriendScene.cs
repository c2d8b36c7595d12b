/*
 * Drives a two-tab screen of the player's friends and inbox messages. Start asks the session for
 * both lists. The replies come back through OnDispatch as L_FRIEND and L_MESSAGE events, and each
 * user or message becomes a prefab cell stacked downward in its scroll view, mirrored in
 * mLstFriend/mLstMessage and the matching cell lists. Clicking a friend cell makes it
 * mCurrentFriendProto and fills the detail panel, and the send-message, delete and join-table
 * actions all work on that friend. INVITE_TABLE_INFO_BACK later patches table data into the stored
 * friends. Deleting a row destroys its cell and moves every later cell up one row height.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class FriendScene : BaseScene
{

	/// <summary>
	/// Detail-panel widgets, looked up by path under this transform in Start; ShowPlayerInfo writes
	/// into them.
	/// </summary>
	private GameObject goScreenName;
	private GameObject goOnlineStatus;
    private GameObject goGender;
	private GameObject goPlaying;
	private GameObject goBtnPlayTogether;
	/// <summary>
	/// Tab buttons: the selected tab shows the blue sprite and the other one the purple sprite.
	/// </summary>
	public GameObject goFriend;
	public GameObject goMessage;
	/// <summary>
	/// Containers toggled by the tab handlers so only one tab's content is visible at a time.
	/// </summary>
	public GameObject goAnchorFriend;
	public GameObject goAnchorMessage;
	private GameObject goTextureAvt;
	
	/// <summary>
	/// Set once the first friend has been shown automatically, so later friend batches don't
	/// replace the selection.
	/// </summary>
	private bool isLoadInfo = false;
	/// <summary>
	/// Holds BUTTON_FRIEND or BUTTON_MESSAGE; it starts on the friend tab, which matches Start
	/// painting the message button purple.
	/// </summary>
	private int mCurrentTab = BUTTON_FRIEND; //1;2
	
	/// <summary>
	/// All friends received so far, in cell order. Its count decides where the next batch's first
	/// cell goes, and INVITE_TABLE_INFO_BACK updates entries in place.
	/// </summary>
	private List<User> mLstFriend = new List<User>();
	private List<Message> mLstMessage = new List<Message>();
	
	/// <summary>
	/// Row pitch in scroll-view units; both cell placement and the upward shift after a delete use
	/// these values.
	/// </summary>
	private const float H_CELL_FRIEND = 112f;
	private const float H_CELL_MESSAGE = 130f;
    
    /// <summary>
    /// Cell GameObjects in display order, top first; the delete walks rely on this order to know
    /// which cells sit below the removed one.
    /// </summary>
    private List<GameObject> mLstGoCellFriend = new List<GameObject>();
    private List<GameObject> mLstGoCellMessage = new List<GameObject>();

    /// <summary>
    /// Friend shown in the detail panel, set by ShowPlayerInfo; the join, password, send and delete
    /// actions act on it.
    /// </summary>
    private User mCurrentFriendProto;
    /// <summary>
    /// Message last opened by TableCellMessageClick; DeleteCurrentMessage removes this one.
    /// </summary>
    private Message mCurrentMsg;

    public GameObject noMessage;
	public GameObject noFriend;
	public GameObject goFriendDetail;
	public GameObject goVip;
	
	private List<User> mLstFriendPending = new List<User>();
	private List<Message> mLstMessagePending = new List<Message>();

    public GameObject goScrollMessage;

    /// <summary>
    /// Server index passed to ServerManager when the warning dialog is confirmed.
    /// </summary>
    private int indexOfServer = -1;

    /// <summary>
    /// Avatar and username of the friend last shown, kept so a table-info refresh can redraw the
    /// same friend with the same texture.
    /// </summary>
    private Texture2D currentTextture;
    private string currentUser = string.Empty;

    private const int BUTTON_FRIEND = 1;
    private const int BUTTON_MESSAGE = 2;

    public GameObject goAvatar;

    public GameObject goGamePlaying;

    /// <summary>
    /// Looks up the detail widgets and hides the play-together button until a friend is found
    /// playing. It then shows the loading box and asks for messages and friends; the replies arrive
    /// later as L_MESSAGE and L_FRIEND. The detail panel stays hidden until a non-empty friend list
    /// arrives.
    /// </summary>
    public override void Start()
	{
		base.Start();
		
		goFriendDetail = GameObject.Find ("FriendDetail");
		noFriend = GameObject.Find ("LabelNoFriend");
		
		goBtnPlayTogether = GameObject.Find ("BtnPlayTogether");
		goBtnPlayTogether.SetActive (false);
		
		goScreenName = transform.Find ("AnchorCenter/PanelFriend/FriendDetail/LabelScreenName").gameObject;
		goOnlineStatus = transform.Find ("AnchorCenter/PanelFriend/FriendDetail/LabelOnlineStt").gameObject;
		goGender = transform.Find ("AnchorCenter/PanelFriend/FriendDetail/SpriteGender").gameObject;
		goGender.SetActive (false);
		goPlaying = transform.Find ("AnchorCenter/PanelFriend/FriendDetail/LabelPlaying").gameObject;
		goTextureAvt = transform.Find ("AnchorCenter/PanelFriend/FriendDetail/TextureAvt").gameObject;
		
		GameObject goScrollViewFriend = GameObject.Find ("ScrollViewFriend");
		UIScrollView uiScrollView = goScrollViewFriend.GetComponent<UIScrollView>();
        ShowDelayLoadingBox();
        BemContext.GetInstance().session.RequestListMessage();
		BemContext.GetInstance().session.RequestListFriend2(BemContext.GetInstance ().mInfo.username);

        // The message tab starts in the unselected purple look.
        goMessage.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goMessage.GetComponent<UIButton>().normalSprite = "bt_all_purple";
        goFriendDetail.SetActive(false);
    }

    public override void AddButtonMiniGame()
    {

    }

    public void BtnFriendClick()
    {
        // Re-clicking the active tab does nothing.
        if (mCurrentTab == BUTTON_FRIEND)
        {
            return;
        }
        mCurrentTab = BUTTON_FRIEND;
        goAnchorMessage.SetActive(false);
        goAnchorFriend.SetActive(true);
        // Both spriteName and normalSprite change, because NGUI's UIButton restores normalSprite
        // after a hover or press and would otherwise bring back the old colour.
        goMessage.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goMessage.GetComponent<UIButton>().normalSprite = "bt_all_purple";

        goFriend.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goFriend.GetComponent<UIButton>().normalSprite = "bt_all_blue";
    }

    public void BtnMessasgeClick()
    {
        if(mCurrentTab == BUTTON_MESSAGE)
        {
            return;
        }
        mCurrentTab = BUTTON_MESSAGE;
        goAnchorMessage.SetActive(true);
        goAnchorFriend.SetActive(false);
        goFriend.GetComponent<UISprite>().spriteName = "bt_all_purple";
        goFriend.GetComponent<UIButton>().normalSprite = "bt_all_purple";

        goMessage.GetComponent<UISprite>().spriteName = "bt_all_blue";
        goMessage.GetComponent<UIButton>().normalSprite = "bt_all_blue";
    }

    
    
	/**
	*  User done scroll on list friend
	*  then begin to load avt for each friend cell.
	*/
	public void ScrollFriendStop()
	{
		// Only active cells whose avatar hasn't loaded yet start a load, so repeated scroll stops
		// don't reload images.
		foreach( GameObject goItem in mLstGoCellFriend )
		{
			if( true == goItem.activeSelf )
			{
				CellFriend uiFriend = goItem.GetComponent<CellFriend>();
				if(false == uiFriend.mIsLoadAvtImage)
				{
					uiFriend.LoadAvatarImage();
				}
			}
		}
	}


    private void ShowFriend()
    {		
		if (mLstFriendPending.Count == 0)
		{
			noFriend.SetActive (true);
			goFriendDetail.SetActive (false);
			return;
		}
		
		noFriend.SetActive (false);
		goFriendDetail.SetActive (true);
		ShowMoreFriend (mLstFriendPending);
		mLstFriendPending.Clear ();
    }

    private void ShowMessage()
    {
        if (mLstMessagePending.Count == 0)
        {
            noMessage.SetActive(true);
            return;
        }

        noMessage.SetActive(false);
        Debug.Log("---- Show more msg: " + mLstMessagePending.Count);
        ShowMoreMessage(mLstMessagePending);
		mLstMessagePending.Clear ();
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    /**
	*  Press Button Back
	*/
    public void ButtonBackClick()
    {		
		ShowLoadingBox();
		Application.LoadLevel("SceneGames");
    }


    /// <summary>
    /// Base handling runs first, then each event id below updates this scene; ids not listed are
    /// ignored here.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case BemEvent.DELETE_FRIEND:
                {
                    // Removes the cell of the currently selected friend; ButtonDeleteFriendClick
                    // is what sends the delete request.
                    DeleteFriend();                    
                }
                break;

            case BemEvent.JOIN_TABLE_INVITE:
                {
                    // Joins the selected friend's table. A level above zero is treated as a
                    // password-protected table, which opens the password panel instead of joining
                    // directly.
                    JoinTable(mCurrentFriendProto.tableId, mCurrentFriendProto.roomId, mCurrentFriendProto.level > 0);
                }
                break;
			
			case BemEvent.TAB_SCENE_WARNING_DIALOG_BUTTON_CLICK:
				{
					// A dialogId of 1 is the confirm button; any other value leaves the server
					// unchanged.
					CommonInt cInt = (CommonInt)kEvent.dataObject;
					long dialogId = 0;
					dialogId = cInt.value;
					if (dialogId == 1)
					{
						//Yes -> change server
                        ServerManager.GetInstance().ChoosenServer(indexOfServer);
                        BemContext.GetInstance().session.DisconnectSocket();						
					}
				}
				break;

            case BemEvent.L_FRIEND:
                {
                    // Only a non-empty list reveals the detail panel and its buttons. Every list,
                    // even an empty one, goes through ShowMoreFriend, and avatar loading starts
                    // half a second later.
                    ListUserResponse lstFriend = (ListUserResponse)kEvent.dataObject;
                    if (lstFriend.lstUser.Count > 0)
					{
						goFriendDetail.SetActive (true);
						noFriend.SetActive (false);
						ShowUIPlayerInfo ();
                    }
					
                    ShowMoreFriend(lstFriend.lstUser);
                    StartCoroutine(DelayFirstLoadAvatar());
                }
                break;

            case BemEvent.L_MESSAGE:
                {
                    // An empty list leaves noMessage as it was.
                    ListMessageResponse lstMsg = (ListMessageResponse)kEvent.dataObject;
                    Debug.Log("------ Num message : " + lstMsg.lstMessage.Count);
                    if (lstMsg.lstMessage.Count > 0)
                    {
                        noMessage.SetActive(false);
                        ShowMoreMessage(lstMsg.lstMessage);   
                    }                    
                }
                break;

            case BemEvent.INVITE_TABLE_INFO_BACK:
                {

                    // Each string is "user" or "user|game", and the ints come in fours per string,
                    // in the same order: balance, table id, room id, level. For example, the
                    // second string (index 1) reads lstInt[4] to lstInt[7]. A string without '|'
                    // gives an empty game name.
                    CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                    List<string> lstStr = cvv.lstStringValue;
                    List<long> lstInt = cvv.lstIntValue;

                    int indexI = 0;
                    for (int i = 0; i < lstStr.Count; i++ )
                    {
                        string username = lstStr[i];
                        string[] temp = username.Split('|');
                        string user = temp[0];
                        string gamename = string.Empty;
                        if (temp.Length > 1)
                            gamename = temp[1];

                        // Every friend with that username is updated. If it is the friend on
                        // display, the panel is redrawn with the kept texture so the play-together
                        // state follows the new game name.
                        for (int j = 0; j < mLstFriend.Count; j++)
                        {
                            if (mLstFriend[j].username.Equals(user))
                            {
                                long balance = lstInt[indexI * 4];
                                long tblID = lstInt[indexI * 4 + 1];
                                long roomid = lstInt[indexI * 4 + 2];
                                long level = lstInt[indexI * 4 + 3];
                                
                                mLstFriend[j].gameName = gamename;
                                mLstFriend[j].roomId = (int)roomid;
                                mLstFriend[j].tableId = (int)tblID;
                                mLstFriend[j].balance = balance;
                                mLstFriend[j].level = (int)level;
                                                               
                                if(user.Equals(this.currentUser))
                                {
                                    ShowPlayerInfo(mLstFriend[j], currentTextture);
                                }
                            }
                        }
                        // indexI advances for every string, matched or not, so the groups of four
                        // ints stay aligned.
                        indexI++;
                    }                    
                }
                break;

            case BemEvent.SHOW_MESSAGE:
                {
                    CommonString message = (CommonString)kEvent.dataObject;
                    ShowToastMessage(message.value);
                }
                break;
				
			case BemEvent.JOIN_TABLE_ACCEPT:
			{
				JoinTableResponse tblResp = (JoinTableResponse)kEvent.dataObject;
				TablesScene.DoJoinTable(tblResp, false);
			}
			break;
        }
    }

    /// <summary>
    /// Adds a PanelPassword under "UI Root" and routes the entered text to TablePasswordInput;
    /// without a UI Root nothing opens.
    /// </summary>
    public void ShowPanelInputPwd()
    {
        GameObject goRoot = GameObject.Find("UI Root");
        if (goRoot == null)
        {
            return;
        }

        UnityEngine.Object obj = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goRoot, (GameObject)obj);
        PanelPassword panelPassword = goPanel.GetComponent<PanelPassword>();

        panelPassword.mPasswordInputDone = TablePasswordInput;
        panelPassword.SetTitle("Nhập mật khẩu");
    }

    /// <summary>
    /// Sends the join for the selected friend's room and table with the given password, showing the
    /// delayed loading box while it waits.
    /// </summary>
    protected void TablePasswordInput(string pwd)
    {
        Debug.Log("---pwd =" + pwd);
        ShowDelayLoadingBox();
        BemContext.GetInstance().session.JoinTable(mCurrentFriendProto.roomId, mCurrentFriendProto.tableId, pwd);
    }


    
    /// <summary>
    /// Appends one CellFriend1 prefab per user below the cells already placed, wires its click,
    /// then adds the users to mLstFriend.
    /// </summary>
    private void ShowMoreFriend(List<User> lstFriend)
    {
        
        GameObject goScrollViewFriend = GameObject.Find ("ScrollViewFriend");
        UIPanel uiPanel = goScrollViewFriend.GetComponent<UIPanel>();
        float heightView = uiPanel.GetViewSize().y;
        float fixTop_Y = -22f * 2;
        float fixTop_X = 240;
        // The first row sits at half the view height minus 56 and a 44-unit top offset, and each
        // later row 112 lower. With a 600-high view, py is 200; with three friends already
        // present, the new batch starts at 200 - 3 * 112 = -136.
        float py = heightView/2 - 56f + fixTop_Y;
        float _py = py - mLstFriend.Count * H_CELL_FRIEND;
		float _px = fixTop_X;
        foreach (User protoUser in lstFriend)
        {           
            UnityEngine.Object prefab = Resources.Load("CellFriend1", typeof(UnityEngine.Object));
            GameObject goItem = null;
            
            goItem = NGUITools.AddChild(goScrollViewFriend, (GameObject)prefab);
            CellFriend cellFriend = goItem.GetComponent<CellFriend>();                
            cellFriend.SetUserGameInfo(protoUser);
            cellFriend.SetPosition(new Vector2(_px, _py));
            
            ButtonBaseScript buttonBase = goItem.GetComponent<ButtonBaseScript>();
            // Clicks on the cell call TableCellFriendClick with the cell's GameObject.
            buttonBase.callback = new ButtonBaseCallback(TableCellFriendClick);
            
            _py -= H_CELL_FRIEND;
            mLstGoCellFriend.Add(goItem);
        }
		// Added after the loop, so _py above was computed from the count before this batch.
		mLstFriend.AddRange(lstFriend);

		
		// Only the first non-empty batch auto-selects its first friend, with no texture because
		// avatars haven't loaded yet.
		if( !isLoadInfo && mLstFriend.Count > 0)
		{
			isLoadInfo = true;
			ShowPlayerInfo(mLstFriend[0], null);
		}

    }

    /// <summary>
    /// Waits 0.5 s before the avatar pass so it runs against the cells ShowMoreFriend has just
    /// created.
    /// </summary>
    IEnumerator DelayFirstLoadAvatar()
    {        
        yield return new WaitForSeconds(0.5f);
		
        ScrollFriendStop();
    }

    

    /// <summary>
    /// Uses the same stacking as ShowMoreFriend, with 65 instead of 56 and a 130-unit pitch: a
    /// 600-high view puts the first row at 300 - 65 - 44 = 191. indexI restarts at 0 for each
    /// batch, so the index given to SetMessage is the position within this batch.
    /// </summary>
    private void ShowMoreMessage(List<Message> lstMessage)
    {        
        UIPanel uiPanel = goScrollMessage.GetComponent<UIPanel>();
        float heightView = uiPanel.GetViewSize().y;
        float fixTop_Y = -22f * 2;
        float fixTop_X = 0;
        float py = heightView / 2 - 65f + fixTop_Y;
        float _py = py - mLstMessage.Count * H_CELL_MESSAGE;
        float _px = fixTop_X;
        int indexI = 0;
        foreach (Message protoMess in lstMessage)
        {
            UnityEngine.Object prefab = Resources.Load("CellMessage", typeof(UnityEngine.Object));
            GameObject goItem = null;
            
            goItem = NGUITools.AddChild(goScrollMessage, (GameObject)prefab);
            CellMessage cellMess = goItem.GetComponent<CellMessage>();
            cellMess.SetMessage(protoMess, indexI);
            cellMess.SetPosition(new Vector2(_px, _py));

            ButtonBaseScript buttonBase = goItem.GetComponent<ButtonBaseScript>();
            buttonBase.callback = new ButtonBaseCallback(TableCellMessageClick);            
            
            _py -= H_CELL_MESSAGE;
            mLstGoCellMessage.Add(goItem);
            indexI++;
        }
        mLstMessage.AddRange(lstMessage);
    }



    /// <summary>
    /// Selects the clicked friend and reuses the avatar texture the cell has loaded; if that
    /// texture is still null, the panel image is cleared.
    /// </summary>
    public void TableCellFriendClick(GameObject go)
    {
        Debug.Log("------- Click on friend");
        CellFriend cellFriend = go.GetComponent<CellFriend>();
        User protoUser = cellFriend.protoUser;

        Texture2D texture = cellFriend.textureAvt;

        ShowPlayerInfo(protoUser, texture);
    }

    /// <summary>
    /// Remembers the message for DeleteCurrentMessage and opens a PanelReadMessage whose callback
    /// is that delete. The sender is split on '@': "u1@s1" passes "u1" and "s1", while a sender
    /// without '@' passes the same text twice.
    /// </summary>
    public void TableCellMessageClick(GameObject go)
    {
        Debug.Log("------- Click on message");
        CellMessage cellMessage = go.GetComponent<CellMessage>();
        Message protoMsg = cellMessage.protoMsg;

        mCurrentMsg = protoMsg;
        GameObject goRoot = GameObject.Find("UI Root");
        if (goRoot == null)
        {
            return;
        }

        UnityEngine.Object obj = Resources.Load("PanelReadMessage", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goRoot, (GameObject)obj);
        PanelReadMessage panelReadMess = goPanel.GetComponent<PanelReadMessage>();
        EventDelegate callback = new EventDelegate(DeleteCurrentMessage);
        string[] sender = protoMsg.sender.Split('@');
        panelReadMess.SetInfo(protoMsg.title, protoMsg.message, sender[0], sender.Length > 1 ? sender[1] : sender[0], false, callback);
    }

    /// <summary>
    /// Sends the delete for mCurrentMsg, then walks the cells in order: the matching cell is
    /// marked, and every cell after it moves up 130. Deleting the second of four rows lifts rows
    /// three and four by one row each. The cell leaves the list only after the loop, since changing
    /// a List during foreach throws.
    /// </summary>
    public void DeleteCurrentMessage()
    {
        if (mCurrentMsg != null)
        {
            //delete current message
            BemContext.GetInstance().session.DeleteMessage(mCurrentMsg.id);
            GameObject goDelete = null;
            bool okToUp = false;
            foreach (GameObject goItem in mLstGoCellMessage)
            {
                CellMessage cellMess = goItem.GetComponent<CellMessage>();
                if (okToUp)
                {
                    Vector3 vector3 = goItem.transform.localPosition;
                    vector3.y += H_CELL_MESSAGE;
                    cellMess.SetPosition(vector3);
                }
                else
                {
                    Message protoMsg = cellMess.protoMsg;
                    if (mCurrentMsg.id == protoMsg.id)
                    {
                        okToUp = true;
                        goDelete = goItem;
                    }
                }
            }

            if (goDelete != null)
            {
                Destroy(goDelete);
                mLstGoCellMessage.Remove(goDelete);
            }
        }
    }

    /// <summary>
    /// Uses the same gap-closing walk as DeleteCurrentMessage with a 112 pitch, matching cells by
    /// username; the first cell with that username is the one destroyed.
    /// </summary>
    public void DeleteFriend()
    {
        if (mCurrentFriendProto != null)
        {
            String username = mCurrentFriendProto.username;
            GameObject goDelete = null;
            bool okToUp = false;
            foreach (GameObject goItem in mLstGoCellFriend)
            {
                CellFriend cellFriend = goItem.GetComponent<CellFriend>();
                if (okToUp)
                {
                    Vector3 vector3 = goItem.transform.localPosition;
                    vector3.y += H_CELL_FRIEND;
                    cellFriend.SetPosition(vector3);
                }
                else
                {
                    User protoFri = cellFriend.protoUser;
                    if (username == protoFri.username)
                    {
                        okToUp = true;
                        goDelete = goItem;
                    }
                }
            }

            if (goDelete != null)
            {
                Destroy(goDelete);
                mLstGoCellFriend.Remove(goDelete);
            }
        }
    }

    /// <summary>
    /// Shows the loading box and asks the session to delete the selected friend; the cell itself
    /// goes when the DELETE_FRIEND event reaches OnDispatch.
    /// </summary>
    public void ButtonDeleteFriendClick()
    {
        if (mCurrentFriendProto != null)
        {
            ShowLoadingBox();
            String username = mCurrentFriendProto.username;
            BemContext.GetInstance().session.DeleteFriend(username);
        }
    }

    /// <summary>
    /// Opens a PanelSendMessage addressed to the selected friend's username; it does nothing
    /// without a selection or without a UI Root.
    /// </summary>
    public void ButtonSendMsgClick()
    {
        if (mCurrentFriendProto == null)
        {
            return;
        }

        GameObject goRoot = GameObject.Find("UI Root");
        if (goRoot == null)
        {
            return;
        }

        UnityEngine.Object obj = Resources.Load("PanelSendMessage", typeof(UnityEngine.Object));
        GameObject goPanel = NGUITools.AddChild(goRoot, (GameObject)obj);
        PanelSendMessage panelSendMess = goPanel.GetComponent<PanelSendMessage>();
        panelSendMess.SetInfo("Nhắn tin:" + mCurrentFriendProto.username, mCurrentFriendProto.username);
    }
    
    /// <summary>
    /// Records the friend's game as the current game code, then joins the friend's table the same
    /// way JOIN_TABLE_INVITE does.
    /// </summary>
    public void ButtonPlayTogether()
	{
		Debug.Log ("current user = " + mCurrentFriendProto.username + "|" +mCurrentFriendProto.online);
		
		BemContext.GetInstance().mInfo.currentGameCode = mCurrentFriendProto.gameName;
        JoinTable(mCurrentFriendProto.tableId, mCurrentFriendProto.roomId, mCurrentFriendProto.level > 0);
	}
    
    /// <summary>
    /// hasPwd only chooses between the password panel and a direct join. The session call takes the
    /// room id first and the table id second.
    /// </summary>
    protected void JoinTable(int tblId, int roomId, bool hasPwd)
    {        
        if (hasPwd)
        {            
            ShowPanelInputPwd();
        }
        else
        {
            BemContext.GetInstance().session.JoinTable(roomId, tblId);
        }
    }

    
    private void HideUIPlayerInfo()
    {
        goGender.SetActive(false);
        goPlaying.SetActive(false);

        GameObject goSendMess = transform.Find("AnchorCenter/PanelFriend/FriendDetail/ButtonSendMessage").gameObject;
        GameObject goDelFriend = transform.Find("AnchorCenter/PanelFriend/FriendDetail/ButtonDeleteFriend").gameObject;
        
        goSendMess.SetActive(false);
        goDelFriend.SetActive(false);
	
    }

    /// <summary>
    /// Shows the playing label blanked, plus the send-message and delete buttons; ShowPlayerInfo
    /// fills the label afterwards.
    /// </summary>
    private void ShowUIPlayerInfo()
    {
        goPlaying.SetActive(true);
		goPlaying.GetComponent<UILabel>().text = string.Empty;
		
		
        

        GameObject goSendMess = transform.Find("AnchorCenter/PanelFriend/FriendDetail/ButtonSendMessage").gameObject;
        GameObject goDelFriend = transform.Find("AnchorCenter/PanelFriend/FriendDetail/ButtonDeleteFriend").gameObject;

        goSendMess.SetActive(true);
        goDelFriend.SetActive(true);
    }

    /// <summary>
    /// Gender 0, 1 and 2 pick the none, boy and girl placeholder sprites. Any other value leaves
    /// the sprite as it was, and a missing goAvatar skips the update.
    /// </summary>
    private void SetAvatar(int gender)
    {
        if (goAvatar == null) return;
        if (gender == 0)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
        }
        else if (gender == 1)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
        }
        else if (gender == 2)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
        }
    }

    /// <summary>
    /// Makes userProto the selected friend and redraws the detail panel: name, online text, gender
    /// tag, VIP mark, rounded avatar and playing state. A null user changes nothing.
    /// </summary>
    private void ShowPlayerInfo(User userProto, Texture2D textureAvt)
    {
        if (userProto == null)
        {
            return;
        }
        currentUser = userProto.username;
        currentTextture = textureAvt;

		BemUtil.SetVip(goVip, userProto.god);
		
		Debug.Log ("ShowPlayerInfo " + userProto.god);

        mCurrentFriendProto = userProto;
		
        string screenName = userProto.username;
        // Falls back to the username when screenName is null or empty.
        if (userProto.screenName != null && userProto.screenName != string.Empty)
        {
            screenName = userProto.screenName;
        }
        goScreenName.GetComponent<UILabel>().text = screenName;
        // Any online value other than 0 counts as online, and in the next lines gender 1 gets the
        // boy tag while every other value gets the girl tag.
        goOnlineStatus.GetComponent<UILabel>().text = userProto.online == 0 ? "Offline" : "Online";
        goGender.SetActive(true);
        goGender.GetComponent<UISprite>().spriteName = userProto.gender == 1 ? "tag_boy" : "tag_girl";

        // The texture is passed through BemUtil.CalculateRoundTexture; a null texture clears the
        // image.
        if (textureAvt != null)
        {
            goTextureAvt.GetComponent<UITexture>().mainTexture = BemUtil.CalculateRoundTexture(textureAvt);
        }
        else
        {
            goTextureAvt.GetComponent<UITexture>().mainTexture = null ;
        }
        
        String text = string.Empty;
        String gCode = userProto.gameName;
        
        Debug.Log(userProto.gameName + " Playing = " + gCode);
        // Contains is a substring test, so a code holding any listed fragment counts as a known
        // game. A known, non-empty code shows the playing text, the play-together button and the
        // game's sprite; anything else hides the button and sprite and blanks the label.
        if (gCode.Contains("sam") ||
            gCode.Contains("solosam") ||
            gCode.Contains("tienlenmb") ||
            gCode.Contains("tienlenmn") ||
            gCode.Contains("tienlenmndc") ||
            gCode.Contains("solotienlenmndc") ||
            gCode.Contains("tienlenmnnhatantat") ||
            gCode.Contains("solotienlenmn") ||
            gCode.Contains("bacay") ||
            gCode.Contains("bacaychuong") ||
            gCode.Contains("lieng") ||
            gCode.Contains("lieng9p") ||
            gCode.Contains("sololieng") ||
            gCode.Contains("bing") ||
            gCode.Contains("phom") ||
            gCode.Contains("solophom") ||
            gCode.Contains("poker") ||
            gCode.Contains("xocdia") ||
            gCode.Contains("baucua"))
        {
            if (gCode != null && !gCode.Equals(string.Empty))
            {
				text = "Đang chơi "; 
                if (goBtnPlayTogether != null)
                {
                    goBtnPlayTogether.SetActive(true);
                    goGamePlaying.SetActive(true);
                    goGamePlaying.GetComponent<UISprite>().spriteName = GetSpiteFromGamecode(gCode);
                }               
            }     
            else if (goBtnPlayTogether != null)
            {
                goBtnPlayTogether.SetActive(false);
                goGamePlaying.SetActive(false);
            }
            goPlaying.GetComponent<UILabel>().text = text;
        }
        else
        {
            goBtnPlayTogether.SetActive(false);
            goGamePlaying.SetActive(false);
            goPlaying.GetComponent<UILabel>().text = string.Empty;
        }
        
        SetAvatar(userProto.gender);
    }

    /// <summary>
    /// Returns the sprite for the first branch whose fragment the code contains, so order matters.
    /// "tienlenmndc" is tested before "tienlenmn" and "bacaychuong" before "bacay", which lets the
    /// longer codes get their own sprites: "bacaychuong" yields "game_3cay_chuong" rather than
    /// "game_3cay". Codes without a sprite yield an empty string.
    /// </summary>
    private string GetSpiteFromGamecode(string gameCode)
    {
        if (gameCode.Contains("sam"))
        {
            return "game_sam";
        }
        else if (gameCode.Contains("solosam"))
        {
            return string.Empty; 
        }
        else if (gameCode.Contains("tienlenmb"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("tienlenmndc"))
        {
            return "game_tlmn_dl";
        }
        else if (gameCode.Contains("tienlenmn"))
        {
            return "game_tlmn";
        }
        else if (gameCode.Contains("solotienlenmndc"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("tienlenmnnhatantat"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("solotienlenmn"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("bacaychuong"))
        {
            return "game_3cay_chuong";
        }
        else if (gameCode.Contains("bacay"))
        {
            return "game_3cay";
        }
        else if (gameCode.Contains("lieng"))
        {
            return "game_lieng";
        }
        else if (gameCode.Contains("lieng9p"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("sololieng"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("bing"))
        {
            return "game_maubinh";
        }
        else if (gameCode.Contains("phom"))
        {
            return "game_phom";
        }
        else if (gameCode.Contains("solophom"))
        {
            return string.Empty;
        }
        else if (gameCode.Contains("poker"))
        {
            return "game_poker";
        }
        else if (gameCode.Contains("baucua"))
        {
            return "game_baucua";
        }
        else if (gameCode.Contains("xocdia"))
        {
            return "game_xocdia";
        }

        return string.Empty;
    }
}
