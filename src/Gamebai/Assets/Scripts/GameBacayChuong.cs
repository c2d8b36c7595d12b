/*
 * Runs one card-table scene: Start reads the seat list and table limits from StaticData, maps
 * server seats to client seats, and builds the deck, own-card, effect and private-bet widgets.
 * OnDispatch then routes server events by id, updating the shared mArrBcPlayer list, the blind
 * pots and the card views. A round goes through EVENT_CHUONG_START, which opens betting with a
 * timer and private-bet boxes, then EVENT_NOTIFY_DEAL_CARD, which deals and stores the local
 * player's card ids in mLstCardIdToFlip. Those cards are revealed one by one through GetCardToFlip
 * or all at once by the flip-all button. EVENT_RIGHT_NOW_POINT reveals every hand and starts the
 * ShowGameResult coroutine. Setup must run before any event arrives, because the widgets the
 * handlers use are created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class GameBacayChuong : Gamb9Scene
{
	/// <summary>
	/// Panel depths: the deck panel is set to 1, so the local player's cards draw above it and
	/// effects draw above both.
	/// </summary>
	private const int DEPTH_CARD_6h = 10;
	private const int DEPTH_EFFECT = 11;

	/// <summary>
	/// Group ids given to mActionBtnGroup; GROUP_NONE is passed to SetActiveGroup to show no action
	/// group.
	/// </summary>
	private const int GROUP_NONE 	= -1;
	private const int GROUP_BLIND 	= 1;
	private const int GROUP_FLIP_ALL = 2;

	/// <summary>
	/// Button ids are registered in CreateActionGroup and matched against buttonId in
	/// ButtonActionClick, so the two places must agree.
	/// </summary>
	private const int ACTION_FLIP_ALL 	= 7;
	private const int ACTION_BLIND 		= 6;

	private const int STT_DANG_CHOI = 0;
	private const int STT_DANG_CUOC = 1;

	private const int MENU_HOST_SET_MONEY = 1;
	private const int MENU_HOST_KICK = 2;

	/// <summary>
	/// Event ids compared with kEvent.eventId in OnDispatch after the base class has handled the
	/// event.
	/// </summary>
	private const int EVENT_JOIN_GAME = 7;
	private const int EVENT_KICK_OR_OUT = 8;
	private const int EVENT_PLAYER_BLIND = 12;
	private const int EVENT_NOTIFY_DEAL_CARD = 13;
	private const int EVENT_RIGHT_NOW_POINT = 14;
	private const int EVENT_NOTIFY_CARD = 15;
	private const int EVENT_RESUME_GAME = 33;
	private const int EVENT_CHUONG_START = 264;
	private const int EVENT_UPDATE_PRIVATE_BET = 265;
	private const int EVENT_UPDATE_CONFIRM_BET = 266;

	private bool mTestGame = false;
	
	protected ArrayList 		mArrBcPlayer;
	protected BacayChuongDeck 	mDeck;
	protected CardDragDropScript mCard6h;
	private List<int> mLstCardIdToFlip;
	/// <summary>
	/// Default phase durations in seconds; SetupLayoutBacay replaces them with the table's settings
	/// from StaticData.
	/// </summary>
	private float TIME_BLIND = 10;
	private float TIME_FLIP = 10;
	
	private long mMinBlind;
	private long mMaxBlind;
	/// <summary>
	/// Stays -1 until setup copies the table status; Resume restores cards only when this is 0.
	/// </summary>
	private long mStatus = -1;
	/// <summary>
	/// Client seat of the private-bet box clicked last, read later by PrivateBetNewValue when the
	/// slider returns; -1 until a box is clicked.
	/// </summary>
	private long mCPosPBet = -1;
	/// <summary>
	/// Filled in SetupLayoutBacay with one box per client seat from 1 to 8.
	/// </summary>
	private List<GameObject> lstBoxPBet = new List<GameObject>();

	public GameBacayChuong()
		:base()
	{
	}

	public override void  Start ()
	{
		base.Start();
		SetupLayoutBacay();
	}
	
	public override void  OnConnectSuccess ()
	{
	}

	private void SetupLayoutBacay()
	{
		// Takes the same ArrayList reference as StaticData.listPlayer, so the joins and removals
		// below also change the shared list.
		mArrBcPlayer = StaticData.listPlayer;
		
		mMinBlind = StaticData.minChuong;
		mStatus = StaticData.bacaychuongStatus;
		// A minimum bet that is zero or negative falls back to 1000 and is used for both the table
		// title and the bet sliders.
		if( mMinBlind <= 0)
		{
			mMinBlind = 1000;
		}
		mMaxBlind = StaticData.maxChuong;
		TIME_BLIND = StaticData.chuongBetTime;
		TIME_FLIP = StaticData.chuongFlipTime;
		
		// Without a player list, and outside test mode, setup stops here, so mDeck, mCard6h,
		// mEffect and the bet boxes are never created.
		if( mArrBcPlayer == null && !mTestGame)
		{
			return ;
		}
		
		int myServerPos = 0;
		if( mArrBcPlayer != null)
		{
			// Finds the local player's server seat; if the username is missing, seat 0 is used as
			// the base of the mapping.
			foreach( BacayPlayer player in mArrBcPlayer)
			{
				if( player.username == BemContext.GetInstance().mInfo.username)
				{
					myServerPos = player.serverPos;
				}
			}
		}

		// init game position service->client
		CalculateGamePostionMapping( myServerPos );
		
		mGamePlaying = false;
		HideAllAvatar();
		if( mArrBcPlayer != null)
		{
			foreach( BacayPlayer player in mArrBcPlayer)
			{
				if( player.isPlaying)
				{
					mGamePlaying = true;
				}
				
				Debug.Log("map pos = "+player.serverPos);
				// Each player's clientPos has to be set from the mapping before ShowInfoOnAvatar,
				// which places the avatar by that seat.
				int clientpos = (int)mapServerPosToClientPos[player.serverPos];
				player.clientPos = clientpos;
				ShowInfoOnAvatar(player);
				
				// If more than one entry has isHost set, the last one in the list becomes
				// mHostName.
				if( player.isHost)
				{
					mHostName = player.username;
				}
			}
		}
		

		
		// init group button
		CreateActionGroup();
				
		// init card strip
		GameObject goUIRoot = GameObject.Find("UI Root");
		GameObject stripObj = NGUITools.AddChild(goUIRoot);
		stripObj.name = "PanelDeck";
		stripObj.AddComponent<UIPanel>();
		mDeck = stripObj.AddComponent<BacayChuongDeck>();
		mDeck.GetAvatarScreenPos = new GambDeck.GetAvatarScreenPositionDelegate(GetAvatarScreenPosition);
		stripObj.GetComponent<UIPanel>().depth = 1;
		
		// init card 6h
		GameObject card6hObj = NGUITools.AddChild(goUIRoot);
		card6hObj.name = "PanelCard6h";
		UIPanel panel = card6hObj.AddComponent<UIPanel>();
		panel.depth = DEPTH_CARD_6h;
		mCard6h = card6hObj.AddComponent<CardDragDropScript>();
		mCard6h.SetModeBacay();
		mCard6h.GetCardToFlipCallback = new CardDragDropScript.GetCardToFlipDelegate( GetCardToFlip );
		
		// init effect layer
		GameObject effectPanelObj = NGUITools.AddChild(goUIRoot);
		effectPanelObj.name = "PanelEffect";
		UIPanel panelEffect = effectPanelObj.AddComponent<UIPanel>();
		panelEffect.depth = DEPTH_EFFECT;
		mEffect = effectPanelObj.AddComponent<EffectPanel>();
		mEffect.getAvatarScreenPos = new EffectPanel.GetAvatarScreenPositionDelegate(GetAvatarScreenPosition);
		
		UpdateTableInfo();
		Debug.Log("------- Call update table info");
		mDeck.SetupBlindPot();
		mDeck.mRoundTime.ShowObject(false);

		// check and show invite button
		CheckShowInvite();
		CheckShowHostIcon();
		
		// Joining a game already in progress: action buttons are hidden and each playing seat's
		// cards are shown with whatever ids the server marked as shown.
		if( mGamePlaying)
		{
			mActionBtnGroup.SetActiveGroup(GROUP_NONE);
			// show cards cua nhung player nao dang choi
			foreach( BacayPlayer player in mArrBcPlayer)
			{
				if( player.isPlaying)
				{
					mDeck.PlayerInitCards(player.clientPos);
					mDeck.PlayerFlipCards(player.clientPos, player.lstShowCardId);
				}
			}

			if( !StaticData.isResume)
			{
				ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
			}
		}
		// Blind pots are hidden whatever the game state; they reappear only through
		// CheckShowBlindPot on later events.
		mDeck.HideAllBindPot();

		// The resume flag is cleared before the request so it fires once; the server's answer
		// arrives as EVENT_RESUME_GAME and is handled in Resume.
		if( StaticData.isResume)
		{
			StaticData.isResume = false;	
			BemContext.GetInstance().session.ResumeGame();
		}

		//Set up private bet
		for( int i=1; i<9; i++)
		{
			// The loop runs i from 1 to 8 and looks up BoxPrivateBet2 to BoxPrivateBet9. Each box
			// is bound to client seat i; for example i=3 finds BoxPrivateBet4 and binds it to seat
			// 3.
			GameObject boxPBet = GameObject.Find("BoxPrivateBet"+(i+1));
			BoxPrivateBet bPBet = boxPBet.GetComponent<BoxPrivateBet>();
			bPBet.clientPos = i;
			bPBet.SetPBetCallback( new BoxPrivateBet.ButtonPBetClickDelegate( ButtonPBetClick ) );
			bPBet.SetPBetConfirmCallback( new BoxPrivateBet.ButtonPConfirmClickDelegate( ButtonPBetConfirmClick ) );
			lstBoxPBet.Add(boxPBet);
		}
		// Boxes stay hidden until ShowPBet opens them at round start.
		HideAllBPet();
		if( mTestGame)
		{
			TestGame();
		}
	}
	
	private void HideAllBPet()
	{
		foreach( GameObject bPBet in lstBoxPBet)
		{
			bPBet.SetActive( false);
		}
	}

	/// <summary>
	/// Keeps only boxes whose confirmed flag UserConfirmedPrivateBet set, so side bets that were
	/// agreed stay visible into the deal.
	/// </summary>
	private void HideNotConfirmBPet()
	{
		foreach( GameObject bPBet in lstBoxPBet)
		{
			BoxPrivateBet boxBpBet = bPBet.GetComponent<BoxPrivateBet>();
			if( !boxBpBet.confirmed)
			{
				bPBet.SetActive( false);
			}
		}
	}
	
	/// <summary>
	/// Resets confirmed on every box, not only the matching one, and then opens the box for cPos.
	/// Called once per seat at round start, it clears all flags left from the previous round.
	/// </summary>
	private void ShowPBet( int cPos)
	{
		foreach( GameObject bPBet in lstBoxPBet)
		{
			BoxPrivateBet boxBpBet = bPBet.GetComponent<BoxPrivateBet>();
			boxBpBet.confirmed = false;
			if( boxBpBet.clientPos == cPos)
			{
				bPBet.SetActive( true);
				boxBpBet.ShowBoxBet();
			}
		}
	}

	/// <summary>
	/// Test mode only: the cards to flip are fixed ids, the own cards are three face-down -1
	/// placeholders, and seats 1 to 8 get cards and a 10000 pot.
	/// </summary>
	private void TestGame()
	{
		mLstCardIdToFlip = new List<int>(new int[]{30,40,20});
		mCard6h.InitCard( new List<int>(new int[]{-1,-1,-1}));
		mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL);
		
		for( int i=1; i<=8; i++)
		{
			mDeck.PlayerInitCards(i);
			mDeck.PlayerSetBlind(i, 10000);
			mDeck.ShowBlindPot(i);
		}
	}

	private void UpdateTableInfo()
	{
		// The title shows the game code's short name, the table name and mMinBlind after its
		// fallback.
		string tableInfo = string.Format( "{0} - Bàn: {1} -  Cược: {2}",
				BemUtil.GetShortGameTitleFromCode( BemContext.GetInstance().mInfo.currentGameCode),
				StaticData.tableName,
				BemUtil.FormatCurrency( mMinBlind)
			);
		SetTableInfo( tableInfo);
	}
	
	public void CreateActionGroup()
	{
		// create group=1 :  bat; group = 2:  lat het bai
		ButtonBaseCallback cb = new ButtonBaseCallback( new ButtonBaseCallback.ButtonBaseClickDelegate( ButtonActionClick));
		List<ActionItem> lstItem = new List<ActionItem>();
		lstItem.Add( new ActionItem( ACTION_BLIND, "Đặt cược"));
		mActionBtnGroup.AddActionGroup( GROUP_BLIND, lstItem, cb);
		
		List<ActionItem> lstItemFlipAll = new List<ActionItem>();
		lstItemFlipAll.Add( new ActionItem( ACTION_FLIP_ALL, "Lật tất"));
		mActionBtnGroup.AddActionGroup( GROUP_FLIP_ALL, lstItemFlipAll, cb);
	}
	
	/// <summary>
	/// Returns the first matching seat, or -1 for an unknown name; ShowGameResult passes this value
	/// straight to the effect panel.
	/// </summary>
	protected override int GetClientPositionFromUsername (string username)
	{
		foreach( BasePlayer player in mArrBcPlayer)
		{
			if( username == player.username)
			{
				return player.clientPos;
			}
		}
		return -1;
	}
	
	protected override void PlayerChangeReadyStatus (string username, bool ready)
	{
		base.PlayerChangeReadyStatus (username, ready);
		
		BasePlayer pl = this.GetPlayer( username );
		pl.isReady = ready;
	}
	
	/// <summary>
	/// Linear search by username that returns null when the list is missing or the name is absent.
	/// </summary>
	protected BasePlayer GetPlayer( string username)
	{
		if( mArrBcPlayer == null)
		{
			return null;
		}
		foreach( BasePlayer player in mArrBcPlayer)
		{
			if( username == player.username)
			{
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Seat lookup that returns null when no player sits at clientPos; the kick handler relies on
	/// this when there is no new host.
	/// </summary>
	protected override BasePlayer GetPlayer (int clientPos)
	{
		foreach( BasePlayer player in mArrBcPlayer)
		{
			if( clientPos == player.clientPos)
			{
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Rebuilds pot visibility from scratch: the host never gets a pot, and the other players get
	/// one if they are playing or if no game is running. For example, between rounds every non-host
	/// seat shows a pot.
	/// </summary>
	private void CheckShowBlindPot()
	{
		mDeck.HideAllBindPot();
		foreach( BacayPlayer player in mArrBcPlayer)
		{
			// ko hien pot voi host (ca phe)
			if( !player.isHost)
			{
				if( (player.isPlaying || !mGamePlaying))	// trang thai choi hoac ket thuc
				{
					mDeck.ShowBlindPot(player.clientPos);
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters here: the seat is mapped and the player added first, so CheckShowBlindPot can
	/// include the new player before that seat's blind amount is set.
	/// </summary>
	private void PlayerJoin( BacayPlayer bp)
	{
		int cPos = (int)mapServerPosToClientPos[bp.serverPos];
		bp.clientPos = cPos;
		mArrBcPlayer.Add( bp);
		ShowInfoOnAvatar( bp);
		CheckShowInvite();	// host can hien thi ra ghe
		CheckShowBlindPot();
		mDeck.PlayerSetBlind(bp.clientPos, bp.blind);
	}
	
	// --- cac button duoc dinh nghia trong inspector ----
	
	protected virtual void ButtonActionClick( GameObject goBtn)
	{
		// Handles every action-group button through buttonId, which CreateActionGroup assigned.
		ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>();
		Debug.Log("------ button action click :"+btnScript.buttonId);
		switch( btnScript.buttonId)
		{
		case ACTION_FLIP_ALL:
			if( !mTestGame)
			{
				// Flips and sends only the ids still in mLstCardIdToFlip, because cards already
				// revealed through GetCardToFlip were removed from the list.
				ShowDelayLoadingBox();
				mCard6h.FlipCards( mLstCardIdToFlip);
				BemContext.GetInstance().session.BacayFlipCard( mLstCardIdToFlip);
			}
			break;
		case 1111:	// host action
			if( !mTestGame)
			{
				ShowHostActionMenu();
			}
			else
			{
				mDeck.PlayerSetBlind(1, 123754);
				mDeck.PlayerSetBlind( 0, 123754);
			}
			break;
		case ACTION_BLIND:
			// Slider maximum is half the balance, capped at mMaxBlind. With a 50000 balance and a
			// 20000 cap it is 20000; with a 10000 balance it is 5000.
			long money = BemContext.GetInstance().mInfo.GetBalance()/2;
			if( money > mMaxBlind)
			{
				money = mMaxBlind;
			}
			ShowPanelSetBlind("Đặt cược", mMinBlind, money, new PanelKoinSlider.KoinSelectDelegate( NewBlindSet));
			break;
		}
	}
	
	/// <summary>
	/// Only the server is told; the pot changes when EVENT_PLAYER_BLIND comes back.
	/// </summary>
	private void NewBlindSet( long koin)
	{
		BemContext.GetInstance().session.SetBlind(koin);	// server thong tin dat blind moi
	}

	/// <summary>
	/// Unlike ACTION_BLIND, the maximum here is the full balance capped at mMaxBlind, and the host
	/// gets a toast instead of a slider.
	/// </summary>
	protected override void ButtonActionHostClick(int btnId)
	{
		base.ButtonActionHostClick(btnId);
		Debug.Log("------- Button Host Click:"+btnId);
		switch( btnId)
		{
		case MENU_HOST_SET_MONEY:
			long maxSlider = mMaxBlind;
			if( BemContext.GetInstance().mInfo.GetBalance() < maxSlider)
			{
				maxSlider = BemContext.GetInstance().mInfo.GetBalance();
			}
			if( !AmIHost())
			{
				ShowPanelSetBlind(mMinBlind, maxSlider, new PanelKoinSlider.KoinSelectDelegate( NewBlindSet));
			}
			else
			{
				ShowToastMessage("Bạn đang là chủ bàn");
			}
			break;
		case MENU_HOST_KICK:
			ShowKickDialog( mArrBcPlayer);
			break;
		}
	}

	/// <summary>
	/// Callback from mCard6h that pops the next own card id, reports that single card to the server
	/// and returns it. With [30,40,20] it returns 30 and leaves [40,20]; with no list or an empty
	/// list it returns -1 and sends nothing.
	/// </summary>
	public int GetCardToFlip()
	{
		if( mLstCardIdToFlip == null || mLstCardIdToFlip.Count == 0)
		{
			return -1;
		}
		int cId = mLstCardIdToFlip[0];
		mLstCardIdToFlip.RemoveAt(0);
		
		BemContext.GetInstance().session.BacayFlipCard( cId);
		return cId;
	}

	/// <summary>
	/// Slider callback opened by ButtonPBetClick. It sends the bet for the server seat behind
	/// mCPosPBet, then switches that seat's box to its waiting state with a chat bubble.
	/// </summary>
	public void PrivateBetNewValue( long money)
	{
		foreach( BasePlayer bp in mArrBcPlayer)
		{
			if( bp.clientPos == mCPosPBet)
			{
				BemContext.GetInstance().session.ChuongPrivateBet(bp.serverPos, money);
			}
		}

		foreach( GameObject bPBet in lstBoxPBet)
		{
			BoxPrivateBet boxBpBet = bPBet.GetComponent<BoxPrivateBet>();
			if( boxBpBet.clientPos == mCPosPBet)
			{
				boxBpBet.ShowBoxWait( money);
				mEffect.AddChatToPos( (int)mCPosPBet, "Đợi tôi suy nghĩ nhé!");
			}
		}
	}

	private void ButtonPBetClick( long cPos)
	{
		mCPosPBet = cPos;
		foreach( BasePlayer bp in mArrBcPlayer)
		{
			if( bp.clientPos == cPos)
			{
				long minMoney = 0;
				long maxMoney = 0;
				if( BemUtil.IsPlayingVip())
				{
					minMoney = bp.balanceChip;
					maxMoney = BemContext.GetInstance().mInfo.balanceVip;
				}
				else
				{
					minMoney = bp.balance;
					maxMoney = BemContext.GetInstance().mInfo.balance;
				}
				// The maximum is the smaller of the local balance and half the target's balance.
				// With a target at 30000 and a local 10000 it is 10000; with a local 50000 it is
				// 15000.
				long money = maxMoney>(minMoney/2)?(minMoney/2):maxMoney;

				ShowPanelSetBlind("Cược biên", mMinBlind, money, new PanelKoinSlider.KoinSelectDelegate( PrivateBetNewValue));
			}
		}
	}

	/// <summary>
	/// Converts the server seat to a client seat and opens that box in confirm mode; a server seat
	/// with no known player is ignored.
	/// </summary>
	private void UserPrivateBet( long pos, long money)
	{
		int cPos = -1;
		foreach( BasePlayer bp in mArrBcPlayer)
		{
			if( bp.serverPos == pos)
			{
				cPos = bp.clientPos;
			}
		}
		if( cPos != -1)
		{
			foreach( GameObject bPBet in lstBoxPBet)
			{
				BoxPrivateBet boxBpBet = bPBet.GetComponent<BoxPrivateBet>();
				if( boxBpBet.clientPos == cPos)
				{
					boxBpBet.ShowBoxConfirm( money);
					mEffect.AddChatToPos( cPos, "Cược biên với tôi nhé?");
				}
			}
		}
	}

	/// <summary>
	/// Also marks the box confirmed, which keeps it visible through HideNotConfirmBPet at the deal.
	/// </summary>
	private void UserConfirmedPrivateBet( long pos, long money)
	{
		int cPos = -1;
		foreach( BasePlayer bp in mArrBcPlayer)
		{
			if( bp.serverPos == pos)
			{
				cPos = bp.clientPos;
			}
		}
		if( cPos != -1)
		{
			foreach( GameObject bPBet in lstBoxPBet)
			{
				BoxPrivateBet boxBpBet = bPBet.GetComponent<BoxPrivateBet>();
				if( boxBpBet.clientPos == cPos)
				{
					boxBpBet.confirmed = true;
					boxBpBet.ShowBoxConfirmed( money);
					mEffect.AddChatToPos( cPos, "Đồng ý cược biên!");
				}
			}
		}
	}

	/// <summary>
	/// Box callback that sends the server seat of the player at cPos to accept that player's side
	/// bet.
	/// </summary>
	public void ButtonPBetConfirmClick( long cPos)
	{
		foreach( BasePlayer bp in mArrBcPlayer)
		{
			if( bp.clientPos == cPos)
			{
				BemContext.GetInstance().session.ChuongConfirmPrivateBet(bp.serverPos);
			}
		}
	}

	// ---- NHAN EVENT MESSAGE TU SERVER DE XU LY -------
	
	public override void  OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		
		switch( kEvent.eventId)
		{
		case EVENT_UPDATE_PRIVATE_BET:
			{
				CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
				// Payload is [serverPos, money].
				UserPrivateBet( cvv.lstIntValue[0], cvv.lstIntValue[1]);
			}
			break;
		case EVENT_UPDATE_CONFIRM_BET:
			{
				CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
				UserConfirmedPrivateBet( cvv.lstIntValue[0], cvv.lstIntValue[1]);
			}
			break;
		// resume during game
		case EVENT_RESUME_GAME:
			{
				this.Resume((CommonVectorValue)kEvent.dataObject);
			}
			break;
		// game started
		case EVENT_CHUONG_START:
			{
				mGamePlaying = true;
				mMePlaying = true;

				mCard6h.ClearCard();
				mDeck.ClearCard();
				
				CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
				List<long> lstPosAndBlind = cvv.lstIntValue;
				foreach( BasePlayer player in mArrBcPlayer)
				{
					player.isPlaying = true;
					SetNameOnAvatar(player.username);
					// Private-bet boxes open only for a non-host local player, and only on seats
					// other than POS_6H that are not held by the host.
					if( !AmIHost() && player.clientPos != POS_6H && !player.isHost)
					{
						ShowPBet(player.clientPos);
					}
				}
				// The payload holds pairs [serverPos, blind, ...]; [2,5000,4,8000] sets two pots.
				// A trailing odd element is dropped by the integer division.
				int numPlayer = lstPosAndBlind.Count/2;
				for( int i=0; i<numPlayer; i++)
				{
					int serverPosToSet = (int)lstPosAndBlind[i*2];
					long blindToSet = lstPosAndBlind[i*2+1];
					int clientPos = (int)mapServerPosToClientPos[serverPosToSet];
					mDeck.PlayerSetBlind( clientPos, blindToSet);
				}
				// Runs after every player has been marked playing, so each non-host seat shows a
				// pot.
				CheckShowBlindPot();
				
				// The host has no bet button; everyone else gets the bet group along with the
				// countdown.
				if( AmIHost())
				{
					mActionBtnGroup.SetActiveGroup(GROUP_NONE);
				}
				else
				{
					mActionBtnGroup.SetActiveGroup(GROUP_BLIND);
				}

				mDeck.mRoundTime.ShowObject(true);
				mDeck.mRoundTime.SetTimeRunInfo("Đặt cược", TIME_BLIND);
				mDeck.mRoundTime.RunTimeCicle();
			}
			break;
		case EVENT_NOTIFY_DEAL_CARD:
			{
				// Unconfirmed side-bet boxes close as soon as cards are dealt.
				HideNotConfirmBPet();

				mGamePlaying = true;
				mMePlaying = true;

				mDeck.ClearCard();

				CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
				List<long> lstCardId = cvv.lstIntValue;
				foreach( BasePlayer p in mArrBcPlayer)
				{
					// The local seat is skipped on the deck; its cards go to mCard6h as face-down
					// -1 placeholders further down.
					if( p.clientPos != POS_6H && p.isPlaying)
					{
						mDeck.PlayerInitCards(p.clientPos);
					}
					p.isReady = false;
				}

				// These are the local player's dealt ids; GetCardToFlip and flip-all reveal them
				// in this order.
				mLstCardIdToFlip = BemUtil.ConvertListLongToInt( lstCardId);
				string str = string.Empty;
				foreach( int r in mLstCardIdToFlip)
				{
					str += r+"  ";
				}
				Debug.Log("------- Card to flip= "+str);
			
				SoundMng.GetInstance().PlaySoundDeal3();
				mCard6h.InitCard( new List<int>(new int[]{-1,-1,-1}));
				mActionBtnGroup.SetActiveGroup( GROUP_FLIP_ALL);
				
				mDeck.mRoundTime.ShowObject(true);
				mDeck.mRoundTime.SetTimeRunInfo( "Lật bài", TIME_FLIP);
				mDeck.mRoundTime.RunTimeCicle();

				HideNotConfirmBPet();
			}
			break;
			
		case EVENT_JOIN_GAME:
			JoinTableResponse rpMsg = (JoinTableResponse)kEvent.dataObject;
			ArrayList arrPlayer = TablesScene.ParseListPlayer(rpMsg);
			if( arrPlayer.Count > 0)
			{
				BacayPlayer newPlayer = (BacayPlayer)arrPlayer[0];
				PlayerJoin(newPlayer);
			}
			break;
		case EVENT_KICK_OR_OUT:
			CommonVectorValue cvKick = (CommonVectorValue)kEvent.dataObject;
			List<long> lstData = cvKick.lstIntValue;
			// Index 1 is the server seat that left; index 2 is the new host's server seat, where a
			// negative value means there is no new host.
			int serverPos = (int)lstData[1];
			int serverNewHostPos = (int)lstData[2];
			int cPos = (int)mapServerPosToClientPos[serverPos];
			int clientNewHostPos = serverNewHostPos < 0 ? -1 : (int)mapServerPosToClientPos[serverNewHostPos];
			BasePlayer kickPlayer = this.GetPlayer(cPos);
			BasePlayer newHostPlayer = this.GetPlayer( clientNewHostPos);
			string kickedUsername = kickPlayer.username;
			string newHostUsername = newHostPlayer == null ? null : newHostPlayer.username;
			mHostName = newHostUsername;
			CheckShowHostIcon();

			// If the local player left or was kicked, the scene returns to the table list.
			if( IsMe( kickedUsername))
			{
				StaticData.isKicked = false;
				Application.LoadLevel("SceneTables");
			}
			else
			{
				foreach( BasePlayer player in mArrBcPlayer)
				{
					if(player.username == kickedUsername)
					{
						PlayerLeaveTable(player.clientPos);
						// The loop breaks right after Remove because continuing to enumerate a
						// modified ArrayList throws.
						mArrBcPlayer.Remove(player);
						break;
					}
				}
				foreach( BasePlayer temp in mArrBcPlayer)
				{
					// Host flags are recomputed for everyone; when newHostUsername is null, nobody
					// is marked host.
					temp.isHost = temp.username == newHostUsername;
					if( temp.isHost)
					{
						SetNameOnAvatar(temp.username);
					}
				}
				CheckShowBlindPot();
			}
			CheckShowInvite();
			break;

		case EVENT_PLAYER_BLIND:
			CommonVectorValue cvBlind = (CommonVectorValue)kEvent.dataObject;
			List<long> lstData1 = cvBlind.lstIntValue;
			// Payload is [serverPos, blind amount].
			int servPos = (int)lstData1[0];
			int cPos1 = (int)mapServerPosToClientPos[servPos];
			long money = lstData1[1];

			SoundMng.GetInstance().PlaySoundBlindChange();
			mDeck.PlayerSetBlind( cPos1, money);
			break;
		case EVENT_NOTIFY_CARD:
			CommonVectorValue cvUser = (CommonVectorValue)kEvent.dataObject;
			List<string> lstUser = cvUser.lstStringValue;
			List<long> lstCard = cvUser.lstIntValue;
			// The first string is the player's name and the ints are card ids; the local seat is
			// skipped because its cards live on mCard6h.
			string username = lstUser[0];
			int cPosPlayer = this.GetPlayer(username).clientPos;
			if( cPosPlayer != POS_6H)
			{
				mDeck.PlayerFlipCards(cPosPlayer, BemUtil.ConvertListLongToInt( lstCard));
			}
			SoundMng.GetInstance().PlaySoundFlipCard();
			break;
		case EVENT_RIGHT_NOW_POINT:
			GambResultResponse resp = ( GambResultResponse)kEvent.dataObject;
			List<GambPlayerResult> arrResult = resp.lstResult;
			// A non-empty host name reassigns isHost so that exactly the players on that seat are
			// marked.
			if( resp.hostPlayer != string.Empty)
			{
				long cPosHost = this.GetPlayer( resp.hostPlayer).clientPos;
				foreach( BasePlayer p in mArrBcPlayer)
				{
					if( p.clientPos == cPosHost)
					{
						p.isHost = true;
					}
					else
					{
						p.isHost = false;
					}
				}
				mHostName = resp.hostPlayer;
				this.CheckShowHostIcon();
			}
			foreach( GambPlayerResult result in arrResult)
			{
				string userName = result.username;
				List<int> arrCardId = result.lstCardId;
				int clientPos = this.GetPlayer(userName).clientPos;
				// The local seat reveals on mCard6h and the other seats on the deck.
				if( clientPos != POS_6H)
				{
					mDeck.PlayerFlipCards(clientPos, arrCardId);
				}
				else
				{
					mCard6h.FlipCards(arrCardId);
				}			
			}
			// The coroutine shows results two seconds later, while the round state below is reset
			// at once.
			StartCoroutine( ShowGameResult(arrResult));
			mDeck.mRoundTime.ShowObject(false);
			mGamePlaying = false;
			mMePlaying = false;
			mActionBtnGroup.SetActiveGroup( GROUP_NONE);
			foreach( BasePlayer player in mArrBcPlayer)
			{
				player.isPlaying = false;
			}
			HideAllBPet();
			break;
		}
	}

	protected void Resume(CommonVectorValue cvv)
	{
		List<long> lstData 		= cvv.lstIntValue;
		// Only mStatus, copied at setup, selects the branch. In that branch lstData[1..3] are the
		// own card ids, which are flipped and stored, and lstData[4] is read as the table blind.
		long status				= lstData[0];
		List<long> lstCard		= new List<long>();
		long tableBlind			= 0;
		if( mStatus == 0)		// 2 giai doan cac' nhau
		{
			List<long> lstArrayBlind = new List<long>();
			for( int i=0; i< 3; i++)
			{
				lstCard.Add( lstData[i+1]);
				lstArrayBlind.Add(-1);
			}
			tableBlind				= lstData[4];

			mLstCardIdToFlip = BemUtil.ConvertListLongToInt( lstCard);
			mCard6h.FlipCards(mLstCardIdToFlip);
		}
	}

	protected override void CheckShowHostIcon ()
	{
		// Every avatar's host icon is refreshed first, then the deck marks the host seat; if
		// mHostName matches no player, the deck is left unchanged.
		foreach( GameObject go in mapClientPosToAvatar.Values)
		{
			AvatarScript avatar = go.GetComponent<AvatarScript>();
			avatar.CheckShowHostIcon(string.Empty);
		}
		
		BasePlayer host = this.GetPlayer( mHostName);
		if( host != null)
		{
			mDeck.SetChuongPlayer( host.clientPos);
		}
	}

	public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
	{
		// Waits two seconds after the reveal before playing the win sound and the per-player
		// effects.
		yield return new WaitForSeconds(2);
		SoundMng.GetInstance().PlaySoundWin();
		foreach( GambPlayerResult result in arrResult)
		{
			int    point        = result.point;
			string usn          = result.username;
			long   blc          = result.balance;
			long   diff         = result.money;
			List<int> arrCardId = result.lstCardId;
			// A player who has left gives -1 here, and that value still goes to the effect calls.
			int pos = GetClientPositionFromUsername( usn);

			mEffect.AddKoinEffectToPos(pos, diff);
			string strPoint = string.Format( "{0} điểm", point);

			mEffect.AddPopStatusToPos( pos, strPoint);
			SetStatusOnAvatar( usn, strPoint);
			
			UpdatePlayerBalance( pos, blc);
		}
		// mGamePlaying is already false at this point, so pots reappear for every non-host seat.
		CheckShowBlindPot();
	}
}
