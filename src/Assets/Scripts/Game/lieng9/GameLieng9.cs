/*
 * Runs the client side of a three-card betting table. At start it reads the seated players, blind
 * and raise limit from StaticData, maps server seats to client seats and adds the deck, own-hand
 * and effect panels under the UI root. Server events arrive through OnDispatch and update the
 * per-player bets (mTo), the amount needed to call (minNextTo), the cards and the active button
 * group. Button clicks send call, raise, fold, ready and flip requests back to the session.
 * SetupLayoutLieng must finish before events arrive, because the handlers use the panels and seat
 * mapping it creates.
 */
using System.Collections;
using System.Collections.Generic;

using bem.proto;

using UnityEngine;

public class GameLieng9 : Gamb9Scene
#region Member
	{
	/// <summary>
	/// Panel depths: the deck panel uses 1, the own-hand panel 10 and the effect panel 11, so
	/// effects draw above cards.
	/// </summary>
	const int DEPTH_CARD_6h = 10;
	const int DEPTH_EFFECT = 11;
	/// <summary>
	/// Button-group ids passed to mActionBtnGroup; GROUP_NONE (-1) selects no group.
	/// </summary>
	const int GROUP_START = 0;
	const int GROUP_READY = 1;
	const int GROUP_NOT_READY = 2;
	const int GROUP_END_GAME = 4;
	const int GROUP_TO = 5;
	const int GROUP_WAITING = 7;
	const int GROUP_QUICK_TO = 6;
	const int GROUP_NONE = -1;

	/// <summary>
	/// Action ids are the buttonId values that ButtonActionClick switches on.
	/// </summary>
	const int ACTION_START = 1;
	const int ACTION_READY = 2;
	const int ACTION_NOT_READY = 3;
	const int ACTION_DONE_GAME = 4;
	const int ACTION_SETTING = 5;
	const int ACTION_TO = 7;
	const int ACTION_UP_BO = 8;
	const int ACTION_THEO = 9;
	const int ACTION_AUTO_UP_OR_THEO = 10;
	const int ACTION_AUTO_THEO = 11;

	const int HOST_BTN_BLIND = 1;
	const int HOST_BTN_KICK = 2;

	/// <summary>
	/// Event ids compared against kEvent.eventId in OnDispatch.
	/// </summary>
	const int EVENT_SOMEONE_JOIN_TABLE = 7;
	const int EVENT_PLAYER_LEAVE = 8;
	const int EVENT_BLIND_CHANGE = 12;
	const int EVENT_START_NEW_GAME = 13;
	const int EVENT_LIENG_ENDGAME = 14;
	const int EVENT_FLIP_CARD = 15;
	const int EVENT_MONEY_CHANGE = 25;
	const int EVENT_UP_BO = 26;
	const int EVENT_LIENG_RECONNECT = 33;

	private bool mTestGame = false;

	/// <summary>
	/// Holds the same ArrayList object as StaticData.listPlayer, so adds and removes here change
	/// that list too. Several loops cast entries to LiengPlayer, so every entry must be one.
	/// </summary>
	protected ArrayList mArrLiengPlayer;

	protected Lieng9pDeck mDeck;

	protected CardDragDropScript mCard6h;

	/// <summary>
	/// Table stake; it falls back to 1000 when the static value is zero or negative. It seeds each
	/// player's mTo at a new round and is the unit for the raise ceiling.
	/// </summary>
	private long mBlind;

	/// <summary>
	/// Multiplier on the blind for the largest raise, and the upper bound for the set-blind panel.
	/// </summary>
	private long mMaxTo;

	/// <summary>
	/// Amount needed to call, taken from server events and reset to 0 at each new round; calling
	/// sends exactly this value.
	/// </summary>
	private long minNextTo = 0;


	/// <summary>
	/// Queue of card ids that the own-hand component pulls through GetCardToFlip.
	/// </summary>
	private List<int> mLstCardIdToFlip;

	/// <summary>
	/// Auto-call flag; at most one of the two auto flags is armed, and CheckTurn consumes it.
	/// </summary>
	bool actionAutoTheo = false;

	bool actionAutoUpOrXem = false;
	#endregion

	#region Control Game
	public override void Start()
		{
		base.Start();
		mHostName = string.Empty;
		SetupLayoutLieng();
		Debug.Log("----------Game lieng 9 script");
		}

	public override void OnConnectSuccess()
		{
		}

	/// <summary>
	/// / New layout script
	/// </summary>
	private void SetupLayoutLieng()
		{
		// If there is no player list, this returns before the panels are created, so mDeck,
		// mCard6h and mEffect stay unset.
		mArrLiengPlayer = StaticData.listPlayer;
		this.mBlind = StaticData.tableBlind;
		if (mBlind <= 0)
			{
			mBlind = 1000;
			}
		mMaxTo = StaticData.maxTo;

		mTestGame = false;

		if (mArrLiengPlayer == null && !mTestGame)
			{
			return;
			}

		//layout
		int mePos = 0;
		// Finds the local user's server seat; mePos stays 0 if the user is not listed.
		if (mArrLiengPlayer != null)
			foreach (BasePlayer bm in mArrLiengPlayer)
				{
				if (bm.username == BemContext.GetInstance().mInfo.username)
					{
					mePos = bm.serverPos;
					}
				}
		if (mArrLiengPlayer != null)
			foreach (LiengPlayer bm in mArrLiengPlayer)
				{
				if (bm.username == BemContext.GetInstance().mInfo.username)
					{
					mePos = bm.serverPos;
					}
				}
		// The seat mapping must exist before any clientPos lookup below.
		CalculateGamePostionMapping(mePos);

		mGamePlaying = false;
		HideAllAvatar();

		// The table counts as playing if any listed player is playing.
		if (mArrLiengPlayer != null)
			foreach (LiengPlayer lp in mArrLiengPlayer)
				{
				if ((lp.isPlaying))
					{
					mGamePlaying = true;
					}
				lp.clientPos = (int)mapServerPosToClientPos[lp.serverPos];
				ShowInfoOnAvatar(lp);
				}

		// The groups must exist before the SetActiveGroup calls below.
		CreateActionGroup();

		GameObject root = GameObject.Find("UI Root");
		GameObject goDeck = NGUITools.AddChild(root);
		goDeck.name = "PanelDeck";
		goDeck.AddComponent<UIPanel>();
		mDeck = goDeck.AddComponent<Lieng9pDeck>();
		mDeck.GetAvatarScreenPos = this.GetAvatarScreenPosition;
		goDeck.GetComponent<UIPanel>().depth = 1;

		GameObject goCard6h = NGUITools.AddChild(root);
		goCard6h.name = "PanelCard6h";
		UIPanel panelCard6h = goCard6h.AddComponent<UIPanel>();
		panelCard6h.depth = DEPTH_CARD_6h;
		this.mCard6h = goCard6h.AddComponent<CardDragDropScript>();
		this.mCard6h.SetModeLieng9p();
		// Lets the drag component ask this scene for the next card to reveal.
		this.mCard6h.GetCardToFlipCallback = this.GetCardToFlip;

		GameObject goEffect = NGUITools.AddChild(root);
		goEffect.name = "PanelEffect";
		UIPanel effect = goEffect.AddComponent<UIPanel>();
		effect.depth = DEPTH_EFFECT;
		mEffect = goEffect.AddComponent<EffectPanel>();
		mEffect.getAvatarScreenPos = this.GetAvatarScreenPosition;

		UpdateTableInfo();
		Debug.Log("------- Call update table info");

		mDeck.SetupBlindPot();
		CheckShowInvite();
		CheckShowHostIcon();
		// Joining a running round hides all buttons and deals card backs only to playing seats.
		if (mGamePlaying)
			{
			this.mActionBtnGroup.SetActiveGroup(GROUP_NONE);
			foreach (LiengPlayer lp in mArrLiengPlayer)
				{
				if ((lp.isPlaying))
					{
					mDeck.PlayerInitCards(lp.clientPos);
					}
				}
			if (!StaticData.isResume)
				{
				ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
				}
			}
		CheckShowBlindPot();

		// Each seat's chip pile shows that player's accumulated bet.
		if (mArrLiengPlayer != null)
			foreach (LiengPlayer bp in mArrLiengPlayer)
				{
				mDeck.PlayerSetBlind(bp.clientPos, bp.mTo);
				Debug.Log("------- Player blind : " + bp.clientPos);
				}

		if (StaticData.isResume)
			{
			// The flag is cleared before ResumeGame so a later setup does not resume again.
			StaticData.isResume = false;
			BemContext.GetInstance().session.ResumeGame();
			}

		if (mTestGame)
			{
			TestGame();
			}
		}

	/// <summary>
	/// Seeds a fixed hand and a pile at seat 8 for layout checks.
	/// </summary>
	void TestGame()
		{
		mLstCardIdToFlip = new List<int>() { 30, 40, 20 };
		this.mCard6h.InitCard(new List<int>() { -1, -1, -1 });
		this.mDeck.ShowBlindPot(8);

		this.mDeck.PlayerSetBlind(8, this.mBlind);
		}


	/// <summary>
	/// Builds a title such as "&lt;short game title&gt;. Bàn:&lt;table name&gt; -
	/// Cược:&lt;formatted blind&gt;".
	/// </summary>
	void UpdateTableInfo()
		{
		string str = string.Format("{0}. Bàn:{1} - Cược:{2}",
							BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode),
							StaticData.tableName,
							BemUtil.FormatCurrencyAndRoundUp(mBlind));
		SetTableInfo(str);
		}

	/// <summary>
	/// WAITING holds the two auto toggles, END_GAME the new-round button, and TO the raise, call
	/// and fold buttons.
	/// </summary>
	public void CreateActionGroup()
		{
		ButtonBaseCallback bbCallback = new ButtonBaseCallback(this.ButtonActionClick);

		List<ActionItem> arr1 = new List<ActionItem>();
		arr1.Add(new ActionItem(ACTION_AUTO_UP_OR_THEO, "Úp/Xem", true));
		arr1.Add(new ActionItem(ACTION_AUTO_THEO, "Theo", true));
		this.mActionBtnGroup.AddActionGroup(GROUP_WAITING, arr1, bbCallback);

		List<ActionItem> arr2 = new List<ActionItem>();
		arr2.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
		this.mActionBtnGroup.AddActionGroup(GROUP_END_GAME, arr2, bbCallback);

		List<ActionItem> arr3 = new List<ActionItem>();
		arr3.Add(new ActionItem(ACTION_TO, "Tố"));
		arr3.Add(new ActionItem(ACTION_THEO, "Theo"));
		arr3.Add(new ActionItem(ACTION_UP_BO, "Úp bỏ"));
		this.mActionBtnGroup.AddActionGroup(GROUP_TO, arr3, bbCallback);
		}

	/// <summary>
	/// Linear search by name; returns -1 when the name is absent, and callers pass that on to the
	/// effect panel.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username)
		{
		foreach (BasePlayer bp in mArrLiengPlayer)
			{
			if (username == bp.username)
				{
				return bp.clientPos;
				}
			}
		return -1;
		}

	protected override void PlayerChangeReadyStatus(string username, bool ready)
		{
		base.PlayerChangeReadyStatus(username, ready);
		BasePlayer bp = GetPlayer(username);
		bp.isReady = ready;
		}

	/// <summary>
	/// Returns null when the list is null or the name is absent; several OnDispatch cases read
	/// .clientPos from the result directly.
	/// </summary>
	protected BasePlayer GetPlayer(string username)
		{
		if (mArrLiengPlayer == null)
			{
			return null;
			}
		foreach (BasePlayer bp in mArrLiengPlayer)
			{
			if (username == bp.username)
				{
				return bp;
				}
			}
		return null;
		}

	protected override BasePlayer GetPlayer(int clientPos)
		{
		foreach (BasePlayer bp in mArrLiengPlayer)
			{
			if (clientPos == bp.clientPos)
				{
				return bp;
				}
			}
		return null;
		}

	/// <summary>
	/// Hides every pile first, then shows piles only for playing seats while a round runs.
	/// </summary>
	private void CheckShowBlindPot()
		{
		mDeck.HideAllBindPot();
		if (!mGamePlaying)
			{
			return;
			}
		foreach (BasePlayer bp in mArrLiengPlayer)
			{
			if (bp.isPlaying)
				{
				mDeck.ShowBlindPot(bp.clientPos);
				}
			}
		}

	/// <summary>
	/// The seat mapping is applied before the player is added, so the avatar and pile use the
	/// client position.
	/// </summary>
	private void PlayerJoin(LiengPlayer bp)
		{
		bp.clientPos = (int)mapServerPosToClientPos[bp.serverPos];
		mArrLiengPlayer.Add(bp);
		ShowInfoOnAvatar(bp);
		CheckShowInvite();
		CheckShowBlindPot();

		mDeck.PlayerSetBlind(bp.clientPos, bp.mTo);
		}


	#endregion

	#region Button Action

	void LiengToSelected(long koin)
		{
		BemContext.GetInstance().session.LiengTo(koin);
		}

	protected virtual void ButtonActionClick(GameObject goBtn)
		{
		ButtonBaseScript buttonBase = goBtn.GetComponent<ButtonBaseScript>();
		Debug.Log("------ button action click :" + buttonBase.buttonId);
		switch (buttonBase.buttonId)
			{

			case ACTION_THEO:
			case 1111:
				BemContext.GetInstance().session.LiengTo(minNextTo);
				break;
			case ACTION_TO:

				// Example: minNextTo 2000, mBlind 1000 and mMaxTo 5 give a panel range of 2000 to
				// 7000; when minNextTo is 0 the panel minimum becomes 10.
				long max = minNextTo + mBlind * mMaxTo;
				long min = minNextTo;
				if (min == 0)
					{
					min = 10;
					}
				this.ShowPanelSetBlind("Tố",
									   min, max,
									   LiengToSelected);
				break;
			case ACTION_UP_BO:
				BemContext.GetInstance().session.LiengUpBo();
				break;
			// Arming one auto action clears the other, so at most one is active.
			case ACTION_AUTO_THEO:
				actionAutoTheo = !actionAutoTheo;
				if (actionAutoTheo)
					{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_THEO, "btn_checked");
					}
				else
					{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_THEO, "btn_uncheck");
					}

				if (actionAutoUpOrXem)
					{
					actionAutoUpOrXem = false;
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_UP_OR_THEO, "btn_uncheck");
					}
				break;

			case ACTION_AUTO_UP_OR_THEO:
				actionAutoUpOrXem = !actionAutoUpOrXem;
				if (actionAutoUpOrXem)
					{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_UP_OR_THEO, "btn_checked");
					}
				else
					{
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_UP_OR_THEO, "btn_uncheck");
					}

				if (actionAutoTheo)
					{
					actionAutoTheo = false;
					this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_THEO, "btn_uncheck");
					}
				break;
			// Returns the table to the lobby state. Non-hosts get their stored ready status
			// reapplied and then toggle ready on the server behind a loading box; the host gets
			// the start group.
			case ACTION_DONE_GAME:
				mGamePlaying = false;
				mDeck.ClearCard();
				mCard6h.ClearCard();
				/// Reset all player ready
				foreach (BasePlayer bp in mArrLiengPlayer)
					{
					if (!bp.isHost)
						{
						PlayerChangeReadyStatus(bp.username, bp.isReady);
						}
					else
						{
						// Set host name again
						SetNameOnAvatar(bp.username);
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
				CheckShowBlindPot();
				if (!AmIHost())
					{
					ShowDelayLoadingBox();
					BemContext.GetInstance().session.ToggleReady();
					}
				break;
			}
		}

	void NewBlindSet(long koin)
		{
		BemContext.GetInstance().session.SetBlind(koin);
		}

	protected override void ButtonActionHostClick(int btnId)
		{
		base.ButtonActionHostClick(btnId);
		Debug.Log("------- Button Host Click:" + btnId);
		switch (btnId)
			{
			case HOST_BTN_BLIND:
				// The ceiling is mMaxTo capped at the user's balance; for example, a limit of
				// 50000 with a balance of 20000 gives 20000. Only non-hosts see the panel, and the
				// host gets a toast.
				long maxSetBlind = this.mMaxTo;
				if (BemContext.GetInstance().mInfo.GetBalance() < maxSetBlind)
					{
					maxSetBlind = BemContext.GetInstance().mInfo.GetBalance();
					}
				if (!AmIHost())
					{
					ShowPanelSetBlind(this.minNextTo, maxSetBlind, NewBlindSet);
					}
				else
					{
					ShowToastMessage("Bạn đang là chủ bàn");
					}

				break;
			case HOST_BTN_KICK:
				ShowKickDialog(mArrLiengPlayer);
				break;
			}
		}


	/// <summary>
	/// Pops the first queued id, sends a flip request for it and returns it. A null or empty queue
	/// returns -1 and sends nothing.
	/// </summary>
	public int GetCardToFlip()
		{
		if (this.mLstCardIdToFlip == null || this.mLstCardIdToFlip.Count == 0)
			{
			return -1;
			}
		int card = this.mLstCardIdToFlip[0];
		this.mLstCardIdToFlip.RemoveAt(0);

		BemContext.GetInstance().session.BacayFlipCard(card);

		return card;

		}

	/// <summary>
	/// Runs an armed auto action when it becomes the local player's turn. It returns true if a
	/// request was sent, so the caller skips showing the turn buttons. Each flag is cleared before
	/// use, so it fires once. Auto fold-or-check folds if any player's mTo exceeds the local
	/// player's, and otherwise calls. For example, with a local mTo of 2000 and another player at
	/// 3000 it folds; if every mTo is at most 2000 it sends LiengTo(minNextTo).
	/// </summary>
	protected bool CheckTurn()
		{
		Debug.Log("----------Check Turn");
		if (actionAutoTheo)
			{
			BemContext.GetInstance().session.LiengTo(minNextTo);
			actionAutoTheo = false;
			this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_THEO, "btn_uncheck");
			return true;
			}
		else if (actionAutoUpOrXem)
			{
			actionAutoUpOrXem = false;
			this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_UP_OR_THEO, "btn_uncheck");

			bool hasGreater = false;
			for (int i=0; i < mArrLiengPlayer.Count; i++)
				{
				if (IsMe(((LiengPlayer)mArrLiengPlayer[i]).username))
					{
					long myTo = ((LiengPlayer)mArrLiengPlayer[i]).mTo;
					for (int j=0; j < mArrLiengPlayer.Count; j++)
						{
						if (((LiengPlayer)mArrLiengPlayer[j]).mTo > myTo)
							{
							hasGreater = true;
							}
						}
					}
				}
			if (hasGreater)
				{
				BemContext.GetInstance().session.LiengUpBo();
				}
			else
				{
				BemContext.GetInstance().session.LiengTo(minNextTo);
				}
			
			return true;
			}
		return false;
		}
	#endregion

	#region Handle event
	public override void OnDispatch(KEvent kEvent)
		{
		// The base handler runs first, then the cases below.
		base.OnDispatch(kEvent);
		switch (kEvent.eventId)
			{
			// Reconnect payload: lstIntValue[1] is the call amount and [2]..[4] are the local
			// player's three cards; lstStringValue[0] is the player on turn.
			case EVENT_LIENG_RECONNECT:
				{
				CommonVectorValue obj = (CommonVectorValue)kEvent.dataObject;
				List<long> lstIntValue = obj.lstIntValue;
				List<string> lstStrValue = obj.lstStringValue;

				this.minNextTo = lstIntValue[1];
				string turnName = lstStrValue[0];
				List<int> lstCardValue = new List<int>();
				for (int i = 0; i < 3; i++)
					{
					lstCardValue.Add((int)lstIntValue[i + 2]);
					}
				this.mGamePlaying = true;
				if (IsMe(turnName))
					{
					this.mActionBtnGroup.SetActiveGroup(GROUP_TO);
					}
				else
					{
					this.mActionBtnGroup.SetActiveGroup(GROUP_WAITING);
					}
				// An empty turn name leaves the timers and buttons as set above.
				if (!turnName.Equals(string.Empty))
					{
					SetOnTurn(turnName);
					}

				this.mCard6h.InitCard(lstCardValue, false);
				break;
				}
			// New round: every listed player is marked playing, gets mTo equal to the blind, and
			// gets card backs and a blind pile. In the payload, lstIntValue[1] is the local point
			// value and [2]..[4] are the local card ids.
			case EVENT_START_NEW_GAME:
				mGamePlaying = true;
				mMePlaying = true;
				minNextTo = 0;
				gameLieng9IsPlaying = true;
				mDeck.ClearCard();
				mCard6h.ClearCard();

				CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
				List<long> lstIntValueStartGame = cvv.lstIntValue;
				List<string> lstStrValueStartGame = cvv.lstStringValue;
				string turnNameStartGame = lstStrValueStartGame[0];

				List<int> lstCardValueStartGame = new List<int>();

				for (int i = 2; i < 5; i++)
					{
					lstCardValueStartGame.Add((int)lstIntValueStartGame[i]);
					}

				int myPoint = (int)lstIntValueStartGame[1];
				foreach (LiengPlayer bp in mArrLiengPlayer)
					{
					int pos = bp.clientPos;
					mDeck.PlayerInitCards(pos);
					SetNameOnAvatar(bp.username);
					bp.isPlaying = true;
					bp.isReady = false;
					bp.mTo = mBlind;
					Debug.Log("client pos ======" + bp.username + ": " + pos);
					mDeck.PlayerSetBlind(pos, mBlind);
					}
				SetOnTurn(turnNameStartGame);

				SoundMng.GetInstance().PlaySoundDeal3();
				// The local cards are dealt face down; the FlipCard coroutine reveals them one
				// second later.
				this.mCard6h.InitCard(new List<int>() { -1, -1, -1 });

				StartCoroutine(this.FlipCard(lstCardValueStartGame, myPoint));
				CheckShowBlindPot();
				// Clears auto choices left over from the previous round.
				actionAutoTheo = false;
				actionAutoUpOrXem = false;
				this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_UP_OR_THEO, "btn_uncheck");
				this.mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_AUTO_THEO, "btn_uncheck");
				break;


			// Fold payload: strings [0] is the folding player and [1] the next turn; ints [0] is
			// the new call amount.
			case EVENT_UP_BO:
				CommonVectorValue event_move_net = (CommonVectorValue)kEvent.dataObject;
				List<string> lstString_event_move_net = event_move_net.lstStringValue;

				List<long> lstIn_event_move_net = event_move_net.lstIntValue;

				string drop_usn = lstString_event_move_net[0]; ;
				string curTurn = lstString_event_move_net[1];

				this.minNextTo = lstIn_event_move_net[0];

				mEffect.AddPopStatusToPos(GetClientPositionFromUsername(drop_usn), "Úp bỏ");
				StopAllAvatarRunTime();

				if (IsMe(drop_usn))
					{
					// Once the local player has folded, SetOnTurn shows no group instead of the
					// waiting toggles.
					this.mMePlaying = false;
					}

				SetOnTurn(curTurn);



				break;
			// Bet payload: strings [0] is the bettor and [1] the next turn; ints [1] is this bet
			// and ints [0] the new call amount.
			case EVENT_MONEY_CHANGE:
				CommonVectorValue base_event = (CommonVectorValue)kEvent.dataObject;
				List<string> lstString_base_event = base_event.lstStringValue;
				List<long> lstIn_base_event = base_event.lstIntValue;
				string turn = lstString_base_event[0];
				string nextTurnName = lstString_base_event[1];
				long TO = lstIn_base_event[1];
				// The label is built before minNextTo is overwritten below. With minNextTo 2000, a
				// bet of 2000 shows "Theo " and a bet of 5000 shows "Tố 5000".
				string action = TO == minNextTo ? "Theo " : "Tố " + TO;
				int turnPos = GetClientPositionFromUsername(turn);
				mEffect.AddPopStatusToPos(turnPos, action);
				mDeck.PlayerAddBlind(turnPos, TO);
				for (int i = 0; i < mArrLiengPlayer.Count; i++)
					{
					if (((LiengPlayer)mArrLiengPlayer[i]).username.Equals(turn))
						{
						LiengPlayer lp = (LiengPlayer)mArrLiengPlayer[i];
						// Adds to the bettor's running total, which CheckTurn compares across
						// players.
						lp.mTo += TO;
						}
					}
				minNextTo = lstIn_base_event[0];
				Debug.Log("Turn = " + nextTurnName);
				if (IsMe(nextTurnName))
					{
					// On the local player's turn, an armed auto action may answer at once instead
					// of showing the buttons.
					if (!this.CheckTurn())
						{
						SetOnTurn(nextTurnName);
						}
					}
				else
					{
					SetOnTurn(nextTurnName);
					}
				break;
			case EVENT_SOMEONE_JOIN_TABLE:
				JoinTableResponse msgd = (JoinTableResponse)kEvent.dataObject;
				ArrayList arrLp = TablesScene.ParseListPlayer(msgd);
				// Only the first parsed player is seated.
				if (arrLp.Count > 0)
					{
					LiengPlayer mJoin = (LiengPlayer)arrLp[0];
					PlayerJoin(mJoin);
					}
				break;
			// Leave payload: strings [0] is the leaving player and [2] the next turn. If the local
			// user leaves, the table list scene loads unless StaticData.goHome is set.
			case EVENT_PLAYER_LEAVE:
				CommonVectorValue cvvPL = (CommonVectorValue)kEvent.dataObject;
				List<string> lstPL = cvvPL.lstStringValue;
				List<long> lstLongPL = cvvPL.lstIntValue;
				string username = lstPL[0];
				string hostName = lstPL[1];
				string nextPlayer = lstPL[2];
				long stt = lstLongPL[0];
				if (IsMe(username))
					{
					if (!StaticData.goHome)
						{
						Application.LoadLevel("SceneTables");
						}
					}
				else
					{
					 
					foreach (BasePlayer bp in mArrLiengPlayer)
						{
						if (bp.username == username)
							{
							PlayerLeaveTable(bp.clientPos);
							mDeck.ClearCard(bp.clientPos);
							mArrLiengPlayer.Remove(bp);
							// The loop stops right after Remove, because changing an ArrayList
							// during foreach makes the next enumerator step throw.
							break;
							}
						}
					CheckShowBlindPot();
					if (!mGamePlaying)
						{
						// When no round is running, the host returns to the start group unless the
						// end-game group is showing.
						if (AmIHost() && this.mActionBtnGroup.mCurrentGroup != GROUP_END_GAME)
							{
							mActionBtnGroup.SetActiveGroup(GROUP_START);
							}
						}
					else
						{
						SetOnTurn(nextPlayer);
						}
					}
				CheckShowInvite();
				break;
			case EVENT_BLIND_CHANGE:
				CommonVectorValue cvv_BLIND = (CommonVectorValue)kEvent.dataObject;
				List<long> lstLong = cvv_BLIND.lstIntValue;
				// ints [0] is a server seat, mapped to a client seat; ints [1] is the new pile
				// amount.
				int value = (int)lstLong[0];
				int client_pos = (int)mapServerPosToClientPos[value];
				long mMoney = lstLong[1];
				SoundMng.GetInstance().PlaySoundBlindChange();
				mDeck.PlayerSetBlind(client_pos, mMoney);
				break;

			case EVENT_FLIP_CARD:
				CommonVectorValue cvvFlip = (CommonVectorValue)kEvent.dataObject;
				List<string> lstStrFlip = cvvFlip.lstStringValue;
				List<long> lstLongFlip = cvvFlip.lstIntValue;
				string flipUsername = lstStrFlip[0];
				int flipPos = GetPlayer(flipUsername).clientPos;
				// Client position 0 is the local seat, whose cards live in mCard6h, so the deck
				// flip is skipped for it.
				if (flipPos != 0)
					{
					mDeck.PlayerFlipCards(flipPos, BemUtil.ConvertListLongToInt(lstLongFlip));
					}
				SoundMng.GetInstance().PlaySoundFlipCard();
				break;

			case EVENT_LIENG_ENDGAME:
				gameLieng9IsPlaying = false;
				StopAllAvatarRunTime();

				GambResultResponse endgameDcmsg = (GambResultResponse)kEvent.dataObject;
				List<GambPlayerResult> arrResult = endgameDcmsg.lstResult;
				// The host flag moves to the seat named in the result, and every other seat loses
				// it.
				if (endgameDcmsg.hostPlayer != string.Empty)
					{
					int cpos = GetPlayer(endgameDcmsg.hostPlayer).clientPos;
					foreach (BasePlayer bp in mArrLiengPlayer)
						{
						if (bp.clientPos == cpos)
							{
							bp.isHost = true;
							}
						else
							{
							bp.isHost = false;
							}
						}
					}

				/// Flip cards
				foreach (GambPlayerResult cr in arrResult)
					{
					string usn = cr.username;
					List<int> lstCardValue = cr.lstCardId;
					int pos = GetPlayer(usn).clientPos;
					if (pos != 0)
						{
						mDeck.PlayerFlipCards(pos, lstCardValue);
						}
					else
						{
						mCard6h.FlipCards(lstCardValue);
						}
					}
				// Cards flip immediately; balances and labels follow after the coroutine's
				// two-second wait, while round state resets now.
				StartCoroutine(ShowGameResult(arrResult));
				mGamePlaying = false;
				mMePlaying = false;
				mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
				foreach (BasePlayer bp in mArrLiengPlayer)
					{
					bp.isPlaying = false;
					}
				break;

			}
		}

	/// <summary>
	/// For each result it shows the money change and point label and updates the balance, then
	/// handles a pending leave request. Points below 1000 read "N điểm" (7 gives "7 điểm"); 1000,
	/// 2000 and 3000 map to named hands. A point of -1 shows no label.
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

			int pos = GetClientPositionFromUsername(usn);
			mEffect.AddKoinEffectToPos(pos, diff);
			string strPoint = string.Empty;
			if ((result.point) < 1000)
				{
				strPoint = strPoint + result.point + " điểm";
				}
			else if (result.point == 3000)
				{
				strPoint = "Sáp";
				}
			else if (result.point == 2000)
				{
				strPoint = "Liêng";
				}
			else if (result.point == 1000)
				{
				strPoint = "Ảnh";
				}

			if ((result.point) != -1)
				{
				mEffect.AddPopStatusToPos(pos, strPoint);
				SetStatusOnAvatar(usn, strPoint);
				}
			UpdatePlayerBalance(pos, blc);
			}
		CheckShowBlindPot();
		if (regToLeaveTable)
			{
			ProcessRequestLeaveTable();
			}
		}


	/// <summary>
	/// An empty name returns before the timers stop; an unknown name returns after they stop. The
	/// local player's turn shows the raise group, another player's turn shows the waiting toggles
	/// while the local player is still in the round and no group otherwise, and a group is only
	/// reset when it differs from the current one.
	/// </summary>
	public void SetOnTurn(string turn)
		{
		if (turn == string.Empty)
			{
			return;
			}
		StopAllAvatarRunTime();
		BasePlayer bp = GetPlayer(turn);
		if (bp == null)
			{
			return;
			}

		StartAvatarRunTime(bp.clientPos);
		if (IsMe(turn))
			{
			this.mActionBtnGroup.SetActiveGroup(GROUP_TO);
			}
		else if (mMePlaying)
			{
			if (this.mActionBtnGroup.mCurrentGroup != GROUP_WAITING)
				{
				this.mActionBtnGroup.SetActiveGroup(GROUP_WAITING);
				}
			}
		else
			{
			if (this.mActionBtnGroup.mCurrentGroup != GROUP_NONE)
				{
				this.mActionBtnGroup.SetActiveGroup(GROUP_NONE);
				}
			}
		}


	/// <summary>
	/// The one-second delay lets the face-down deal play before the reveal; the point label pops at
	/// the local seat, position 0.
	/// </summary>
	private IEnumerator FlipCard(List<int> lstCardId, int point)
		{
		yield return new WaitForSeconds(1);
		this.mCard6h.FlipCards(lstCardId);
		this.mEffect.AddPopStatusToPos(0, GetLiengPointTitle(point));
		}

	#endregion


	/// <summary>
	/// Uses the same mapping as ShowGameResult, except that -1 yields the fold label.
	/// </summary>
	private string GetLiengPointTitle(int point)
		{
		string title = string.Empty; ;
		switch (point)
			{
			case -1:
				title = "Úp bỏ";
				break;
			case 1000:
				title = "Ảnh";
				break;
			case 2000:
				title = "Liêng";
				break;
			case 3000:
				title = "Sáp";
				break;
			default:
				title = point + " điểm";
				break;
			}
		return title;
		}

	}
