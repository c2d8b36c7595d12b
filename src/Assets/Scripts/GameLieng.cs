/*
 * Runs one card table scene on top of Gamb4Scene. Start calls SetupLayoutLieng, which reads the
 * seat list and bet settings from StaticData, maps server seats to client seats and creates the
 * NGUI panels for the shared deck, the local player's own cards and the effects. After that, two
 * paths change the shared state (mGamePlaying, minNextTo, mBlind and the player list). Button
 * presses reach ButtonActionClick, which sends requests through the session. Numbered server
 * events reach OnDispatch, which redraws the table. SetOnTurn decides whose timer runs and whether
 * the local player gets the betting buttons or none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class GameLieng:Gamb4Scene {
	
	const int DEPTH_CARD_6h = 10;
	/// <summary>
	/// Given to the effect panel, while the own-card panel gets depth 0, so effects are drawn above
	/// the own cards in NGUI ordering.
	/// </summary>
	const int DEPTH_EFFECT = 11;

	const int GROUP_START = 0; //uu tien action group tu 0->4 vi code dung index
	const int GROUP_READY = 1;
	const int GROUP_NOT_READY = 2;
	const int GROUP_END_GAME = 4;
	const int GROUP_TO = 5;
	const int GROUP_QUICK_TO = 6;
	/// <summary>
	/// Passed to SetActiveGroup when the local player may not act, such as on another player's turn
	/// or when joining a round already in progress.
	/// </summary>
	const int GROUP_NONE = -1;


	/// <summary>
	/// These are the buttonId values of the buttons built in CreateActionGroup, and
	/// ButtonActionClick switches on them.
	/// </summary>
	const int ACTION_START = 1;
	const int ACTION_READY = 2;
	const int ACTION_NOT_READY = 3;
	const int ACTION_DONE_GAME = 4;
	const int ACTION_SETTING = 5;

	const int ACTION_TO = 7;
	const int ACTION_UP_BO = 8;
	const int ACTION_THEO = 9;

	/// <summary>
	/// Gates TestGame and the local card-flip branch of ACTION_START; SetupLayoutLieng sets it to
	/// false before reading it.
	/// </summary>
	bool mTestGame=false;

	/// <summary>
	/// Takes its contents from StaticData.listPlayer. Event 7 adds to it and event 8 removes from
	/// it. Every lookup scans it linearly by username or by clientPos.
	/// </summary>
	protected ArrayList mArrLiengPlayer;
	protected BacayDeck mDeck;
	protected CardDragDropScript mCard6h;
	/// <summary>
	/// The table bet. It falls back to 1000 when StaticData gives zero or less, and event 12
	/// replaces it.
	/// </summary>
	private long mBlind = 0;
	/// <summary>
	/// Multiplier on mBlind for the highest ACTION_TO amount offered.
	/// </summary>
	private long mMaxTo = 0;
	/// <summary>
	/// The current amount to match as last reported by the server. Events 33, 25 and 26 set it, and
	/// event 13 resets it to 0. ACTION_THEO sends it unchanged.
	/// </summary>
	private long minNextTo = 0;

	// Use this for initialization
	public override void Start () {
		base.Start();
		SetupLayoutLieng ();
	}

	private void SetupLayoutLieng()
	{


		mArrLiengPlayer = StaticData.listPlayer;
		mBlind = StaticData.tableBlind;
		
		if (mBlind <= 0)
			mBlind = 1000;


		mMaxTo = StaticData.maxTo;


		mTestGame = false;

		
		// Without a player list nothing below runs, so mDeck, mCard6h and mEffect are never
		// created, even though the event handlers use them.
		if (mArrLiengPlayer == null && !mTestGame)
			return;


		
		// Stays 6 when the local username is not in the list. The mapping has to be built from the
		// local seat before any clientPos is assigned below.
		int pos = 6;
		if (mArrLiengPlayer != null ) {
			foreach(BasePlayer gc in mArrLiengPlayer)
			{
				if (gc.username == BemContext.GetInstance().mInfo.username)
					pos = gc.serverPos;
			}

		}

		CalculateGamePostionMapping(pos);




		// mGamePlaying becomes true if any listed player is still playing, and the host's username
		// is recorded along the way.
		mGamePlaying = false;
		HideAllAvatar();
		
		if (mArrLiengPlayer != null) {
			foreach(BasePlayer gc in mArrLiengPlayer)
			{
				if(gc.isPlaying)
					mGamePlaying = true;
				gc.clientPos = (int) mapServerPosToClientPos[gc.serverPos];
				
				ShowInfoOnAvatar (gc);
				
				if(gc.isHost)
					mHostName = gc.username;
			}
			
			
		}



		CheckShowInvite ();
		CheckShowHostIcon ();

		CreateActionGroup ();

		//deck
		GameObject uiRoot =  GameObject.Find( "UI Root");
		// All three panels are added under the object named "UI Root". The deck and the effect
		// panel get GetAvatarScreenPosition so they can place items at avatars.
		GameObject nPanelDeck = NGUITools.AddChild(uiRoot ); 
		nPanelDeck.name = "PanelDeck";
		nPanelDeck.AddComponent<UIPanel>();
		mDeck=nPanelDeck.AddComponent<BacayDeck> ();
		mDeck.GetAvatarScreenPos = new GambDeck.GetAvatarScreenPositionDelegate( GetAvatarScreenPosition );


		//card 6h
		GameObject nPanelCard6h = NGUITools.AddChild(uiRoot ); 
		nPanelCard6h.name = "PanelCard6h";
		UIPanel pCard6h=nPanelCard6h.AddComponent<UIPanel>();
		pCard6h.depth = 0;
		mCard6h = nPanelCard6h.AddComponent<CardDragDropScript> ();
		mCard6h.SetModeLieng ();

		//effect
		GameObject nPanelEffect = NGUITools.AddChild(uiRoot ); 
		nPanelEffect.name = "PanelEffect";
		UIPanel pEffect=nPanelEffect.AddComponent<UIPanel>();
		pEffect.depth = DEPTH_EFFECT;
		mEffect=nPanelEffect.AddComponent<EffectPanel>();
		mEffect.getAvatarScreenPos = new EffectPanel.GetAvatarScreenPositionDelegate( GetAvatarScreenPosition );
		
		
		// Runs after mBlind has its final value, so the title shows the bet that is actually in
		// use.
		UpdateTableInfo ();

		mDeck.SetupBlindPot ();

		// When joining a round in progress, no action buttons show and every playing seat gets
		// cards. The toast is skipped when resuming.
		if (mGamePlaying) {

			mActionBtnGroup.SetActiveGroup(GROUP_NONE);


			foreach(BasePlayer gc in mArrLiengPlayer)
			{
				if(gc.isPlaying)
					mDeck.PlayerInitCards(gc.clientPos);
			}

			if(!StaticData.isResume)
				ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
		}
		else 
		{

			

			if (AmIHost ()) {
				mActionBtnGroup.SetActiveGroup(GROUP_START);
			} else {
				mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
			}


		}

		CheckShowBlindPot ();

		if (mGamePlaying) {
			// Casts every entry to LiengPlayer to restore each seat's current mTo amount in the
			// deck display.
			foreach(LiengPlayer gc in mArrLiengPlayer)
			{

				mDeck.PlayerSetBlind(gc.clientPos, gc.mTo);
			}
		}
		
		
		
		if (StaticData.isResume) {
			// The flag is cleared before ResumeGame, so re-entering the scene later does not
			// resume a second time.
			StaticData.isResume = false;
			BemContext.GetInstance().session.ResumeGame ();
		}
		

		if (mTestGame) {
			
			TestGame ();
			
		}

	}

	void TestGame(){


		// Uses the same three -1 ids that event 13 shows before FlipCard reveals the real cards.
		mCard6h.InitCard (new List<int>(){-1,-1,-1});
		mActionBtnGroup.SetActiveGroup(GROUP_START);
		mDeck.PlayerInitCards (0);
		mDeck.PlayerInitCards (9);
		mDeck.PlayerInitCards (3);



		
	}

	void UpdateTableInfo()
	{
		// The title joins the short game title, the table name and mBlind as formatted by
		// FormatCurrencyAndRoundUp.
		String title = string.Format ("{0}. Bàn:{1} - Cược:{2}", BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode),StaticData.tableName  , BemUtil.FormatCurrencyAndRoundUp (mBlind));
		
		SetTableInfo (title);
	}



	public void CreateActionGroup(){
		
		//start group
		ButtonBaseCallback baseCallback = new ButtonBaseCallback (ButtonActionClick);
		
		List<ActionItem> startItem = new List<ActionItem>();
		startItem.Add(new ActionItem(ACTION_START,"Bắt đầu"));
		mActionBtnGroup.AddActionGroup (GROUP_START, startItem, baseCallback);
		
		//not ready group
		List<ActionItem> notReadyItem = new List<ActionItem>();
		notReadyItem.Add(new ActionItem(ACTION_NOT_READY,"Bỏ sẵn sàng"));
		// Group names describe the player's current state: a ready player (GROUP_READY) is shown
		// the ACTION_NOT_READY button, and the reverse holds for GROUP_NOT_READY.
		mActionBtnGroup.AddActionGroup (GROUP_READY, notReadyItem, baseCallback);
		
		
		//ready group
		List<ActionItem> readyItem = new List<ActionItem>();
		readyItem.Add(new ActionItem(ACTION_READY,"Sẵn sàng"));
		mActionBtnGroup.AddActionGroup (GROUP_NOT_READY, readyItem, baseCallback);
		
		//end game
		List<ActionItem> newGameItem = new List<ActionItem>();
		newGameItem.Add(new ActionItem(ACTION_DONE_GAME,"Ván mới"));
		mActionBtnGroup.AddActionGroup (GROUP_END_GAME, newGameItem, baseCallback);
		


		//to group
		List<ActionItem> toGroup = new List<ActionItem>();
		toGroup.Add(new ActionItem(ACTION_TO,"Tố"));
		toGroup.Add(new ActionItem(ACTION_THEO,"Theo"));
		toGroup.Add(new ActionItem(ACTION_UP_BO,"Úp bỏ"));
		mActionBtnGroup.AddActionGroup (GROUP_TO, toGroup, baseCallback);
		
		
		
		
	}


	/// <summary>
	/// Returns -1 for an unknown username, and callers pass that straight on to the effect panel.
	/// </summary>
	protected override int GetClientPositionFromUsername(string username){
		foreach(BasePlayer gb in mArrLiengPlayer ){
			if(username == gb.username)
				return gb.clientPos;
		}
		return -1;
	}


	
	protected override void PlayerChangeReadyStatus(string username, bool ready){
		base.PlayerChangeReadyStatus (username, ready);
		
		BasePlayer gp = GetPlayer (username);
		gp.isReady = ready;
		
		// Only a non-host local player's buttons follow the ready state; the host keeps
		// GROUP_START.
		if (IsMe (username) && !AmIHost ()) {
			if (ready) {
				mActionBtnGroup.SetActiveGroup (GROUP_READY);
			} else {
				mActionBtnGroup.SetActiveGroup (GROUP_NOT_READY);
			}
		}
		
	}
	
	protected BasePlayer GetPlayer(string username)
	{
		
		foreach (BasePlayer gp in mArrLiengPlayer) {
			if (username == gp.username)
				return gp;
		}
		
		return null;
	}
	
	protected override BasePlayer GetPlayer(int clientPos){
		foreach(BasePlayer gp in mArrLiengPlayer ){
			if(clientPos == gp.clientPos)
				return gp;
		}		
		return null;
	}

	/// <summary>
	/// First hides the pots at the four client seats this class uses (6, 0, 3, 9), then shows them
	/// again only for seats that are playing, and only while a round runs.
	/// </summary>
	void CheckShowBlindPot(){

		mDeck.HideBlindPot (6);
		mDeck.HideBlindPot (0);
		mDeck.HideBlindPot (3);
		mDeck.HideBlindPot (9);

		if (!mGamePlaying)
			return;

		foreach(BasePlayer gp in mArrLiengPlayer ){
			if(gp.isPlaying)
				mDeck.ShowBlindPot(gp.clientPos);
		}		

	}



	private void PlayerJoin(BasePlayer gc)
	{
		

		// Relies on the mapping built in SetupLayoutLieng. The new seat's pot display starts at
		// mBlind.
		gc.clientPos = (int) mapServerPosToClientPos[gc.serverPos];
		
		mArrLiengPlayer.Add (gc);
		
		ShowInfoOnAvatar (gc);
		
		CheckShowInvite ();

		CheckShowBlindPot ();
		mDeck.PlayerSetBlind (gc.clientPos, mBlind);
		
		
		
	}


	protected virtual void ButtonActionClick(GameObject goBtn)
	{
		
		ButtonBaseScript buttonScript = goBtn.GetComponent<ButtonBaseScript> ();
		Debug.Log ("------ button action click :" + buttonScript.buttonId);
		
		switch (buttonScript.buttonId) {
		case ACTION_READY:
		// Both buttons send the same ToggleReady request. The visible group changes later, when
		// the server's answer reaches PlayerChangeReadyStatus.
		case ACTION_NOT_READY:
			
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.ToggleReady();
			
			break;
			
		case ACTION_START:
			
			if(mTestGame){
				mDeck.PlayerFlipCards(9, new List<int>(){1,2,3});
				mDeck.PlayerFlipCards(3, new List<int>(){11});
				mDeck.PlayerFlipCards(0, new List<int>(){23,29});
			}
			else {
				ShowDelayLoadingBox();
				BemContext.GetInstance().session.StartGame();
			}
			
			break;
			
		case ACTION_SETTING:
			
			ShowHostActionMenu();
			
			break;
			
		case ACTION_THEO:
			
			BemContext.GetInstance().session.LiengTo(minNextTo);
			
			break;
		
		case ACTION_TO:

			// The range is minNextTo up to minNextTo plus mBlind times mMaxTo. For example,
			// minNextTo 2000, mBlind 1000 and mMaxTo 3 give 2000 to 5000. With minNextTo 0 the
			// minimum becomes 1000 whatever mBlind is. The picked amount goes to LiengToSelected.
			long maxBet = minNextTo + mBlind*mMaxTo;
			long minBet = minNextTo;
			if(minBet == 0)
				minBet = 1000;

			ShowPanelSetBlind("Tố",minBet,maxBet,LiengToSelected);

			break;
			
		case ACTION_UP_BO:
			
			BemContext.GetInstance().session.LiengUpBo();
			
			break;
		
		case ACTION_DONE_GAME:
			
			// Resets the table locally. Cards are cleared, then each non-host's ready state is
			// re-applied to refresh its avatar (and, for the local player, the buttons), and the
			// host's avatar name is redrawn.
			mGamePlaying = false;
			mDeck.ClearCard ();
			mCard6h.ClearCard ();
			
			foreach(BasePlayer gp in mArrLiengPlayer)
			{
				if(!gp.isHost)
					PlayerChangeReadyStatus(gp.username, gp.isReady);
				else
					SetNameOnAvatar(gp.username);
			}
			
			if (AmIHost ()) {
				mActionBtnGroup.SetActiveGroup(GROUP_START);
			} else {
				mActionBtnGroup.SetActiveGroup(GROUP_NOT_READY);
			}
			
			CheckShowBlindPot ();
			
			// A non-host is set back to ready automatically by sending ToggleReady once.
			if (!AmIHost ()) {
				ShowDelayLoadingBox();
				BemContext.GetInstance().session.ToggleReady();
			}
			
			break;
		
		}
		
	}
	
	void NewBlindSet(long koin){
		BemContext.GetInstance().session.SetBlind (koin);
	}
	
	
	
	void LiengToSelected(long koin){
		BemContext.GetInstance().session.LiengTo (koin);
	}
	
	protected override void ButtonActionHostClick(int btnId)
	{
		base.ButtonActionHostClick (btnId);
		Debug.Log ("------- Button Host Click:" + btnId);
		
		switch (btnId) {
			
		// Host menu id 1 offers bet values derived from the local balance and sends the chosen one
		// through NewBlindSet. Id 2 opens the kick dialog over the current player list.
		case 1:
			
			List<long> quickBet = BemUtil.GetBlindFixedValue( BemContext.GetInstance().mInfo.GetBalance());
			ShowPanelSetBlind(quickBet, NewBlindSet);
			break; 
		case 2:

			ShowKickDialog(mArrLiengPlayer);
			break; 
			
		}
		
	}

	public override void OnDispatch(KEvent kEvent) {

		// The base handler runs first, then this class handles the event ids it knows.
		base.OnDispatch (kEvent);
		
		switch ( kEvent.eventId ) {

		case 33:
			//start game

			CommonVectorValue vectorNotifiResult = (CommonVectorValue)kEvent.dataObject;
			List<Int64> listResult = vectorNotifiResult.lstIntValue;
			List<String> listTurn = vectorNotifiResult.lstStringValue;
			
			
			// Layout: strings[0] is the user whose turn it is, ints[1] is the amount to match, and
			// ints[2] to ints[4] are the local player's three card ids, which are shown directly.
			String userTurn = listTurn[0];
			long toTurn = listResult[1];
			minNextTo  = toTurn;

			
			List<int> arrCardId = new List<int>();
			for(int i=0; i< 3; i++)
				arrCardId.Add((int) listResult[i+2]);
			
			mGamePlaying = true;
			
			
			if(IsMe(userTurn)){
				mActionBtnGroup.SetActiveGroup (GROUP_TO);
				
			}
			
			if(!userTurn.Equals(string.Empty))
				SetOnTurn(userTurn);
			
			mCard6h.InitCard(arrCardId,false);
			

			break;
			
		case 8:
			
			CommonVectorValue vectorNotifiHost = (CommonVectorValue)kEvent.dataObject;
			List<String> listStringHost = vectorNotifiHost.lstStringValue;
			List<Int64> listIntHost = vectorNotifiHost.lstIntValue;
			
			// Layout: strings are the leaving user, the new host and the current turn; ints[0]
			// equal to 1 means a kick.
			String who = listStringHost[0];
			String mHost = listStringHost[1];
			String turn = listStringHost[2];
			
			// mHostName still holds the old host here, so the toast only appears when the local
			// user has just become host.
			if(IsMe(mHost) && !IsMe(mHostName)){
				ShowToastMessage("Bạn đã thành chủ bàn",2);
			}
			
			long lKick =  listIntHost[0];
			bool isKick = (lKick == 1);
			
			// If the local user is the one leaving, nothing else is redrawn. After a kick the
			// scene switches to SceneTables.
			if (IsMe (who)) {
				if (isKick) {
					StaticData.isKicked = true;
					Application.LoadLevel ("SceneTables");
					
				}
				break;
			}
			
			if(isKick){
				String msg =string.Format("{0} đã bị kick",GetPlayer (who).screenName);
				ShowToastMessage(msg);
			}
			
			mHostName = mHost;
			

			CheckShowHostIcon();

			foreach(BasePlayer gp in mArrLiengPlayer){

				if(gp.username == who){

					PlayerLeaveTable (gp.clientPos);
					mArrLiengPlayer.Remove(gp);
					// The break is required because changing an ArrayList while foreach enumerates
					// it makes the next step throw.
					break;
				}

			}
			

			foreach(BasePlayer gp in mArrLiengPlayer){
				
				gp.isHost = (gp.username == mHost);
				if(gp.isHost)
					SetNameOnAvatar(gp.username);
				
			}
			CheckShowBlindPot ();
			if(!mGamePlaying){
				// The host gets the start button unless the end-of-round button is still showing.
				if(AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME){
					mActionBtnGroup.SetActiveGroup(GROUP_START);
				}
			}
			else {
				SetOnTurn(turn);
			}
			
			break;
		case 7:
			JoinTableResponse res = (JoinTableResponse)kEvent.dataObject;
			ArrayList arrAddPlayer = TablesScene.ParseListPlayer(res);

			foreach(BasePlayer gp in arrAddPlayer)
			{
				PlayerJoin(gp);
				// Only the first parsed player is joined, because the loop breaks after one pass.
				break;
			}
			
			break;
			
		case 13:


			mGamePlaying = true;
			mMePlaying = true;
			
			// The first ACTION_TO of a round therefore offers 1000 as its minimum.
			minNextTo = 0;
			
			mDeck.ClearCard ();
			

			CommonVectorValue vector = (CommonVectorValue)kEvent.dataObject;
			List<Int64> listInfo = vector.lstIntValue;
			List<String> listString = vector.lstStringValue;

			String userTurn1 = listString[0];


			List<int> arrCardId1 = new List<int>();
			// ints[1] is the local player's point value and ints[2] to ints[4] are the own card
			// ids. strings[0] is the first turn.
			for(int i=2; i< 5; i++)
				arrCardId1.Add((int) listInfo[i]);
			
			int myPoint = (int)listInfo [1];
			
			
			// Every listed player is marked playing and not ready, gets cards and starts with
			// mBlind in front of the seat.
			foreach(BasePlayer gp in mArrLiengPlayer){
				int clientPos = gp.clientPos;
				mDeck.PlayerInitCards(clientPos);
				
				SetNameOnAvatar(gp.username);
				
				gp.isPlaying = true;
				gp.isReady = false;
				mDeck.PlayerSetBlind(clientPos, mBlind);
				
			}
			
			SetOnTurn(userTurn1);
			
			SoundMng.GetInstance().PlaySoundDeal3();
			
			// The own cards start as three -1 ids, and FlipCard reveals the real ids one second
			// later.
			mCard6h.InitCard (new List<int>(){-1,-1,-1});


			
			StartCoroutine(FlipCard(arrCardId1,myPoint));

			CheckShowBlindPot ();

			break;
		
		case 26:
			
			
			CommonVectorValue vectorUpBo = (CommonVectorValue)kEvent.dataObject;
			List<String> listStringUpBo = vectorUpBo.lstStringValue;
			List<Int64> listIntUpBo = vectorUpBo.lstIntValue;
			
			String username = listStringUpBo[0];
			String nextUser = listStringUpBo[1];
			// strings are the player who took ACTION_UP_BO and the next turn; ints[0] is the new
			// amount to match.
			minNextTo = listIntUpBo[0];
			
			mEffect.AddPopStatusToPos(GetClientPositionFromUsername(username), "Úp bỏ");
			
			

			SetOnTurn(nextUser);

			break;
			
		case 25:
			
			
			//1-0 <username>-<nextUser>
			//1-1 minNextTo
			//1-2 minThem
			
			CommonVectorValue vectorTo = (CommonVectorValue)kEvent.dataObject;
			List<String> listStringTo = vectorTo.lstStringValue;
			List<Int64> listIntTo = vectorTo.lstIntValue;
			
			String userTo = listStringTo[0];
			String nextTurnUser = listStringTo[1];
			
			long plusTo = listIntTo[1];
			
			// Compared with the old minNextTo before it is overwritten below, so the order
			// matters. With minNextTo 2000, a plusTo of 2000 shows "Theo ", while 5000 shows "Tố
			// 5000".
			String popMoney = plusTo== minNextTo?"Theo ":"Tố "+ plusTo ;
			
			
			int clPos = GetClientPositionFromUsername(userTo);
			
			
			mEffect.AddPopStatusToPos(clPos, popMoney);
			
			mDeck.PlayerAddBlind(clPos, plusTo);
			
			minNextTo = listIntTo[0];
			

			SetOnTurn(nextTurnUser);

			break;
			
		case 14:
			
			
			mMePlaying = false;
			// Turn timers stop at once, and the result display waits in ShowGameResult.
			StopAllAvatarRunTime();
			
			
			
			GambResultResponse res1 = (GambResultResponse)kEvent.dataObject;
			
			List<GambPlayerResult> resultResponse1 = res1.lstResult;
			
			StartCoroutine(ShowGameResult(resultResponse1));

			break;
		
		case 12:
			CommonVectorValue vectorChange = (CommonVectorValue)kEvent.dataObject;
			List<Int64> listIntChange = vectorChange.lstIntValue;
			
			// ints[0] is the new table bet, and the title is rebuilt from it.
			mBlind = listIntChange[0];
			SoundMng.GetInstance().PlaySoundBlindChange();
			ShowToastMessage("Bàn thay đổi mức cược mới: "+ mBlind);
			UpdateTableInfo();
			
			break;
		}
	}

	public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult){

		// Waits two seconds before revealing results.
		yield return new WaitForSeconds(2);


		SoundMng.GetInstance().PlaySoundWin();

		foreach (GambPlayerResult result in arrResult) {
			int point = result.point;
			long blc = result.balance;
			long diff = result.money ;

			List<int> arrCardId = result.lstCardId ;
			
			int clientPos = GetClientPositionFromUsername(result.username);
			// Skips any username that does not map to one of the four used seats, which includes
			// -1 for an unknown user.
			if(clientPos != 0 && clientPos != 3 && clientPos != 9 && clientPos != 6)
				continue;

			
			mEffect.AddKoinEffectToPos(clientPos,diff);
			


			
			// A point of -1 is labelled as a fold by GetLiengPointTitle; any other value gets its
			// point label on the seat and on the avatar.
			if(point != -1){
				string resultTitle = GetLiengPointTitle (point);
				mEffect.AddPopStatusToPos(clientPos,resultTitle); 
				SetStatusOnAvatar(result.username , resultTitle); 
			}
			
			if(diff > 0)
				mEffect.AddOnAvatarEffectToPos(clientPos,"stt_thang");
			
			UpdatePlayerBalance(clientPos , blc);
			
			//flip cards
			mDeck.PlayerFlipCards(clientPos,arrCardId);
			


		}
		CheckShowBlindPot ();

		// Runs after every result, leaving only the ACTION_DONE_GAME button.
		mActionBtnGroup.SetActiveGroup (GROUP_END_GAME);
	}



	IEnumerator FlipCard(List<int> lstCardId , int point){

		// Started by event 13. After one second it reveals the own cards and pops their point
		// label at client seat 6.
		yield return new WaitForSeconds(1);

		mCard6h.FlipCards (lstCardId);
		mEffect.AddPopStatusToPos (6,GetLiengPointTitle(point));
	}

	string GetLiengPointTitle(int point){

		string title = string.Empty;

		// Values -1, 1000, 2000 and 3000 have fixed labels, and anything else is shown as a
		// number, so 7 becomes "7 điểm".
		switch (point) {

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
			title = point +" điểm";
			break;
		}

		return title;

	}

	public void SetOnTurn(String turn){
		
		// An empty name leaves the current timers and buttons as they are. A name not in the list
		// stops every timer but also leaves the buttons unchanged.
		if (turn == string.Empty)
			return;
		
		
		
		StopAllAvatarRunTime();
		
		BasePlayer gp = GetPlayer (turn);
		if (gp == null)
			return;

		StartAvatarRunTime(gp.clientPos);
		
		// Only the local player's turn shows GROUP_TO; everyone else's turn hides all buttons.
		if(IsMe(turn)){
			
			mActionBtnGroup.SetActiveGroup (GROUP_TO);
		}
		else {
			mActionBtnGroup.SetActiveGroup (GROUP_NONE);
			
		}
	}
	
	
}
