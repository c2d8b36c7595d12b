/*
 * Runs one table scene of a 13-card game. Start reads the player list and blind from StaticData,
 * maps server seats to client seats, builds three NGUI panels (a deck for other seats, a card
 * panel for client seat 6 and an effect overlay) and picks the button group to show. Server events
 * reach OnDispatch by numeric eventId and update players, blind, dealing, arrange status, per-chi
 * comparison and final results. Two coroutines stage the result animations after a delay and read
 * the fields mCurrentChi and mIsSuperWin, which the dealing and result events reset. Button clicks
 * send session requests, and the events that come back switch the visible button group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class GameMaubinh : Gamb4Scene
{
	private const int DEPTH_DECK = 10;
	private const int DEPTH_CARD_6h = DEPTH_DECK + 4;
	/// <summary>
	/// The effect panel gets this depth while the card panel is set to 0, so effects draw above the
	/// cards.
	/// </summary>
	private const int DEPTH_EFFECT = 50;
	
	// action group
	private const int GROUP_START = 0;
	private const int GROUP_READY = 1;
	private const int GROUP_NOT_READY = 2;
	private const int GROUP_END_GAME = 4;
	/// <summary>
	/// CreateActionGroup registers no buttons under GROUP_NONE or GROUP_COMPARE_CHI; they are
	/// activated when joining a running game and while chi are compared.
	/// </summary>
	private const int GROUP_NONE = -1;
	private const int GROUP_ARRANGE_DONE = 5;
	private const int GROUP_ARRANGE = 6;
	private const int GROUP_COMPARE_CHI = 7;
	
	/// <summary>
	/// These are the button ids that ButtonActionClick switches on; ACTION_SETTING is not put into
	/// any group by CreateActionGroup.
	/// </summary>
	private const int ACTION_START = 1;
	private const int ACTION_READY = 2;
	private const int ACTION_NOT_READY = 3;
	private const int ACTION_DONE_GAME = 4;
	private const int ACTION_SETTING = 5;
	private const int ACTION_DONE_ARRANGE = 7;
	private const int ACTION_START_ARRANGE = 8;
	
	/// <summary>
	/// Set to false in SetupLayoutBinh, so TestGame runs only if that assignment is changed.
	/// </summary>
	private bool mTestGame;
	
	protected ArrayList mArrMbPlayer;
	protected MaubinhDeck mDeck;
	protected CardMaubinh6h mCard6h;
	
	/// <summary>
	/// Falls back to 1000 when StaticData has no positive blind; event 12 replaces it.
	/// </summary>
	protected long mTableBlind;
	
	/// <summary>
	/// Counts chi comparison events (262) in the current round; the value 1 triggers the flip-down
	/// setup, and the value is passed to ShowCard to choose where the chi is drawn. Events 13 and
	/// 14 reset it to 0.
	/// </summary>
	private int mCurrentChi;
	
	/// <summary>
	/// Set by event 263 and cleared by event 13; while set, ShowGameResult shows each player's
	/// money as the coin change.
	/// </summary>
	private bool mIsSuperWin;
	
	public override void Start ()
	{
		base.Start();
		
		SetupLayoutBinh();
		
		GameObject goNew = GameObject.Find("AnchorTopLeft/ButtonMenu");
		
		GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
	}
	
	/// <summary>
	/// Loads the PanelHelpMb prefab from Resources and adds it under PanelPopup/AnchorLeft, doing
	/// nothing if that anchor is not found.
	/// </summary>
	public void ButtonHelpClick(GameObject go)
	{
		GameObject panel = GameObject.Find("PanelPopup/AnchorLeft");
		if (panel == null) return;
		UnityEngine.Object pbHelp = Resources.Load("PanelHelpMb", typeof(UnityEngine.Object));
		NGUITools.AddChild(panel, (GameObject)pbHelp);
	}
	
	//Bài Binh
	private void SetupLayoutBinh()
	{
		// The ArrayList is assigned by reference, so PlayerJoin and event 8 change the same list
		// that StaticData holds.
		mArrMbPlayer = StaticData.listPlayer;
		mTableBlind = StaticData.tableBlind;
		if (mTableBlind <= 0)
		{
			mTableBlind = 1000;
		}
		
		mTestGame = false;
		// mTestGame was just set to false, so with no player list the method returns here and the
		// deck, card and effect panels are never created.
		if (mArrMbPlayer == null && mTestGame == false) return;
		// Used as the local server seat if no player matches the logged-in username; if several
		// match, the last one wins.
		int myServerPos = 6; 
		if (mArrMbPlayer != null)
		{
			// me la ai
			foreach (BasePlayer player in mArrMbPlayer)
			{
				if (player.username == BemContext.GetInstance().mInfo.username)
				{
					myServerPos = player.serverPos;
				}
			}
		}
		
		// The mapping must exist before it is read below to set each player's clientPos.
		CalculateGamePostionMapping(myServerPos);
		
		mGamePlaying = false;
		
		HideAllAvatar();
		if (mArrMbPlayer != null)
		{
			foreach (BasePlayer player in mArrMbPlayer)
			{
				if (player.isPlaying)
				{
					mGamePlaying = true;
				}
				int localClientPos = (int)mapServerPosToClientPos[player.serverPos];
				player.clientPos = localClientPos;
				ShowInfoOnAvatar(player);
				if (player.isHost)
				{
					mHostName = player.username;
				}
			}
		}
		
		CheckShowInvite();
		CheckShowHostIcon();
		
		// Groups must be registered before any SetActiveGroup call below.
		CreateActionGroup();
		
		GameObject goPanelMain = GameObject.Find("UI Root");
		GameObject goPanelDeck = NGUITools.AddChild(goPanelMain);
		goPanelDeck.name = "PanelDeck";
		goPanelDeck.AddComponent<UIPanel>();
		
		mDeck = goPanelDeck.AddComponent<MaubinhDeck>();
		// The deck receives the avatar position lookup so it can place cards by each seat's
		// avatar.
		mDeck.GetAvatarScreenPos = GetAvatarScreenPosition;
		
		GameObject goPanelCard1 = NGUITools.AddChild(goPanelMain);
		goPanelCard1.name = "PanelCard6h";
		
		UIPanel panel1 = goPanelCard1.AddComponent<UIPanel>();
		panel1.depth = 0;
		
		mCard6h = goPanelCard1.AddComponent<CardMaubinh6h>();
		
		GameObject goPanelEffect = NGUITools.AddChild(goPanelMain);
		goPanelEffect.name = "PanelEffect";
		UIPanel panelEffect = goPanelEffect.AddComponent<UIPanel>();
		panelEffect.depth = DEPTH_EFFECT;
		
		mEffect = goPanelEffect.AddComponent<EffectPanel>();
		mEffect.getAvatarScreenPos = GetAvatarScreenPosition;
		
		UpdateTableInfo();
		
		// Joining mid-round shows card backs at every playing seat and no action buttons.
		if (mGamePlaying)
		{
			// NO CONTROL
			mActionBtnGroup.SetActiveGroup(GROUP_NONE);
			foreach (BasePlayer player in mArrMbPlayer)
			{
				if (player.isPlaying)
				{
					mDeck.InitCardView(player.clientPos);
				}
			}
			
			if (!StaticData.isResume)
			{
				this.ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
			}
		}
		else
		{
			if (AmIHost())
			{
				mActionBtnGroup.SetActiveGroup(GROUP_START);
			}
			else
			{
				mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
			}
		}

		// The resume flag is cleared before asking the session to resume, so the request is sent
		// once per resume.
		if (StaticData.isResume)
		{
			StaticData.isResume = false;
			BemContext.GetInstance().session.ResumeGame();
		}
		if (mTestGame == true)
		{
			TestGame();
		}
	}
	
	/// <summary>
	/// Gives the card panel a fixed hand of ids 1 to 13 and shows the start button, without any
	/// server round.
	/// </summary>
	private void TestGame()
	{
		mCard6h.InitCard(new List<int>{1,
				2,
				3,
				4,
				5,
				6,
				7,
				8,
				9,
				10,
				11,
				12,
				13});
		
		mActionBtnGroup.SetActiveGroup(GROUP_START);
	}
	
	/// <summary>
	/// Called by event 7; maps the server seat, appends the player to the shared list and draws the
	/// avatar.
	/// </summary>
	public void PlayerJoin(BasePlayer bp)
	{
		int clientPos = (int)mapServerPosToClientPos[bp.serverPos];
		bp.clientPos = clientPos;
		
		mArrMbPlayer.Add(bp);
		
		ShowInfoOnAvatar(bp);

		CheckShowInvite();
	}
	
	/// <summary>
	/// Builds a line such as "&lt;short game title&gt;. Bàn:&lt;table&gt; - Cược:&lt;formatted
	/// blind&gt;"; called at setup and on every blind change.
	/// </summary>
	private void UpdateTableInfo()
	{
		string txt = string.Format("{0}. Bàn:{1} - Cược:{2}",
								   BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode),
								   StaticData.tableName,
								   BemUtil.FormatCurrencyAndRoundUp(mTableBlind));
		SetTableInfo(txt);
	}
	
	/// <summary>
	/// Registers one-button groups that all call ButtonActionClick; GROUP_READY holds the unready
	/// button and GROUP_NOT_READY the ready button, so the shown button always offers the opposite
	/// of the current state.
	/// </summary>
	public void CreateActionGroup()
	{
		ButtonBaseCallback btnCb = new ButtonBaseCallback(ButtonActionClick);
		
		// btnStart - BÀN BẮT ĐẦU
		List<ActionItem> lstStart = new List<ActionItem>();
		lstStart.Add(new ActionItem(ACTION_START, "Bắt đầu"));
		mActionBtnGroup.AddActionGroup(GROUP_START, lstStart, btnCb);

		List<ActionItem> listA = new List<ActionItem>();
		listA.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
		mActionBtnGroup.AddActionGroup(GROUP_READY, listA, btnCb);
		
		List<ActionItem> listB = new List<ActionItem>();
		listB.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
		mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, listB, btnCb);
		
		List<ActionItem> listC = new List<ActionItem>();
		listC.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
		mActionBtnGroup.AddActionGroup(GROUP_END_GAME, listC, btnCb);
		
		List<ActionItem> listD = new List<ActionItem>();
		listD.Add(new ActionItem(ACTION_DONE_ARRANGE, "Xếp xong"));
		mActionBtnGroup.AddActionGroup(GROUP_ARRANGE, listD, btnCb);
		
		List<ActionItem> listE = new List<ActionItem>();
		listE.Add(new ActionItem(ACTION_START_ARRANGE, "Xếp lại"));
		mActionBtnGroup.AddActionGroup(GROUP_ARRANGE_DONE, listE, btnCb);
	}
	
	protected virtual void ButtonActionClick(GameObject goBtn)
	{
		ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
		
		switch (btnScript.buttonId)
		{
		// Both buttons send the same toggle; the group switches only in PlayerChangeReadyStatus,
		// not here.
		case ACTION_NOT_READY:
		case ACTION_READY:
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.ToggleReady();
			break;
		case ACTION_START:
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.StartGame();
			break;
		case ACTION_SETTING:
			this.ShowHostActionMenu();
			break;
		// The arranged card ids are sent with a leading flag: 0 to reopen arranging, 1 when done,
		// e.g. ids [a, b, c] become [0, a, b, c] here.
		case ACTION_START_ARRANGE:
			ShowLoadingBox();
			List<int> list3 = mCard6h.GetListCardIdBinh();
			list3.Insert(0, 0);
			BemContext.GetInstance().session.BinhArrangeCardDone(list3);
			break;
		case ACTION_DONE_ARRANGE:
			ShowLoadingBox();
			List<int> list4 = mCard6h.GetListCardIdBinh();
			list4.Insert(0, 1);
			BemContext.GetInstance().session.BinhArrangeCardDone(list4);
			break;
		// Clears the round locally with no server request, then redraws avatars: non-hosts show
		// their ready status again and the host shows its name.
		case ACTION_DONE_GAME:
			mGamePlaying = false;
			mDeck.Reset();
			mCard6h.Reset();
			
			foreach (BasePlayer player in mArrMbPlayer)
			{
				if (player.isHost == false)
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
			
			// A non-host also sends a ready toggle, so pressing "Ván mới" changes its ready state
			// on the server.
			if (AmIHost() == false)
			{
				this.ShowDelayLoadingBox();
				BemContext.GetInstance().session.ToggleReady();
			}
			break;
		}
	}
	
	/// <summary>
	/// Linear search over the shared list; returns null when no player sits at that client
	/// position.
	/// </summary>
	protected override BasePlayer GetPlayer(int clientPos)
	{
		foreach (BasePlayer player in mArrMbPlayer)
		{
			if (clientPos == player.clientPos)
			{
				return player;
			}
		}
		return null;
	}

	protected BasePlayer GetPlayer(string username)
	{
		foreach (BasePlayer player in mArrMbPlayer)
		{
			if (username == player.username)
			{
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Stores the flag on the player; only the local non-host's buttons follow it, so the host
	/// keeps the start button.
	/// </summary>
	protected override void PlayerChangeReadyStatus(string username, bool ready)
	{
		base.PlayerChangeReadyStatus(username, ready);
		
		BasePlayer player = GetPlayer(username);
		
		player.isReady = ready;
		if (IsMe(username) && AmIHost() == false)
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
	
	/// <summary>
	/// Returns -1 when the username is not at the table.
	/// </summary>
	protected override int GetClientPositionFromUsername (string username)
	{
		foreach (BasePlayer player in mArrMbPlayer)
		{
			if (username == player.username)
			{
				return player.clientPos;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Callback for the blind picker; the table text changes only when event 12 arrives.
	/// </summary>
	private void NewBlindSet(long koin)
	{
		BemContext.GetInstance().session.SetBlind(koin);
	}
	
	/// <summary>
	/// Host menu id 1 opens the blind picker with values derived from the local balance; id 2 opens
	/// the kick dialog.
	/// </summary>
	protected override void ButtonActionHostClick (int btnId)
	{
		base.ButtonActionHostClick(btnId);
		
		Debug.Log("------- Button Host Click:" + btnId);
		
		switch (btnId)
		{
		case 1:
			List<long> lstBlind = BemUtil.GetBlindFixedValue(BemContext.GetInstance().mInfo.GetBalance());
			this.ShowPanelSetBlind(lstBlind, NewBlindSet);
			break;
		case 2:
			ShowKickDialog(mArrMbPlayer);
			break;
		}
	}
	
	override public void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		switch (kEvent.eventId)
		{
		// Event 8 is a player leaving or being kicked: strings hold [username, new host], ints[0]
		// is 1 for a kick. If the local player is the one removed, a kick returns to SceneTables
		// with isKicked set, and a plain leave returns without further updates.
		case 8:
			CommonVectorValue proto3 = (CommonVectorValue)kEvent.dataObject;
			List<string> lstKickStr = proto3.lstStringValue;
			List<long> lstKickInt = proto3.lstIntValue;
			
			string kickUsername = lstKickStr[0];
			string newHostName = lstKickStr[1];
			
			int checkkick = (int)lstKickInt[0];
			bool isKick = (checkkick == 1);
			
			// Read before mHostName is replaced, to detect that the local player has just become
			// host.
			bool oldIsHost = AmIHost();
			
			if (IsMe(kickUsername))
			{
				if (isKick == true)
				{
					// me bi kick
					StaticData.isKicked = true;
					Application.LoadLevel("SceneTables");
				}
				return;
			}
			else
			{
				// remove player username
				foreach (BasePlayer pl in mArrMbPlayer)
				{
					if (pl.username == kickUsername)
					{
						PlayerLeaveTable(pl.clientPos);
						mArrMbPlayer.Remove(pl);
						// Leaving the loop right after Remove keeps the foreach from advancing
						// over the modified ArrayList, which would throw.
						break;
					}
				}
				
				if (isKick == true)
				{
					this.ShowToastMessage(kickUsername + " đã bị kick");
				}
				
				// set new host
				mHostName = newHostName;
				CheckShowHostIcon();
				
				if (oldIsHost == false && AmIHost() == true)
				{
					this.ShowToastMessage("Bạn đã thành chủ bàn", 2);
				}
			}
			
			// Host flags on every player are recomputed from the new host name.
			foreach (BasePlayer p in mArrMbPlayer)
			{
				p.isHost = (p.username == mHostName);
				if (p.isHost == true)
				{
					this.SetNameOnAvatar(p.username);
				}
			}
			
			if (mGamePlaying == false)
			{
				if (AmIHost() == true)
				{
					mActionBtnGroup.SetActiveGroup(GROUP_START);
				}
			}
			break;
		// Event 7 is a join; only the first parsed player is added.
		case 7:
			JoinTableResponse proto2 = (JoinTableResponse)kEvent.dataObject;
			ArrayList al = TablesScene.ParseListPlayer(proto2);
			if (al.Count > 0)
			{
				BasePlayer bp = (BasePlayer)al[0];
				this.PlayerJoin(bp);
			}
			break;
		// Event 12 carries the new blind in ints[0].
		case 12:
			CommonVectorValue proto4 = (CommonVectorValue)kEvent.dataObject;
			List<long> lstInt = proto4.lstIntValue;
			long blind = lstInt[0];
			mTableBlind = blind;
			
			SoundMng.GetInstance().PlaySoundBlindChange();
			ShowToastMessage("Bàn thay đổi mức cược mới: " + blind);
			
			UpdateTableInfo();
			break;
		// Event 13 deals: round state is reset, every listed player is marked playing and not
		// ready with a running timer, and the local hand goes to the card panel with the arrange
		// buttons.
		case 13:
			mGamePlaying = true;
			mMePlaying = true;
			mCurrentChi = 0;
			mIsSuperWin = false;
			
			CommonVectorValue protoCmonVector = (CommonVectorValue)kEvent.dataObject;
			List<int> lstCardInt1 = BemUtil.ConvertListLongToInt(protoCmonVector.lstIntValue);

			foreach (BasePlayer player in mArrMbPlayer)
			{
				SetNameOnAvatar(player.username);
				StartAvatarRunTime(player.clientPos);
				player.isPlaying = true;
				player.isReady = false;
			}
			
			SoundMng.GetInstance().PlaySoundDeal13();
			mCard6h.InitCard(lstCardInt1, true);
			mActionBtnGroup.SetActiveGroup(GROUP_ARRANGE);
			break;
		// Event 261 is arrange status: ints[0] == 1 means done and strings[0] is the player. The
		// avatar shows "Xếp xong" with the timer hidden, or the name with the timer shown; for
		// client seat 6 the card panel mode and buttons switch too.
		case 261:
			CommonVectorValue protoCmonVector6 = (CommonVectorValue)kEvent.dataObject;
			List<long> protoLst6 = protoCmonVector6.lstIntValue;
			List<string> protoLst7 = protoCmonVector6.lstStringValue;
			
			int readyStatus6 = (int)protoLst6[0];
			bool isReady6 = (readyStatus6 == 1);
			string username6 = protoLst7[0];
			
			int pos6 = GetPlayer(username6).clientPos;
			if (isReady6)
			{
				SetStatusOnAvatar(username6, "Xếp xong");
				VisibleTime(username6, false);
			}
			else
			{
				SetNameOnAvatar(username6);
				VisibleTime(username6, true);
			}
			
			if (pos6 == 6)
			{
				if (isReady6 == true)
				{
					mCard6h.SetDoneMode();
					mActionBtnGroup.SetActiveGroup(GROUP_ARRANGE_DONE);
					VisibleTime(username6,false);
				}
				else
				{
					mCard6h.SetArrangeMode();
					mActionBtnGroup.SetActiveGroup(GROUP_ARRANGE);
					VisibleTime(username6,true);
				}
			}
			break;
		// Event 262 is one chi result for all players. Strings come four per player: username,
		// score, an unread field, then the coin change.
		case 262:
			CommonVectorValue protoVector9 = (CommonVectorValue)kEvent.dataObject;
			List<int> lstCardInt2 = BemUtil.ConvertListLongToInt(protoVector9.lstIntValue);
			List<string> strResultChi = protoVector9.lstStringValue;
			
			mCurrentChi++;
			
			List<MaubinhChiResult> arrChiResult = new List<MaubinhChiResult>();
			int numChi = 0;
			int numCardInChi = 0;
			int numCardIn13 = lstCardInt2.Count;
			// A card count divisible by 5 is split into 5-card chi, otherwise 3-card ones, e.g. 10
			// cards give 2 players of 5 and 9 cards give 3 players of 3; 15 cards are read as 3
			// players of 5.
			if (numCardIn13 % 5 == 0)
			{
				numChi = numCardIn13 / 5;
				numCardInChi = 5;
			}
			else
			{
				numChi = numCardIn13 / 3;
				numCardInChi = 3;
			}
			for (int i = 0; i < numChi; i++)
			{
				List<int> lstCard = new List<int>();
				for (int j = 0; j < numCardInChi; j++)
				{
					lstCard.Add(lstCardInt2[i * numCardInChi + j]);
				}
				
				string username = strResultChi[(i * 4 + 0)];
				int score = Int16.Parse(strResultChi[(i * 4 + 1)]);
				long diffKoin = Int64.Parse(strResultChi[(i * 4 + 3)]);
				
				MaubinhChiResult chiResult = new MaubinhChiResult(username, score, diffKoin);
				chiResult.mLstCardId = lstCard;
				
				arrChiResult.Add(chiResult);
			}
			
			// Only the first chi of a round stops the timers, flips the local cards down, shows
			// card backs for each reporting seat and restores names.
			if (mCurrentChi == 1)
			{
				StopAllAvatarRunTime();
				
				mCard6h.FlipDownToCompareChi();
				mActionBtnGroup.SetActiveGroup(GROUP_COMPARE_CHI);
				
				foreach (MaubinhChiResult chiRst in arrChiResult)
				{
					mDeck.InitCardView(GetPlayer(chiRst.mUsername).clientPos);
				}
				
				foreach (BasePlayer player in mArrMbPlayer)
				{
					SetNameOnAvatar(player.username);
				}
			}
			
			StartCoroutine(ShowResultCompareChi(arrChiResult));
			break;
		// Event 14 ends the round: dimming is cleared on both card views and the results appear
		// after 2 seconds.
		case 14:
			mMePlaying = false;
			mCurrentChi = 0;
			GambResultResponse protoResultGame = (GambResultResponse)kEvent.dataObject;
			
			StopAllAvatarRunTime();
			
			mCard6h.ClearBlackLayoutForCards();
			mDeck.ClearBlackLayoutForCards();
			StartCoroutine(ShowGameResult(protoResultGame));
			break;
		// Event 263 is a special win: strings[0] is the player, strings[1] a type number (0 if it
		// does not parse), and ints are the card ids shown at that seat.
		case 263:
			StopAllAvatarRunTime();
			mIsSuperWin = true;
			
			CommonVectorValue proto000 = (CommonVectorValue)kEvent.dataObject;
			List<string> strResult000 = proto000.lstStringValue;
			List<long> intResult000 = proto000.lstIntValue;
			
			string username000 = strResult000[0];
			int scoreType000 = 0;
			int.TryParse(strResult000[1], out scoreType000);
			
			int viewPos000 = GetPlayer(username000).clientPos;
			string sprName000 = MaubinhChiChecker.getBinhSpriteName(scoreType000);
			
			mEffect.AddOnAvatarEffectToPos(viewPos000, sprName000);
			
			// ShowCard
			if (viewPos000 == 6)
			{
				mCard6h.ShowCard(intResult000);
			}
			else
			{
				mDeck.ShowCard(intResult000, viewPos000);
			}
			break;
		}
	}
	
	/// <summary>
	/// Waits one second, then for each player shows the chi effect and cards and a coin effect if
	/// the change is non-zero. mCurrentChi is read after the wait, so it holds the value current at
	/// that moment.
	/// </summary>
	private IEnumerator ShowResultCompareChi(List<MaubinhChiResult> arrChiResult)
	{
		yield return new WaitForSeconds(1);

		foreach (MaubinhChiResult chiResult in arrChiResult)
		{
			int clientPos = GetPlayer(chiResult.mUsername).clientPos;
			string spriteName = MaubinhChiChecker.getBinhSpriteName(chiResult.mTypeChi);
			
			mEffect.AddOnAvatarEffectToPos(clientPos, spriteName);
			
			if (clientPos == 6)
			{
				mCard6h.ShowCard(chiResult.mLstCardId, mCurrentChi);
			}
			else
			{
				mDeck.ShowCard(chiResult.mLstCardId, mCurrentChi, clientPos);
			}
			
			if (chiResult.mDiffKoin != 0)
			{
				mEffect.AddKoinEffectToPos(clientPos, chiResult.mDiffKoin);
			}
		}
	}
	
	/// <summary>
	/// After 2 seconds plays the win sound and, for each listed player found at the table, shows
	/// special effects, a coin change and the new balance, then the new-game button.
	/// </summary>
	private IEnumerator ShowGameResult(GambResultResponse proto)
	{
		yield return new WaitForSeconds(2);
		
		SoundMng.GetInstance().PlaySoundWin();
		
		bool needShowEndMoney = false;
		foreach (GambPlayerResult result in proto.lstResult)
		{
			int point = result.point;
			// A point of 22 or 23 for any player makes every player's coin change come from
			// result.position.
			if (point == 22 || point == 23)
			{
				needShowEndMoney = true;
			}
		}
		
		Debug.Log("----- RESULT COUNT = " + proto.lstResult.Count);
		foreach (GambPlayerResult result in proto.lstResult)
		{
			Debug.Log("----- RESULT = " + result.username + "||" + result.money);
			string usn = result.username;
			BasePlayer bp = GetPlayer(usn);
			if (bp != null)
			{
				int point = result.point;
				long blc = result.balance;
				
				long diff = 0;
				int pos = bp.clientPos;
				
				if (point == 22)
				{
					string sprName = MaubinhChiChecker.getBinhSpriteName(22);
					mEffect.AddOnAvatarEffectToPos(pos, sprName);
				}
				else if (point == 23)
				{
					string sprName = MaubinhChiChecker.getBinhSpriteName(23);
					mEffect.AddOnAvatarEffectToPos(pos, sprName);
				}
				
				// Later assignments override earlier ones, e.g. with a 22 present, position 3 and
				// money -500: diff is 3, but -500 when position is 0 or mIsSuperWin is set.
				if (needShowEndMoney)
				{
					diff = result.position;
				}
				
				if (mIsSuperWin)
				{
					diff = result.money;
				}
				
				if (result.position == 0)
				{
					diff = result.money;
				}
				
				Debug.Log("----- RESULT  " + result.username + "||" + diff);
				
				if (diff != 0)
				{
					mEffect.AddKoinEffectToPos(pos, diff);
				}
				
				UpdatePlayerBalance(pos, blc);
			}
		}
		mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
	}
	
	/// <summary>
	/// Finds the avatar at the player's client position and shows or hides its timer, doing nothing
	/// if no avatar is found there.
	/// </summary>
	public void VisibleTime(string usrname, bool visible)
	{
		int clientPos = GetClientPositionFromUsername(usrname);
		GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
		if (goAvatar == null) return;
		AvatarScript avaScript = goAvatar.GetComponent<AvatarScript>();
		if (visible == true)
		{
			avaScript.VisibleTime();
		}
		else
		{
			avaScript.InvisibleTime();
		}
	}
}
