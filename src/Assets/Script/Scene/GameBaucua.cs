/*
 * Runs the client side of a bau cua table. At start it reads the seated players, the host seat and
 * packed timing values from StaticData. After that it reacts to server events in OnDispatch: it
 * opens a betting round, mirrors each deposit, cancel and double as chip objects and per-seat
 * amounts, shakes and reveals three dice, and pays out. Two tables keyed by server seat and bet
 * type are shared by the bet handlers and the payout animation: lstMoney holds amounts and
 * lstPlayerPot holds chip objects. Bet and action buttons only send requests through the session;
 * the screen changes when the matching server event arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem;
using bem.proto;

/// <summary>
/// Reads and fills inherited state from Gamb9Scene: the seat maps mapServerPosToClientPos,
/// mapClientPosToAvatar and mapClientPosToInvite, plus mActionBtnGroup, mEffect and mHostName.
/// </summary>
public class GameBaucua : Gamb9Scene
{
	/// <summary>
	/// Seated players, taken by reference from StaticData.listPlayer. Entries are read as
	/// BasePlayer or XocdiaPlayer, and joins and leaves add or remove entries in this same list.
	/// </summary>
	protected ArrayList mArrXdPlayer;
	/// <summary>
	/// Base stake of the table. Every bet sends this times the selected multiplier, and chip counts
	/// come from dividing amounts by multiples of it.
	/// </summary>
	protected long mTableBlind;
	const int DEPTH_CARD_6h = 10;
	protected bool mEndRound = true;
	/// <summary>
	/// Forced to false in SetupLayoutXocdia. When true, an empty player list would not stop setup
	/// and TestGame would run at the end.
	/// </summary>
	protected bool mTestGame = false;
	private const int DEPTH_EFFECT = 11;
	private const int DEPTH_DECK = 14;
	/// <summary>
	/// Chip buttons worth 1, 5, 10 and 50 blinds. Their labels show the stake each places, and
	/// their positions are where the local player's chips start flying.
	/// </summary>
	public GameObject mPotX1;
	public GameObject mPotX5;
	public GameObject mPotX10;
	public GameObject mPotX50;
	public GameObject boardKoin;
	/// <summary>
	/// Bet areas. Chips fly to their positions, and their SumMoney and MyMoney labels show values
	/// from the server reports.
	/// </summary>
	public GameObject betHuou;
	public GameObject betBau;
	public GameObject betGa;
	public GameObject betTom;
	public GameObject betCua;
	public GameObject betCa;
	/// <summary>
	/// Win overlays that twinkleWin blinks for each rolled face.
	/// </summary>
	public GameObject winBau;
	public GameObject winHuou;
	public GameObject winGa;
	public GameObject winTom;
	public GameObject winCua;
	public GameObject winCa;
	/// <summary>
	/// Shows whoever is host. Client position 1000 in GetAvatarScreenPosition resolves to this
	/// object.
	/// </summary>
	public GameObject avatarHost;
	public GameObject gameplay;
	public GameObject bat;
	public GameObject dia;
	public GameObject batdia;
	public GameObject spriteHo;
	
	/// <summary>
	/// Ids of the button groups registered in CreateActionGroup. OnDispatch switches between them
	/// with SetActiveGroup; GROUP_NONE is an empty group used to hide every button.
	/// </summary>
	private const int GROUP_PLAY = 0;
	private const int GROUP_GET_HOST = 1;
	private const int GROUP_CANCEL_HOST = 2;
	private const int GROUP_NONE = 3;
	
	/// <summary>
	/// Button ids matched in ButtonActionClick. ACTION_NONE and ACTION_CANCEL_HOST have no case
	/// there.
	/// </summary>
	private const int ACTION_NONE = 0;
	private const int ACTION_CANCEL_BET = 1;	
	private const int ACTION_RETRY_BET = 2;	
	private const int ACTION_DOUBLE_BET = 3;	
	private const int ACTION_GET_HOST = 4;	
	private const int ACTION_CANCEL_HOST = 5;
	/// <summary>
	/// Time.time of the last accepted retry-bet press. Zero means none yet, which lets the first
	/// press through the 3 s throttle.
	/// </summary>
	private float mLastRetryBetTime = 0f;
	// time trong gfame
	private int TIME_BET = 28*1000;
	/// <summary>
	/// These defaults, together with TIME_BET above, are overwritten in SetupLayoutXocdia from the
	/// packed StaticData.time value.
	/// </summary>
	private int TIME_PLAY = 15*1000;
	private int TIME_CAIHO = 8*1000;
	/// <summary>
	/// Multipliers of the table blind. They double as the koinType passed to the Fly methods, which
	/// map 1, 5, 10 and 50 to the sprites chip_5, chip_25, chip_50 and chip_100.
	/// </summary>
	const int DEFAULT_X1 = 1;
	const int DEFAULT_X5 = 5;
	const int DEFAULT_X10 = 10;
	const int DEFAULT_X50 = 50;
	
	/// <summary>
	/// Multiplier picked with the ButtonKoinX handlers. Each animal button sends mTableBlind times
	/// this value.
	/// </summary>
	int mCurrentDefaultKoin = DEFAULT_X1;

	/// <summary>
	/// Groups the chip objects placed at one position.
	/// </summary>
	public class KoinBet
	{
		public int pos;
		public List<GameObject> money = new List<GameObject>();

		public KoinBet (int pos)
		{
			this.pos = pos;
		}
		
		public void AddKoin(GameObject go){
			money.Add(go);
		}	
	}
	
	/// <summary>
	/// Recreated empty at the start of every betting round in OnDispatch.
	/// </summary>
	List <KoinBet> PlayerBetKoin = new List<KoinBet>();
		
	/// <summary>
	/// True only between the round-start event and the stop-running event. The six animal buttons
	/// return early while it is false.
	/// </summary>
	private bool enableBet = false;
	
	/// <summary>
	/// Bet codes for the even/odd handlers. Their values 0 to 5 coincide with the animal codes
	/// below, so the server receives the same numbers from both sets.
	/// </summary>
	const int TYPE_CHAN = 0;
	const int TYPE_LE = 1;
	const int TYPE_4CHAN = 2;
	const int TYPE_1LE3CHAN = 4;
	const int TYPE_3LE1CHAN = 5;
	const int TYPE_4LE = 3;
	
	/// <summary>
	/// Animal bet codes. They are also the column index of lstMoney and lstPlayerPot and the order
	/// of the six totals in every deposit report. A die face f in the result corresponds to type f
	/// - 1.
	/// </summary>
	const int TYPE_HUOU = 0;
	const int TYPE_BAU = 1;
	const int TYPE_GA = 2;
	const int TYPE_CA = 3;
	const int TYPE_CUA = 4;
	const int TYPE_TOM = 5;

	/// <summary>
	/// Chip objects on the table, indexed [server seat 0..8][bet type 0..5]. The Fly methods add to
	/// it; the remove methods destroy its objects and clear it.
	/// </summary>
	List<GameObject>[][] lstPlayerPot = new List<GameObject>[9][];
	/// <summary>
	/// Amount bet per [server seat, bet type]. Deposit, double and cancel events keep it current,
	/// and payout reads it to decide how many chips fly back to each winning area.
	/// </summary>
	int[,] lstMoney = new int[9,6];
	/// <summary>
	/// Copies of the last report's per-type values: listTotalKoinX takes indices 0..5 and
	/// listTotalKoinMeX indices 6..11. Both are rebuilt on every deposit, double or cancel event.
	/// </summary>
	List<long> listTotalKoinMeX = new List<long>();
	List<long> listTotalKoinX = new List<long>();
	/// <summary>
	/// Result list from the last history event, handed unchanged to the history panel.
	/// </summary>
	List<long> arrHistory = new List<long>(); 
	public GameBaucua()
	{
	}
	
	public override void Start()
	{
		base.Start();
		SetupLayoutXocdia();
	}
	
	/// <summary>
	/// Builds the table from StaticData: the empty chip lists, timing, seat mapping, avatars,
	/// buttons, effect panel and chip labels. It then resumes a game in progress if one was
	/// flagged.
	/// </summary>
	private void SetupLayoutXocdia ()
	{
		// init player pot
		for (int i = 0;i<9;i++) {
			// Nine seats by six bet types. Every list must exist before any Fly or remove method
			// indexes it.
			lstPlayerPot[i] = new List<GameObject>[6];
			for (int j = 0; j<6; j++) {
				lstPlayerPot[i][j] = new List<GameObject>();
			}
		}
		
		mArrXdPlayer = StaticData.listPlayer;
		long time = StaticData.time;
		// StaticData.time packs three two-digit fields. For example, 150828 gives TIME_CAIHO 28,
		// TIME_BET 8 and TIME_PLAY 15.
		TIME_CAIHO = (int)(time % 100);
		TIME_PLAY = (int)(time / 10000);
		TIME_BET = (int)((time / 100) %100);
		Debug.Log("player size = " + (mArrXdPlayer != null ? mArrXdPlayer.Count : 0));
		mTestGame = false;
		// With no player list the method stops here, leaving the buttons, effect panel and chip
		// labels unset.
		if (mArrXdPlayer == null && (!mTestGame)) {
			
			return;
		}
		// check xem chu ban
		Debug.Log("------- host =" + StaticData.host);
		mGamePlaying = false;
		HideAllAvatar();
		
		// find myself server pos
		int myselfServerPos = 0;
		if (mArrXdPlayer != null) {
			foreach (BasePlayer pl in mArrXdPlayer) {
				if (pl.username == BemContext.GetInstance ().mInfo.username) {
					myselfServerPos = pl.serverPos;
				}
			}
		}
		if (mArrXdPlayer != null) {
			foreach (XocdiaPlayer pl in mArrXdPlayer) {
				if (pl.username == BemContext.GetInstance ().mInfo.username) {
					myselfServerPos = pl.serverPos;	
				}
			}
		}

		// Fills mapServerPosToClientPos relative to the local seat. The loop below needs it to
		// assign each player's clientPos.
		CalculateGamePostionMapping (myselfServerPos);
		
		mGamePlaying = false;
		HideAllAvatar();
		if (mArrXdPlayer != null) {
			foreach (XocdiaPlayer player in mArrXdPlayer) {
				if (player.isPlaying) {
					mGamePlaying = true;
				}
				int clientPos = (int)mapServerPosToClientPos [player.serverPos];
				player.clientPos = clientPos;
				
				// StaticData.host holds the host's server seat. The host is drawn on avatarHost
				// instead of a seat avatar, and only the local player's balance goes to boardKoin.
				if (player.serverPos == StaticData.host) {
					mHostName = player.username;
				}
				
				if (!player.username.Equals (mHostName)) {
					ShowInfoOnAvatar (player);
				} else {
					avatarHost.GetComponent<AvatarScript> ().SetAvatarInfo (player.clientPos, 
						player.screenName, 
						player.username, 
						player.avatarName, 
						player.balance,
						player.vipLevel,
						player.gender
					);
				}


				if (player.username.Equals (BemContext.GetInstance ().mInfo.username)) {
					boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(player.balance);
				}
				Debug.Log ("check host =" + player.username + "  " + player.isHost);
			}
		}	
		
		// Show/hide cac group nut
		CreateActionGroup ();		
	
		CheckShowInvite ();
		
		// add effect panel
		GameObject uiroot = GameObject.Find ("UI Root");
		// The effect panel sits at DEPTH_EFFECT and receives GetAvatarScreenPosition so its chip
		// effects can locate seats by client position.
		GameObject panelEffect = NGUITools.AddChild (uiroot);
		panelEffect.name = "PanelEffect";
		UIPanel panelEffectUIPanel = panelEffect.AddComponent<UIPanel> ();
		panelEffectUIPanel.depth = DEPTH_EFFECT;
		
		mEffect = panelEffect.AddComponent<EffectPanel> ();
		mEffect.getAvatarScreenPos = GetAvatarScreenPosition;
		
		mTableBlind = StaticData.tableBlind;
		// Labels show blind times 1, 5, 10 and 50; a blind of 1000 gives 1000, 5000, 10000 and
		// 50000 before formatting.
		mPotX1.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(mTableBlind);
		mPotX5.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(mTableBlind * 5);
		mPotX10.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(mTableBlind * 10);
		mPotX50.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(mTableBlind * 50);
		
		UpdateTableInfo ();
		
		// A table already in play shows a wait message unless this is a resume. A resume clears
		// its flag before asking the session to resume.
		if (mGamePlaying) {
			if (!StaticData.isResume) {
				ShowToastMessage ("Bàn đang chơi. Bạn hãy đợi ít phút");
			}
		}

		if (StaticData.isResume) {
			StaticData.isResume = false;
			BemContext.GetInstance ().session.ResumeGame ();
		}
		
		if (mTestGame) {
			TestGame();	
		}		
	}
	
	/// <summary>
	/// Returns the local position that chips and effects use for a client position. POS_6H uses
	/// boardKoin plus the right anchor, and 0 and 3 to 6 use the avatar as is. 1 and 2 add the
	/// right anchor's offset, and 7 and 8 add the left one. 1000 is the host avatar, and any other
	/// value or a missing avatar gives (0, 0).
	/// </summary>
	public Vector2 GetAvatarScreenPosition (int clientPos)
	{
		if (clientPos == POS_6H) {
			UIAnchor avatarAnchorRight = transform.Find ("PanelAvatar/AnchorRight").GetComponent<UIAnchor> ();
			return boardKoin.transform.localPosition + avatarAnchorRight.transform.localPosition;
		}
		if (clientPos == 0 || clientPos == 3 || clientPos == 4 || clientPos == 5 || clientPos == 6) {	
			GameObject go = (GameObject)mapClientPosToAvatar [clientPos];
			if (go == null) {
				return new Vector2 (0, 0);
			}
			return go.transform.localPosition;
		} else if (clientPos == 2 || clientPos == 1) {
			UIAnchor avatarAnchorRight = transform.Find ("PanelAvatar/AnchorRight").GetComponent<UIAnchor> ();
			GameObject go = (GameObject)mapClientPosToAvatar [clientPos];
			if (go == null) {
				return new Vector2 (0, 0);
			}
			return go.transform.localPosition + avatarAnchorRight.transform.localPosition;
		} else if (clientPos == 8 || clientPos == 7) {
			UIAnchor avatarAnchorLeft = transform.Find ("PanelAvatar/AnchorLeft").GetComponent<UIAnchor> ();
			GameObject go = (GameObject)mapClientPosToAvatar [clientPos];
			if (go == null) {
				return new Vector2 (0, 0);
			}
			return go.transform.localPosition + avatarAnchorLeft.transform.localPosition;
		} else if (clientPos == 1000) {
			return avatarHost.transform.localPosition;
		}
		return new Vector2 (0, 0);
	}
	
	private void TestGame ()
	{
		
	}
	
	void UpdateTableInfo ()
	{
		// Two-line caption: the table name, then the formatted blind.
		string tableInfo = string.Format ("Bàn:{0}\nCược:{1}", StaticData.tableName, BemUtil.FormatCurrency(mTableBlind));
		Debug.Log ("------- Game code:" + BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance ().mInfo.currentGameCode));
		SetTableInfo (tableInfo);
	}
		
	/// <summary>
	/// Registers four groups that all call ButtonActionClick: the bet actions, take host, cancel
	/// host, and an empty group for hiding buttons. The bet group starts active.
	/// </summary>
	public virtual void CreateActionGroup ()
	{
		ButtonBaseCallback baseCallback = new ButtonBaseCallback (ButtonActionClick);
		List<ActionItem> listAction = new List<ActionItem> ();
		listAction.Add (new ActionItem (ACTION_CANCEL_BET, "Hủy cược"));	
		listAction.Add (new ActionItem (ACTION_RETRY_BET, "Đặt lại"));	
		listAction.Add (new ActionItem (ACTION_DOUBLE_BET, "Đặt gấp đôi"));
		mActionBtnGroup.AddActionGroup (GROUP_PLAY, listAction, baseCallback);	
		
		// Button Group for Game play
		List<ActionItem> listActionGetHost = new List<ActionItem> ();
		listActionGetHost.Add (new ActionItem (ACTION_GET_HOST, "Làm cái"));
		mActionBtnGroup.AddActionGroup (GROUP_GET_HOST, listActionGetHost, baseCallback);
						
		// Nut huy host
		List<ActionItem> listActionCancelHost = new List<ActionItem> ();
		listActionCancelHost.Add (new ActionItem (ACTION_GET_HOST, "Huỷ làm cái"));
		mActionBtnGroup.AddActionGroup (GROUP_CANCEL_HOST, listActionCancelHost, baseCallback);

		mActionBtnGroup.AddActionGroup (GROUP_NONE, new List<ActionItem> (), baseCallback);		

		mActionBtnGroup.SetActiveGroup (GROUP_PLAY);	
		
	}
	
	/// <summary>
	/// Enables the three bet-action buttons of GROUP_PLAY at round start; DisableButton below turns
	/// them off when betting stops.
	/// </summary>
	public void  EnbaleButton()
	{
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_CANCEL_BET, true);
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_RETRY_BET, true);
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_DOUBLE_BET, true);
	}
	
	public void  DisableButton(){
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_CANCEL_BET, false);
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_RETRY_BET, false);
		mActionBtnGroup.EnbaleButton (GROUP_PLAY, ACTION_DOUBLE_BET, false);
	}
	
	/// <summary>
	/// Linear search of mArrXdPlayer; returns -1 when the user is not seated.
	/// </summary>
	protected override int GetClientPositionFromUsername (string username)
	{
		foreach (BasePlayer tlp in mArrXdPlayer) {
			if (username == tlp.username) {
				return tlp.clientPos;
			}
		}
		return -1;	
	}
	
	/// <summary>
	/// Returns string.Empty for an unoccupied seat, so callers that compare usernames find no
	/// match.
	/// </summary>
	protected string getUsernameFromSvPos(int svPos)
	{
		foreach (BasePlayer tlp in mArrXdPlayer) {
			if (svPos == tlp.serverPos) {
				return tlp.username;
			}
		}
		return string.Empty;	
	}
	
	/// <summary>
	/// Returns null when no seated player has that name.
	/// </summary>
	protected BasePlayer GetPlayer (string username)
	{
		foreach (BasePlayer tlp in mArrXdPlayer) {
			if (username == tlp.username) {
				return tlp;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when no seated player has that client position.
	/// </summary>
	protected override BasePlayer GetPlayer (int clientPos)
	{
		foreach (BasePlayer tlp in mArrXdPlayer) {
			if (clientPos == tlp.clientPos) {
				return tlp;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Maps the newcomer's server seat to a client seat before adding them, so later lookups by
	/// clientPos find them. It then refreshes the invite slots.
	/// </summary>
	private void PlayerJoin (XocdiaPlayer bp)
	{
		int clientPos = (int)mapServerPosToClientPos [bp.serverPos];
		bp.clientPos = clientPos;
		mArrXdPlayer.Add (bp);
		ShowInfoOnAvatar (bp);
		
		CheckShowInvite ();
	}

	/// <summary>
	/// Sends the request that matches the pressed button's id. The table changes only when the
	/// server's reply event arrives.
	/// </summary>
	protected virtual void ButtonActionClick (GameObject goBtn)
	{
		ButtonBaseScript buttonScript = goBtn.GetComponent<ButtonBaseScript> ();
		Debug.Log ("------ button action click :" + (buttonScript.buttonId));
		switch (buttonScript.buttonId) {
			case ACTION_GET_HOST:
				// Xin lam host
		     	BemContext.GetInstance ().session.lamcai ();
				break;
			case ACTION_CANCEL_BET:
				BemContext.GetInstance ().session.huycuoc();
				break;
			case ACTION_RETRY_BET:
				// Retry-bet is throttled by Time.time. If the last accepted press was at 10.0, a
				// press at 12.5 only shows a toast, while one at 13.1 is sent and becomes the new
				// reference.
				float checkTime = 3.0f;
				if (mLastRetryBetTime != 0 && Time.time - mLastRetryBetTime < checkTime) {
					if(BemContext.GetInstance().mCurrentScence != null) {
						BemContext.GetInstance().mCurrentScence.ShowToastMessage(
							"Bạn phải đợi " + checkTime + "s để thực hiện tiếp thao tác này");
					}
					return;
				}
				mLastRetryBetTime = Time.time;
				BemContext.GetInstance ().session.datlai();
				break;
			case ACTION_DOUBLE_BET:
				BemContext.GetInstance ().session.gapdoi();
				break;

		}
	}

	private void KoinBlindSet (long koin)
	{
		BemContext.GetInstance ().session.SetBlind (koin);
	}
	

	/// <summary>
	/// Starts the countdown ring on the Dia object with TIME_BET as its total. The object is looked
	/// up by name on every call.
	/// </summary>
	void RunTime ()
	{
		Debug.Log ("RunTime = " + TIME_BET);
	    GameObject goDia = GameObject.Find ("Dia");
		DiaView diaView = goDia.GetComponent<DiaView> ();
		diaView.SetTotalTimeRun(TIME_BET);
		diaView.RunTimeCicle();
	}
	
	void StopRunTime()
	{
		GameObject goDia = GameObject.Find("Dia");
		DiaView diaView = goDia.GetComponent<DiaView>();
		diaView.StopTimeCircle();
	}
	
	/// <summary>
	/// Clears the dish view's move flag before shaking.
	/// </summary>
	void ShakeBat(){
		GameObject goDia = GameObject.Find("Dia");
		DiaView diaView = goDia.GetComponent<DiaView>(); 
		diaView.mOnMove = false;
		diaView.Shake();
	}
	void OpenBat(){
		GameObject goDia = GameObject.Find("Dia");
		DiaView diaView = goDia.GetComponent<DiaView>();
		diaView.mOnMove = false;
		diaView.Close();
		
		GameObject goBat = GameObject.Find("Bat");
		BauCuaView batView = goDia.GetComponent<BauCuaView>();
		batView.Open();		
	}
	void CloseBat(){
		GameObject goBat = GameObject.Find("Bat");
		BauCuaView batView = goBat.GetComponent<BauCuaView>();
		batView.Close();
	}
	
	void CloseDia(){

		GameObject goDia = GameObject.Find("Dia");
		DiaView diaView = goDia.GetComponent<DiaView>();
		diaView.Close();
	}
	
	/// <summary>
	/// Base handling runs first. Each case casts dataObject to the type that event carries, and
	/// reads fixed list indices from it.
	/// </summary>
	public override void OnDispatch(KEvent kEvent){
		base.OnDispatch (kEvent);
		switch (kEvent.eventId) {
			case KEventID.GAME_BALANCE_UPDATE:

				// Index 0 is the balance and index 1 the VIP balance. The label shows whatever
				// GetBalance derives from them.
				CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
				List<long> blst = proto.lstIntValue;

				long balance = blst[0];
				long balanceVip = blst[1];
				Debug.Log ("Balance = " + balance + "  " + balanceVip);
				BemContext.GetInstance ().mInfo.balance = balance;
				BemContext.GetInstance ().mInfo.balanceVip = balanceVip;
				if (boardKoin != null) {
					boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(BemContext.GetInstance ().mInfo.GetBalance ());
				}
				break;

			case KEventID.LENG_9_XOC_BAT:
				// Round start: the bet group is shown only when a player other than the local user
				// is host; otherwise every button is hidden.
				if((mHostName!=null) && !IsMe(mHostName))
				{
					mActionBtnGroup.SetActiveGroup(GROUP_PLAY);
				}
				else
				{
					mActionBtnGroup.SetActiveGroup(GROUP_NONE);	
				}
				gameLieng9IsPlaying = true;
				EnbaleButton ();
				enableBet = true;
				Vector2 batPos = bat.transform.localPosition;
				// Chips, per-seat amounts and area labels are wiped before the timer restarts, so
				// nothing from the last round is paid again.
				removeAllKoin ();
				resetMoneyPot();
				bat.GetComponent<BauCuaView>().HideViBC();
				bat.GetComponent<BauCuaView>().Close();
				bat.GetComponent<BauCuaView>().setPosition(batPos);
				RunTime ();
				PlayerBetKoin = new List<KoinBet>();
				// The choose-area effect gets a third of TIME_BET; for example, 8 gives 2 by
				// integer division.
				mEffect.AddOnEffectState ("xd_choncua", TIME_BET / 3);
				break;
			
			case KEventID.XOCDIA_DEPOSIT:
				CommonVectorValue depos = (CommonVectorValue)kEvent.dataObject;
				Bet(depos);
				break;
			case KEventID.XOCDIA_CANCEL_DEPOSIT:
				CommonVectorValue cancelDepos = (CommonVectorValue)kEvent.dataObject;
				HuyCuoc(cancelDepos);
				break;
			case KEventID.XOCDIA_CHAN:
				break;
			case KEventID.XOCDIA_DOUBLE_DEPOSIT:
				CommonVectorValue dbDepos = (CommonVectorValue)kEvent.dataObject;
				Gapdoi(dbDepos);
				break;
			case KEventID.XOCDIA_STOP_RUNNING://da ket thuc lac
				// Betting closes here. The buttons are disabled and the animal buttons stop
				// sending before the bowl shakes.
				DisableButton();
				enableBet = false;
				ShakeBat ();
				break;
			case KEventID.LENG_9_XOC_BAT_RESULT:
				CommonVectorValue historyProto = (CommonVectorValue)kEvent.dataObject;
				List<long> lstHistory = historyProto.lstIntValue;
				// The history list is kept by reference for the history panel. A local user who is
				// not host is then offered the take-host button.
				arrHistory = lstHistory;
				
				string str = string.Empty;
				for(int i=0; i<lstHistory.Count; i++)
				{
					str = str + lstHistory[i] + "  "; 
				}
				Debug.Log("--------- HISTORY = " + str);
				if((mHostName!=null) && !IsMe(mHostName))
				{
					mActionBtnGroup.SetActiveGroup(GROUP_GET_HOST);
				}
				break;
			case KEventID.LENG_9_JOIN_TABLE:
				JoinTableResponse v = (JoinTableResponse)kEvent.dataObject;
				ArrayList arrayList = TablesScene.ParseListPlayer (v);
				// Only the first parsed player is added; an empty list is ignored.
				if (arrayList.Count > 0) {
					XocdiaPlayer dislayBean = (XocdiaPlayer)arrayList [0];
					PlayerJoin (dislayBean);
				}
				break;
			case KEventID.LENG_9_UPDATE_MONEY_ROOM:
				// Room update layout: index 0 is 1 when the leaving player was kicked, index 1 is
				// the leaving player's server seat, and index 2 is the host's server seat or -1
				// for none.
				CommonVectorValue kiv = (CommonVectorValue)kEvent.dataObject;
				List<string> listS = kiv.lstStringValue;
				List<long> listI = kiv.lstIntValue;
				int hostPos = (int)listI[2];
				if(hostPos != -1)
				{
					// da co host, dieu chinh host name tren bang server
					BasePlayer svHost = GetPlayer(getClientPosFromSvPos(hostPos));
					mHostName = svHost.username;
					AvatarScript script = avatarHost.GetComponent<AvatarScript>();
					script.SetAvatarInfo(svHost.clientPos, 
					svHost.screenName, 
					svHost.username, 
					svHost.avatarName, 
					svHost.balance,
					svHost.vipLevel,
					svHost.gender);
					script.CheckShowHostIcon (svHost.username);
					// check xem host co phai la minh hay k de hien thi button phu hop
					if(!IsMe(svHost.username))
					{
						GameObject goHostAvatar = (GameObject)mapClientPosToAvatar[svHost.clientPos];
						if(goHostAvatar!=null)
							goHostAvatar.SetActive(false);
						GameObject invite = (GameObject)mapClientPosToInvite[svHost.clientPos];
						if(invite!=null)
							invite.SetActive(true);
					}else
					{
						mActionBtnGroup.SetActiveGroup(GROUP_NONE);
					}
				}else
				{
					// chua co host thiet lap host tren bang server
					mHostName = string.Empty;
					// No player host: the host avatar switches to the server acting as host. The
					// button group then depends on whether a game is running.
					AvatarScript script = avatarHost.GetComponent<AvatarScript>();
					script.SetServerIsHost();
					
					if(!mGamePlaying)
					{
						mActionBtnGroup.SetActiveGroup(GROUP_NONE);
					}else
					{
						mActionBtnGroup.SetActiveGroup(GROUP_PLAY);
					}
				}
				// The leaver is resolved here, before their entry is removed from mArrXdPlayer
				// further down.
				string userYeuCauRoiPhong = getUsernameFromSvPos((int)listI[1]);
				// remove money
				for(int i=0; i<6; i++)
				{
					// The leaving seat's amounts are zeroed so the payout sends no chips for that
					// seat.
					lstMoney[(int)listI[1],i] = 0;
				} 
				long mTimDo = 0;
				long mBauDo = 0;
				long mGaDo = 0;
				long mNaiDo = 0;
				long mCuaDo = 0;
				long mCaDo = 0;
				for(int i=0; i<9; i++)
				{
					mTimDo = mTimDo + lstMoney[i,0];
					mBauDo = mBauDo + lstMoney[i,1];
					mGaDo = mGaDo + lstMoney[i,2];
					mNaiDo = mNaiDo + lstMoney[i,3];
					mCuaDo = mCuaDo + lstMoney[i,4];
					mCaDo = mCaDo + lstMoney[i,5];
				} 
				
				// The leaving seat's chip objects are destroyed as well.
				removeKoinToSvpos((int)listI[1]);
				string user = string.Empty;
				int hostServerPos = (int)listI[2];
				if(hostServerPos >= 0){
					user = getUsernameFromSvPos(hostServerPos);
				}
				int kick = (int)listI[0];
				bool isKicked = kick == 1;		
				int state = (int)listI[1];
				mEndRound = state == 1;
				// The toast shows only when the local user becomes host in this update and was not
				// host before.
				if(IsMe(user) && !IsMe(mHostName))
				{
					// vua lên làm chủ
					ShowToastMessage("Bạn đã thành chủ bàn", 2f);
				}
				mHostName = user;
				CheckShowHostIcon();
				// A kicked local user is flagged and sent back to SceneTables. Otherwise the
				// leaver's seat is freed, and isHost is reassigned so that only the player named
				// by index 2 is host.
				if (IsMe(userYeuCauRoiPhong)) {
					if (isKicked) {
						StaticData.isKicked = true;
						Application.LoadLevel ("SceneTables");
					}
				} else {
					if (isKicked) {
						string msg = string.Format ("{0} đã bị kick", GetPlayer (userYeuCauRoiPhong).screenName);
						ShowToastMessage (msg);
					
					}
					
					for (int i = 0; i < mArrXdPlayer.Count; i++) {
						BasePlayer bp = (BasePlayer)mArrXdPlayer [i];
						if (bp.username == userYeuCauRoiPhong) {
							// init lai balance
							PlayerLeaveTable (bp.clientPos);
							mArrXdPlayer.Remove (bp);
							break;
						}
					}
					
					foreach (BasePlayer player in mArrXdPlayer) {
						if (player.username == user) {
							player.isHost = true;
						} else {
							player.isHost = false;
						}
						if (player.isHost) {
							SetNameOnAvatar (player.username);
						}
					}
				}
				CheckShowInvite ();
				
				int rqLeaveClientPos = GetClientPositionFromUsername (userYeuCauRoiPhong);
				
				break;
			case KEventID.XOCDIA_KETQUA:
				// Result: the dish closes and results play out. With no player host (mHostName
				// empty) the take-host button is offered; otherwise every button is hidden.
				CloseDia();
				XocdiaTinhdiem ((GambResultResponse)kEvent.dataObject);
				gameLieng9IsPlaying = false;
				if((mHostName!=null) && mHostName.Equals(string.Empty))
				{
					// da kich host
					mActionBtnGroup.SetActiveGroup(GROUP_GET_HOST);
				}else
				{
					mActionBtnGroup.SetActiveGroup(GROUP_NONE);	
				}
				
				break;
			case KEventID.LENG_9_SET_HOST_SUCCESS://tung host ung cu, mutil message result
				CommonVectorValue svhost = (CommonVectorValue)kEvent.dataObject;	
				List<long> lstHostInfo = svhost.lstIntValue;
				
				// Index 0 is the new host's server seat. It must belong to a seated player,
				// because the username is read from the lookup's result.
				int serverHostPos = (int)lstHostInfo[0];
				int clientHostPos = getClientPosFromSvPos(serverHostPos);
				BasePlayer udtHost = GetPlayer(clientHostPos);
				string hostDisplayName = string.Empty;
				if (IsMe (udtHost.username)) {
					hostDisplayName = "Bạn";
				} else {
					hostDisplayName = udtHost.screenName;
				}
				ShowToastMessage (hostDisplayName + " đã cầm cái");
				
				AvatarScript hostAvatarScript = avatarHost.GetComponent<AvatarScript>();
				hostAvatarScript.SetAvatarInfo(udtHost.clientPos, 
					udtHost.screenName, 
					udtHost.username, 
					udtHost.avatarName, 
					udtHost.balance,
					udtHost.vipLevel,
					udtHost.gender);
				hostAvatarScript.CheckShowHostIcon (udtHost.username);
				Debug.Log("client pos lam cai =" + clientHostPos);
				//show avatar lua chon cai
				if(!IsMe(udtHost.username))
				{
					GameObject chonlamcai = (GameObject)mapClientPosToAvatar[clientHostPos];
					if(chonlamcai!=null)
						chonlamcai.SetActive(false);
					GameObject chonlamcaiGreen = (GameObject)mapClientPosToInvite[clientHostPos];
					if(chonlamcaiGreen!=null)
						chonlamcaiGreen.SetActive(true);
				}else
				{
					mActionBtnGroup.SetActiveGroup(GROUP_NONE);
				}
				mHostName = udtHost.username;
				break;		
		}
	}
	
	/// <summary>
	/// Returns -1 when no seated player has that server seat.
	/// </summary>
	public int getClientPosFromSvPos(int svPos)
	{
		foreach (BasePlayer tlp in mArrXdPlayer) {
			if (tlp.serverPos == svPos) {
				return tlp.clientPos;
			}
		}
		return -1;
	}
	
	protected virtual void TweekStartGameForSam ()
	{

	}

	/// <summary>
	/// Binds client positions 1..8 to the scene objects Avatar2..Avatar9 and Invite2..Invite9, so
	/// position i uses index i + 1. It then creates the action panel with its ActionButtonGroup and
	/// replays a stored time-play event if one exists.
	/// </summary>
	protected override void SetupLayout ()
	{
		for (int i = 1; i <= 8; i++) {
			GameObject avatarGo = GameObject.Find ("Avatar" + (i + 1));
			var script = avatarGo.GetComponent<AvatarScript> ();
			script.SetCallBack (new AvatarCallback (ClickOnAvatar));
			mapClientPosToAvatar.Add (i, avatarGo);	
		}
		
		for (int i = 1; i <= 8; i++) {
			GameObject inviteGo = GameObject.Find ("Invite" + (i + 1));
			mapClientPosToInvite.Add (i, inviteGo);
		}
		
		GameObject uiroot = GameObject.Find ("UI Root");
		GameObject buttonAction = NGUITools.AddChild (uiroot);
		buttonAction.name = "PanelGameAction";
		UIPanel panelButtonUIPanel = buttonAction.AddComponent<UIPanel> ();
		panelButtonUIPanel.depth = DEPTH_ACTION_PANEL;
		mActionBtnGroup = buttonAction.AddComponent<ActionButtonGroup> ();
		
		float gameTimeOut = 15;
		
		if(BemContext.GetInstance().mInfo.currentGameCode.Equals("lieng9p"))
		{
			gameTimeOut = 20;
		}
		
		Debug.Log ("------ set time:" + gameTimeOut);

		if (StaticData.kEventTimePlay != null) {
			OnDispatch (StaticData.kEventTimePlay);
		}
	}

	/// <summary>
	/// For each client position 1..8, the invite slot is shown exactly when the seat avatar is
	/// inactive. Both maps must hold all eight entries from SetupLayout.
	/// </summary>
	protected override void CheckShowInvite ()
	{
		int[] myClientPos = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };	
		foreach (int clientPos in myClientPos) {
			GameObject go = (GameObject)mapClientPosToAvatar [clientPos];
			GameObject invite = (GameObject)mapClientPosToInvite [clientPos];

			if (go.activeSelf) {
				invite.SetActive (false);
			} else {
				invite.SetActive (true);
			}
		}
	}

	protected virtual void HideAllAvatar ()
	{
		base.HideAllAvatar ();
	}
	
	/// <summary>
	/// Each animal button sends its type with the blind times the selected multiplier; for example,
	/// blind 1000 with X10 sends 10000. It does nothing outside the betting window.
	/// </summary>
	public void ButtonHuouClick ()
	{
		Debug.Log ("Huou Click");
		// XOC BAT
		if(!enableBet) return;

		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_HUOU, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonBauClick ()
	{
		Debug.Log ("Bau Click");
		if(!enableBet) return;
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_BAU, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonGaClick ()
	{
		Debug.Log ("Ga Click");
		if(!enableBet) return;
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_GA, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonTomClick ()
	{
		Debug.Log ("Tom Click");
		if(!enableBet) return;
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_TOM, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonCuaClick ()
	{
		Debug.Log ("Cua Click");
		if(!enableBet) return;
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_CUA, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonCaClick ()
	{
		Debug.Log ("Ca Click");
		if(!enableBet) return;
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_CA, mTableBlind * mCurrentDefaultKoin);
	}
	
	// Chẵn lẻ
	
	public void ButtonChanClick ()
	{
		// XOC DIA
		Debug.Log ("Chan Click");
		// The even/odd handlers send without consulting enableBet, using codes that share values
		// with the animal types.
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_CHAN, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void ButtonLeClick ()
	{
		Debug.Log ("Le Click");
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_LE, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void Button4ChanClick ()
	{
		Debug.Log ("4 Chan Click");
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_4CHAN, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void Button4LeClick ()
	{
		Debug.Log ("4 Le Click");
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_4LE, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void Button1Le3ChanClick ()
	{
		Debug.Log ("1Le3Chan Click");
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_1LE3CHAN, mTableBlind * mCurrentDefaultKoin);
	}
	
	public void Button3Le1ChanClick ()
	{
		Debug.Log ("3Le1Chan Click");
		BemContext.GetInstance ().session.setXocdiaDeposit (TYPE_3LE1CHAN, mTableBlind * mCurrentDefaultKoin);
	}
	
	/// <summary>
	/// Parses a result vector into locals only: index 0 is a status, index 1 a position, and the
	/// remaining entries are card ids. Nothing outside the method changes.
	/// </summary>
	protected void XocdiaKetqua (CommonVectorValue proto)
	{
		List<int> lstCard = new List<int> ();
		
		List<long> cvlst = proto.lstIntValue;
		int statusPlayer = 0;
		int position = 0;
		for (int i = 2; i<cvlst.Count; i++) {
			long status = cvlst[0];
			long pos = cvlst[1];
			statusPlayer = (int)status;
			position = (int)pos;
			lstCard.Add ((int)cvlst[i]);			
		}
	}
	
	/// <summary>
	/// Shows the choose-area sprite on spriteHo for 4 seconds, then hides it.
	/// </summary>
	public IEnumerator showChoncua ()
	{
		string strSprite1 = "Baucua/xd_choncua";
		spriteHo.GetComponent<UI2DSprite>().sprite2D=(Sprite)Resources.Load(strSprite1, typeof(Sprite));
		yield return new WaitForSeconds (4f);
		spriteHo.SetActive (false);
	}
	
	/// <summary>
	/// After 4 seconds, shows spriteHo with the wait-for-next-round sprite.
	/// </summary>
	public IEnumerator showChoVanMoi ()
	{
		
		yield return new WaitForSeconds (4f);
		string strSprite1 = "Baucua/xd_chovanmoi";
		spriteHo.SetActive (true);
		spriteHo.GetComponent<UI2DSprite>().sprite2D=(Sprite)Resources.Load(strSprite1, typeof(Sprite));
	}
	
	/// <summary>
	/// After a 2 s pause, applies each player's result. The host's change is animated at position
	/// 1000, which resolves to avatarHost. Other players get an effect at their seat and a balance
	/// update, and the local user's balance also goes to boardKoin.
	/// </summary>
	public IEnumerator ShowGameResult (List<GambPlayerResult> arrResult)
	{
		yield return new WaitForSeconds(2f);
		SoundMng.GetInstance ().PlaySoundWin ();

		foreach (GambPlayerResult result in arrResult) {
			int point = result.point;
			string usn = result.username;
			long blc = result.balance;
			long diff = result.money;
			List<int> arrCardId = result.lstCardId;
			if (usn.Equals (mHostName)) {
				// tinh chu tien chu ban
				mEffect.AddKoinEffectToPos (1000, diff);
			} else {
				if (usn.Equals (BemContext.GetInstance ().mInfo.username)) {
					boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(blc);
				} 
				int pos = GetClientPositionFromUsername (usn);
				mEffect.AddKoinEffectToPos (pos, diff);
				UpdatePlayerBalance (pos, blc);				
			}
			// A pending leave request is processed inside the loop, after each result entry.
			if (regToLeaveTable) {
				ProcessRequestLeaveTable ();
			}		
		}
	}
	
	protected void XocdiaTinhdiem (GambResultResponse proto)
	{
		List<GambPlayerResult> arrResult = proto.lstResult;
		// The dice code comes from the first result entry, so the list must hold at least one.
		// ShowGameResult then starts as a coroutine while KetQuaChanLe runs at once.
		int point = arrResult[0].point;


		mEffect.AddOnEffectState ("xd_chovanmoi");
		StartCoroutine(ShowGameResult(arrResult));
		KetQuaChanLe(point);
		
	}
	
	/// <summary>
	/// Destroys and clears the chips of one bet type across all nine seats. Amounts in lstMoney are
	/// left as they are.
	/// </summary>
	protected void removeKoinToCua(int type)
	{
		for(int i=0; i<9;i++)
		{
			foreach(GameObject go in lstPlayerPot[i][type])
			{
				Destroy(go);
			}
			lstPlayerPot[i][type].Clear ();
		}
	}
	
	/// <summary>
	/// Reveals three dice packed as decimal digits in point. Chips in areas with no matching face
	/// go to the dish. Matching areas receive new chips from the host, then every chip in them
	/// flies to its seat's avatar.
	/// </summary>
	protected void KetQuaChanLe (int point) {
        
	    Vector2 batLocalPos = bat.transform.localPosition;
		Vector2 bd = batdia.transform.localPosition;
		bat.GetComponent<BauCuaView>().setPosition(batLocalPos);
		bat.GetComponent<BauCuaView>().ShowViBC(point);
		bat.GetComponent<BauCuaView>().setScale();
        
		// For example, point 356 gives faces 3, 5 and 6. Faces 1, 2 and 4 are missing, so types 0,
		// 1 and 3 lose.
		int card1 = point/100;
		int card2 = (point%100)/10;
		int card3 = (point%100)%10;
		
		Debug.Log("KetQuaBauCua =" + card1 + "    " + card2 + "    " + card3);
		List<int> listWinner =new List<int>();
		List<int> listLoser = new List<int>();
		listWinner.Add(card1);
		listWinner.Add(card2);
		listWinner.Add(card3);
		// tra ve tien cac con thua
		for(int i=1; i<7; i++)
		{
			if(!listWinner.Contains(i))
			{
				listLoser.Add(i-1);
			}
		}
		for(int i=0;i<listLoser.Count;i++)
		{
			// Losing chips move to the dish position bd and are destroyed after 1 s.
			FlyKoinCuaToHost(listLoser[i],bd);
		}
		// tra tien cac con win
		for(int i=0; i<listWinner.Count; i++)
		{
			for(int j=0; j<9; j++)
			{
				// Each seat's winning stake is split greedily into 50, 10, 5 and 1 blind chips.
				// With blind 100, a stake of 6700 gives one X50, one X10, one X5 and two X1; a
				// remainder under one blind gets no chip.
				int money = lstMoney[j, listWinner[i]-1];
				long moneyX50 = 0;
				long moneyX10 = 0;
				long moneyX5 = 0;
				long moneyX1 = 0;
				
				moneyX50 = money / (50 * mTableBlind);
				moneyX10 = (money - (moneyX50*50*mTableBlind)) / (10 * mTableBlind);
				moneyX5 = (money - (moneyX50*50*mTableBlind) - (moneyX10*10*mTableBlind)) / (5 * mTableBlind);
				moneyX1 = (money - (moneyX50*50*mTableBlind) - (moneyX10*10*mTableBlind) - (moneyX5*5*mTableBlind))/(mTableBlind);
				
				for(int k=0; k<moneyX50; k++) {
					FlyKoinHostToCua(listWinner[i]-1 ,DEFAULT_X50, j);
				}
				
				for(int t=0; t<moneyX10; t++) {
					FlyKoinHostToCua(listWinner[i]-1 ,DEFAULT_X10, j);
				}
				
				for(int d=0; d<moneyX5; d++) {
					FlyKoinHostToCua(listWinner[i]-1 ,DEFAULT_X5, j);
				}
				
				for(int a=0; a<moneyX1; a++) {
					FlyKoinHostToCua(listWinner[i]-1 ,DEFAULT_X1, j);
				}
				
			}
			// The host chips appear after 1 s, and this sweep runs after 2 s, so it carries both
			// the stakes and the new chips to the seats. A face rolled twice runs this whole block
			// twice.
			FlyKoinCuaToUser(listWinner[i]-1);
		}
		
		// twinkleWin takes the face value 1..6, not the type index.
		StartCoroutine(twinkleWin(card1));
		StartCoroutine(twinkleWin(card2));
		StartCoroutine(twinkleWin(card3));
		
	}
	
	protected void Gapdoi(CommonVectorValue proto)
	{
		// Double-bet report: indices 0..5 are table totals, 6..11 per-type amounts for the MyMoney
		// labels, 12 the bettor's server seat and 13 the balance shown when that bettor is the
		// local user. No chips are drawn.
		List<long> lstMoneyReport = proto.lstIntValue;
		List<long> moneyMeBet = new List<long>();
		List<long> totalMoney = new List<long>();
		listTotalKoinMeX = new List<long>();
		listTotalKoinX = new List<long>();
		for(int i=0; i<6;i++)
		{
			totalMoney.Add(lstMoneyReport[i]);
			listTotalKoinX.Add(lstMoneyReport[i]);
		}
		for(int i=6; i<12;i++)
		{
			moneyMeBet.Add(lstMoneyReport[i]);
			listTotalKoinMeX.Add(lstMoneyReport[i]);
		}
		betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[0]);
		betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[1]);
		betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[2]);
		betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[3]);
		betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[4]);
		betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[5]);
		
		betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[0]);
		betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[1]);
		betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[2]);
		betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[3]);
		betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[4]);
		betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[5]);
		
		long userDat = lstMoneyReport[12];
		long koinMe = lstMoneyReport[13];
		
		for(int i=0; i<6; i++)
		{
			// The values at 6..11 replace the bettor's row in lstMoney rather than adding to it.
			lstMoney[userDat, i] = (int)moneyMeBet[i];
		}
		
		int clientPos = (int)mapServerPosToClientPos[((int)userDat)];
		string userNameChecker = getUsernameFromSvPos((int)userDat);
		if(userNameChecker.Equals(BemContext.GetInstance ().mInfo.username))
		{
			// update koin
			boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(koinMe);
		}
	}
	
	protected void HuyCuoc(CommonVectorValue proto)
	{
		// Cancel report with the same layout as the double-bet report. The bettor's amounts are
		// zeroed and their chips destroyed, so payout ignores that seat.
		List<long> lstMoneyReport = proto.lstIntValue;
		List<long> moneyMeBet = new List<long>();
		List<long> totalMoney = new List<long>();
		listTotalKoinMeX = new List<long>();
		listTotalKoinX = new List<long>();
		for(int i=0; i<6;i++)
		{
			totalMoney.Add(lstMoneyReport[i]);
			listTotalKoinX.Add(lstMoneyReport[i]);
		}
		for(int i=6; i<12;i++)
		{
			moneyMeBet.Add(lstMoneyReport[i]);
			listTotalKoinMeX.Add(lstMoneyReport[i]);
		}
		betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[0]);
		betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[1]);
		betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[2]);
		betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[3]);
		betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[4]);
		betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[5]);
		
		betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[0]);
		betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[1]);
		betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[2]);
		betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[3]);
		betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[4]);
		betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[5]);
		
		long userDat = lstMoneyReport[12];
		long koinMe = lstMoneyReport[13];
		
		for(int i=0; i<6; i++)
		{
			lstMoney[userDat, i] = 0;
		}
		int clientPos = (int)mapServerPosToClientPos[((int)userDat)];
		string userNameChecker = getUsernameFromSvPos((int)userDat);
		if(userNameChecker.Equals(BemContext.GetInstance ().mInfo.username))
		{
			// update koin
			boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(koinMe);
		}
		removeKoinToSvpos((int)userDat);
	}
	
	protected void Bet(CommonVectorValue proto)
	{
		// Deposit report: indices 0..11 as in the double-bet report, then 12 the bettor's server
		// seat, 13 the bet type, 14 this bet's amount and 15 the local balance. The amount is
		// added to lstMoney and split into chips that fly to the area.
		List<long> lstMoneyReport = proto.lstIntValue;
		List<long> moneyMeBet = new List<long>();
		List<long> totalMoney = new List<long>();
		listTotalKoinMeX = new List<long>();
		listTotalKoinX = new List<long>();
		for(int i=0; i<6;i++)
		{
			totalMoney.Add(lstMoneyReport[i]);
			listTotalKoinX.Add(lstMoneyReport[i]);
		}

		for(int i=6; i<12;i++)
		{
			moneyMeBet.Add(lstMoneyReport[i]);
			listTotalKoinMeX.Add(lstMoneyReport[i]);
		}
		betHuou.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[0]);
		betBau.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[1]);
		betGa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[2]);
		betCa.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[3]);
		betCua.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[4]);
		betTom.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(totalMoney[5]);
		
		betHuou.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[0]);
		betBau.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[1]);
		betGa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[2]);
		betCa.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[3]);
		betCua.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[4]);
		betTom.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(moneyMeBet[5]);
		
		long userDat = lstMoneyReport[12];
		long Type = lstMoneyReport[13];
		// DEPTH_DECK equals 14, so this reads the amount field.
		long betMoney = lstMoneyReport[DEPTH_DECK];
		long koinMe = lstMoneyReport[15];
		
		
		lstMoney[userDat,Type] += (int)betMoney;
		
		int clientPos = (int)mapServerPosToClientPos[((int)userDat)];
		string userNameChecker = getUsernameFromSvPos((int)userDat);
		if(userNameChecker.Equals(BemContext.GetInstance ().mInfo.username))
		{
			// update koin
			boardKoin.transform.Find ("Label").GetComponent<UILabel> ().text = BemUtil.FormatCurrency(koinMe);
		}
		
		long moneyX50 = 0;
		long moneyX10 = 0;
		long moneyX5 = 0;
		long moneyX1 = 0;
		
		
		// The same greedy split as payout. With blind 1000, a bet of 12000 gives no X50, one X10,
		// no X5 and two X1 chips.
		moneyX50 = betMoney / (50 * mTableBlind);
		moneyX10 = (betMoney - (moneyX50*50*mTableBlind)) / (10 * mTableBlind);
		moneyX5 = (betMoney - (moneyX50*50*mTableBlind) - (moneyX10*10*mTableBlind)) / (5 * mTableBlind);
		moneyX1 = (betMoney - (moneyX50*50*mTableBlind) - (moneyX10*10*mTableBlind) - (moneyX5*5*mTableBlind))/(mTableBlind);
		
		
		// The local user's chips start at the matching chip button; other bettors' chips start at
		// their avatar.
		if(userNameChecker.Equals(BemContext.GetInstance().mInfo.username))
		{
			for(long i=0; i<moneyX50; i++) {
				FlyKoin((int)Type ,DEFAULT_X50,(int)userDat);
			}
			
			for(long i=0; i<moneyX10; i++) {
				FlyKoin((int)Type ,DEFAULT_X10,(int)userDat);
			}
			
			for(long i=0; i<moneyX5; i++) {
				FlyKoin((int)Type ,DEFAULT_X5,(int)userDat);
			}
			
			for(long i=0; i<moneyX1; i++) {
				FlyKoin((int)Type ,DEFAULT_X1,(int)userDat);
			}	
		}
		else
		{
			for(long i=0; i<moneyX50; i++) {
				FlyKoinKhach((int)Type ,DEFAULT_X50,(int)userDat);
			}
			
			for(long i=0; i<moneyX10; i++) {
				FlyKoinKhach((int)Type ,DEFAULT_X10,(int)userDat);
			}
			
			for(long i=0; i<moneyX5; i++) {
				FlyKoinKhach((int)Type ,DEFAULT_X5,(int)userDat);
			}
			
			for(long i=0; i<moneyX1; i++) {
				FlyKoinKhach((int)Type ,DEFAULT_X1,(int)userDat);
			}
		}
	}
	
	public void resetMoneyPot ()
	{
		// Sets all twelve area labels to 0 at round start.
		betHuou.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		betBau.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		betGa.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		betCa.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		betCua.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		betTom.transform.Find ("SumMoney").GetComponent<UILabel> ().text = "0";
		
		betHuou.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
		betBau.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
		betGa.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
		betCa.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
		betCua.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
		betTom.transform.Find ("MyMoney").GetComponent<UILabel> ().text = "0";
	}
	/// <summary>
	/// Destroys every chip and zeros every amount, so the next payout starts from an empty table.
	/// </summary>
	public void removeAllKoin()
	{
		for(int i=0; i<9; i++)
		{
			for(int j=0; j<6; j++)
			{
				foreach(GameObject go in lstPlayerPot[i][j])
				{
					Destroy(go);
				}
				lstPlayerPot[i][j].Clear ();
				lstMoney[i,j] = 0;
			}
		}
	}
	/// <summary>
	/// Destroys one seat's chips in all six areas. Callers clear that seat's amounts in lstMoney
	/// themselves.
	/// </summary>
	public void removeKoinToSvpos(int svPos)
	{
		for(int i=0; i<6;++i)
		{
			foreach(GameObject go in lstPlayerPot[svPos][i])
			{
				Destroy(go);
			}
			lstPlayerPot[svPos][i].Clear();
		}
		
	}
	
	/// <summary>
	/// Moves every chip of the type, from all seats, to posTo in 0.5 s and destroys it after 1 s.
	/// </summary>
	protected void FlyKoinCuaToHost(int type,Vector2 posTo)
	{
		Vector2 avtPos1 = Vector2.zero;
		Vector2 avtPos2 = Vector2.zero;
		string spriteName = string.Empty;
		Vector2 pos = (Vector2) avatarHost.transform.localPosition;
		pos.y += 100;
		avtPos1 = pos;
		for (int i = 0; i < 9; i++) {
			foreach (GameObject go in lstPlayerPot[i][type]) {
				KoinFly kf = go.GetComponent<KoinFly> ();
				kf.Move (posTo, 0.5f);
				kf.DestroyDelay (1f);
			}
		}		
	}
	
	/// <summary>
	/// After 1 s, spawns one koinType chip at the host avatar and sends it to the type's area,
	/// offset at random by up to ±50 by ±30. It is listed under the winning seat, so the later
	/// sweep carries it to that player.
	/// </summary>
	public IEnumerator FlyKoinHostToCuaIE (int type, int koinType, int userpos)
	{
		yield return new WaitForSeconds(1);
		float SCREEN_WIDTH = 1136;
		float SCREEN_HEIGHT = 1136/UICamera.mainCamera.aspect;
		float BOX_WIDTH = 100;
		float BOX_HEIGHT = 60;
		Object prefab = Resources.Load ("Koin", typeof(Object));
		GameObject go = NGUITools.AddChild (gameplay, (GameObject)prefab);
		Vector2 location = Vector2.zero;
		Vector2 locationFrom = Vector2.zero;
		lstPlayerPot[userpos][type].Add (go);
		string spriteName = string.Empty;
		switch (type) {

		case TYPE_HUOU:
			location = (Vector2)betHuou.transform.localPosition;				
			break;
		case TYPE_BAU:
			location = (Vector2)betBau.transform.localPosition;					
			break;
		case TYPE_GA:
			location = (Vector2)betGa.transform.localPosition;			
			break;
		case TYPE_TOM:
			location = (Vector2)betTom.transform.localPosition;				
			break;
		case TYPE_CUA:
			location = (Vector2)betCua.transform.localPosition;				
			break;
		case TYPE_CA:
			location = (Vector2)betCa.transform.localPosition;				
			break;

		}
		int clientPos = (int)mapServerPosToClientPos[userpos];
		Vector2 pos = (Vector2) avatarHost.transform.localPosition;
		locationFrom = pos ;
		switch (koinType) {
		case DEFAULT_X1:
			spriteName = "chip_5";
			break;
		case DEFAULT_X5:
			spriteName = "chip_25";
			break;
		case DEFAULT_X10:
			spriteName = "chip_50";
			break;
		case DEFAULT_X50:
			spriteName = "chip_100";
			break;
		}
		
		Vector2 randomOffset = new Vector2 (Random.Range (- BOX_WIDTH / 2, BOX_WIDTH / 2), Random.Range (-BOX_HEIGHT / 2, BOX_HEIGHT / 2));

		go.GetComponent<UISprite>().spriteName = spriteName;
		go.transform.localPosition = locationFrom;
		Debug.Log("location from = " + locationFrom);
		KoinFly kf = go.GetComponent<KoinFly> ();
		kf.Move (location + randomOffset, 0.5f);
	}
	
	protected void FlyKoinHostToCua (int type, int koinType, int userpos)
	{
		StartCoroutine(FlyKoinHostToCuaIE(type, koinType, userpos));
	}
	
	protected void FlyKoinCuaToUser (int type)
	{
		StartCoroutine(FlyKoinCuaToUserIE(type));
	}
	
	/// <summary>
	/// After 2 s, sends every chip of the type to the avatar of the seat it is listed under and
	/// destroys it 1 s later. The null check skips chips already destroyed.
	/// </summary>
	public IEnumerator FlyKoinCuaToUserIE (int type) {
		
		yield return new WaitForSeconds (2f);
        Vector2 location = Vector2.zero;
		Vector2 locationFrom = Vector2.zero;
		string spriteName = string.Empty;
		for (int i = 0; i < 9; i++) {
			foreach (GameObject go in lstPlayerPot[i][type]) {
				if (go != null) {
					int clientPos = (int)mapServerPosToClientPos[i];
					Vector2 avtPos = GetAvatarScreenPosition(clientPos);
					KoinFly kf = go.GetComponent<KoinFly> (); 
					kf.Move (avtPos, 0.5f);
					kf.DestroyDelay(1f);
				}
			}
		}
	}
	
	/// <summary>
	/// Chip for another player's bet. It lands like a FlyKoin chip but starts at the bettor's
	/// avatar position.
	/// </summary>
	protected void FlyKoinKhach (int type, int koinType, int userpos)
	{
		float SCREEN_WIDTH = 1136;
		float SCREEN_HEIGHT = 1136/UICamera.mainCamera.aspect;
		float BOX_WIDTH = 100;
		float BOX_HEIGHT = 60;
		SoundMng.GetInstance().PlaySoundChipFly();
		Object prefab = Resources.Load ("Koin", typeof(Object));
		GameObject go = NGUITools.AddChild (gameplay, (GameObject)prefab);
		Vector2 location = Vector2.zero;
		Vector2 locationFrom = Vector2.zero;
		lstPlayerPot[userpos][type].Add (go);
		string spriteName = string.Empty;
		switch (type) {
		case TYPE_HUOU:
			location = (Vector2)betHuou.transform.localPosition;				
			break;
		case TYPE_BAU:
			location = (Vector2)betBau.transform.localPosition;					
			break;
		case TYPE_GA:
			location = (Vector2)betGa.transform.localPosition;			
			break;
		case TYPE_TOM:
			location = (Vector2)betTom.transform.localPosition;				
			break;
		case TYPE_CUA:
			location = (Vector2)betCua.transform.localPosition;				
			break;
		case TYPE_CA:
			location = (Vector2)betCa.transform.localPosition;				
			break;
		}
		int clientPos = (int)mapServerPosToClientPos[userpos];
		Debug.LogError("------------posclient = "+clientPos+" | "+userpos);
		locationFrom = GetAvatarScreenPosition (clientPos);
		switch (koinType) {
		case DEFAULT_X1:
			spriteName = "chip_5";
			break;
		case DEFAULT_X5:
			spriteName = "chip_25";
			break;
		case DEFAULT_X10:
			spriteName = "chip_50";
			break;
		case DEFAULT_X50:
			spriteName = "chip_100";
			break;
		}
		
		Vector2 randomOffset = new Vector2 (Random.Range (- BOX_WIDTH / 2, BOX_WIDTH / 2), Random.Range (-BOX_HEIGHT / 2, BOX_HEIGHT / 2));

		go.GetComponent<UISprite>().spriteName = spriteName;
		go.transform.localPosition = locationFrom;
		Debug.Log("location from = " + locationFrom);
		KoinFly kf = go.GetComponent<KoinFly> ();
		kf.Move (location + randomOffset, 0.5f);
	}
		
	/// <summary>
	/// Chip for the local player's bet, listed under the seat before it moves so cancel and payout
	/// can find it. It starts at the koinType chip button, shifted by a center of 1136 / 2 by (1136
	/// / camera aspect) / 2, which is (568, 319.5) at a 16:9 aspect.
	/// </summary>
	protected void FlyKoin (int type, int koinType, int userpos)
	{
		SoundMng.GetInstance().PlaySoundChipFly();
		float SCREEN_WIDTH = 1136;
		float SCREEN_HEIGHT = 1136/UICamera.mainCamera.aspect;
		Vector2 center = new Vector2(SCREEN_WIDTH/2, SCREEN_HEIGHT/2);
		float BOX_WIDTH = 100;
		float BOX_HEIGHT = 60;
		
		Object prefab = Resources.Load ("Koin", typeof(Object));
		GameObject go = NGUITools.AddChild (gameplay, (GameObject)prefab);
		Vector2 location = Vector2.zero;
		Vector2 locationFrom = Vector2.zero;
		string spriteName = string.Empty;
		lstPlayerPot[userpos][type].Add (go);
		switch (type) {
		case TYPE_HUOU:
			location = (Vector2)betHuou.transform.localPosition;				
			break;
		case TYPE_BAU:
			location = (Vector2)betBau.transform.localPosition;					
			break;
		case TYPE_GA:
			location = (Vector2)betGa.transform.localPosition;			
			break;
		case TYPE_TOM:
			location = (Vector2)betTom.transform.localPosition;				
			break;
		case TYPE_CUA:
			location = (Vector2)betCua.transform.localPosition;				
			break;
		case TYPE_CA:
			location = (Vector2)betCa.transform.localPosition;				
			break;
		}
		switch (koinType) {
		case DEFAULT_X1:
			locationFrom = (Vector2)mPotX1.transform.localPosition-center;
			spriteName = "chip_5";
			break;
		case DEFAULT_X5:
			locationFrom = (Vector2)mPotX5.transform.localPosition-center;
			spriteName = "chip_25";
			break;
		case DEFAULT_X10:
			locationFrom = (Vector2)mPotX10.transform.localPosition-center;
			spriteName = "chip_50";
			break;
		case DEFAULT_X50:
			locationFrom = (Vector2)mPotX50.transform.localPosition-center;
			spriteName = "chip_100";
			break;
		}
        
		// The random offset spreads chips within ±50 horizontally and ±30 vertically around the
		// area's center.
		Vector2 randomOffset = new Vector2 (Random.Range (- BOX_WIDTH / 2, BOX_WIDTH / 2), Random.Range (-BOX_HEIGHT / 2, BOX_HEIGHT / 2));

		go.GetComponent<UISprite>().spriteName = spriteName;
		go.transform.localPosition = locationFrom;
		Debug.Log("location from = " + locationFrom);
		KoinFly kf = go.GetComponent<KoinFly> ();
		kf.Move (location + randomOffset, 0.5f);
	}
	
	/// <summary>
	/// Blinks the win overlay for a face value 1..6 ten times at 0.4 s per blink, about 4 s in all.
	/// Any other value falls back to winHuou.
	/// </summary>
	public IEnumerator twinkleWin(int type)
	{
		Debug.Log ("------ twinkleWin type " + type);
		GameObject winType = winHuou;
		switch (type) {
			case TYPE_HUOU + 1:
				winType = winHuou;				
				break;
			case TYPE_BAU + 1:
				winType = winBau;				
				break;
			case TYPE_GA + 1:
				winType = winGa;				
				break;
			case TYPE_CA + 1:
				winType = winCa;				
				break;
			case TYPE_CUA + 1:
				winType = winCua;				
				break;
			case TYPE_TOM + 1:
				winType = winTom;				
				break;
		}
		winType.SetActive (true);
		TransformScript tfs = winType.GetComponent<TransformScript>();
		
		for(int i=0; i<10;i++)	{
			tfs.MakeAlpha(0f, 1f, 0.3f, 0.3f);
			yield return new WaitForSeconds(0.2f);
			tfs.MakeAlpha(1f, 0f, 0.3f, 0.3f);
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void ButtonHistoryClick()
	{
		showHistoryBC();
	}
	/// <summary>
	/// Opens a history panel under UI Root/AnchorLeft, filled from arrHistory. Without that anchor
	/// nothing happens.
	/// </summary>
	public void showHistoryBC(){
        GameObject anchorLeft = GameObject.Find("UI Root/AnchorLeft");
        if (anchorLeft == null)return;
        Object prefab=Resources.Load("PanelHistory", typeof(Object));
        if (prefab==null)
        {
            Debug.LogError("Null prefab");
        }
        GameObject goPanelHistory = NGUITools.AddChild(anchorLeft, (GameObject)prefab);
        PanelHistorySicbo panelHistory= goPanelHistory.GetComponent<PanelHistorySicbo>();
        panelHistory.addPointSicbo(arrHistory);
	}
	/// <summary>
	/// Choosing the current multiplier again does nothing. Otherwise the chosen chip gets its _hv
	/// sprite and the other three their plain one; the X5, X10 and X50 handlers below follow the
	/// same pattern.
	/// </summary>
	public void ButtonKoinX1Click()
	{
		if(mCurrentDefaultKoin == DEFAULT_X1) return;
		mCurrentDefaultKoin = DEFAULT_X1;
		mPotX1.GetComponent<UISprite>().spriteName = "chip_5_hv";
		mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
		mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
		mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
	}
	
	public void ButtonKoinX5Click()
	{
		if(mCurrentDefaultKoin == DEFAULT_X5) return;
		mCurrentDefaultKoin = DEFAULT_X5;
		mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
		mPotX5.GetComponent<UISprite>().spriteName = "chip_25_hv";
		mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
		mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
	}
	
	public void ButtonKoinX10Click()
	{
		if(mCurrentDefaultKoin == DEFAULT_X10) return;
		mCurrentDefaultKoin = DEFAULT_X10;
		mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
		mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
		mPotX10.GetComponent<UISprite>().spriteName = "chip_50_hv";
		mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
	}
	
	public void ButtonKoinX50Click()
	{
		Debug.Log("ButtonKoinX50Click");
		if(mCurrentDefaultKoin == DEFAULT_X50) return;
		mCurrentDefaultKoin = DEFAULT_X50;
		mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
		mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
		mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
		mPotX50.GetComponent<UISprite>().spriteName = "chip_100_hv";
	}
	
	/// <summary>
	/// Starts the countdown directly with the current TIME_BET.
	/// </summary>
	public void TestTime()
	{
		RunTime();
		
	}
}
