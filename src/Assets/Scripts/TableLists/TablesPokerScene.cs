/*
 * Shows the list of game tables for the current game code in a scrolling list, and lets the player
 * sort it, refresh it and join a table. ReloadListTable clears the list and asks the session for
 * tables part by part; each LIST_TABLE event appends one part and lays out every cell again.
 * Sorting reorders mLstGameTable in place and redraws through ShowListTable and ScrollUpdate.
 * Joining goes through the session, and a JOIN_TABLE_RESPONSE passes to the static DoJoinTable,
 * which copies the table state into StaticData before loading the game scene. Invite passwords and
 * the clicked table id are kept between an event or click and the callback that uses them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using bem.proto;

public class TablesPokerScene : BaseScene 
{
    /// <summary>
    /// Height of one table row, used both to step each cell's y position down the list and to
    /// decide which rows are on screen.
    /// </summary>
    const float H_CELL = 110;
    /// <summary>
    /// Set once the first-row cell has been filled for the current reload, so later LIST_TABLE
    /// parts do not overwrite it; ReloadListTable clears it.
    /// </summary>
    private bool initFirst = false;

    /// <summary>
    /// Every table received since the last reload, in display order; the index in this list is also
    /// the cell index passed to the pool.
    /// </summary>
    private List<GambTable> mLstGameTable = new List<GambTable>();
    private TablePokerCellPool mCellPool = new TablePokerCellPool();

    //-------- Sort mode: toggle data
    private bool mSortByIdAscending = true;
    /// <summary>
    /// Each sort flag is flipped after its sort runs, so the first call sorts ascending and the
    /// next one descending.
    /// </summary>
    private bool mSortByBlindAscending = true;
    private bool mSortByStatusAscending = true;

    private System.Object objLock = new UnityEngine.Object();
    /// <summary>
    /// Maps an invited table id to the password sent with the invite, or an empty string, until
    /// ConfirmCallback reads it.
    /// </summary>
    private System.Collections.Hashtable passForInvite = new System.Collections.Hashtable();
    /// <summary>
    /// Id of the last clicked table, kept so TablePasswordInput can join it after the password box
    /// closes.
    /// </summary>
    private int mTableId = -1;
    
    public override void Start ()
    {
        base.Start();
        
        //---Create Cell Pool
        GameObject goScrollView = GameObject.Find("Scroll View");
        UIScrollView scrollTblList = goScrollView.GetComponent<UIScrollView>();

        //---
        ButtonBaseCallback cellClick = new ButtonBaseCallback(TableCellClick);
        // The pool gets 10 reusable cells, and each cell click is routed to TableCellClick.
        mCellPool.Init(goScrollView, 10, cellClick);

        // Starts the table request; the rows themselves arrive later as LIST_TABLE events.
        ReloadListTable();

        // The kick flag is cleared before the toast is shown, so it is reported only once.
        if (StaticData.isKicked)
        {
            StaticData.isKicked = false;
            ShowToastMessage("Bạn bị kick khỏi bàn");
        }

        GameObject goGameLabel = GameObject.Find("AnchorTopLeft/Label Game");
        goGameLabel.GetComponent<UILabel>().text = BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);
    
        StaticData.kEventTimePlay = null;
    
        BemContext.GetInstance().session.UpdateBalance();

        //---Hien thi an nut help
        string code = BemContext.GetInstance().mInfo.currentGameCode;
        GameObject goButtonHelp = GameObject.Find("AnchorTopRight/ButtonHelp");
        // The help button stays visible only for the "poker" game code.
        if(BemContext.GetInstance().mInfo.currentGameCode != "poker")
        {
            goButtonHelp.SetActive(false);
        }       
    }

    public void ReloadListTable()
    {
        // Clearing this lets the first part of the new list fill the first-row cell again.
        initFirst = false;

        mLstGameTable.Clear();
        mCellPool.Reset();

        // Requests the table list for the current game; each part comes back through OnDispatch as
        // LIST_TABLE and is appended to mLstGameTable.
        BemContext.GetInstance().session.RequestTablePartByPart(BemContext.GetInstance().mInfo.currentGameCode);
    }

	/// <summary>
	/// Shows or hides the pooled middle cells against the scroll offset yScroll. Row idx spans
	/// yCell = idx*110 to idx*110+110, shifted by yScroll, and is hidden when its top is below -100
	/// or its bottom is above 640. For example, row 3 at yScroll 0 spans 330..440 and is shown; at
	/// yScroll 600 its top is -160, so it is hidden.
	/// </summary>
	public void ScrollUpdate (float xScroll, float yScroll) 
    {
        float hScreen = 640.0f;
        float hCell = H_CELL;

        float yCell = 0.0f;
        int idx = 0;
        float yPosScroll = yScroll;

        //---
        GameObject goScrollView = GameObject.Find("Scroll View");
        UIPanel panelScrollView = goScrollView.GetComponent<UIPanel>();
        Vector2 vecScrollView = panelScrollView.GetViewSize();

        float yListTableOffset = -56;
        // Puts the first row near the top of the panel: with a view height of 640 this gives 320 -
        // 55 - 56 = 209.
        float yStartTable = (vecScrollView.y / 2.0f) - H_CELL / 2.0f + yListTableOffset;

        float yCellPos = yStartTable;
        float xCellPos = 0.0f;

        float yCellTop, yCellBot;

        foreach (GambTable tblInfo in mLstGameTable)
        {
            //---clculate top/bottom anchor
            yCellTop = yCell + hCell - yPosScroll;
            yCellBot = yCell - yPosScroll;

            //---Case Middle. 2 side has res
            if (idx != 0 && idx != mLstGameTable.Count - 1)
            {
                //---Case Hide: Calculate  position
                if (yCellTop < -100 || yCellBot > hScreen)
                {
                    mCellPool.HideCell(idx);
                }
                else //---Case Show
                {
                    mCellPool.ShowCell(idx, tblInfo, xCellPos, yCellPos);
                }
            }

            yCell += hCell;
            yCellPos -= H_CELL;
            ++idx;
        }
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    //--------------------Event delegate --------------------------//
    public void ButtonBackClick()
    {
        ShowLoadingBox();
        // Leaves the room on the server before switching back to the game list scene.
        BemContext.GetInstance().session.LeaveRoom();
        Application.LoadLevel("SceneGames");
    }//- end event button back

    public void ButtonRefreshClick()
    {
        ReloadListTable();
    }

    public void ButtonQuickPlayClick()
    {
        ShowDelayLoadingBox();
        BemContext.GetInstance().session.JoinRandomTable();
    }

    public void ButtonGoToTableClick()
    {
        GameObject rootObject = GameObject.Find("UI Root");
        if (rootObject == null)
        {
            return;
        }

        UnityEngine.Object prefabPanel = Resources.Load("PanelGoTable", typeof(UnityEngine.Object));
        GameObject boxObject = NGUITools.AddChild(rootObject, (GameObject)prefabPanel);
        PanelGoTable panel = boxObject.GetComponent<PanelGoTable>();
        // Gives the panel a reference back to this scene.
        panel.mScene = this;
    }

    public void ButtonCreateTableClick()
    {
        GameObject rootObject = GameObject.Find("UI Root");
        if (rootObject == null)
        {
            return;
        }

        UnityEngine.Object prefabPanel = Resources.Load("PanelCreateTable", typeof(UnityEngine.Object));
        GameObject boxObject = NGUITools.AddChild(rootObject, (GameObject)prefabPanel);
        PanelCreateTable panel = boxObject.GetComponent<PanelCreateTable>();

        List<long> listBlind = BemUtil.GetListBlind();
        // Loads the create-table panel's blind slider with the values from BemUtil.GetListBlind.
        panel.SetSliderFixedValue1(listBlind);
    }


    //----------  List Display Function
    public void ShowListTable()
    {
        // With no tables there is neither a first nor a last row to fill, so nothing is redrawn.
        if (mLstGameTable.Count == 0)
        {
            return;
        }
        //------ Cell proto for bound first last
        mCellPool.mGoCellFirst.GetComponent<CellGambPokerTable>().SetTableInfo(mLstGameTable[0]);
        mCellPool.mGoCellLast.GetComponent<CellGambPokerTable>().SetTableInfo(mLstGameTable[mLstGameTable.Count - 1]);

        //------ Reset
        GameObject goScrollView = GameObject.Find("Scroll View");
        // Resets the pool after the first and last cells are set, so the middle cells are placed
        // again by ScrollUpdate from the current scroll position.
        mCellPool.Reset();

        ScrollUpdate(0f, goScrollView.transform.localPosition.y);
    }

    //----------------------Sort-----------------------------
    public void SortById()
    {
        // Compares by id, ascending or descending according to the flag as it stood before this
        // call.
        mLstGameTable.Sort(delegate(GambTable x, GambTable y)
        {
            int ret = 0;
            if (mSortByIdAscending)
            {
                ret = x.id - y.id;
            }
            else
            {
                ret = y.id - x.id;
            }
            return ret;
        });
        mSortByIdAscending = !mSortByIdAscending;

        ShowListTable();
    }

    public void SortByBlind()
    {
        mLstGameTable.Sort(delegate(GambTable x, GambTable y)
        {
            int ret = 0;
            // Equal blinds return 0, so the sort may place those tables in either order.
            if (x.blind > y.blind)
            {
                ret = mSortByBlindAscending ? 1 : -1;
            }
            else if (x.blind < y.blind)
            {
                ret = mSortByBlindAscending ? -1 : 1;
            }
            return ret;
        });
        mSortByBlindAscending = !mSortByBlindAscending;

        ShowListTable();
    }

    /// <summary>
    /// Gives each table a score and sorts on it. Locked adds 100, empty adds 50, full adds 10 and
    /// playing adds 2, so an empty open table scores 50 while a locked, full, playing one scores
    /// 112. Each pair of status combinations differs by at least 2, so the 1-point id tiebreak
    /// orders equal-status tables by id without ever swapping two different statuses.
    /// </summary>
    public void SortByStatus()
    {
        //---Make Point for each case
        int pointPwd = 100;
        int pointEmpty = 50;
        int pointFull = 10;
        int pointPlaying = 2;
        int pointIdx = 1;

        mLstGameTable.Sort(delegate(GambTable tblInfo1, GambTable tblInfo2)
        {   
            //---case + point
            int retPoint1 = 0;
            if (tblInfo1.isLocked == 1)
            {
                retPoint1 += pointPwd;
            }
            if (tblInfo1.isPlaying == 1)
            {
                retPoint1 += pointPlaying;
            }
            if (tblInfo1.numPlayer >= tblInfo1.maxPlayer)
            {
                retPoint1 += pointFull;
            }
            if (tblInfo1.numPlayer == 0)
            {
                retPoint1 += pointEmpty;
            }
            //---Case same/oke another info
            int retPoint2 = 0;
            if (tblInfo2.isLocked == 1)
            {
                retPoint2 += pointPwd;
            }
            if (tblInfo2.isPlaying == 1)
            {
                retPoint2 += pointPlaying;
            }
            if (tblInfo2.numPlayer >= tblInfo2.maxPlayer)
            {
                retPoint2 += pointFull;
            }
            if (tblInfo2.numPlayer == 0)
            {
                retPoint2 += pointEmpty;
            }
            //---Case idx order
            if (tblInfo1.id > tblInfo2.id)
            {
                retPoint1 += pointIdx;
            }
            else if (tblInfo1.id < tblInfo2.id)
            {
                retPoint2 += pointIdx;
            }
            
            //---case base on point
            int ret = 0;
            if (retPoint1 > retPoint2)
            {
                ret = mSortByStatusAscending ? 1 : -1;
            }
            else if (retPoint1 < retPoint2)
            {
                ret = mSortByStatusAscending ? -1 : 1;
            }

            return ret;
        });

        // Flipped after sorting, so the next click reverses the order.
        mSortByStatusAscending = !mSortByStatusAscending;

        ShowListTable();
    }

    //----------------- Receive Event Callback------------------
    public override void OnDispatch(KEvent kEvent)
	{
        base.OnDispatch (kEvent);

        switch (kEvent.eventId)
        {
            case KBemEventId.QUICK_JOIN_TABLE_REQUEST:
                {
                    // The values list holds the speed type at index 0 and the seconds per turn at
                    // index 1; the toast text depends on whether the speed is Fast.
                    CommonVectorValue request2 = (CommonVectorValue)kEvent.dataObject;
                    Debug.Log("-------- QUICK PLAY FROM TABLES SCEE");

                    List<long> lstIntValue = request2.lstIntValue;
                    long speedType = lstIntValue[0];
                    long turnSeconds = lstIntValue[1];

                    if (speedType == (int)KTagBemSpeedType.Fast)
                    {
                        ShowToastMessage(String.Format("Chế độ chơi nhanh, {0}s/lượt", turnSeconds));
                    }
                    else
                    {
                        ShowToastMessage(String.Format("Chế độ chơi thường, {0}s/lượt", turnSeconds));
                    }
                    break;
                }
            case KBemEventId.INVITE_JOIN_TABLE_REQUEST:
                {
                    CommonVectorValue invitation = (CommonVectorValue)kEvent.dataObject;
                    List<long> lstIntValue2 = invitation.lstIntValue;
                    List<String> lstStringValue = invitation.lstStringValue;
				
                    // The string list holds the dealer's name at index 0 and the sender's name at
                    // index 1; a password is read from index 3 only when at least four strings are
                    // present, and otherwise it stays empty.
                    String nameOfSender = lstStringValue[1];
                    String nameOfDealer = lstStringValue[0];
                    String pwd = string.Empty;
                    if (lstStringValue.Count >= 4)
                    {
                        pwd = lstStringValue[3];
                    }

                    int tableId = (int)lstIntValue2[0];
                    // A repeat invite for the same table replaces the stored password with the
                    // latest one.
                    if (!passForInvite.ContainsKey(tableId))
                    {
                        passForInvite.Add(tableId, pwd);
                    }
                    else
                    {
                        passForInvite[tableId] = pwd;
                    }
                    Debug.Log("-- Invite " + nameOfSender + ":" + tableId);
                    ConfirmBoxCallback confirmResponse = new ConfirmBoxCallback(ConfirmCallback);
                    // The table id is used as the confirm box id, and ConfirmCallback uses that id
                    // to look up the stored password.
                    ShowConfirmBox(tableId, confirmResponse, nameOfSender);
                    break;
                }
            case KBemEventId.INVITE_CONFIRM_RESPONSE:
                {
                    CommonInt confirmResponseProto = (CommonInt)kEvent.dataObject;
                    int tableId = (int)confirmResponseProto.value;
                    // The response value is taken as the table id and joined without a password.
                    BemContext.GetInstance().session.JoinTable(tableId);
                    break;
                }
            case KBemEventId.LIST_TABLE:
			{
                lock (objLock)
                {
                    ListGambTableResponse listResponse = (ListGambTableResponse)kEvent.dataObject;
                    GameObject goScrollView = GameObject.Find("Scroll View");
                    UIPanel panelScrollView = goScrollView.GetComponent<UIPanel>();
                    Vector2 vecScrollView = panelScrollView.GetViewSize();

                    float yListTableOffset = -56;
                    float yStartTable = (vecScrollView.y / 2.0f) - H_CELL / 2.0f + yListTableOffset;

                    float yCellPos = yStartTable;
                    float xCellPos = 0.0f;

                    int idx = 0;

                    // Each event adds only its own part, but the loop below lays out all tables
                    // received so far, because the last row moves as the list grows.
                    mLstGameTable.AddRange(listResponse.lstTable);
                    foreach (GambTable tblInfo in mLstGameTable)
                    {
                        if (idx == 0)
                        {
                            // Only the first part received after a reload fills the first-row
                            // cell.
                            if (!initFirst)
                            {
                                GameObject gambTableCell = mCellPool.mGoCellFirst;
                                gambTableCell.SetActive(true);
                                CellGambPokerTable cell = gambTableCell.GetComponent<CellGambPokerTable>();

                                cell.SetTableInfo(tblInfo);
                                cell.SetPostion(new Vector2(xCellPos, yCellPos));
                                initFirst = true;
                            }
                            
                        }
                        else if (idx == mLstGameTable.Count - 1)
                        {
                            GameObject gambTableCell = mCellPool.mGoCellLast;
                            gambTableCell.SetActive(true);
                            CellGambPokerTable cell = gambTableCell.GetComponent<CellGambPokerTable>();

                            cell.SetTableInfo(tblInfo);
                            cell.SetPostion(new Vector2(xCellPos, yCellPos));
                        }
                        else
                        {
                            // Middle rows are shown through the pool at their index, whatever the
                            // current scroll position.
                            mCellPool.ShowCell(idx, tblInfo, xCellPos, yCellPos);
                            
                        }

                        yCellPos -= H_CELL;
                        ++idx;
                    }
                }
				break;
			}
			case KBemEventId.JOIN_TABLE_RESPONSE:
				{
                    JoinTableResponse proto = (JoinTableResponse)kEvent.dataObject;
                    DoJoinTable(proto, false);
                    break;
				}
        }
    }
    

    //---------------- Difine Event Delegate ------------------

    protected string mPasswordInput;

    public void TableCellClick(GameObject goTableCell)
    {
        CellGambPokerTable cell = goTableCell.GetComponent<CellGambPokerTable>();
        // The table to join comes from the clicked cell's own table data.
        GambTable tblInfo = cell.tableProto;
        mTableId = tblInfo.id;
        // Tables without the lock flag are joined at once; locked ones first open a password box,
        // and the join waits for TablePasswordInput.
        if (tblInfo.isLocked != 1)
        {
            ShowDelayLoadingBox() ;
            BemContext.GetInstance().session.JoinTable(mTableId);
        }
        else //---Show password box
        {
            GameObject rootObject = GameObject.Find("UI Root");
            if (rootObject == null)
            {
                return;
            }

            UnityEngine.Object prefabPanel = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
            GameObject boxObject = NGUITools.AddChild(rootObject, (GameObject)prefabPanel);
            PanelPassword panel = boxObject.GetComponent<PanelPassword>();

            // When the panel reports the entered password, TablePasswordInput joins mTableId with
            // it.
            panel.mPasswordInputDone = TablePasswordInput;
            panel.SetTitle("Nhập mật khẩu");
        }
    }

    protected void TablePasswordInput(string pwd)
    {
        ShowDelayLoadingBox();
        BemContext.GetInstance().session.JoinTable(mTableId, pwd);
    }

    /// <summary>
    /// Copies the join response into StaticData for the game scene and then loads it. The "poker"
    /// and "xito" codes both load ScenePokerGame9; any other game code changes nothing.
    /// </summary>
    public static void DoJoinTable(JoinTableResponse proto, bool isResume)
    {
        string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
        Debug.Log("---------- Join table for game: " + gameCode);

        if (gameCode.Equals("poker"))
        {
            // The player list is built first, and ParseListPlayer may update the local user's
            // context info when resuming.
            ArrayList lstPlayer = ParseListPlayer(proto, isResume);
            StaticData.isResume = isResume;
            StaticData.tableBlind = proto.blind;
            StaticData.tableName = proto.tableName;
            StaticData.listPlayer = lstPlayer;
            StaticData.turn = proto.turn;
            StaticData.commonPot = proto.chickenKoin;

            long maxTo = proto.maxTo;
            StaticData.maxPlayer = maxTo;
            Debug.Log("LOAD GAME POKER");
            Application.LoadLevel("ScenePokerGame9");
        }

        if (gameCode.Equals("xito"))
        {
            ArrayList lstPlayer = ParseListPlayer(proto, isResume);
            StaticData.isResume = isResume;
            StaticData.tableBlind = proto.blind;
            StaticData.tableName = proto.tableName;
            StaticData.listPlayer = lstPlayer;
            StaticData.turn = proto.turn;
            StaticData.commonPot = proto.chickenKoin;

            long maxTo = proto.maxTo;
            StaticData.maxPlayer = maxTo;
            Debug.Log("LOAD GAME XITO");
            Application.LoadLevel("ScenePokerGame9");
        }
    }

    /// <summary>
    /// Shorthand for a fresh join, where no player's data is copied into the context.
    /// </summary>
    public static ArrayList ParseListPlayer(JoinTableResponse proto)
    { 
        return ParseListPlayer(proto, false);
    }
    
    public static ArrayList ParseListPlayer(JoinTableResponse proto, bool isResume)
    {
        // The speedType field of the response is read as the local player's seat number.
        int yourSeat = proto.speedType;
        StaticData.isResume = isResume;

        Debug.Log("------ Server pos player: " + yourSeat);

        string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
        ArrayList ret = new ArrayList();
        foreach(GambPlayer player in proto.lstPlayer)
        {
        	// Integer flags from the response become booleans, where only 1 counts as true.
        	PokerPlayer gambPlayer = new PokerPlayer(player.username, player.screenName, player.seatPosition, 
                player.balance,player.balanceVip, player.isPlaying == 1, player.isHost == 1, player.gender,player.imgAvatar, player.quiter);
            gambPlayer.serverPos = player.seatPosition;
			gambPlayer.pokerMoney = player.pokerMoney;
			gambPlayer.currentBlind = player.pokerPotMoney;
			gambPlayer.pokerStatus = player.pokerStatus;
            gambPlayer.desc = player.desc;
            Debug.Log("--- Player :" + gambPlayer.username);
            
            // When resuming, the player at that seat is taken as the local user, and its balance
            // and profile overwrite the context info.
            if (gambPlayer.serverPos == yourSeat && isResume)
            {
                BemContext.GetInstance().mInfo.balance = gambPlayer.balance;
                BemContext.GetInstance().mInfo.username = gambPlayer.username;
                BemContext.GetInstance().mInfo.screenname = gambPlayer.screenName;
                BemContext.GetInstance().mInfo.imageAvatarName = gambPlayer.avatarName;
                BemContext.GetInstance().mInfo.gender = gambPlayer.gender;
            }
			ret.Add(gambPlayer);
        }
        return ret;
    }

    public void ButtonHelpClick()
    {
        Application.LoadLevel("ScenePokerTutorial");
    }

    /// <summary>
    /// boxId is the table id passed to ShowConfirmBox. When yes is clicked, the table is joined
    /// with the stored invite password, or without a password when the stored value is empty.
    /// </summary>
    public void ConfirmCallback(int boxId, bool yesClick)
    { 
        if(yesClick)
        {
            Debug.Log("Confirm " + boxId);
            String pwd = (String)passForInvite[boxId];
            if (pwd.Equals(string.Empty))
            {
                BemContext.GetInstance().session.JoinTable(boxId);
            }
            else
            {
                BemContext.GetInstance().session.JoinTable(boxId, pwd);
            }
        }
    }


}
