/*
 * Runs the table scene for Tiến Lên and for games whose code contains "sam", on top of Gamb4Scene.
 * Start builds the layout from StaticData.listPlayer, maps server seats to client seats and
 * creates the deck, hand and effect panels. Server events arrive in OnDispatch by event id and
 * update the shared player list, the turn, the hand (mCard6h) and the table (mDeck). Button
 * presses go through ButtonActionClick, which sends session requests behind a loading box until
 * the server replies with an event. Every card list entering or leaving the scene passes through
 * two inverse switch tables between server ids and render ids, and mEndRound and mGamePlaying
 * carry round state from event to event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

/// <summary>
/// Game Scene for Tiến Lên And Samcoloc
/// </summary>
public class GameTienlen : Gamb4Scene
{
	private const int DEPTH_CARD_6h = 10;
	/// <summary>
	/// Panel depths for NGUI, where a higher depth draws on top: the deck panel (14) draws over the
	/// effect panel (11), and both draw over the hand panel, which SetupLayoutTienlen gives depth
	/// 0.
	/// </summary>
	private const int DEPTH_EFFECT = 11;
	private const int DEPTH_DECK = 14;

	/// <summary>
	/// Keys under which CreateActionGroup registers button sets in mActionBtnGroup; SetActiveGroup
	/// switches between them by these values.
	/// </summary>
	private const int GROUP_START = 0;
	private const int GROUP_READY = 1;
	private const int GROUP_NOT_READY = 2;
	private const int GROUP_END_GAME = 4;

	private const int GROUP_DANH_SKIP = 5;
	private const int GROUP_DANH = 6;
	private const int GROUP_NONE = 7;

	/// <summary>
	/// Button ids stored on each ActionItem; ButtonActionClick reads them back from
	/// ButtonBaseScript.buttonId to choose what to send.
	/// </summary>
	private const int ACTION_NONE = 0;
	private const int ACTION_START = 1;
	private const int ACTION_READY = 2;
	private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
	private const int ACTION_DANH = 5;
	private const int ACTION_SKIP = 6;
	private const int ACTION_SETTING = 7;

	/// <summary>
	/// Holds the same ArrayList object as StaticData.listPlayer, so PlayerJoin and the leave event
	/// change that shared list as well.
	/// </summary>
	protected ArrayList mArrTlPlayer;
	protected TienlenDeck mDeck;
	protected CardDragDropScript mCard6h;

	/// <summary>
	/// Current stake shown in the table info line; set from StaticData at setup and replaced by
	/// event 12.
	/// </summary>
	protected long mTableBlind;

	/// <summary>
	/// When true, SetupLayoutTienlen calls TestGame, and the start and play buttons run local
	/// effect demos instead of sending requests.
	/// </summary>
	protected bool mTestGame;//to chạy đc debug game
	/// <summary>
	/// True when the next player to act opens a new round; SetOnTurn then offers only the play
	/// button. Events 8, 13, 17 and 18 set it.
	/// </summary>
	protected bool mEndRound = true;

    public override void Start()
    {
        base.Start();
		SetupLayoutTienlen();
    }

    private void SetupLayoutTienlen()
    {
		// Without a player list the method returns early unless test mode is on, leaving mDeck,
		// mCard6h and mEffect unset.
		mArrTlPlayer = StaticData.listPlayer;

		mTestGame = false;
		if (mArrTlPlayer == null && !mTestGame) {
			return;
		}

		// Server seat 6 is the fallback when the logged-in username is not in the list; the last
		// matching entry wins.
		int myServerPos = 6;
		if (mArrTlPlayer != null) {
			foreach (TienlenPlayer bp in mArrTlPlayer) 
			{
				if (bp.username == BemContext.GetInstance ().mInfo.username) {
					myServerPos = bp.serverPos;
				}
			}
		}

		// Must run before the loop below, which reads mapServerPosToClientPos for every player's
		// serverPos.
		CalculateGamePostionMapping(myServerPos);

		//avatar
		mGamePlaying = false;
		HideAllAvatar();

		string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
		// The card-left counter on other avatars is shown only for non-"sam" game codes, here and
		// in events 13 and 18.
		bool isSam = gameCode.Contains("sam");

		if (mArrTlPlayer != null) {
			foreach (TienlenPlayer bp in mArrTlPlayer) 
			{
				// One player with isPlaying marks the whole table as in play, which later hides
				// all action buttons.
				if (bp.isPlaying) {
					mGamePlaying = true;
				}
				int clientPos = (int)mapServerPosToClientPos[bp.serverPos];
				bp.clientPos = clientPos;
				ShowInfoOnAvatar(bp);

                // Shows a counter only when the player still holds cards.
                if (bp.numCardLeft > 0 && !isSam)
                    ShowCardLeft(clientPos, bp.numCardLeft);

				if(bp.isHost){
					mHostName = bp.username;
				}
			}	
		}

		CheckShowInvite();
		CheckShowHostIcon();
		//button
		CreateActionGroup();

		//deck
		GameObject goUIroot = GameObject.Find ("UI Root");
		// Each panel is a new child of "UI Root" with its own UIPanel, so its depth decides
		// layering against the other panels.
		GameObject goPanelDeck = NGUITools.AddChild (goUIroot);
		goPanelDeck.name = "PanelDeck";
		UIPanel panelDeck = goPanelDeck.AddComponent<UIPanel> ();
		panelDeck.depth = DEPTH_DECK;
		mDeck = goPanelDeck.AddComponent<TienlenDeck> ();
		// Lets the deck find avatar screen positions, so dropped and shown cards can be placed at
		// the right seat.
		mDeck.GetAvatarScreenPos = new GambDeck.GetAvatarScreenPositionDelegate (GetAvatarScreenPosition);
	
		//card 6H 
		GameObject goPanel6H = NGUITools.AddChild (goUIroot);
		goPanel6H.name = "PanelCard6h";
		UIPanel panel6H = goPanel6H.AddComponent<UIPanel> ();
		panel6H.depth = 0;
		mCard6h = goPanel6H.AddComponent<CardDragDropScript> ();
		// The hand component is switched into Tiến Lên mode before any InitCard call from test
		// mode or events 13 and 33.
		mCard6h.SetModeTienlen ();

		//effect
		GameObject goPanelEffect= NGUITools.AddChild (goUIroot);
		goPanelEffect.name = "PanelEffect";
		UIPanel panelEffect= goPanelEffect.AddComponent<UIPanel> ();
		panelEffect.depth = DEPTH_EFFECT;
		mEffect = goPanelEffect.AddComponent<EffectPanel> ();
		// Same delegate as the deck, so effects pop up at the avatar of the given client position.
		mEffect.getAvatarScreenPos = new EffectPanel.GetAvatarScreenPositionDelegate(GetAvatarScreenPosition);

		mTableBlind = StaticData.tableBlind;
		UpdateTableInfo ();

		// A table already in play gets no buttons; otherwise the host gets Start and others get
		// Ready.
		if (mGamePlaying) {
			mActionBtnGroup.SetActiveGroup (GROUP_NONE);
			// The waiting toast is left out when resuming, since the resume request below restores
			// this player's own game.
			if(!StaticData.isResume){
				ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
			}
		} else {

			if (AmIHost ()) {
				mActionBtnGroup.SetActiveGroup (GROUP_START);
			} else {
				mActionBtnGroup.SetActiveGroup (GROUP_NOT_READY);
			}	
		}


		if(StaticData.isResume){
			// The flag is cleared before ResumeGame so a later scene load does not resume a second
			// time.
			StaticData.isResume = false;
			BemContext.GetInstance ().session.ResumeGame ();
		}


		if (mTestGame) {
			TestGame ();
		}
    }

	private void TestGame(){
		// Sample hand in render ids for offline layout checks; it bypasses the id conversion.
		mCard6h.InitCard (new List<int>(new int[]{1, 2, 3, 4, 5, 6, 7, 45, 47, 49}));
		mActionBtnGroup.SetActiveGroup (GROUP_START);
	}

	private void UpdateTableInfo(){
		// Builds "<short title>. Bàn:<table name> - Cược:<formatted blind>" from the current game
		// code, StaticData.tableName and mTableBlind.
		string tableInfo = string.Format ("{0}. Bàn:{1} - Cược:{2}",BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode),StaticData.tableName, BemUtil.FormatCurrency (mTableBlind));
		Debug.Log ("------- Game code:" + BemUtil.GetShortGameTitleFromCode (BemContext.GetInstance ().mInfo.currentGameCode));
		SetTableInfo (tableInfo);
	}


	/// <summary>
	/// Registers every button group with one shared callback and leaves GROUP_DANH_SKIP active; the
	/// caller in SetupLayoutTienlen then picks the real group.
	/// </summary>
	public virtual void CreateActionGroup(){
		ButtonBaseCallback cb = new ButtonBaseCallback(ButtonActionClick);

		List<ActionItem> arrItem1 = new List<ActionItem>();
		arrItem1.Add(new ActionItem(ACTION_START,"Bắt đầu"));
		// Empty-text settings item beside Start; its id ACTION_SETTING opens the host menu.
		arrItem1.Add(new ActionItem(ACTION_SETTING, string.Empty, null, true, false));
		mActionBtnGroup.AddActionGroup(GROUP_START, arrItem1, cb);

		List<ActionItem> arrItem2 = new List<ActionItem>();
		arrItem2.Add(new ActionItem(ACTION_NOT_READY,"Bỏ sẵn sàng"));
		mActionBtnGroup.AddActionGroup(GROUP_READY, arrItem2, cb);

		List<ActionItem> arrItem3 = new List<ActionItem>();
		arrItem3.Add(new ActionItem(ACTION_READY,"Sẵn sàng"));
		mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, arrItem3,cb);

		List<ActionItem> arrItem4 = new List<ActionItem>();
		arrItem4.Add(new ActionItem(ACTION_DONE_GAME,"Ván mới"));
		mActionBtnGroup.AddActionGroup(GROUP_END_GAME, arrItem4,cb);

		//action_drop_skip
		List<ActionItem> arrItem6 = new List<ActionItem>();
		arrItem6.Add(new ActionItem(ACTION_DANH,"Đánh bài"));
		// Two items flagged isNone sit between the play and skip buttons in the group's item list.
		ActionItem itemEmpty2 = new ActionItem();
		itemEmpty2.isNone = true;
		ActionItem itemEmpty3 = new ActionItem();
		itemEmpty3.isNone = true;
		arrItem6.Add (itemEmpty2);
		arrItem6.Add (itemEmpty3);
		arrItem6.Add(new ActionItem(ACTION_SKIP,"Bỏ lượt"));
		mActionBtnGroup.AddActionGroup(GROUP_DANH_SKIP, arrItem6,cb);

		//action_hightlight_card
		List<ActionItem> arrItem7 = new List<ActionItem>();
		arrItem7.Add(new ActionItem(ACTION_DANH,"Đánh bài"));
		mActionBtnGroup.AddActionGroup(GROUP_DANH, arrItem7,cb);

		mActionBtnGroup.SetActiveGroup (GROUP_DANH_SKIP);
	}

	/// <summary>
	/// Linear scan of the player list; returns -1 when the username is absent, which ShowGameResult
	/// filters out with its seat check.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username)
	{
		foreach (BasePlayer bp in mArrTlPlayer) {
			if (username == bp.username) {
				return bp.clientPos;
			}
		}
		return -1;
	}

	/// <summary>
	/// Stores the ready flag on the player and, for the local non-host player only, swaps between
	/// the Unready and Ready buttons to match.
	/// </summary>
	protected override void PlayerChangeReadyStatus (string username, bool ready)
	{
		base.PlayerChangeReadyStatus (username, ready);
		BasePlayer bp = GetPlayer (username);
		bp.isReady = ready;

		if (IsMe(username) && !AmIHost ()) {
			if(ready){
				mActionBtnGroup.SetActiveGroup (GROUP_READY);
			}else{
				mActionBtnGroup.SetActiveGroup (GROUP_NOT_READY);
			}	
		}
	}

	/// <summary>
	/// Returns the first player with this username, or null when none matches.
	/// </summary>
	protected BasePlayer GetPlayer(string username){
		foreach (BasePlayer bp in mArrTlPlayer) {
			if (username == bp.username) {
				return bp;
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan keyed on client position, used to map a turn seat or avatar back to a player.
	/// </summary>
	protected override BasePlayer GetPlayer(int clientPos){
		foreach (BasePlayer bp in mArrTlPlayer) {
			if (clientPos == bp.clientPos) {
				return bp;
			}
		}
		return null;
	}

	private void PlayerJoin(TienlenPlayer bp){
		// clientPos is set before ShowInfoOnAvatar so the newcomer's avatar is filled at the right
		// seat.
		int clientPos = (int)mapServerPosToClientPos[bp.serverPos];
		bp.clientPos = clientPos;
		mArrTlPlayer.Add(bp);
		ShowInfoOnAvatar(bp);
		CheckShowInvite ();
	}

	//newturn
	public void SetOnTurn(string turn){

		// An empty turn name leaves the current timers and buttons untouched.
		if (turn == string.Empty)
			return;

		// Stops every avatar timer first so only the player whose turn it is shows one.
		StopAllAvatarRunTime ();

		BasePlayer bp = GetPlayer (turn);
		// An unknown username returns after the timers have been stopped, so no avatar keeps
		// running.
		if (bp == null)
			return;

		StartAvatarRunTime (bp.clientPos);
		if (IsMe (turn)) {// đến lượt tôi đánh
			if (mEndRound) {//end round
				mActionBtnGroup.SetActiveGroup(GROUP_DANH);
			} else {//mid round
				mActionBtnGroup.SetActiveGroup(GROUP_DANH_SKIP);
			}

		} else {
			mActionBtnGroup.SetActiveGroup (GROUP_NONE);
		}

	}

    /// <summary>
    /// Sends a session request for each button and shows a loading box until the reply event
    /// arrives; the UI then changes in OnDispatch, except for ACTION_DONE_GAME, which resets the
    /// table locally.
    /// </summary>
    protected virtual void ButtonActionClick(GameObject goBtn)
	{
		ButtonBaseScript btn = goBtn.GetComponent<ButtonBaseScript>();

        Debug.Log("------ button action click :" + btn.buttonId);

        switch (btn.buttonId)
        {
		// Both ready buttons send the same toggle; the server's ready event then calls
		// PlayerChangeReadyStatus, which picks the next button set.
		case ACTION_NOT_READY://ready
		case ACTION_READY://ready
			ShowDelayLoadingBox();
			BemContext.GetInstance ().session.ToggleReady ();
			break;
		case ACTION_START://start game

			if (mTestGame) {

				mEffect.AddChatToPos (0, "This is test message");
				mEffect.AddChatToPos (3, "This is test message");
				mEffect.AddChatToPos (9, "This is test message");
				mEffect.AddChatToPos (6, "This is test message");

			} else {
				ShowDelayLoadingBox();
				BemContext.GetInstance ().session.StartGame ();
			}			
			break;
		case ACTION_DANH:
			if (mTestGame) {
				float offset = mEffect.AddEffectToPos(3,"mb_sapbachi");
				mEffect.AddEffectToPos(6,"mb_mauthau");
				mEffect.AddEffectToPos(9,"mb_sanhrong");
				mEffect.AddEffectToPos(0,"mb_tuquychigiua");

				mEffect.AddKoinEffectToPos(3,123456L,-offset);
				mEffect.AddKoinEffectToPos(6,-123583L,-offset);
				mEffect.AddKoinEffectToPos(9,-4444L,-offset);
				mEffect.AddKoinEffectToPos(0,-11L,-offset);
			} else {
				// The hand returns render ids, so they are converted to server ids before
				// TLDropCard; an empty selection only shows a toast and sends nothing.
				List<int> arrSelectedCard = mCard6h.GetSelectedCard ();
				if (arrSelectedCard.Count > 0) {
					List<int> arrCardTienLenId = ConvertCardRenderToTienLen (arrSelectedCard);
					ShowDelayLoadingBox();
					BemContext.GetInstance ().session.TLDropCard (arrCardTienLenId);
				} else {
					ShowToastMessage ("Hãy chọn quân bài để đánh");
				}
			}

			break;
		case ACTION_SKIP:
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.TLSkipTurn();
			break;
		case ACTION_DONE_GAME:
			// Clears the finished hand and table locally and restores each avatar: non-hosts get
			// their ready mark redrawn, and the host gets a plain name.
			mGamePlaying = false;
			mDeck.ClearCardOnTable ();
			mCard6h.ClearCard ();
			foreach (BasePlayer bp in mArrTlPlayer) {
				if (!bp.isHost) {
					PlayerChangeReadyStatus (bp.username, bp.isReady); //show check ready
				} else {
					SetNameOnAvatar (bp.username);
				}
			}
			// This overrides any group PlayerChangeReadyStatus set for the local player in the
			// loop above.
			if (AmIHost ()) {
				mActionBtnGroup.SetActiveGroup (GROUP_START);
			} else {
				mActionBtnGroup.SetActiveGroup (GROUP_NOT_READY);
			}

			// A non-host player re-sends ready at once so the next game can start without another
			// press.
			if(!AmIHost()){
                ShowDelayLoadingBox();
				BemContext.GetInstance ().session.ToggleReady();
			}
			break;

		case ACTION_SETTING://show setting menu of host
			ShowHostActionMenu ();
			break;

        }
    }

	/// <summary>
	/// Host menu handler: id 1 opens the blind picker, id 2 opens the kick dialog with the current
	/// player list.
	/// </summary>
	protected override void ButtonActionHostClick (int btnId)
	{
		base.ButtonActionHostClick (btnId);
		Debug.Log ("------- Button Host Click:" + btnId);

		switch (btnId) {
		case 1://set table blind
			// The offered blinds come from the local balance; the chosen value reaches
			// KoinBlindSet and goes to the server through SetBlind.
			List<long> arrBlindList = BemUtil.GetBlindFixedValue(BemContext.GetInstance().mInfo.GetBalance());
			ShowPanelSetBlind (arrBlindList, KoinBlindSet);
			break;
		case 2://kick player
			ShowKickDialog (mArrTlPlayer);
			break;
		}
	}

	private void KoinBlindSet(long koin){
		BemContext.GetInstance ().session.SetBlind (koin);
	}

    public override void OnDispatch(KEvent kEvent)
    {
		// The base dispatcher runs first, then this switch handles the table-specific event ids.
		base.OnDispatch (kEvent);

        switch (kEvent.eventId)
        {
		case 33://current card
			// Layout: index 0 holds the server turn (-1 for none), then the hand cards up to a -1
			// separator, then the table cards. Example [2, 5, 9, -1, 30, 31]: iTurn = mapTurn[2] =
			// 6, hand [5, 9], indexLastCard6H = 4, table [30, 31].
			CommonVectorValue valuesValue = (CommonVectorValue)kEvent.dataObject;
			List<long> arrValue = valuesValue.lstIntValue;
			int serverTurn = (int)arrValue [0];
			// Turns the server turn index into the seat key used with mapServerPosToClientPos; a
			// negative turn leaves iTurn at -1 and no turn is set.
			int[] mapTurn = { 0, 9, 6, 3 };
			int iTurn = -1;
			if (serverTurn >= 0) {
				iTurn = mapTurn [serverTurn];
			}

            int indexLastCard6H = 0;
            List<int> arrCard6H = new List<int>();
            List<int> arrCardOnTable=new List<int>();

            // Card 6h
            for (int i = 1; i < arrValue.Count; i ++ )
			{
				int cardId = (int)arrValue [i];
                if (cardId != -1)
                    arrCard6H.Add(cardId);
                else
                {
                    // Table cards start one past the separator, so the -1 itself is never added to
                    // either list.
                    indexLastCard6H = i + 1;
                    break;
                }
            }

            // Card on Table
            for (int i = indexLastCard6H; i < arrValue.Count; i ++ )
            {
                int cardId = (int)arrValue[i];
                arrCardOnTable.Add(cardId);
            }

            if (iTurn >=0)
			{
				int clientPosTurn = (int)mapServerPosToClientPos[iTurn];
				SetOnTurn(GetPlayer(clientPosTurn).username);
			}
				

			List<int> arrCard6HRender = ConvertCardTienLenToRender (arrCard6H);
			List<int> arrCardOnTableRender = ConvertCardTienLenToRender (arrCardOnTable);

			// Both lists are converted to render ids first; the hand is rebuilt and the table
			// cards are placed directly.
			mCard6h.InitCard (arrCard6HRender, false);
			mDeck.SetCardOnTable (arrCardOnTableRender);
			break;

		case 7://join table
			JoinTableResponse jtResponse = (JoinTableResponse)kEvent.dataObject;
			// Only the first parsed player is taken as the newcomer.
			ArrayList arrPlayer = TablesScene.ParseListPlayer(jtResponse);
			if (arrPlayer.Count > 0) {
				TienlenPlayer bp = (TienlenPlayer)arrPlayer[0];
				PlayerJoin (bp);
			}

			break;
		case 12://table blind change

			CommonVectorValue valuesValueBlind = (CommonVectorValue)kEvent.dataObject;
			List<long> arrValueBlind = valuesValueBlind.lstIntValue;
			// The first long value is the new stake; the info line is rebuilt and the toast prints
			// the raw number.
			mTableBlind = arrValueBlind[0];
			UpdateTableInfo();
			SoundMng.GetInstance().PlaySoundBlindChange();
			ShowToastMessage(string.Format("Bàn thay đổi mức cược mới : {0}",mTableBlind));
			break;

		case 8://user leave table
			// Strings: [0] leaving user, [1] new host, [2] user to act next. Longs: [0] kick flag,
			// [1] end-round flag, each 1 meaning true.
			CommonVectorValue valuesLeave = (CommonVectorValue)kEvent.dataObject;
			List<string> arrStrLeave = valuesLeave.lstStringValue;
			List<long> arrIntLeave = valuesLeave.lstIntValue;
			string usernameNeedUpdate = arrStrLeave[0];
			string hostcode = arrStrLeave[1];
            string turnUserCode = arrStrLeave[2];
            int isKick = (int)arrIntLeave[0];
			bool isKicked = (isKick == 1);
			int isEndRound = (int)arrIntLeave[1];
			mEndRound = (isEndRound == 1);
			// Compared before mHostName is overwritten below, so the toast fires only when the
			// host role passes to the local player.
			bool isHostNewcomer = IsMe(hostcode) && !IsMe(mHostName);

			if(isHostNewcomer){
				ShowToastMessage("Bạn đã thành chủ bàn",2.0f);
			}
			mHostName = hostcode;
			CheckShowHostIcon ();

			// A kicked local player sets StaticData.isKicked and returns to the table list; a
			// local player leaving without a kick only has the counter hidden below.
			if (IsMe (usernameNeedUpdate)) {
                if (isKicked)
                {
					StaticData.isKicked = true;
                    Application.LoadLevel("SceneTables");
                }
			} else {
                if (isKicked)
                {
					string msg = string.Format("{0} đã bị kick", GetPlayer(usernameNeedUpdate).screenName);
					ShowToastMessage(msg);
                }
							

				// The loop breaks right after Remove, because continuing to enumerate the
				// ArrayList after changing it would throw.
				foreach (BasePlayer bp in mArrTlPlayer) {
					if (bp.username == usernameNeedUpdate) {
						HideCardLeft (bp.clientPos);
						PlayerLeaveTable (bp.clientPos);
						mArrTlPlayer.Remove (bp);
						break;
					}
				}

				foreach(BasePlayer bp in mArrTlPlayer){
					// Recomputes isHost on every remaining player from hostcode, so at most the
					// one named player keeps the flag.
					bp.isHost = (bp.username == hostcode);
					if (bp.isHost) {
						SetNameOnAvatar (bp.username);
					}
				}

				// During play the next turn is set, and on a round end the dropped cards are
				// cleared; between games a host gets Start unless result buttons are showing.
				if (mGamePlaying) {
					SetOnTurn (turnUserCode);

					if(mEndRound){//clear card on table
						mDeck.ClearDropCard();
					}
				} else {
					if (AmIHost ()) {
						if(mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
							mActionBtnGroup.SetActiveGroup(GROUP_START);
					}		
				}
			}
			CheckShowInvite ();

			// Only the local player is still in the list at this point, since other leavers were
			// removed above, so this lookup matters only in the local case.
			int clientPosLeave = GetClientPositionFromUsername (usernameNeedUpdate);
			if (IsMe (usernameNeedUpdate)) {
				HideCardLeft (clientPosLeave);
			}
			break;

		case 13://start game
			// A new game always opens a fresh round, so the first player to act gets only the play
			// button.
			mGamePlaying = true;
			mMePlaying = true;
			mEndRound = true;
			CommonVectorValue valuesValue2 = (CommonVectorValue)kEvent.dataObject;
			List<long> cardsInt = valuesValue2.lstIntValue;
			List<string> cardsString = valuesValue2.lstStringValue;
			// Longs are the dealt hand in server ids; for non-"sam" games strings[0] names the
			// player who acts first.
			List<int> arrCard = ConvertCardTienLenToRender(BemUtil.ConvertListLongToInt (cardsInt));

			//remove result
			foreach(BasePlayer bp in mArrTlPlayer){
				bp.isReady = false;
				SetNameOnAvatar(bp.username);
			}

			SoundMng.GetInstance().PlaySoundDeal13();
			mCard6h.InitCard (arrCard);

            if (!BemContext.GetInstance().mInfo.currentGameCode.Contains("sam"))
            {
                string user3c = cardsString[0];
                SetOnTurn(user3c);
            }
            else
            {
                // "sam" games hand the first turn to this hook instead of reading strings[0].
                TweekStartGameForSam();
            }

            //display cardleft
            string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
            bool isSam = gameCode.Contains("sam");
            if (!isSam)
            {
                foreach (BasePlayer bp in mArrTlPlayer)
                {
                    if (!IsMe(bp.username))
                    {
                        string username = bp.username;
                        int clientPos = GetClientPositionFromUsername(username);
                        // Every other player starts with 13 cards on the counter; the local hand
                        // is shown by mCard6h instead.
                        ShowCardLeft(clientPos, 13);
                    }
                }
            }

			break;

		case 17://skip turn
			// Strings: [0] skipper, [1] next user. Longs: [0] end-round flag (1 clears the dropped
			// cards before the next turn).
			CommonVectorValue valuesValue3 = (CommonVectorValue)kEvent.dataObject;
			List<long> arrValueSkip = valuesValue3.lstIntValue;
			List<string> arrUsernameSkip = valuesValue3.lstStringValue;

			string username2 = arrUsernameSkip[0];
			string usernameNextTurn = arrUsernameSkip[1];
			long endround = arrValueSkip[0];
			mEndRound = (endround == 1);

			if (mEndRound)
				mDeck.ClearDropCard ();

			int clientPosSkip = GetClientPositionFromUsername (username2);
			mEffect.AddPopStatusToPos (clientPosSkip, "Bỏ lượt");
			SetOnTurn (usernameNextTurn);
			break;

		case 18://drop card
			// Longs are the dropped cards. Strings: [0] dropper, [1] next user, [3] "1" when the
			// drop wins the round, [4] dropper's cards left, and [5]–[9] the money fields read
			// when the round is won.
			CommonVectorValue valuesValue4 = (CommonVectorValue)kEvent.dataObject;
			List<long> arrValueDrop = valuesValue4.lstIntValue;
			List<string> arrUsernameDrop = valuesValue4.lstStringValue;
			string username4 = arrUsernameDrop [0];
			string usernamenext = arrUsernameDrop [1];

			bool isWinRoundDrop = (arrUsernameDrop[3] == "1");
			// Any drop means the next player must beat it, so skip stays available.
			mEndRound = false;
			string cardleftStr = arrUsernameDrop [4];
			int cardleft = int.Parse(cardleftStr);

			List<int> arrCardDrop = ConvertCardTienLenToRender (BemUtil.ConvertListLongToInt (arrValueDrop));
			SoundMng.GetInstance ().PlaySoundDanhBai ();

            string gameCode4 = BemContext.GetInstance().mInfo.currentGameCode;
            bool isSam4 = gameCode4.Contains("sam");

			if (IsMe (username4)) {
				// The local drop animates from seat 6 with card info taken from the hand, while
				// other seats pass null and animate from their avatar.
				List<CardInfo> arrCardInfo = mCard6h.GetCardsInfo (arrCardDrop, true);
				mDeck.PlayerDropCard (6, arrCardDrop, arrCardInfo);

                if (cardleft == 1 && isSam4)
                {
                    mEffect.AddPopStatusToPos(6, "Báo 1");
                }
			} else {
				int clientPos = GetPlayer (username4).clientPos;
				mDeck.PlayerDropCard (clientPos, arrCardDrop, null);

                // With cards left, "sam" games pop "Báo 1" at exactly one card; at zero the avatar
                // status reads "Hết bài".
                if (cardleft > 0)
				{
                    if (cardleft == 1 && isSam4)
                    {
						mEffect.AddPopStatusToPos(clientPos, "Báo 1");
                    }
				}
				else
				{
					GameObject goAvatar = (GameObject)mapClientPosToAvatar [clientPos];
					AvatarScript avatar = goAvatar.GetComponent<AvatarScript> ();
					avatar.SetStatus ("Hết bài");
				}
			}

			SetOnTurn (usernamenext);

			if (isWinRoundDrop) {
				// On a won round: [5] amount taken from usernamecheat, [6] dropper's new balance,
				// [7] usernamecheat, [8] its new balance, [9] amount credited to the dropper.
				// Nothing is shown unless [5] is positive.
				string usernamecheat = arrUsernameDrop [7];
				string cardleftMoneyStr = arrUsernameDrop[5];
				long cardleftMoney = long.Parse (cardleftMoneyStr);
				string cardleftNewBalanceStr = arrUsernameDrop [6];

                string cheatNewBalanceStr = arrUsernameDrop[8];
                string pubchiCardleftStr = arrUsernameDrop[9];
                long pubchiCardleft = long.Parse(pubchiCardleftStr);

				long cardleftnewbalance = long.Parse (cardleftNewBalanceStr);
				long cheatNewbalance = long.Parse (cheatNewBalanceStr);
				if (cardleftMoney > 0) {
					int clientPosCheat =  GetPlayer (usernamecheat).clientPos;
					int clientPosHtwin = GetPlayer (username4).clientPos;
					mEffect.AddKoinEffectToPos (clientPosHtwin, pubchiCardleft);
					// The loser's effect shows the negated amount, for example 500 becomes -500,
					// and both balances are replaced with the server values.
					mEffect.AddKoinEffectToPos (clientPosCheat, 0-cardleftMoney);
					UpdatePlayerBalance (clientPosHtwin, cardleftnewbalance);
					UpdatePlayerBalance (clientPosCheat, cheatNewbalance);
				}				
			}

			// The counter is updated only for other players in non-"sam" games, and is hidden when
			// they reach zero.
			if (!IsMe (username4) && !isSam4) {
                int clientPos4 = GetClientPositionFromUsername(username4);
				if (cardleft > 0) {
					ShowCardLeft (clientPos4, cardleft);
				} else {
					HideCardLeft (clientPos4);
				}
			}

			break;

		case 14://show result game
			// Timers stop at once; the result display runs as a coroutine so its delays do not
			// block event handling.
			mMePlaying = false;
			StopAllAvatarRunTime ();
			GambResultResponse gameResultResponse = (GambResultResponse)kEvent.dataObject;
			List<GambPlayerResult> arrResult =  gameResultResponse.lstResult;
			StartCoroutine(ShowGameResult(arrResult));
			break;
        }
    }

	/// <summary>
	/// Empty hook called at game start for "sam" game codes; a subclass can override it to set the
	/// first turn.
	/// </summary>
	protected virtual void TweekStartGameForSam(){

	}



	/// <summary>
	/// Waits 2 s, shows result buttons, then for each result reveals the hand (except seat 6),
	/// applies money and balance, and plays flagged effects 1.5 s apart. Counters at seats 3, 9 and
	/// 0 are hidden at the end.
	/// </summary>
	public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult){
		yield return new WaitForSeconds (2);
		SoundMng.GetInstance ().PlaySoundWin ();
		mActionBtnGroup.SetActiveGroup (GROUP_END_GAME);

		foreach (GambPlayerResult result in arrResult) {
			string usn = result.username;
			long blc = result.balance;
			long diff = result.money;
			List<int> arrCardId = ConvertCardTienLenToRender(result.lstCardId);

			int clientPos = GetClientPositionFromUsername(usn);
			if (clientPos != 6) {
				mDeck.PlayerShowCard (clientPos, arrCardId);
			}


			// Only the four seats 0, 3, 6 and 9 get effects; an unknown player (-1) is skipped
			// after the card check.
			if (clientPos != 0 && clientPos != 3 && clientPos != 9 && clientPos != 6)
				continue;

			// yOffset grows more negative with each effect's returned height, stacking later
			// effects below the money popup.
			float yOffset = 0;
			yOffset -= mEffect.AddKoinEffectToPos(clientPos,diff);
			UpdatePlayerBalance(clientPos,blc);

			// Bit flags in result.point; each set bit adds one effect after a 1.5 s wait. Example:
			// point = 5 sets thoi2 (1) and thoiTuQuy (4), giving two effects 3 s in total.
			int thoiStatus = result.point;
			int thoi2 = 1;
			int thuaCong = 2;
			int thoiTuQuy = 4;
			int thoi3DoiThong = 8;
			int thoi4DoiThong = 16;
			bool isThoi2 = ((thoiStatus & thoi2) == thoi2);
			bool isThuaCong = ((thoiStatus & thuaCong) == thuaCong);
			bool isThoiTuQuy = ((thoiStatus & thoiTuQuy) == thoiTuQuy);
			bool isThoi3DoiThong = ((thoiStatus & thoi3DoiThong) == thoi3DoiThong);
			bool isThoi4DoiThong = ((thoiStatus & thoi4DoiThong) == thoi4DoiThong);
			float tmp = 0;
			float timeDelay = 1.5f;
			if(isThoi2){
				yield return new WaitForSeconds(timeDelay);
				tmp = mEffect.AddEffectToPos(clientPos,"stt_thoi2",yOffset);
				yOffset -= tmp;
			}

			if(isThuaCong){
				yield return new WaitForSeconds(timeDelay);
				tmp = mEffect.AddEffectToPos(clientPos,"stt_thua_cong",yOffset);
				yOffset -= tmp;
			}

			if(isThoiTuQuy){
				yield return new WaitForSeconds(timeDelay);
				tmp = mEffect.AddEffectToPos(clientPos,"stt_thoi_tuquy",yOffset);
				yOffset -= tmp;
			}

			if(isThoi3DoiThong){
				yield return new WaitForSeconds(timeDelay);
				tmp = mEffect.AddEffectToPos(clientPos,"stt_thoi_3_doithong",yOffset);
				yOffset -= tmp;
			}

			if(isThoi4DoiThong){
				yield return new WaitForSeconds(timeDelay);
				tmp = mEffect.AddEffectToPos(clientPos,"stt_thoi_4_doithong",yOffset);
				yOffset -= tmp;
			}

			// Values 1–9 pick a special effect; 2 and 3 use AddEffectToPos, the rest use
			// AddOnAvatarEffectToPos.
			int bigWinner = result.bigWinner;

			if(bigWinner == 1){//sanh rong
				mEffect.AddOnAvatarEffectToPos(clientPos,"stt_tl_sanh_rong");
			}else if(bigWinner == 2){//5 doi thong
				mEffect.AddEffectToPos(clientPos,"stt_tl_5doi_thong");
			}else if(bigWinner == 3){//6 doi
				mEffect.AddEffectToPos(clientPos,"stt_tl_6doi");
			}else if(bigWinner == 4){//tu quy 2
				mEffect.AddOnAvatarEffectToPos(clientPos,"stt_tu_quy_2");
			}else if(bigWinner == 5){//2 tu quy
				mEffect.AddOnAvatarEffectToPos(clientPos,"stt_2_tuquy");
			}else if (bigWinner == 7) {//4 sam co
				mEffect.AddOnAvatarEffectToPos (clientPos, "stt_tl_4_samco");
			}else if(bigWinner == 6){//dong chat
				mEffect.AddOnAvatarEffectToPos(clientPos,"stt_tl_dongchat_12");
			}else if(bigWinner == 8){//thang 3 bich
				mEffect.AddOnAvatarEffectToPos (clientPos, "stt_tl_thang_3bich");
			}else if(bigWinner == 9){//den 3 bich
				mEffect.AddOnAvatarEffectToPos (clientPos, "stt_tl_den_3bich");
			}

			if (diff > 0) {
				// The plain win effect shows only for a positive money change without a special
				// effect in 1–9.
				if (bigWinner < 1 || bigWinner > 9)
					mEffect.AddOnAvatarEffectToPos (clientPos, "stt_thang");
			}
		}
        HideCardLeft(3);
        HideCardLeft(9);
        HideCardLeft(0);
	}
		

	/// <summary>
	/// Converts each render id back to a server id, in order; used on the selected hand before
	/// TLDropCard.
	/// </summary>
	private List<int> ConvertCardRenderToTienLen(List<int> vCardId){
		List<int> arrConvert = new List<int>();
		foreach (int cardId in vCardId) {
			int newId = MapCardRenderToTienlen(cardId);
			arrConvert.Add(newId);
		}
		return arrConvert;
	}

	/// <summary>
	/// Converts each server id to a render id, in order; every server list (hand, table, drops,
	/// results) passes through here.
	/// </summary>
	private List<int> ConvertCardTienLenToRender(List<int> vCardId){
		List<int> arrConvert = new List<int>();
		foreach (int cardId in vCardId) {
			int newId = MapCardTienlenToRender(cardId);
			arrConvert.Add(newId);
		}
		return arrConvert;
	}

	/// <summary>
	/// Server ids 0–43 map to render ids 8–51, and 44–51 map to 0–7; within each run of four the
	/// third and fourth swap, so 2→11, 3→10 and 46→3. An id outside 0–51 hits no case and returns
	/// 0.
	/// </summary>
	private int MapCardTienlenToRender(int cardTienlenId){
		int cardRenderId = 0;
		switch (cardTienlenId) {
		case 0://T
			cardRenderId = 8;
			break;
		case 1:
			cardRenderId = 9;
			break;
		case 2:
			cardRenderId = 11;
			break;
		case 3:
			cardRenderId = 10;
			break;
		case 4:
			cardRenderId = 12;
			break;
		case 5:
			cardRenderId = 13;
			break;
		case 6:
			cardRenderId = 15;
			break;
		case 7:
			cardRenderId = 14;
			break;
		case 8://5
			cardRenderId = 16;
			break;
		case 9:
			cardRenderId = 17;
			break;
		case 10:
			cardRenderId = 19;
			break;
		case 11:
			cardRenderId = 18;
			break;
		case 12:
			cardRenderId = 20;
			break;
		case 13:
			cardRenderId = 21;
			break;
		case 14:
			cardRenderId = 23;
			break;
		case 15:
			cardRenderId = 22;
			break;
		case 16:
			cardRenderId = 24;
			break;
		case 17:
			cardRenderId = 25;
			break;
		case 18:
			cardRenderId = 27;
			break;
		case 19:
			cardRenderId = 26;
			break;
		case 20:
			cardRenderId = 28;
			break;
		case 21:
			cardRenderId = 29;
			break;
		case 22:
			cardRenderId = 31;
			break;
		case 23:
			cardRenderId = 30;
			break;
		case 24:
			cardRenderId = 32;
			break;
		case 25:
			cardRenderId = 33;
			break;
		case 26:
			cardRenderId = 35;
			break;
		case 27:
			cardRenderId = 34;
			break;
		case 28:
			cardRenderId = 36;
			break;
		case 29:
			cardRenderId = 37;
			break;
		case 30:
			cardRenderId = 39;
			break;
		case 31:
			cardRenderId = 38;
			break;
		case 32:
			cardRenderId = 40;
			break;
		case 33:
			cardRenderId = 41;
			break;
		case 34:
			cardRenderId = 43;
			break;
		case 35:
			cardRenderId = 42;
			break;
		case 36:
			cardRenderId = 44;
			break;
		case 37:
			cardRenderId = 45;
			break;
		case 38:
			cardRenderId = 47;
			break;
		case 39:
			cardRenderId = 46;
			break;
		case 40:
			cardRenderId = 48;
			break;
		case 41:
			cardRenderId = 49;
			break;
		case 42:
			cardRenderId = 51;
			break;
		case 43:
			cardRenderId = 50;
			break;
		case 44:
			cardRenderId = 0;
			break;
		case 45:
			cardRenderId = 1;
			break;
		case 46:
			cardRenderId = 3;
			break;
		case 47:
			cardRenderId = 2;
			break;
		case 48:
			cardRenderId = 4;
			break;
		case 49:
			cardRenderId = 5;
			break;
		case 50:
			cardRenderId = 7;
			break;
		case 51:
			cardRenderId = 6;
			break;
		}
		return cardRenderId;
	}

	/// <summary>
	/// Exact inverse of MapCardTienlenToRender: 0–7 map to 44–51, 8–51 map to 0–43, with the same
	/// swap in each run of four, so 11→2 and 3→46. An id outside 0–51 returns 0.
	/// </summary>
	private int MapCardRenderToTienlen(int cardRenderId){
		int cardTienlenId = 0;
		switch (cardRenderId) {
		case 0:
			cardTienlenId = 44;
			break;
		case 1:
			cardTienlenId = 45;
			break;
		case 2:
			cardTienlenId = 47;
			break;
		case 3:
			cardTienlenId = 46;
			break;
		case 4:
			cardTienlenId = 48;
			break;
		case 5:
			cardTienlenId = 49;
			break;
		case 6:
			cardTienlenId = 51;
			break;
		case 7:
			cardTienlenId = 50;
			break;
		case 8:
			cardTienlenId = 0;
			break;
		case 9:
			cardTienlenId = 1;
			break;
		case 10:
			cardTienlenId = 3;
			break;
		case 11:
			cardTienlenId = 2;
			break;
		case 12:
			cardTienlenId = 4;
			break;
		case 13:
			cardTienlenId = 5;
			break;
		case 14:
			cardTienlenId = 7;
			break;
		case 15:
			cardTienlenId = 6;
			break;
		case 16:
			cardTienlenId = 8;
			break;
		case 17:
			cardTienlenId = 9;
			break;
		case 18:
			cardTienlenId = 11;
			break;
		case 19:
			cardTienlenId = 10;
			break;
		case 20:
			cardTienlenId = 12;
			break;
		case 21:
			cardTienlenId = 13;
			break;
		case 22:
			cardTienlenId = 15;
			break;
		case 23:
			cardTienlenId = 14;
			break;
		case 24:
			cardTienlenId = 16;
			break;
		case 25:
			cardTienlenId = 17;
			break;
		case 26:
			cardTienlenId = 19;
			break;
		case 27:
			cardTienlenId = 18;
			break;
		case 28:
			cardTienlenId = 20;
			break;
		case 29:
			cardTienlenId = 21;
			break;
		case 30:
			cardTienlenId = 23;
			break;
		case 31:
			cardTienlenId = 22;
			break;
		case 32:
			cardTienlenId = 24;
			break;
		case 33:
			cardTienlenId = 25;
			break;
		case 34:
			cardTienlenId = 27;
			break;
		case 35:
			cardTienlenId = 26;
			break;
		case 36:
			cardTienlenId = 28;
			break;
		case 37:
			cardTienlenId = 29;
			break;
		case 38:
			cardTienlenId = 31;
			break;
		case 39:
			cardTienlenId = 30;
			break;
		case 40:
			cardTienlenId = 32;
			break;
		case 41:
			cardTienlenId = 33;
			break;
		case 42:
			cardTienlenId = 35;
			break;
		case 43:
			cardTienlenId = 34;
			break;
		case 44:
			cardTienlenId = 36;
			break;
		case 45:
			cardTienlenId = 37;
			break;
		case 46:
			cardTienlenId = 39;
			break;
		case 47:
			cardTienlenId = 38;
			break;
		case 48:
			cardTienlenId = 40;
			break;
		case 49:
			cardTienlenId = 41;
			break;
		case 50:
			cardTienlenId = 43;
			break;
		case 51:
			cardTienlenId = 42;
			break;
		}
		return cardTienlenId;
	}


}
