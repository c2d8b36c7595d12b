/*
 * Runs a four-seat card-game table on top of Gamb4Scene. At start it builds the seat mapping, the
 * deck, hand and effect panels and the button groups from StaticData. After that, OnDispatch turns
 * each server event into deck or hand animations, balance updates and a new active button group.
 * ButtonActionClick reads the selected or suggested cards from the hand panel mCard6h and sends
 * the matching session request, showing a delay loading box while it waits. Most event branches
 * end in SetOnTurn, which moves the turn timer and, when the turn is the local user's, picks the
 * button group from the event that caused it. The state carried from one event to the next is
 * mLastDropCardId, mUserOnTurn, mGamePlaying and mMePlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class GamePhom : Gamb4Scene {

    /// <summary>
    /// NGUI panel depths for the three panels made in SetupLayoutPhom. A higher depth draws on top,
    /// so effects cover the local hand and the hand covers the deck.
    /// </summary>
    private const int DEPTH_DECK = 10;
    private const int DEPTH_CARD_6h = 14;
    private const int DEPTH_EFFECT = 15;

    /// <summary>
    /// Button group ids. CreateActionGroup registers them and SetActiveGroup switches between them.
    /// GROUP_NONE is never registered here, so selecting it shows none of the groups built in this
    /// class.
    /// </summary>
    private const int GROUP_NONE = -1;
    private const int GROUP_START = 111;
    private const int GROUP_READY = 1;
    private const int GROUP_NOT_READY = 2;
    private const int GROUP_END_GAME = 4;
    private const int GROUP_DROP = 5;
    private const int GROUP_DROP_U = 51;
    private const int GROUP_DRAW_CATCH = 6;
    private const int GROUP_HA = 7;
    private const int GROUP_GUI = 8;
    private const int GROUP_XEP_BAI = 10;

    /// <summary>
    /// Button ids that ButtonActionClick matches against ButtonBaseScript.buttonId. ACTION_XEP_BAI
    /// appears in several groups, so one handler serves all of them.
    /// </summary>
    private const int ACTION_START = 1;
    private const int ACTION_READY = 2;
    private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
    private const int ACTION_DROP = 5;
    private const int ACTION_DRAW = 6;
    private const int ACTION_CATCH = 7;
    private const int ACTION_HA = 8;
    private const int ACTION_GUI = 9;
    private const int ACTION_NO_GUI = 10;
    private const int ACTION_U = 11;
    private const int ACTION_SETTING = 12;
    private const int ACTION_XEP_BAI = 13;

    /// <summary>
    /// Server event ids matched against kEvent.eventId in OnDispatch. Several of them are also
    /// passed to SetOnTurn as lastEventId, which decides the local user's next buttons.
    /// </summary>
    private const int EVENT_USER_JOIN_GAME = 7;
    private const int EVENT_PHOM_NEW_HOST = 8;
    private const int EVENT_PHOM_CHANGE_BLIND = 12;
    private const int EVENT_USER_START_GAME = 13;
    private const int EVENT_STOP_GAME = 14;
    private const int EVENT_USER_DROP = 18;
    private const int EVENT_USER_DRAW_CARD = 19;
    private const int EVENT_USER_CATCH_CARD = 20;
    private const int EVENT_SHOW_HA = 21;
    private const int EVENT_USER_HA_PHOM = 22;
    private const int EVENT_SHOW_GUI = 23;
    private const int EVENT_USER_GUI_TO_USER = 24;
    private const int EVENT_PHOM_RESUME = 33;

    /// <summary>
    /// State codes that can appear in the first section of the resume payload. OnDispatch tests
    /// them in the order draw/catch, drop, ha, gui and uses the first one present.
    /// </summary>
    private const int RESUME_STATE_DRAW_CATCH = 55;
    private const int RESUME_STATE_DROP = 57;
    private const int RESUME_STATE_HA = 58;
    private const int RESUME_STATE_GUI = 61;

    /// <summary>
    /// Assigned from StaticData.listPlayer in SetupLayoutPhom. This is the same ArrayList
    /// reference, so joins and removals made here also change the static list.
    /// </summary>
    protected ArrayList mArrPhomPlayer;
    protected PhomDeck mDeck;
    /// <summary>
    /// Hand panel for client position 6. Handlers route every card change for that seat here rather
    /// than to mDeck.
    /// </summary>
    protected CardDragDropScript mCard6h;
	protected long mTableBlind = 0;
    protected bool mTestGame = false;
    /// <summary>
    /// Username whose avatar timer is running. SetOnTurn restarts the timer only when the turn
    /// moves to a different user.
    /// </summary>
    protected string mUserOnTurn = string.Empty;
    /// <summary>
    /// Id of the most recently dropped card, or -1 until a drop event or a resume sets it. All
    /// catch checks ask the hand which two cards complete a phom with this id.
    /// </summary>
    int mLastDropCardId = -1;

    public GamePhom()
    {
    }

    public override void Start()
    {
        // The base setup runs first, then the game-specific layout, then three extra quick-chat
        // lines are appended to the default list.
        base.Start();
        SetupLayoutPhom();
        mLstDefaultChat.Add("Ù");
        mLstDefaultChat.Add("Cháy rồi");
        mLstDefaultChat.Add("Bị ăn chốt này");
    }

    public void SetupLayoutPhom()
    {
        // Shares the static player list rather than copying it.
        mArrPhomPlayer = StaticData.listPlayer;

        // A missing player list stops the layout unless test mode is on. In test mode the method
        // continues with no players and the default seat.
        if (mArrPhomPlayer == null && !mTestGame)
        {
            return;
        }

        // Server seat of the local user. It stays 6 when the username is not found in the list.
        // That seat is the origin passed to CalculateGamePostionMapping.
        int myServerPost = 6;
        if (mArrPhomPlayer != null)
        {
            
            foreach (PhomPlayer player in mArrPhomPlayer)
            {
                if (player.username == BemContext.GetInstance().mInfo.username)
                {
                    myServerPost = player.serverPos;
                }
            }
        }

        CalculateGamePostionMapping(myServerPost);

        mGamePlaying = false;
        HideAllAvatar();

        if (mArrPhomPlayer != null)
        {
            foreach (PhomPlayer playerInfo in mArrPhomPlayer)
            {
                // If any listed player is playing, the table counts as mid-game, which selects the
                // rebuild branch further down.
                if (playerInfo.isPlaying)
                {
                    mGamePlaying = true;
                }

                playerInfo.clientPos = (int)mapServerPosToClientPos[playerInfo.serverPos];
                ShowInfoOnAvatar(playerInfo);

                if (playerInfo.isHost)
                {
                    mHostName = playerInfo.username;
                }
            }
        }

        CheckShowInvite();
        CheckShowHostIcon();
        CreateActionGroup();

        //Panel deck
        GameObject guiRoot = GameObject.Find("UI Root");
        // Three panels are added under UI Root in order: deck, then local hand, then effects. Each
        // gets its own depth so they layer correctly.
        GameObject panelDeck = NGUITools.AddChild(guiRoot);
        panelDeck.name = "PanelDeck";
        UIPanel uiPanelDeck = panelDeck.AddComponent<UIPanel>();

        uiPanelDeck.depth = DEPTH_DECK;
        mDeck = panelDeck.AddComponent<PhomDeck>();
		// The deck asks the scene for avatar screen positions through this delegate when it
		// animates cards to or from a seat.
		mDeck.GetAvatarScreenPos = GetAvatarScreenPosition;

        //Panel card 6h
        GameObject panelCard6h = NGUITools.AddChild(guiRoot);
        panelCard6h.name = "PanelCard6h";
        UIPanel uiPanelCard6h = panelCard6h.AddComponent<UIPanel>();
        uiPanelCard6h.depth = DEPTH_CARD_6h;
        mCard6h = panelCard6h.AddComponent<CardDragDropScript>();
        mCard6h.SetModePhom();
        // These delegates let the deck find and remove cards in the local hand panel without
        // holding a reference to it, for example when a card moves between the table and the hand.
        mDeck.Get6hCardPostion = mCard6h.GetCardPostion;
        mDeck.DestroyListCard6h = mCard6h.DestroyListCard;

        //Then effect panel
        GameObject panelEffect = NGUITools.AddChild(guiRoot);
		panelEffect.name = "PanelEffect";
		UIPanel uiPanelEffect = panelEffect.AddComponent<UIPanel>();
		uiPanelEffect.depth = DEPTH_EFFECT;

		mEffect = panelEffect.AddComponent<EffectPanel>();
		// The effect panel anchors koin and status effects on avatars through the same position
		// lookup.
		mEffect.getAvatarScreenPos = GetAvatarScreenPosition;

        // The blind is copied from StaticData so EVENT_PHOM_CHANGE_BLIND can update it locally and
        // redraw the caption.
        mTableBlind = StaticData.tableBlind;
        UpdateTableInfo();

        //--> Xac dinh mode cho cac button o day

        if (mGamePlaying)
        {
			// Joining a game already in progress: no buttons are shown until a turn event arrives,
			// and each playing seat's dropped cards are redrawn from the player data.
			mActionBtnGroup.SetActiveGroup(GROUP_NONE);
            foreach (PhomPlayer player in mArrPhomPlayer)
            {
                if (player.isPlaying)
                {
                    // Xep bai cua nguoi choi
                    mDeck.SetPlayerOffHandCard(player.clientPos, player.lstCardIdDrop);
                    // A seat that already has laid-down phoms shows them. Otherwise only its
                    // caught cards are placed, so caught cards are not drawn a second time when
                    // phoms exist.
                    if(player.lstPhom.Count > 0)
                    {
                        // Ha sẵn
                        mDeck.PlayerHaPhom(player.clientPos, player.lstPhom);
                    }
                    else
                    {
                        // An vao
                        mDeck.SetPlayerCatchedCard(player.clientPos, player.lstCardIdCatched);
                    }
                }
            }

            // The waiting toast is shown only to a spectator joining; a resuming player gets the
            // resume event instead.
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
            }
            
        }
        else
        {
            // Outside a game the host gets the start button and everyone else gets the ready
            // button.
            if (AmIHost())
            {
				mActionBtnGroup.SetActiveGroup(GROUP_START);
            }
            else
            {
				mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
            }
        }

        if (StaticData.isResume)
        {
            // The flag is cleared before the resume request is sent, so a later layout does not
            // ask again. The state comes back as EVENT_PHOM_RESUME.
            StaticData.isResume = false;
            BemContext.GetInstance().session.ResumeGame();
        }

        if (mTestGame)
        {
            TestGame();
        }

    }

    /// <summary>
    /// Test mode skips the base connect handling so the scene can run without a server.
    /// </summary>
    public override void OnConnectSuccess()
    {
        if (mTestGame)
        {
            return;
        }

        base.OnConnectSuccess();
    }

    /// <summary>
    /// Fills the local hand with fixed card ids and shows the U group, so the hand and the buttons
    /// can be tried offline.
    /// </summary>
    private void TestGame()
    {
        mCard6h.InitCard(new List<int> { 1, 2, 3, 5, 7, 6, 9, 10, 11, 33 });
        mActionBtnGroup.SetActiveGroup(GROUP_DROP_U);
    }

    void UpdateTableInfo()
    {
        // Caption format: short game title, table name, then the blind rounded and formatted as
        // currency.
        string text = string.Format("{0}. Bàn:{1} - Cược:{2}",
                                    BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode),
                                    StaticData.tableName,
                                    BemUtil.FormatCurrencyAndRoundUp(mTableBlind));
        SetTableInfo(text);
    }

    /// <summary>
    /// Registers every button group once, with one shared click callback. The extra ActionItem
    /// flags on the arrange button are passed through unchanged. Virtual, so a subclass can
    /// register other groups.
    /// </summary>
    public virtual void CreateActionGroup()
    {
        ButtonBaseCallback buttonCallback = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> lstGroupStart = new List<ActionItem>
        {
            new ActionItem(ACTION_START, "Bắt đầu")
        };
		mActionBtnGroup.AddActionGroup(GROUP_START, lstGroupStart, buttonCallback);

        List<ActionItem> lstGroupReady = new List<ActionItem>
        {
			new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng")
        };
		mActionBtnGroup.AddActionGroup(GROUP_READY, lstGroupReady, buttonCallback);

        List<ActionItem> lstGroupNotReady = new List<ActionItem>
        {
            new ActionItem(ACTION_READY, "Sẵn sàng")
        };
		mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, lstGroupNotReady, buttonCallback);

        List<ActionItem> lstGroupEndGame = new List<ActionItem>
        {
           new ActionItem(ACTION_DONE_GAME, "Ván mới")
        };
		mActionBtnGroup.AddActionGroup(GROUP_END_GAME, lstGroupEndGame, buttonCallback);

        List<ActionItem> lstGroupDrop = new List<ActionItem>
        {
			new ActionItem(ACTION_DROP, "Đánh bài"),
			new ActionItem(ACTION_XEP_BAI, "Xếp", false, false, false, true)
        };
		mActionBtnGroup.AddActionGroup(GROUP_DROP, lstGroupDrop, buttonCallback);

        List<ActionItem> lstGroupU = new List<ActionItem>
        {
            new ActionItem(ACTION_U, "Ù"),
			new ActionItem(ACTION_DROP, "Đánh bài"),
			new ActionItem(ACTION_XEP_BAI, "Xếp", false, false, false, true)
        };
		mActionBtnGroup.AddActionGroup(GROUP_DROP_U, lstGroupU, buttonCallback);

        List<ActionItem> lstGroupGui = new List<ActionItem>
        {
            new ActionItem(ACTION_GUI, "Gửi bài"),
			new ActionItem(ACTION_NO_GUI, "Không gửi")
        };
		mActionBtnGroup.AddActionGroup(GROUP_GUI, lstGroupGui, buttonCallback);

        List<ActionItem> lstGroupDrawCatch = new List<ActionItem>
        {
			new ActionItem(ACTION_DRAW, "Bốc bài"),
			new ActionItem(ACTION_CATCH, "Ăn quân"),
			new ActionItem(ACTION_XEP_BAI, "Xếp", false, false, false, true)
        };
		mActionBtnGroup.AddActionGroup(GROUP_DRAW_CATCH, lstGroupDrawCatch, buttonCallback);

        List<ActionItem> lstGroupHa = new List<ActionItem>
        {
            new ActionItem(ACTION_HA, "Hạ bài")
        };
		mActionBtnGroup.AddActionGroup(GROUP_HA, lstGroupHa, buttonCallback);

        List<ActionItem> lstGroupXepBai = new List<ActionItem>
        {
			new ActionItem(ACTION_XEP_BAI, "Xếp", false, false, false, true)
        };
		mActionBtnGroup.AddActionGroup(GROUP_XEP_BAI, lstGroupXepBai, buttonCallback);

    }

	/// <summary>
	/// Linear search of the shared list. It returns -1 when the username is not seated.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username)
	{
		foreach(BasePlayer player in mArrPhomPlayer)
		{
			if(username == player.username)
			{
				return player.clientPos;
			}
		}

		return -1;
	}
		
    /// <summary>
    /// Server-bound branches show the delay loading box and then send one session request. Branches
    /// that check the selection show a toast instead and send nothing when the check fails.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();

        // These fixed ids are only used by the test-mode branch of ACTION_XEP_BAI below.
        List<int> defaultUCard = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

        switch(btnScript.buttonId)
        {
            case 11111:
                break;
            case 22222:
                break;
            case ACTION_XEP_BAI:
                if(mTestGame)
                {
                    mDeck.SetPlayerOnHandCard(9, defaultUCard);
                }
                else
                {
                    // While the ha group is active the hand is arranged with true, the same call
                    // XepPhomDeHaWithDelay makes when the ha phase begins. Otherwise it uses
                    // false.
                    if (mActionBtnGroup.mCurrentGroup == GROUP_HA)
                    {
                        mCard6h.XepBai(true);
                    }
                    else
                    {
                        mCard6h.XepBai(false);	
                    }	
                }
                break;
            case ACTION_SETTING:
				ShowHostActionMenu();
				break;
            case ACTION_DRAW:
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.PhomDrawCard();
                break;

            case ACTION_CATCH:

                // A catch needs exactly two hand cards that form a phom with the last dropped
                // card. A null list or any other count only produces a toast. For example, two
                // hand cards completing mLastDropCardId give a two-element list, and that list is
                // sent.
                List<int> listCardCanCatch = mCard6h.GetListCardCanMakePhomWithACardId(mLastDropCardId);

                if(listCardCanCatch != null && listCardCanCatch.Count == 2)
                {
                    ShowDelayLoadingBox();
                    BemContext.GetInstance().session.PhomCatchCard(listCardCanCatch);
                }
                else
                {
                    ShowToastMessage("Không thể ăn quân này");
                }

                break;

            case ACTION_HA:

                // A null list is treated as an invalid choice and only produces a toast, so no
                // request is sent.
                List<List<int>> listPhomCanHa = mCard6h.GetListPhomTotNhatSauKhiUserChon();
                if (listPhomCanHa == null)
                {
                    ShowToastMessage("Phỏm hạ phải có quân đã ăn");
                    break;
                }
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.PhomHa(listPhomCanHa);

                break;

            case ACTION_GUI:

                List<int> listCardCanGui = mCard6h.GetSelectedCard();
                
                // At least one raised card is needed before sending.
                if(listCardCanGui.Count > 0)
                {
                    ShowDelayLoadingBox();
                    BemContext.GetInstance().session.PhomGui(listCardCanGui);
                }
                else
                {
                    ShowToastMessage("Hãy chọn quân bài để gửi");
                }
                

                break;
            case ACTION_NO_GUI:
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.PhomDenyGui();
                break;
            case ACTION_U:
                
				// The best phom list is sent without another local check. The U button itself only
				// appears when SetOnTurn counted at least nine cards in these phoms.
				List<List<int>> listPhomTotNhat = mCard6h.GetListPhomTotNhat();
			

                ShowDelayLoadingBox();
                BemContext.GetInstance().session.PhomU(listPhomTotNhat);

                break;
            case ACTION_DROP:
                
                // Reuses the catch variable for the raised cards. Dropping needs exactly one
                // raised card, so zero or several only produce a toast.
                listCardCanCatch = mCard6h.GetSelectedCard();

                if(listCardCanCatch.Count == 1)
                {
                    int cardId = listCardCanCatch[0];
                    ShowDelayLoadingBox();
                    BemContext.GetInstance().session.PhomDropCard(cardId);
                }
                else
                {
                    ShowToastMessage("Hãy nhấc một quân bài lên để đánh");
                }

                break;

            case ACTION_START:
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.StartGame();
                break;
            case ACTION_READY:
            // Both buttons send the same toggle request, so the new ready state depends on the
            // current state, not on which button was pressed.
            case ACTION_NOT_READY:
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.ToggleReady();
                break;
            case ACTION_DONE_GAME:
                // Ends the round on this client only: the table and hand are cleared, and the
                // avatars are redrawn with ready status for non-hosts and a plain name for the
                // host.
                mGamePlaying = false;

                mDeck.Reset();
                mCard6h.ClearCard();

                foreach (BasePlayer player in mArrPhomPlayer)
                {
                    if(!player.isHost)
                    {
                        PlayerChangeReadyStatus(player.username, player.isReady);
                    }
                    else
                    {
                        SetNameOnAvatar(player.username);
                    }
                }

		        if (AmIHost())
		        {
					mActionBtnGroup.SetActiveGroup(GROUP_START);
		        }
		        else
		        {
					mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
		        }

                // A non-host sends a ready toggle straight after the reset, right after its
                // buttons were set to the not-ready group.
                if (!AmIHost())
                {
                    ShowDelayLoadingBox();
                    BemContext.GetInstance().session.ToggleReady();
                }
                break;
        }
    }

	/// <summary>
	/// Performs the same check and request as the ACTION_CATCH button branch, so a catch can be
	/// triggered without the button.
	/// </summary>
	public void CatchCard()
	{

		List<int> listCardCanCatch = mCard6h.GetListCardCanMakePhomWithACardId(mLastDropCardId);

		if(listCardCanCatch != null && listCardCanCatch.Count == 2)
		{
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.PhomCatchCard(listCardCanCatch);
		}
		else
		{
			ShowToastMessage("Không thể ăn quân này");
		}
	}

    /// <summary>
    /// Callback cho button của host
    /// </summary>
    protected override void ButtonActionHostClick(int btnId)
    {
        // The base handler runs first. Then id 1 opens the blind picker with the list from
        // BemUtil, and id 2 opens the kick dialog over the shared player list.
        base.ButtonActionHostClick(btnId);
        Debug.Log("------- Button Host Click:" + btnId);

        switch (btnId)
        {
        case 1: //Yeu cau cai bet
            List<long> listBlind = BemUtil.GetListBlind();
            ShowPanelSetBlind(listBlind, KoinBlindSet);
            break;
        case 2: //kick
            ShowKickDialog(mArrPhomPlayer);
            break;
    	}
    }

    void KoinBlindSet(long koin)
    {
        // The chosen blind is only sent here. The caption and mTableBlind change when
        // EVENT_PHOM_CHANGE_BLIND comes back.
        BemContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Giao dien khi co them nguoi joint ban
    /// </summary>
    /// <param name="bp">Bp.</param>
    public void PlayerJoin(BasePlayer bp)
    {
        // Depends on the seat map from SetupLayoutPhom. The player is added to the shared list, so
        // later lookups by name or position find it.
        bp.clientPos = (int)mapServerPosToClientPos[bp.serverPos];

        mArrPhomPlayer.Add(bp);
        ShowInfoOnAvatar(bp);

        CheckShowInvite();
    }

	protected override void PlayerChangeReadyStatus(string username, bool ready)
	{
		// Stores the new ready flag on the player entry. Only the local non-host user's buttons
		// follow it, switching between the ready and not-ready groups.
		base.PlayerChangeReadyStatus(username, ready);

		BasePlayer player = GetPlayer(username);
		player.isReady = ready;

		if(IsMe(username) && !AmIHost()) 
		{
			if (ready) 
			{
				mActionBtnGroup.SetActiveGroup(GROUP_READY);
			} 
			else 
			{
				mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
			}
		}
	}

    protected BasePlayer GetPlayer(string username)
    {
        // Linear search by username. It returns null when no seat matches.
        foreach(BasePlayer player in mArrPhomPlayer)
        {
            if (username == player.username)
            {
                return player;
            }
        }

        return null;
    }

    protected override BasePlayer GetPlayer(int clientPos)
    {
        // Linear search by client position. It returns null when the seat is empty.
        foreach (BasePlayer player in mArrPhomPlayer)
        {
            if (clientPos == player.clientPos)
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Nhan tat ca cac event dispatch tu server
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        // The base handler sees every event first. This switch then applies the game-specific
        // ones.
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case EVENT_PHOM_RESUME:

                // The resume ints are laid out as: turn index; state codes up to -1; local hand
                // ids up to -1; local dropped ids up to -1; caught ids up to -2; then phoms
                // separated by -2. For example {1, 57, -1, 4, 8, -1, 12, -1, -2} gives turn seat
                // 9, the drop state, hand {4, 8}, dropped {12}, and no caught cards or phoms.
                CommonVectorValue dataResume = (CommonVectorValue)kEvent.dataObject;
                List<long> listResume = dataResume.lstIntValue;

                //Xac dinh nguoi choi dang danh bai
                int[] arrServerPos = {0, 9, 6, 3};
                int turnIndex = (int)listResume[0];

                int serverPosTurn = -1;
                if (turnIndex >= 0)
                {
                    serverPosTurn = arrServerPos[turnIndex];
                }
                

                List<int> listEventResume = new List<int>();
                List<int> listCardDrop = new List<int>();
                List<int> listCardCatched = new List<int>();
                List<int> listCardOff = new List<int>();

                // snParse carries the start of the next section from loop to loop. Each loop moves
                // it just past the separator that ended its own section.
                int snParse = 1;

                for (int i = snParse; i < listResume.Count; i ++)
                {
                    int cardId = (int)listResume[i];
                    if (cardId == -1)
                    {
                        snParse = i + 1;
                        break;
                    }
                    else
                    {
                        listEventResume.Add((int)listResume[i]);
                        snParse = i + 1;
                    }
                }

                for (int i = snParse; i < listResume.Count; i ++)
                {
                    int cardId = (int)listResume[i];
                    if (cardId == -1)
                    {
                        snParse = i + 1;
                        break;
                    }
                    else
                    {
                        listCardDrop.Add((int)listResume[i]);
                        snParse = i + 1;
                    }
                }

                for (int i = snParse; i < listResume.Count; i ++)
                {
                    int cardId = (int)listResume[i];
                    if (cardId == -1)
                    {
                        snParse = i + 1;
                        break;
                    }
                    else
                    {
                        listCardOff.Add((int)listResume[i]);
                        snParse = i + 1;
                    }
                }

                // The caught-card section ends with -2 rather than -1, because that value also
                // opens the phom section.
                for (int i = snParse; i < listResume.Count; i ++)
                {
                    int cardId = (int)listResume[i];
                    if (cardId != -2)
                    {
                        listCardCatched.Add((int)listResume[i]);
                        snParse = i + 1;
                    }
                    else
                    {
                        snParse = i + 1;
                        break;
                    }
                }

                // Each -2 closes the current phom. A trailing phom without a final -2 is added by
                // the last-index check. For example [3, 4, 5, -2, 7, 8, 9] gives {3, 4, 5} and {7,
                // 8, 9}. When the list ends in -2 the reset phom is empty, so it is not added
                // twice.
                List<List<int>> listPhom = new List<List<int>>();
                List<int> onephom = new List<int>();
                for (int i = snParse; i < listResume.Count; i ++)
                {
                    int cardId = (int)listResume[i];
                    if (cardId == -2)
                    {
                        listPhom.Add(onephom);
                        onephom = new List<int>();
                    }
                    else
                    {
                        onephom.Add(cardId);
                    }

                    if(i == listResume.Count - 1 && onephom.Count > 0)
                    {
                        listPhom.Add(onephom);
                    }
                }

                // The timer always moves to the resumed turn. Buttons are restored only when that
                // turn is the local user's, using the first matching state in the order
                // draw/catch, drop, ha, gui.
                if (serverPosTurn >= 0)
                {
                    //Lay ra vi tri client tu serverpos
                    int clientPos = (int)mapServerPosToClientPos[serverPosTurn];
                    BasePlayer player = GetPlayer(clientPos);
                    SetOnTurn(player.username);

                    if(IsMe(player.username))
                    {
                        if (listEventResume.Contains(RESUME_STATE_DRAW_CATCH))
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_DRAW_CATCH);
                        }
                        else if (listEventResume.Contains(RESUME_STATE_DROP))
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                        }
                        else if (listEventResume.Contains(RESUME_STATE_HA))
                        {
                            // In the ha state the hand is rearranged 0.8 seconds later, while the
                            // ha buttons are shown at once.
                            StartCoroutine(XepPhomDeHaWithDelay(0.8f));
                            mActionBtnGroup.SetActiveGroup(GROUP_HA);
                        }
                        else if (listEventResume.Contains(RESUME_STATE_GUI))
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_GUI);
                        }
                    }
                }

                // The second section's ids are loaded into the local hand panel.
                mCard6h.InitCard(listCardDrop, false);

                // Caught cards are marked in the hand only when no phoms were parsed.
                if (listPhom.Count == 0)
                {
                    foreach (int cardId in  listCardCatched)
                    {
                        mCard6h.SetCatchedCard(cardId);
                    }
                }
               
                // The third section's ids are placed on the deck at client position 6, the local
                // seat.
                mDeck.SetPlayerOffHandCard(6, listCardOff);

                List<string> listResumeStr = dataResume.lstStringValue;
                // The last dropped card id arrives as a string. A failed parse keeps the previous
                // mLastDropCardId.
                if (listResumeStr.Count > 0)
                {
                    string lastCard = listResumeStr[0];
                    Debug.Log("resume------------ last card =" + lastCard);
                    int val;
                    bool ok = int.TryParse(lastCard, out val);
                    if (ok)
                    {
                        mLastDropCardId = val;
                    }
                }

                break;

            case EVENT_PHOM_NEW_HOST:

                // Strings hold the leaving user, the new host and the user on turn. The first int
                // is a reason code.
                CommonVectorValue dataNewHost = (CommonVectorValue)kEvent.dataObject;
                List<string> listUserNewHost = dataNewHost.lstStringValue;
                List<long> listReasonNewHost = dataNewHost.lstIntValue;

                string leaveUser = listUserNewHost[0];
                string newHost = listUserNewHost[1];
                string userOnTurn = listUserNewHost[2];

                // mHostName is compared before it is overwritten, so the toast fires only when the
                // local user has just become host.
                if (IsMe(newHost) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2);
                }

                mHostName = newHost;
                CheckShowHostIcon();

                long reason = listReasonNewHost[0];
                // Reason 1 sends a leaving local user back to SceneTables with StaticData.isKicked
                // set. If the leaving user is someone else, a toast is shown instead.
                bool ooMoney = (reason == 1);

                if (IsMe(leaveUser))
                {
                    if (ooMoney)
                    {
                        StaticData.isKicked = true;
                        UnityEngine.Application.LoadLevel("SceneTables");
                    }
                }
                else
                {
                    if (ooMoney)
                    {
                        string content = string.Format("{0} đã bị kick", GetPlayer(leaveUser).screenName);
                        ShowToastMessage(content);
                    }

                    // Removes only the first matching entry and breaks at once, because changing
                    // an ArrayList during foreach makes the next enumeration step throw.
                    foreach (BasePlayer removeInfo in mArrPhomPlayer)
                    {
                        if (removeInfo.username == leaveUser)
                        {
                            PlayerLeaveTable(removeInfo.clientPos);
                            mArrPhomPlayer.Remove(removeInfo);
                            break;
                        }
                    }

                    // Host flags are recomputed for every remaining player, and only the new
                    // host's avatar name is redrawn.
                    foreach (BasePlayer p in mArrPhomPlayer)
                    {
                        p.isHost = (p.username == newHost);

                        if (p.isHost)
                        {
                            SetNameOnAvatar(p.username);
                        }
                    }

                    // Between games the new host gets the start button, unless the new-game group
                    // is showing. During a game the turn is restored with EVENT_PHOM_NEW_HOST,
                    // which gives the draw/catch group if it is the local user's turn.
                    if (!mGamePlaying)
                    {
                        if(AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
                        {
                            mActionBtnGroup.SetActiveGroup(GROUP_START);
                        }
                    }
                    else
                    {
                        SetOnTurn(userOnTurn, EVENT_PHOM_NEW_HOST);
                    }
                }
                break;

            case EVENT_USER_JOIN_GAME:

                // Reuses the table-list parser on the join response, and only the first parsed
                // player is seated.
                JoinTableResponse arResp = (JoinTableResponse)kEvent.dataObject;
                ArrayList listJoin = TablesScene.ParseListPlayer(arResp);

                if (listJoin.Count > 0)
                {
                    BasePlayer joinPlayer = (BasePlayer)listJoin[0];
                    PlayerJoin(joinPlayer);
                }

                break;

            case EVENT_PHOM_CHANGE_BLIND:

                // The new blind is the first int. The caption is redrawn and the raw value is
                // shown in the toast.
                CommonVectorValue valuePhomChangeBlind = (CommonVectorValue)kEvent.dataObject;
                List<long> listPhomChangeBlind = valuePhomChangeBlind.lstIntValue;

                mTableBlind = listPhomChangeBlind[0];
                UpdateTableInfo();
                SoundMng.GetInstance().PlaySoundBlindChange();
				string msgBlind = string.Format("Bàn thay đổi mức cược mới : {0}", mTableBlind);
				ShowToastMessage(msgBlind);
				Debug.Log(msgBlind);
                break;

            case EVENT_USER_START_GAME:

                mGamePlaying = true;
                mMePlaying = true;
                // Cleared so the first SetOnTurn of the round always restarts a timer, even for
                // the same user who held the last turn.
                mUserOnTurn = string.Empty;

                CommonVectorValue valueStartGame = (CommonVectorValue)kEvent.dataObject;
                List<long> listStartCard = valueStartGame.lstIntValue;
                List<string> lstStartUser = valueStartGame.lstStringValue;
                string userOnTurnPhom = lstStartUser[0];

                // Every listed player is marked playing and not ready, and the avatar names are
                // redrawn.
                foreach (BasePlayer bp in mArrPhomPlayer)
                {
                    bp.isReady = false;
                    bp.isPlaying = true;
                    SetNameOnAvatar(bp.username);
                }

                SoundMng.GetInstance().PlaySoundDeal10();
                // The dealt ids arrive as longs and are converted for the hand panel. SetOnTurn
                // with the start event then gives the first player the drop or U group.
                mCard6h.InitCard(BemUtil.ConvertListLongToInt(listStartCard));

                SetOnTurn(userOnTurnPhom, kEvent.eventId);

                break;

            case EVENT_SHOW_HA:
                // Two timed coroutines: the hand is arranged at 0.8 seconds and the ha buttons
                // appear at 1.5 seconds, so the buttons come after the arrangement.
                StartCoroutine(XepPhomDeHaWithDelay(0.8f));
                StartCoroutine(ShowGroupHaWithDelay(1.5f));
                break;

            case EVENT_SHOW_GUI:
                // After one second the gui buttons appear and the hand suggests cards against the
                // partner phoms stored on the deck.
                StartCoroutine(MoveUpCardGuiWithDelay(1));
                break;

            case EVENT_USER_DROP:

                // The first int is the dropped card. Strings hold the dropping user, then the next
                // turn.
                CommonVectorValue valuePhomDrop = (CommonVectorValue)kEvent.dataObject;
                List<long> listPhomDrop = valuePhomDrop.lstIntValue;
                List<string> listUserPhomDrop = valuePhomDrop.lstStringValue;
                string userDrop = listUserPhomDrop[0];
                string userTurn = listUserPhomDrop[1];
                int dropCardId = (int)listPhomDrop[0];

                mLastDropCardId = dropCardId;

                SoundMng.GetInstance().PlaySoundDanhBai();

                // When the local user both dropped and holds the turn, the buttons are hidden.
                // Otherwise SetOnTurn with the drop event gives the next local player the
                // draw/catch group.
                if (IsMe(userDrop) && IsMe(userTurn))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                else
                {
                    SetOnTurn(userTurn, kEvent.eventId);
                }

                int clientPosDrop = GetPlayer(userDrop).clientPos;
                List<int> listCardId = mCard6h.GetListCardCanMakePhomWithACardId(mLastDropCardId);

                // The dropped card is drawn as catchable only if the local user is next, did not
                // drop it, and holds exactly two cards completing a phom with it. In every other
                // case the catch highlight is hidden.
                if (listCardId != null && listCardId.Count == 2 && IsMe(userTurn) && !IsMe(userDrop))
                {
                    mDeck.PlayerDropCard(clientPosDrop, dropCardId, true);
                }
                else
                {
                    mDeck.PlayerDropCard(clientPosDrop, dropCardId, false);
                    mDeck.HideCardCanCatch();
                }
                
                break;

            case EVENT_USER_DRAW_CARD: //Bóc bài

                CommonVectorValue valuePhomDraw = (CommonVectorValue)kEvent.dataObject;
                List<long> listPhomDraw = valuePhomDraw.lstIntValue;
                List<string> listUserPhomDraw = valuePhomDraw.lstStringValue;

                SoundMng.GetInstance().PlaySoundBocBai();

                string userDraw = listUserPhomDraw[0];
                int cardDrawId = -1;
                // The card id may be missing, and then it stays -1. Other seats do not need it,
                // because PlayerDrawCard takes only a position.
                if(listPhomDraw.Count >= 1)
                {
                    cardDrawId = (int)listPhomDraw[0];
                }

                int clientPosBoc = GetPlayer(userDraw).clientPos;

                // Client position 6 is the local hand, so the drawn id goes to mCard6h. Other
                // seats animate a draw on the deck.
                if (clientPosBoc == 6)
                {
                    mCard6h.DrawCard(cardDrawId);
                }
                else
                {
                    mDeck.PlayerDrawCard(clientPosBoc);
                }

                // SetOnTurn with the draw event gives the drawer the drop or U group, and any
                // catch highlight is removed.
                SetOnTurn(userDraw, kEvent.eventId);
                mDeck.HideCardCanCatch();

                break;

            case EVENT_USER_CATCH_CARD:  //An bài

                // Ints hold: card caught, money lost, catcher balance, loser balance, moved card
                // or -1, money won. Strings hold: catcher, then the users to move a card from and
                // to.
                CommonVectorValue valuePhomCatch = (CommonVectorValue)kEvent.dataObject;
                List<long> listPhomCatch = valuePhomCatch.lstIntValue;
                List<string> listUserPhomCatch = valuePhomCatch.lstStringValue;
                string userCatch = listUserPhomCatch[0];
                int catchCardId = (int)listPhomCatch[0];
                long moneyLose = listPhomCatch[1];
                long balanceCatcher = listPhomCatch[2];
                long balanceLoser = listPhomCatch[3];
                long moneyCatchFromPartner = listPhomCatch[5];

                int clientPosPerformCatch = GetPlayer(userCatch).clientPos;
                // The losing seat is found by which dropped pile holds the card. This has to
                // happen before the card is taken off the deck below.
                int clientPosLoseCard = mDeck.FindPosOfPlayerHasDropCard(catchCardId);

                UpdatePlayerBalance(clientPosPerformCatch, balanceCatcher);
                UpdatePlayerBalance(clientPosLoseCard, balanceLoser);

                mEffect.AddKoinEffectToPos(clientPosPerformCatch, moneyCatchFromPartner);
                mEffect.AddKoinEffectToPos(clientPosLoseCard, -moneyLose);

                SoundMng.GetInstance().PlaySoundAnQuan();

                // For another seat the deck moves the card itself. For the local seat the deck
                // removes the card and returns its position, and the hand animates the catch from
                // there.
                if (clientPosPerformCatch != 6)
                {
                    mDeck.PlayerCatchedCard(clientPosPerformCatch, clientPosLoseCard, catchCardId);
                }
                else
                {
                    Vector2 position = mDeck.RemoveOffHandCard(clientPosLoseCard, catchCardId);
                    mCard6h.CatchCard(catchCardId, position);
                }

                int cardMove = (int)listPhomCatch[4];
                // When a moved card id is present, it is shifted between the two named users'
                // areas with ChuyenCard.
                if(cardMove != -1)
                {
                    string userRemove = listUserPhomCatch[1];
                    string userAdd = listUserPhomCatch[2];

                    int clientPosRemovePhom = GetPlayer(userRemove).clientPos;
                    int clientPosAddPhom = GetPlayer(userAdd).clientPos;

                    mDeck.ChuyenCard(cardMove, clientPosRemovePhom, clientPosAddPhom);
                }

                SetOnTurn(userCatch, kEvent.eventId);

                break;

            case EVENT_USER_HA_PHOM:

                // Each laid-down phom arrives as a vector of longs and is converted to a list of
                // int ids.
                PhomListBo valueHaPhom = (PhomListBo)kEvent.dataObject;
                string haByUser = valueHaPhom.userHa;
                string turn = valueHaPhom.turn;
                List<List<int>> lstPhomHa = new List<List<int>>();
                List<CommonVectorValue> arrPhom = valueHaPhom.listPhom;


                foreach (CommonVectorValue phom in arrPhom)
                {
                    List<long> phomValue = phom.lstIntValue;
                    lstPhomHa.Add(BemUtil.ConvertListLongToInt(phomValue));
                }

                int clientPosHa = GetPlayer(haByUser).clientPos;

                // Laying down nothing on a seat that has no phoms yet shows the stt_chay effect on
                // that avatar.
                if (lstPhomHa.Count == 0 && !mDeck.IsPlayerAtPosHasHaPhom(clientPosHa))
                {
                    mEffect.AddOnAvatarEffectToPos(clientPosHa, "stt_chay");
                }
                

                if (lstPhomHa.Count > 0)
                {
                    Debug.Log("------- user " + haByUser + " got phoms: " + lstPhomHa.Count);
                    SoundMng.GetInstance().PlaySoundHaBai();

                    // The local seat uses its own deck method for laid-down phoms. Other seats
                    // pass their client position.
                    if (clientPosHa == 6)
                    {
                        mDeck.Player6hHaPhom(lstPhomHa);
                    }
                    else
                    {
                        mDeck.PlayerHaPhom(clientPosHa, lstPhomHa);
                    }
                }

                // An empty turn hides the buttons. Otherwise SetOnTurn with the ha event gives the
                // next local player draw/catch and shows the catch highlight when possible.
                if (turn == string.Empty)
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                else
                {
                    SetOnTurn(turn, kEvent.eventId);
                }

                break;

            case EVENT_USER_GUI_TO_USER:

                PhomSendCardResponse cardResp = (PhomSendCardResponse)kEvent.dataObject;

                string guiUser = cardResp.username;
                string nextTurn = cardResp.turn;
                List<PhomSendCard> lstGui = cardResp.lstSendCard;

                // Each send entry names its receiver. Its card ids are sorted in ascending order,
                // in place, before the deck animates them from sender to receiver.
                int clientPosPost = GetPlayer(guiUser).clientPos;

                SoundMng.GetInstance().PlaySoundDanhBai();
                foreach (PhomSendCard sc in lstGui)
                {
                    string toUser = sc.toUser;
                    List<int> arrCardId = sc.lstCardId;
                    arrCardId.Sort();
                    int clientPosGot = GetPlayer(toUser).clientPos;

                    mDeck.PlayerGuiCard(clientPosPost, clientPosGot, arrCardId);
                }

                if(nextTurn == string.Empty)
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
                else
                {
                    SetOnTurn(nextTurn, kEvent.eventId);
                }

                break;


            case EVENT_STOP_GAME: // quyet toan toan bo

                // Timers stop and mMePlaying is cleared at once, so later turn updates give this
                // user no buttons. The results are shown after the coroutine's delay.
                StopAllAvatarRunTime();
                mMePlaying = false;

                GambResultResponse result = (GambResultResponse)kEvent.dataObject;
                List<GambPlayerResult> arrResult = result.lstResult;

                StartCoroutine(ShowGameResult(arrResult));
                break;

        }

    }

    /// <summary>
    /// Waits, then shows the gui group and has the hand suggest cards against
    /// mDeck.mLstPhomOfPartner.
    /// </summary>
    public IEnumerator MoveUpCardGuiWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        mActionBtnGroup.SetActiveGroup(GROUP_GUI);
        mCard6h.SuggestCardGui(mDeck.mLstPhomOfPartner);
    }

    /// <summary>
    /// Waits, then arranges the hand in the mode used for laying phoms down.
    /// </summary>
    public IEnumerator XepPhomDeHaWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
		mCard6h.XepBai(true);
    }

    /// <summary>
    /// Waits, then shows the ha group.
    /// </summary>
    public IEnumerator ShowGroupHaWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        mActionBtnGroup.SetActiveGroup(GROUP_HA);
    }

    /// <summary>
    /// After two seconds, applies each result to seats 0, 3, 6 and 9 and finally shows the new-game
    /// group. Other seat values are skipped.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(2);

        SoundMng.GetInstance().PlaySoundWin();
        foreach (GambPlayerResult result in arrResult)
        {
            int point = result.point;
            string usn = result.username;
            long blc = result.balance;
            long diff = result.money;
            List<int> arrCardId = result.lstCardId;
            int bigWinner = result.bigWinner;

            bool isDen = false;
            bool isU = false;
            bool isU_Khan = false;
            bool isU_3K = false;
            bool isU_4K = false;
            bool isU_Tron = false;

            // bigWinner is a bit set: bit 0 den, bit 1 U, bit 2 U_Khan, bit 3 U_3K, bit 4 U_4K,
            // bit 5 U_Tron. For example 0x0A sets U and U_3K, so only stt_u_3k is shown, with no
            // win effect and no points status.
            isDen = ((bigWinner & 0x01) == 1);
            isU = ((bigWinner & 0x02) == 2);
            isU_Khan = ((bigWinner & 0x04) == 4);
            isU_3K = ((bigWinner & 0x08) == 8);
            isU_4K = ((bigWinner & 0x10) == 16);
            isU_Tron = ((bigWinner & 0x20) == 32);

            BasePlayer bp = GetPlayer(usn);

            if (bp != null)
            {
                int pos = bp.clientPos;
                if(pos == 0 || pos == 3 || pos == 9 || pos == 6)
                {
                    mEffect.AddKoinEffectToPos(pos, diff);
                    UpdatePlayerBalance(pos, blc);
                    // The final hands of other seats are shown on the deck. The local hand is left
                    // as it is.
                    if (pos != 6)
                    {
                        mDeck.SetPlayerOnHandCard(pos, arrCardId);
                    }
                    
                    // The win effect needs a positive money change and none of U, U_3K, U_4K or
                    // U_Khan.
                    if (diff > 0 && !isU && !isU_3K && !isU_4K && !isU_Khan)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_thang");
                    }
                    
                    if (isDen)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_den");
                    }

                    // Only one U effect is shown, chosen in the order 4K, 3K, U, Khan, Tron.
                    if (isU_4K)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_u_4k");
                    }
                    else if (isU_3K)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_u_3k");
                    }
                    else if (isU)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_u");
                    }
                    else if (isU_Khan)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_u_khan");
                    }
                    else if(isU_Tron)
                    {
                        mEffect.AddOnAvatarEffectToPos(pos, "stt_u_tron");
                    }
                    
                    if (!isU && !isU_3K && !isU_4K && !isU_Khan && !isDen)
                    {
                        string status = string.Empty;
                        // Point 1000 shows the Cháy text, a positive point shows the points, and
                        // zero or less leaves the status empty.
                        if (point != 1000)
                        {
                            if (point > 0)
                            {
                            	status = point + " điểm";
                            }
                        }
                        else
                        {
                        	status = "Cháy";
                        }
                        SetStatusOnAvatar(usn, status);
                        mEffect.AddPopStatusToPos(pos, status);
                    }
                }
                
            }
        }
        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
    }

    /// <summary>
    /// Set current turn
    /// </summary>
    /// <param name="turn"></param>
    public void SetOnTurn(string turn)
    {
        // Ignores an empty turn, and restarts the avatar timer only when the turn moves to a
        // different user. Buttons are left unchanged.
        if (turn == string.Empty)
        {
            return;
        }

        if (mUserOnTurn != turn)
        {
            StopAllAvatarRunTime();
            StartAvatarRunTime(GetPlayer(turn).clientPos);
        }

        mUserOnTurn = turn;
    }

    /// <summary>
    /// Same timer handling as the one-argument overload. Then, for the local user's turn, the
    /// button group is chosen from the event that passed the turn.
    /// </summary>
    public void SetOnTurn(string turn, int lastEventId)
    {
        if (turn == string.Empty)
        {
            return;
        }
        
        if (mUserOnTurn != turn)
        {
            StopAllAvatarRunTime();
            StartAvatarRunTime(GetPlayer(turn).clientPos);
        }

        mUserOnTurn = turn;

        //Xac dinh cac nut dieu khien

        if(IsMe(turn))
        {
            switch(lastEventId)
            {
                case EVENT_USER_START_GAME:
                case EVENT_USER_CATCH_CARD:
                case EVENT_USER_DRAW_CARD:
                    
                    // Counts the cards in the hand's best phoms. For example phoms of 3, 3 and 3
                    // make 9 and offer U alongside drop, while phoms of 3 and 4 make 7 and offer
                    // drop only.
                    List<List<int>> listPhomBest = mCard6h.GetListPhomTotNhat();
                    int cardCount = 0;
                    foreach(List<int> list in listPhomBest)
                    {
                        cardCount += list.Count;
                    }

                    bool uOk = false;
					if(cardCount >= 9)
					{
						uOk = true;
					}

                    if (uOk)
                    {
                        mActionBtnGroup.SetActiveGroup(GROUP_DROP_U);
                    }
                    else
                    {
                        mActionBtnGroup.SetActiveGroup(GROUP_DROP);
                    }
					break;

                case EVENT_USER_DROP:
                case EVENT_USER_GUI_TO_USER:
                case EVENT_PHOM_NEW_HOST:
                    // After another player's drop or send, or a host change mid-game, the local
                    // user starts the turn with draw or catch.
                    mActionBtnGroup.SetActiveGroup(GROUP_DRAW_CATCH);
                    break;
                    
                case EVENT_USER_HA_PHOM:
                    mActionBtnGroup.SetActiveGroup(GROUP_DRAW_CATCH);
                    // After a lay-down, the last dropped card is highlighted on the deck when
                    // exactly two hand cards complete a phom with it.
                    List<int> listCardCanCatch = mCard6h.GetListCardCanMakePhomWithACardId(mLastDropCardId);
                    if (listCardCanCatch != null && listCardCanCatch.Count == 2)
                    {
                        mDeck.ShowCardCanCatch(mLastDropCardId);
                    }
                    break;

                default:
                    // Any other event id gives the local turn only the arrange button.
                    mActionBtnGroup.SetActiveGroup(GROUP_XEP_BAI);
                    break;
            }
        }
        else
        {
            //Xac dinh cac nut dieu khien
            if (mMePlaying)
            {
                // While another user holds the turn, a playing local user keeps only the arrange
                // button. A spectator's buttons are left unchanged.
                mActionBtnGroup.SetActiveGroup(GROUP_XEP_BAI);
            }
        }
    }

}
