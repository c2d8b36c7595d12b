/*
 * Runs a scripted, click-through poker tutorial on a three-seat table, using NGUI panels and a
 * PokerDeck for all card and chip animation. Start builds the action-button panel, looks up the
 * three avatars, fills the help texts, creates the deck and effect panels, and launches Step_1.
 * From then on ButtonNextClick and ButtonPreviousClick move currentStep up or down by one and
 * start the matching Step_N coroutine. onAutoRun is the shared lock: each click sets it, and each
 * Step_N clears it as its last statement, so clicks made while a step is still animating are
 * ignored. Most steps re-stamp the card ids, pots, balances and labels they depend on, so a step
 * looks the same whether it is entered from the step before or the step after. Stepping past step
 * 13 shows a loading box and asks the session to join a random table; the remaining members handle
 * buy-in, stand-up, end-of-match and queued event dispatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class GambPokerHelp : BaseScene {
	/// <summary>
	/// Two roles despite its name: Step_2 and Step_6 use the value 10 as the card id of the user's
	/// first hole card, and Step_8 and Step_9 use it as the loop bound when zeroing
	/// htbCommonBlindPot, which clears entries 0 through 9.
	/// </summary>
	private const int DEPTH_CARD_6h = 10;
	/// <summary>
	/// Depth of the PanelEffect panel built in InitCommon, so effects draw above the deck panel
	/// (depth 1) and below the action panel (DEPTH_ACTION_PANEL, 20).
	/// </summary>
	private const int DEPTH_EFFECT = 11;
	private const int BOX_CONFIRM_QUIT = 1;
	/// <summary>
	/// Depth given to PanelGameAction in SetupLayout, which keeps the action buttons above both the
	/// deck panel and the effect panel.
	/// </summary>
	private const int DEPTH_ACTION_PANEL = 20;
	public const int POS_6H = 0 ;
	/// <summary>
	/// Group ids handed to mActionBtnGroup. CreateActionGroup registers only GROUP_PLAY, and every
	/// step activates, focuses or relabels buttons in that group.
	/// </summary>
	public const int GROUP_TEST = 7 ;
	/// <summary>
	/// Display names for the two scripted opponents, shown on the 12h and 3h avatars. InitText
	/// concatenates them into several help strings, so they must be set before InitText runs; the
	/// field initializers guarantee that, but changing them later will not update texts already
	/// built.
	/// </summary>
	private string USER_TEST_1 = "Linh" ;
	private string USER_TEST_2 = "Vinh" ;
	public const int GROUP_PLAY = 0 ;
	public const int GROUP_NONE = -1 ;
	public const int GROUP_WAITING = 1 ;
	/// <summary>
	/// Ten hand-category labels, ordered from the weakest category to the strongest.
	/// </summary>
	public List<string> types = new List<string>(new string[]{"Bài cao","Một đôi","Hai đôi","Ba lá", 
		"Sảnh","Đồng chất","Cù lũ","Tứ quý", "Sảnh đồng chất","Sảnh chúa"});
	/// <summary>
	/// Button ids handled by ButtonActionClick. ACTION_FOLD, ACTION_CHECK_OR_CALL and
	/// ACTION_RAISE_OR_BET are the three buttons CreateActionGroup adds; the two test ids are
	/// handled in the switch but no button with those ids is created here.
	/// </summary>
	public const int ACTION_TEST = 11;
	public const int ACTION_TEST_CHIA_BAI = 12;
	public const int ACTION_FOLD = 0 ;
	public const int ACTION_CHECK_OR_CALL = 1 ;
	public const int ACTION_RAISE_OR_BET = 2 ;
	public const int ACTION_OK = 3 ;
	/// <summary>
	/// Action codes translated to display labels by GetActionName. ACT_CONTINUE has no case there,
	/// so it maps to the empty string.
	/// </summary>
	public const int ACT_SMALL_BLIND = 1;
	public const int ACT_BIG_BLIND = 2 ;
	public const int ACT_CHECK = 3;
	public const int ACT_CALL = 4 ;
	public const int ACT_BET = 5;
	public const int ACT_RAISE = 6 ;
	public const int ACT_FOLD = 7;
	public const int ACT_CONTINUE = 8;
	
	/// <summary>
	/// Labels shown on avatars and action buttons. The same constants serve both uses, so changing
	/// one changes the button caption and the avatar status text together.
	/// </summary>
	public const string TXT_DEALER = "Dealer" ;
	public const string TXT_SMALL_BLIND = "Cược thấp" ;
	public const string TXT_BIG_BLIND = "Cược cao" ;
	public const string TXT_ACTION_OK = "Đồng ý";
	public const string TXT_ACTION_FOLD = "Bỏ bài";
	public const string TXT_ACTION_CHECK = "Xem bài";
	public const string TXT_ACTION_CALL = "Theo" ;
	public const string TXT_ACTION_RAISE = "Thêm cược" ;
	public const string TXT_ACTION_BET = "Cược" ;
	public const string TXT_ALL_IN = "Tất tay";
	public int PADDING_BOTTOM = 50;
	public int PADDING_TOP = 10;
	public int PADDING_LEFT = 10;
	public int PADDING_RIGHT = 10 ;
	/// <summary>
	/// Avatar objects are located by name as PREFIX_AVATAR plus the server position, for example
	/// "Avatar_3" for seat 3. The seat loops below cover positions 0 to 8.
	/// </summary>
	public string PREFIX_AVATAR = "Avatar_";
	/// <summary>
	/// Filled in InitText and shown one at a time through SetTxtHelp as the steps advance.
	/// </summary>
	private string HELP_PART_1;
	private string HELP_PART_2;
	private string HELP_PART_3;
	private string HELP_PART_4;
	private string HELP_PART_5;
	private string HELP_PART_6;
	private string HELP_PART_7;
	private string HELP_PART_7_1;
	private string HELP_PART_8;
	private string HELP_PART_8_1;
	private string HELP_PART_8_2;
	private string HELP_PART_8_3;
	private string HELP_PART_9;
	private string HELP_PART_9_1;
	private string HELP_PART_9_2;
	private string HELP_PART_9_3;
	private string HELP_PART_10;
	private string HELP_PART_10_1;
	private string HELP_PART_10_2;
	private string HELP_PART_12;
	private string HELP_PART_12_1;
	private string HELP_PART_12_2;
	/// <summary>
	/// Holds events that arrive while onQueue is true. DoActionQueue replays them in arrival order,
	/// 0.2 seconds apart, removing each one only after it has been dispatched.
	/// </summary>
	public List<KEvent> eventsQueue = new List<KEvent>();
	protected EffectPokerPanel mEffect ;
	protected ActionButtonGroup mActionBtnGroup;
	/// <summary>
	/// ArrayList of PokerPlayer. The GetPlayer overloads return null when it is null, but
	/// GetPlayerUsername, PokerPlayerStandUp, ShowSittingChoice, ChipToCommonPot and
	/// PokerPlayerReBuyIn iterate it directly, so it must exist before those run.
	/// </summary>
	protected ArrayList mArrPokerPlayer;
	public long mBlind;
	/// <summary>
	/// Created in InitCommon; every card deal, flip, fold and chip flight goes through this
	/// component, always with srv6hPos as the viewpoint seat.
	/// </summary>
	public PokerDeck mDeck;
	/// <summary>
	/// Found by name in InitAvatar. A missing avatar stays null, which SetStatusOnAvatar and
	/// UpdatePlayerBalance tolerate, and getPosOnScreenBySittingPos then returns (0,0) for that
	/// seat.
	/// </summary>
	private GameObject ava6h ;
	private GameObject ava12h ;
	private GameObject ava3h ;
	/// <summary>
	/// Server positions of the three tutorial seats: 0 for the user, 5 for USER_TEST_1 (12h avatar)
	/// and 7 for USER_TEST_2 (3h avatar). With srv6hPos left at 0, GetAvatarPokerScreenPosition
	/// maps them to sitting positions 0, 5 and 7, the only three cases that
	/// getPosOnScreenBySittingPos fills in.
	/// </summary>
	private int POS_US_1 = 0 ;
	private int POS_US_2 = 5 ;
	private int POS_US_3 = 7;
	public long bigBlind ;
	/// <summary>
	/// Re-entrancy lock for step changes. A click sets it to true, and only the started Step_N
	/// coroutine sets it back to false after its last wait, so clicks during a step's animation are
	/// dropped.
	/// </summary>
	private bool onAutoRun = false;
	/// <summary>
	/// Starts at 1 because Start runs Step_1 directly; the click handlers change it before choosing
	/// which step to start.
	/// </summary>
	private int currentStep = 1 ;
	/// <summary>
	/// Seat chosen in ClickOnAvatar, kept so that the BuyIn callback, which only receives the
	/// amount, can send it to the session.
	/// </summary>
	private int lastPosition = -1 ;
	/// <summary>
	/// Server position drawn at the bottom (6h) seat; every deck call receives it so positions can
	/// be rotated onto the screen. GetCardTypeOnDealCommon treats -1 as "not seated".
	/// </summary>
	public int srv6hPos ;
	/// <summary>
	/// Scene objects CommonCard3 to CommonCard5, hidden in InitCommon and shown one by one as
	/// Step_3 deals the common cards.
	/// </summary>
	private GameObject goTurn1 ;
	private GameObject goTurn2 ;
	private GameObject goTurn3 ;
	/// <summary>
	/// Decides which caption HidePanelRaise puts back on the raise button: the Bet label when true,
	/// the Raise label when false.
	/// </summary>
	public bool actionRaiseIsBet = false ;
	public bool actionRaiseOrBetIsOk = false ;
	public bool actionCallIsCheck = false ;
	public bool onRaiseIsAllIn = false ;
	public long minRaise ;
	/// <summary>
	/// Instance created by ShowPanelRaise and destroyed by HidePanelRaise. Step_12 only configures
	/// the slider when this is non-null.
	/// </summary>
	private GameObject panelRaise ;
	/// <summary>
	/// While true, OnDispatch queues incoming events instead of handling them; DoActionQueue clears
	/// it before draining the queue.
	/// </summary>
	public bool onQueue = false ;
	/// <summary>
	/// Order matters: SetupLayout creates mActionBtnGroup before CreateActionGroup fills it,
	/// InitAvatar and InitText must run before Step_1 uses the avatars and HELP_PART_1, and
	/// InitCommon must create mDeck before Step_1 calls mDeck.ResetGame.
	/// </summary>
	public override void Start () {
		base.Start();
		SetupLayout();
		InitAvatar();
		InitText();
		CreateActionGroup();
		InitCommon();
		StartCoroutine(Step_1());
		// Places a ButtonBack prefab 80 units to the right of the menu button in the top-left
		// anchor; its callback is ButtonHelpClick, so pressing it opens the poker help panel.
		GameObject goBtnMenu = GameObject.Find("AnchorTopLeft/ButtonMenu") ;
		GameObject goParentAnchor = GameObject.Find("AnchorTopLeft") ;
		Object prefBtnBack = Resources.Load("ButtonBack", typeof(Object));
		GameObject goBtnBack = NGUITools.AddChild(goParentAnchor, (GameObject)prefBtnBack);
		ButtonBaseScript btnBack = goBtnBack.GetComponent<ButtonBaseScript>();
		Vector2 pitBtn = goBtnMenu.transform.localPosition ;
		btnBack.SetPostion(new Vector2(pitBtn.x + 80f , pitBtn.y)) ;
		btnBack.callback = new ButtonBaseCallback(ButtonHelpClick);
	}
	//============================================================
	//				Private function go here
	//============================================================
	
	private void InitCommon() {
		//init panel deck
		GameObject goUIRoot = GameObject.Find("UI Root");
		// Builds the deck panel (depth 1) and the effect panel (depth DEPTH_EFFECT), hands both
		// the GetAvatarPokerScreenPosition delegate so cards and chips fly to the right avatar,
		// hides the last three common-card placeholders and disables ButtonPre because step 1 has
		// no previous step.
		GameObject goPanelDeck = NGUITools.AddChild(goUIRoot);
		goPanelDeck.name = "PanelDeck" ;
		goPanelDeck.AddComponent<UIPanel>();
		mDeck = goPanelDeck.AddComponent<PokerDeck>();
		// PokerDeck calls back through this delegate with (srv6hPos, srvPos) whenever it needs an
		// avatar's on-screen position.
		mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition ;
		goPanelDeck.GetComponent<UIPanel>().depth = 1;
		mDeck.MatchInitCommonPot();
		GameObject goPanelEffect = NGUITools.AddChild(goUIRoot);
		goPanelEffect.name = "PanelEffect" ;
		UIPanel uiPanEffect = goPanelEffect.AddComponent<UIPanel>();
		uiPanEffect.depth = DEPTH_EFFECT;
		mEffect = goPanelEffect.AddComponent<EffectPokerPanel>();
		mEffect.getAvatarPokerScreenPos = GetAvatarPokerScreenPosition ;
		// GameObject.Find only returns active objects, so these references are cached before they
		// are deactivated; later steps toggle them through the cached fields, because finding them
		// again by name would fail.
		goTurn1 = GameObject.Find("CommonCard3");
		goTurn1.SetActive(false);
		goTurn2 = GameObject.Find("CommonCard4");
		goTurn2.SetActive(false);
		goTurn3 = GameObject.Find("CommonCard5");
		goTurn3.SetActive(false);
		mDeck.SetupBlindPot();
		GameObject goBtnPre = GameObject.Find("ButtonPre") ;
		ButtonBaseScript btnPre = goBtnPre.GetComponent<ButtonBaseScript>() ;
		// Re-enabled by ButtonNextClick when moving to step 2, and disabled again by
		// ButtonPreviousClick when returning to step 1.
		btnPre.SetEnable(false) ;
	}
	
	
	private void InitAvatar() {
		ava3h = GameObject.Find("Avatar3h") ;
		ava6h = GameObject.Find("Avatar6h") ;
		ava12h = GameObject.Find("Avatar12h") ;
	}
	
	private void InitText() {
		// The user-facing tutorial texts, one per step or sub-step. Those that start with
		// USER_TEST_1 or USER_TEST_2 have the opponent name baked in at this point.
		HELP_PART_1 = "Chào mừng bạn! Hãy cùng nhau làm quen với luật chơi cơ bản của Lumo Poker";
		HELP_PART_2 ="Khi ván bài bắt đầu, mỗi người sẽ được chia 2 lá bài.";
		HELP_PART_3 ="Ván bài sẽ phân làm 3 vòng chia ra 5 lá bài chung (tất cả người chơi đều có thể nhìn thấy).";
		HELP_PART_4 ="Khi mở bài, ghép 5 lá trong tổng 7 lá bài để tạo thành 1 \"Poker Hand\" lớn nhất, sau đó so bài, bài ai lớn hơn sẽ thắng";
		HELP_PART_5 ="Ví dụ với ván này, bạn ghép được Poker Hand lớn nhất là Sảnh: 6 7 8 9 10.";
		HELP_PART_6 ="Sau đây giới thiệu quy trình chơi bài.";
		HELP_PART_7 ="Bắt đầu chia bài.";
		HELP_PART_7_1 ="Bài chia xong cược nhỏ nhất là 1000.";
		HELP_PART_8 = "Đến lượt bạn! 1000 Koin là số koin nhỏ nhất người chơi có thể cược. Bạn có thể chọn bỏ bài, theo cược, thêm cược. Theo cược để xem 3 lá bài chung đầu tiên.";
		HELP_PART_8 ="Đến lượt bạn! 1000 Koin là số koin nhỏ nhất người chơi có thể cược. Bạn có thể chọn bỏ bài, theo cược, thêm cược. Theo cược để xem 3 lá bài chung đầu tiên.";
		HELP_PART_8_1 = USER_TEST_1 +" Theo cược 1000 Koin.";
		HELP_PART_8_2 = USER_TEST_2 +" chọn Xem bài, vòng cược này kết thúc, số koin được để vào 3 Pot, 3 lá bài chung được chia.";
		HELP_PART_8_3 = "Bạn hiện có đôi Q, bạn có thể chọn Xem bài (không mất koin) xem sao. ";
		HELP_PART_9 = "Vòng này kết thúc, bài chung thứ 4 đã được chia, bài của bạn là 2 đôi (đô A, đô Q), cơ hội thắng khá lón.";
		HELP_PART_9_1 = USER_TEST_1 +" Thêm cược 10 K, bài cô ấy có vẻ không tồi.";
		HELP_PART_9_2 = USER_TEST_2 +" chọn Bỏ bài, đồng thời không thể lấy lại 2000 đã mất.";
		HELP_PART_9_3 = USER_TEST_1 +" có thể muốn thử bạn, 2 đôi của bạn khá lớn, bạn có thể chọn theo cược.";
		HELP_PART_10 = "Bài chung cuối cùng được chia, bài của bạn là Cù lũ.";
		HELP_PART_10_1 = USER_TEST_1 +" tiếp tục thêm cược 50 K.";
		HELP_PART_10_2 = "Bài của bạn xác suất thằng khá lớn, bấm Thêm cược và kéo lên để All-in.";
		HELP_PART_12 = USER_TEST_1 +" cũng All-in, sẽ so bài để phân định thắng thua.";
		HELP_PART_12_1 = "Cù lũ của bạn lớn hơn đôi 8 của đối phương. Chúc mừng bạn chiến thắng tất cả sô Koin trên bàn!";
		HELP_PART_12_2 = "Bạn đã tìm hiểu xong luật chơi Poker của Lumo. Bạn đã sẵn sàng thử sức với game Poker của Lumo chứ?";
	}
	
	/// <summary>
	/// Looks the label up by name on every call; when TxtHelp is absent it returns silently, so
	/// steps continue without visible text rather than failing.
	/// </summary>
	protected void SetTxtHelp( string help )
	{
		GameObject goTxtHelp = GameObject.Find("TxtHelp") ;
		Debug.Log("set txt help= " + goTxtHelp) ;
		if( goTxtHelp == null )
			return ;
		UILabel lbTxtHelp = goTxtHelp.GetComponent<UILabel>() ;
		lbTxtHelp.text = help ;
	}
	
	/// <summary>
	/// Entry state of the tutorial: clears the deck, shows the play buttons, names all three
	/// avatars and gives each a 200000 balance. Later steps derive their balances from that figure,
	/// for example 199000 after a 1000 small blind.
	/// </summary>
	protected IEnumerator Step_1()
	{
		yield return new WaitForSeconds(0);
		mDeck.ResetGame();
		mActionBtnGroup.SetActiveGroup(GROUP_PLAY) ;
		SetTxtHelp(HELP_PART_1);
		Debug.Log("-------name = avatar3h") ;
		SetStatusOnAvatar(ava3h, USER_TEST_2);
		Debug.Log("-------name = avatar12h") ;
		SetStatusOnAvatar(ava12h, USER_TEST_1 );
		Debug.Log("-------name = avatar6h") ;
		SetStatusOnAvatar(ava6h, BemContext.GetInstance().mInfo.username );
		UpdatePlayerBalance(ava3h , 200000);
		UpdatePlayerBalance(ava6h , 200000);
		UpdatePlayerBalance(ava12h , 200000);
		onAutoRun = false;
	}
	
	
	/// <summary>
	/// Deals two face-down cards to each seat and flips only the user's cards, using ids
	/// DEPTH_CARD_6h and 23, after 0.5 seconds. Hiding the turn placeholders undoes Step_3 when the
	/// user steps back from it.
	/// </summary>
	protected IEnumerator Step_2()
	{
		SetTxtHelp(HELP_PART_2);
		mDeck.ResetGame();
		List<int> aCards = new List<int>(new int[]{DEPTH_CARD_6h, 23});
		mDeck.PlayerInitCards(srv6hPos, POS_US_1, true) ;
		StartCoroutine(PlayerFlip(POS_US_1, aCards, 0.5f)) ;
		mDeck.PlayerInitCards(srv6hPos, POS_US_2, true) ;
		mDeck.PlayerInitCards(srv6hPos, POS_US_3, true) ;
		goTurn1.SetActive(false);
		goTurn2.SetActive(false);
		goTurn3.SetActive(false);
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_3()
	{
		// Opponent cards are set back to id -1, undoing the reveal from Step_4, so stepping back
		// from Step_4 leaves them unrevealed again.
		List<GameObject> lstPos2 = (List<GameObject>) mDeck.htbListCard[POS_US_2] ;
		if( lstPos2 != null )
		{
			foreach( GameObject card in lstPos2 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.SetCardId(-1) ;
			}
		}
		List<GameObject> lstPos3 = (List<GameObject>) mDeck.htbListCard[POS_US_3] ;
		if( lstPos3 != null )
		{
			foreach( GameObject card in lstPos3 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.SetCardId(-1) ;
			}
		}
		
		SetTxtHelp(HELP_PART_3);
		// MatchInitCommonCards runs as its own coroutine; the 2-second wait lets it finish before
		// the three deals (3 cards, then 1, then 1, 0.6 seconds apart), each paired with showing
		// the next placeholder.
		StartCoroutine(mDeck.MatchInitCommonCards());
		yield return new WaitForSeconds(2f) ;
		List<int> c1 = new List<int>(new int[]{27, 29, 32});
		mDeck.MatchDealCommonCards(c1);
		goTurn1.SetActive(true);
		yield return new WaitForSeconds(0.6f) ;
		List<int> c2 = new List<int>(new int[]{38});
		mDeck.MatchDealCommonCards(c2);
		goTurn2.SetActive(true);
		yield return new WaitForSeconds(0.6f) ;
		List<int> c3 = new List<int>(new int[]{3});
		mDeck.MatchDealCommonCards(c3);
		goTurn3.SetActive(true);
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_4()
	{
		// Clears the highlights Step_5 leaves when stepping back, sets opponent cards back to -1
		// and hides the placeholders, then flips the opponents' cards to ids 31, 30 and 39, 1
		// after 0.5 seconds.
		List<GameObject> lstCommon = mDeck.lstCommonCard ;
		if( lstCommon != null )
		{
			foreach( GameObject card in lstCommon )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
		}
		List<GameObject> lstPos1 = (List<GameObject>) mDeck.htbListCard[POS_US_1] ;
		if( lstPos1 != null )
		{
			foreach( GameObject card in lstPos1 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
		}
		List<GameObject> lstPos2 = (List<GameObject>) mDeck.htbListCard[POS_US_2] ;
		if( lstPos2 != null )
		{
			foreach( GameObject card in lstPos2 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.SetCardId(-1) ;
			}
		}
		List<GameObject> lstPos3 = (List<GameObject>) mDeck.htbListCard[POS_US_3] ;
		if( lstPos3 != null )
		{
			foreach( GameObject card in lstPos3 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.SetCardId(-1) ;
			}
		}
		goTurn1.SetActive(false);
		goTurn2.SetActive(false);
		goTurn3.SetActive(false);
		yield return new WaitForSeconds(0f);
		SetTxtHelp(HELP_PART_4 );
		StartCoroutine(PlayerFlip(POS_US_2 , new List<int>(new int[]{31, 30}), 0.5f));
		StartCoroutine(PlayerFlip(POS_US_3 , new List<int>(new int[]{39, 1}), 0.5f));
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_5()
	{
		yield return new WaitForSeconds(0);
		SetTxtHelp(HELP_PART_5 );
		List<GameObject> lstCommon = mDeck.lstCommonCard ;
		// Highlights the best five-card hand: the first four common cards plus the user's second
		// hole card. Each block is guarded by an exact count (5 common, 2 hole), so it does
		// nothing if the deal has not completed.
		if( lstCommon != null && lstCommon.Count == 5 )
		{
			foreach( GameObject card in lstCommon )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
			for( int i = 0 ; i < 4 ; i++ )
			{
				CardScript csSelected = lstCommon[i].GetComponent<CardScript>() ;
				csSelected.ShowSelected(true) ;
			}
		}
		List<GameObject> lstPos2 = (List<GameObject>) mDeck.htbListCard[POS_US_2] ;
		if( lstPos2 != null )
		{
			foreach( GameObject card in lstPos2 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
		}
		List<GameObject> lstMyCard = (List<GameObject>) mDeck.htbListCard[POS_US_1] ;
		if( lstMyCard != null && lstMyCard.Count == 2 )
		{
			foreach( GameObject card in lstMyCard )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
			CardScript csSelected = lstMyCard[1].GetComponent<CardScript>() ;
			csSelected.ShowSelected(true) ;
		}

		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_6()
	{
		yield return new WaitForSeconds(0);

		SetTxtHelp(HELP_PART_6 );
		// Removes the seat 5 and seat 7 blind pots that Step_7 creates, for the case where the
		// user steps back from Step_7.
		mDeck.HideBlindPot(POS_US_2) ;
		mDeck.HideBlindPot(POS_US_3) ;
		//deal bai
		List<GameObject> lstCommonInit = mDeck.lstCommonCard ;
		// Step_7 resets the deck and deals different cards, so stepping back here re-stamps every
		// card to the ids dealt in Steps 2–4: common 27, 29, 32, 38, 3; user DEPTH_CARD_6h, 23;
		// seat 5: 31, 30; seat 7: 39, 1. SetCardId is only called when the id differs.
		if( lstCommonInit != null)
		{
			for( int i = 0 ; i < lstCommonInit.Count ; i++ )
			{
				GameObject card = lstCommonInit[i] ;
				CardScript cs = card.GetComponent<CardScript>() ;
				if( i == 0 && cs.cardId != 27 )
				{
					cs.SetCardId(27) ;
				}
				if( i == 1 && cs.cardId != 29 )
				{
					cs.SetCardId(29) ;
				}
				if( i == 2 && cs.cardId != 32 )
				{
					cs.SetCardId(32) ;
				}
				if( i == 3 && cs.cardId != 38 )
				{
					cs.SetCardId(38) ;
				}
				if( i == 4 && cs.cardId != 3 )
				{
					cs.SetCardId(3) ;
				}
			}
		}
		
		List<GameObject> lstPos1Init = (List<GameObject>) mDeck.htbListCard[POS_US_1] ;
		if( lstPos1Init != null )
		{
			
			for( int i = 0 ; i < lstPos1Init.Count ; i++ )
			{
				GameObject card = lstPos1Init[i] ;
				CardScript cs = card.GetComponent<CardScript>() ;
				if( i == 0 && cs.cardId != DEPTH_CARD_6h )
				{
					cs.SetCardId(DEPTH_CARD_6h) ;
				}
				if( i == 1 && cs.cardId != 23 )
				{
					cs.SetCardId(23) ;
				}
			}
		}
		
		List<GameObject> lstPos2Init = (List<GameObject>) mDeck.htbListCard[POS_US_2] ;
		if( lstPos2Init != null )
		{
			for( int i = 0 ; i < lstPos2Init.Count ; i++ )
			{
				GameObject card = lstPos2Init[i] ;
				CardScript cs = card.GetComponent<CardScript>() ;
				if( i == 0 && cs.cardId != 31 )
				{
					cs.SetCardId(31) ;
				}
				if( i == 1 && cs.cardId != 30 )
				{
					cs.SetCardId(30) ;
				}
			}
		}
		
		List<GameObject> lstPos3Init = (List<GameObject>) mDeck.htbListCard[POS_US_3] ;
		if( lstPos3Init != null )
		{
			for( int i = 0 ; i < lstPos3Init.Count ; i++ )
			{
				GameObject card = lstPos3Init[i] ;
				CardScript cs = card.GetComponent<CardScript>() ;
				if( i == 0 && cs.cardId != 39 )
				{
					cs.SetCardId(39) ;
				}
				if( i == 1 && cs.cardId != 1 )
				{
					cs.SetCardId(1) ;
				}
			}
		}
		SetStatusOnAvatar(ava12h , USER_TEST_1);
		SetStatusOnAvatar(ava3h , USER_TEST_2);
		List<GameObject> lstCommon = mDeck.lstCommonCard ;
		//set selected
		//common
		if( lstCommon != null && lstCommon.Count == 5 )
		{
			foreach( GameObject card in lstCommon )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
			// Highlights common cards 1, 3 and 4 together with both of seat 5's hole cards, and
			// clears the user's highlights left from Step_5.
			CardScript cs1 = lstCommon[1].GetComponent<CardScript>() ;
			cs1.ShowSelected(true) ;
			CardScript cs3 = lstCommon[3].GetComponent<CardScript>() ;
			cs3.ShowSelected(true) ;
			CardScript cs4 = lstCommon[4].GetComponent<CardScript>() ;
			cs4.ShowSelected(true) ;
		}
		//my card
		List<GameObject> lstMyCard = (List<GameObject>) mDeck.htbListCard[POS_US_1] ;
		if( lstMyCard != null && lstMyCard.Count == 2 )
		{
			foreach( GameObject card in lstMyCard )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
		}
		List<GameObject> lstPos2 = (List<GameObject>) mDeck.htbListCard[POS_US_2] ;
		if( lstPos2 != null && lstPos2.Count == 2 )
		{
			foreach( GameObject card in lstPos2 )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.ShowSelected(false) ;
			}
			CardScript cs0 = lstPos2[0].GetComponent<CardScript>() ;
			cs0.ShowSelected(true) ;
			CardScript cs1 = lstPos2[1].GetComponent<CardScript>() ;
			cs1.ShowSelected(true) ;
		}
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_7()
	{
		// Starts the walkthrough hand: resets the deck, hides common pot 0, deals new cards (user
		// 46 and 3) with individual pots for all three seats, then posts the blinds, 1000 from
		// seat 5 (200000 to 199000) and 2000 from seat 7 (200000 to 198000).
		mDeck.ResetGame();
		mDeck.HideCommonPot(0) ;
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL );
		yield return new WaitForSeconds(0);
		
		SetTxtHelp(HELP_PART_7 );
		List<int> aCards = new List<int>(new int[]{46, 3});
		mDeck.PlayerInitCards(srv6hPos, POS_US_1, true) ;
		StartCoroutine(PlayerFlip(POS_US_1, aCards, 0.5f)) ;
		mDeck.PlayerInitPot(srv6hPos, POS_US_1) ;
		mDeck.PlayerInitCards(srv6hPos, POS_US_2, true) ;
		mDeck.PlayerInitPot(srv6hPos, POS_US_2) ;
		mDeck.PlayerInitCards(srv6hPos, POS_US_3, true) ;
		mDeck.PlayerInitPot(srv6hPos, POS_US_3) ;
		StartCoroutine(mDeck.MatchInitCommonCards());
		SetStatusOnAvatar(ava12h , TXT_SMALL_BLIND );
		UpdatePlayerBalance(ava12h , 199000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 1000)) ;
		SetStatusOnAvatar(ava3h , TXT_BIG_BLIND );
		UpdatePlayerBalance(ava3h , 198000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_3, 2000)) ;
		yield return new WaitForSeconds(2f);
		SetTxtHelp(HELP_PART_7_1) ;
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_8()
	{
		yield return new WaitForSeconds(0);
		SetTxtHelp(HELP_PART_8 );
		// Xoa common pot
		for( int i = 0 ; i < DEPTH_CARD_6h ; i++ )
		{
			// Zeroes the stored common pot totals, then shows the blind stakes directly without
			// animation, so entering from Step_9 shows the same table as after Step_7.
			mDeck.htbCommonBlindPot[i] = 0L ;
		}
		mDeck.ShowBlindPotForTest(POS_US_2, 1000) ;
		mDeck.ShowBlindPotForTest(POS_US_3, 2000) ;
		SetStatusOnAvatar(ava12h , TXT_SMALL_BLIND );
		SetStatusOnAvatar(ava3h , TXT_BIG_BLIND );
		mDeck.HideCommonPot(0) ;
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL );
		// Focuses the Call button; in ButtonActionClick, pressing it while the next step is 9 acts
		// the same as pressing Next.
		mActionBtnGroup.FocusAction(GROUP_PLAY, ACTION_CHECK_OR_CALL) ;
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_9()
	{
		yield return new WaitForSeconds(0);
		// Resets pots and common cards to their state before the flop, so the step can be replayed
		// after stepping back from Step_10.
		for( int i = 0 ; i < DEPTH_CARD_6h ; i++ )
		{
			mDeck.htbCommonBlindPot[i] = 0L ;
		}
		mDeck.HideCommonPot(0) ;
		mDeck.ShowBlindPotForTest(POS_US_2, 1000) ;
		mDeck.ShowBlindPotForTest(POS_US_3, 2000) ;
		List<GameObject> lstCommonInit = mDeck.lstCommonCard ;
		if( lstCommonInit != null )
		{
			foreach( GameObject card in lstCommonInit )
			{
				CardScript cs = card.GetComponent<CardScript>() ;
				cs.SetCardId(-1) ;
			}
		}
		List<GameObject> lstCard3Init = (List<GameObject>) mDeck.htbListCard[POS_US_3] ;
		// Seat 7 folds in Step_10 and loses its cards; when the user steps back, fewer than two
		// cards remain, and they are recreated in place without a deal animation.
		if( lstCard3Init != null && lstCard3Init.Count < 2 )
		{
			mDeck.PlayerInitCardsWithoutMove(srv6hPos, POS_US_3, true) ;
		}
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		// Scripted betting round: the user calls to 2000 (balance 198000), seat 5 adds to 2000
		// (198000) and seat 7 checks. The flop 47, 37, 30 is then dealt and each seat's 2000 flies
		// into common pot 0.
		SetStatusOnAvatar(ava6h , TXT_ACTION_CALL);
		UpdatePlayerBalance(ava6h , 198000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_1, 2000)) ;
		yield return new WaitForSeconds(2f);
		SetTxtHelp(HELP_PART_8_1 );
		SetStatusOnAvatar(ava12h , TXT_ACTION_CALL );
		UpdatePlayerBalance(ava12h , 198000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 2000)) ;
		yield return new WaitForSeconds(2f);
		SetTxtHelp(HELP_PART_8_2) ;
		SetStatusOnAvatar(ava3h , TXT_ACTION_CHECK );
		yield return new WaitForSeconds(2f);
		SetTxtHelp(HELP_PART_8_3) ;
		mDeck.MatchDealCommonCards(new List<int>(new int[]{47, 37, 30}));
		yield return new WaitForSeconds(1f);
		PokerPot ppall1 = new PokerPot(POS_US_1, 0, 2000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(ppall1, srv6hPos, 0f)) ;
		PokerPot ppall2 = new PokerPot(POS_US_2, 0, 2000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(ppall2, srv6hPos, 0f)) ;
		PokerPot ppall3 = new PokerPot(POS_US_3, 0, 2000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(ppall3, srv6hPos, 0f)) ;
		yield return new WaitForSeconds(0.5f);
		// The button is relabelled Check and focused, so that pressing it moves on to Step_10.
		mActionBtnGroup.FocusAction(GROUP_PLAY, ACTION_CHECK_OR_CALL);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	
	protected IEnumerator Step_10()
	{
		// Pot 0 is set to 6000, the three 2000 stakes from Step_9, both on screen and in
		// htbCommonBlindPot. Clearing common cards 3 and 4 undoes later deals when stepping back
		// from Step_11.
		mDeck.ShowCommonPot(0, 6000) ;
		mDeck.htbCommonBlindPot[0] = 6000L ;
		List<GameObject> lstCommonInit = mDeck.lstCommonCard ;
		if( lstCommonInit != null && lstCommonInit.Count > 4 )
		{
			GameObject card = lstCommonInit[3] ;
			CardScript cs = card.GetComponent<CardScript>() ;
			cs.SetCardId(-1) ;
			GameObject card4 = lstCommonInit[4] ;
			CardScript cs4 = card4.GetComponent<CardScript>() ;
			cs4.SetCardId(-1) ;
		}
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		List<GameObject> lstCard3Init = (List<GameObject>) mDeck.htbListCard[POS_US_3] ;
		if( lstCard3Init != null && lstCard3Init.Count < 2 )
		{
			mDeck.PlayerInitCardsWithoutMove(srv6hPos, POS_US_3, true) ;
		}
		mDeck.HideBlindPot(POS_US_2) ;
		mDeck.HideBlindPot(POS_US_3) ;
		SetTxtHelp(HELP_PART_9 );
		SetStatusOnAvatar(ava6h , TXT_ACTION_CHECK);
		// Deals the turn card 2, then seat 5 raises 10000 and seat 7 folds through the deck. The
		// Call label and focus make the next action button press start Step_11.
		mDeck.MatchDealCommonCards(new List<int>(new int[]{2}));
		yield return new WaitForSeconds(1f);
		SetTxtHelp(HELP_PART_9_1) ;
		SetStatusOnAvatar(ava12h , TXT_ACTION_RAISE );
		UpdatePlayerBalance(ava12h , 190000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 10000)) ;
		yield return new WaitForSeconds(1f);
		SetTxtHelp(HELP_PART_9_2) ;
		SetStatusOnAvatar(ava3h , TXT_ACTION_FOLD );
		mDeck.PlayerFold(srv6hPos, POS_US_3) ;
		yield return new WaitForSeconds(0.5f);
		SetTxtHelp(HELP_PART_9_3) ;
		mActionBtnGroup.FocusAction(GROUP_PLAY, ACTION_CHECK_OR_CALL);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL);
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_11()
	{
		// Closes any raise panel left from Step_12 and restores the Raise label, then resets pot
		// 0, the river card and seat 5's 10000 stake, so that stepping back from Step_12 shows a
		// consistent table.
		HidePanelRaise() ;
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE) ;
		mDeck.ShowCommonPot(0, 6000) ;
		mDeck.htbCommonBlindPot[0] = 6000L ;
		List<GameObject> lstCommonInit = mDeck.lstCommonCard ;
		if( lstCommonInit != null && lstCommonInit.Count > 4 )
		{
			GameObject card = lstCommonInit[4] ;
			CardScript cs = card.GetComponent<CardScript>() ;
			cs.SetCardId(-1) ;
		}
		UpdatePlayerBalance(ava12h, 188000) ;
		mDeck.ShowBlindPotForTest(POS_US_2, 10000) ;
		SetTxtHelp(HELP_PART_10 );
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL );
		// The user calls 10000, going from 198000 to 188000. After the river card 44 is dealt,
		// both 10000 stakes fly to pot 0, then seat 5 raises 50000.
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_1, 10000)) ;
		SetStatusOnAvatar(ava6h , TXT_ACTION_CALL);
		UpdatePlayerBalance(ava6h , 188000);
		yield return new WaitForSeconds(1.5f);
		mDeck.MatchDealCommonCards(new List<int>(new int[]{44}));
		yield return new WaitForSeconds(0.5f) ;
		PokerPot ppall1 = new PokerPot(POS_US_1, 0, 10000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(ppall1, srv6hPos, 0f)) ;
		PokerPot ppall2 = new PokerPot(POS_US_2, 0, 10000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(ppall2, srv6hPos, 0f)) ;
		yield return new WaitForSeconds(1f);
		SetTxtHelp(HELP_PART_10_1);
		SetStatusOnAvatar(ava12h , TXT_ACTION_RAISE );
		UpdatePlayerBalance(ava12h , 140000);
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 50000)) ;
		
		yield return new WaitForSeconds(0.5f);
		SetTxtHelp(HELP_PART_10_2);
		// Focusing Raise means that pressing it while the next step is 12 starts Step_12 through
		// ButtonActionClick.
		mActionBtnGroup.FocusAction(GROUP_PLAY, ACTION_RAISE_OR_BET);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE );
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_12()
	{
		yield return new WaitForSeconds(0);
		Debug.Log("----------- step 12") ;
		//setup panel Raise
		ShowPanelRaise(2000, 140000, HidePanelRaise);
		// Opens the raise slider from 2000 to 140000, moves it to its maximum with an All-in
		// caption, and relabels the raise button to the OK label. Pressing it again starts
		// Step_13.
		mActionBtnGroup.FocusAction(GROUP_PLAY, ACTION_RAISE_OR_BET);
		mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_OK);
		if( panelRaise != null )
		{
			PanelRaise prScript = panelRaise.GetComponent<PanelRaise>() ;
			prScript.SetMax() ;
			prScript.SetText("All-in");
		}
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	protected IEnumerator Step_13()
	{
		yield return new WaitForSeconds(0);
		mActionBtnGroup.UnFocusAction(GROUP_PLAY);
		HidePanelRaise() ;
		SetStatusOnAvatar(ava6h , "All-in");
		// The user's 188000 and then seat 5's 188000 go all-in and fly to pot 0 one second apart.
		UpdatePlayerBalance(ava6h, 0) ;
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_1, 188000)) ;
		yield return new WaitForSeconds(1f);
		SetTxtHelp(HELP_PART_12 );
		SetStatusOnAvatar(ava12h , "All-in" );
		UpdatePlayerBalance(ava12h , 0) ;
		StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, POS_US_2, 188000)) ;
		yield return new WaitForSeconds(1f);
		PokerPot pp1 = new PokerPot(POS_US_1, 0, 188000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(pp1, srv6hPos, 0f)) ;
		PokerPot pp2 = new PokerPot(POS_US_2, 0, 188000) ;
		StartCoroutine(mDeck.PlayerFlyChipToCommonPot(pp2, srv6hPos, 0f)) ;
		yield return new WaitForSeconds(1f);
		// co flip
		StartCoroutine(PlayerFlip(POS_US_1, new List<int>(new int[]{28, 41}), 0.5f));
		yield return new WaitForSeconds(0.5f);
		SetTxtHelp(HELP_PART_12_1) ;
		StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, POS_US_1 ,0 , true , 0)) ;
		// 402000 is the whole pot: 6000 from the flop round, plus 2 × 10000 from the turn, plus 2
		// × 188000 all-in.
		UpdatePlayerBalance(ava6h , 402000);
		
		yield return new WaitForSeconds(0.5f);
		SetTxtHelp(HELP_PART_12_2) ;
		// Restyles Next as the play-now button; ButtonNextClick's case 14 then joins a real table,
		// and stepping back to 12 restores the normal look.
		GameObject go = GameObject.Find("ButtonNext") ;
		ButtonBaseScript bbs = go.GetComponent<ButtonBaseScript>() ;
		bbs.SetBackground("btn_buyin") ;
		bbs.SetLabel("Chơi ngay") ;
		yield return new WaitForSeconds(1f);
		onAutoRun = false;
	}
	
	//============================================================
	//				Event list go here
	//============================================================
	public void ButtonPreviousClick()
	{
		// currentStep is decremented before the switch, so the step that starts is the previous
		// one. Returning to step 1 disables ButtonPre again; returning to 12 restores the Next
		// button look that Step_13 changed.
		if( onAutoRun )
			return ;
		onAutoRun = true ;
		currentStep -- ;
		Debug.Log("------step = "+currentStep) ;
		switch( currentStep )
		{
		case 1:
			GameObject goPreBtn = GameObject.Find("ButtonPre") ;
			ButtonBaseScript btnPre = goPreBtn.GetComponent<ButtonBaseScript>() ;
			btnPre.SetEnable(false) ;
			StartCoroutine(Step_1());
			break;
		case 2:
			StartCoroutine(Step_2());
			break;
		case 3:
			StartCoroutine(Step_3());
			break;
		case 4:
			StartCoroutine(Step_4());
			break;
		case 5:
			StartCoroutine(Step_5());
			break;
		case 6:
			StartCoroutine(Step_6());
			break;
		case 7:
			StartCoroutine(Step_7());
			break;
		case 8:
			StartCoroutine(Step_8());
			break;
		case 9:
			StartCoroutine(Step_9());
			break;
		case 10:
			StartCoroutine(Step_10());
			break;
		case 11:
			StartCoroutine(Step_11());
			break;
		case 12:
			StartCoroutine(Step_12());
			GameObject goNextBtn = GameObject.Find("ButtonNext") ;
			ButtonBaseScript btnNext = goNextBtn.GetComponent<ButtonBaseScript>() ;
			btnNext.SetBackground("btn_gamb_action") ;
			btnNext.SetLabel("Tiếp") ;
			break;
		case 13:
			StartCoroutine(Step_13());
			break;
		}
	}
	
	/// <summary>
	/// Ignores clicks while the Next button is disabled or a step is still running. The case for
	/// step 1 is never reached because currentStep starts at 1 and is incremented first.
	/// </summary>
	public void ButtonNextClick()
	{
		GameObject goNextBtn = GameObject.Find("ButtonNext") ;
		ButtonBaseScript btnNext = goNextBtn.GetComponent<ButtonBaseScript>() ;
		if( !btnNext.enable )
			return ;
		
		if( onAutoRun )
			return ;
		onAutoRun = true ;
		currentStep ++ ;
		Debug.Log("------step = "+currentStep) ;
		switch( currentStep )
		{
		case 1:
			break;
		case 2:
			StartCoroutine(Step_2());
			GameObject goPreBtn = GameObject.Find("ButtonPre") ;
			ButtonBaseScript btnPre = goPreBtn.GetComponent<ButtonBaseScript>() ;
			// Step 2 is the first step with a predecessor, so the Previous button becomes usable
			// here.
			btnPre.SetEnable(true) ;
			break;
		case 3:
			StartCoroutine(Step_3());
			break;
		case 4:
			StartCoroutine(Step_4());
			break;
		case 5:
			StartCoroutine(Step_5());
			break;
		case 6:
			StartCoroutine(Step_6());
			break;
		case 7:
			StartCoroutine(Step_7());
			break;
		case 8:
			StartCoroutine(Step_8());
			break;
		case 9:
			StartCoroutine(Step_9());
			break;
		case 10:
			StartCoroutine(Step_10());
			break;
		case 11:
			StartCoroutine(Step_11());
			break;
		case 12:
			StartCoroutine(Step_12());
			btnNext.SetBackground("btn_gamb_action") ;
			btnNext.SetLabel("Tiếp") ;
			break;
		case 13:
			StartCoroutine(Step_13());
			break;
		case 14:
			// Leaving the tutorial: the loading box is shown and the session joins a random table.
			// onAutoRun is not cleared here, so any later click is ignored.
			ShowDelayLoadingBox(); 
			BemContext.GetInstance().session.JoinRandomTable();
			break;
		}
	}
	
	
	/// <summary>
	/// Creates the action panel at DEPTH_ACTION_PANEL with its ActionButtonGroup, sets a 15-second
	/// turn timer on every avatar found, and replays the stored play-time event through OnDispatch
	/// if one was kept in StaticData.
	/// </summary>
	protected void SetupLayout() {
		GameObject goUIRoot = GameObject.Find("UI Root");
		GameObject goPanelGameAction = NGUITools.AddChild(goUIRoot);
		goPanelGameAction.name = "PanelGameAction" ;
		UIPanel uiAction = goPanelGameAction.AddComponent<UIPanel>();
		uiAction.depth = DEPTH_ACTION_PANEL;
		mActionBtnGroup = goPanelGameAction.AddComponent<ActionButtonGroup>();
		float time = 15f;
		Debug.Log("------ set time:" + time) ;
		SetAvatarRunTime(time);
		if (StaticData.kEventTimePlay != null) {
			OnDispatch(StaticData.kEventTimePlay);
		}
		
	}
	
	/// <summary>
	/// A free seat opens the buy-in slider with a minimum of 20 blinds and a maximum of 400 blinds
	/// capped at the user's balance. For example, with mBlind 1000 and a balance of 150000, the
	/// range is 20000 to 150000. An occupied seat opens the player-info popup instead.
	/// </summary>
	protected void ClickOnAvatar(bool isSitDown, int srvPos) {
		Debug.Log("--------pos ="+isSitDown + "|" + srvPos);
		if( isSitDown ) {
			lastPosition = srvPos ;
			long maxB = mBlind * 400 ;
			if( maxB > BemContext.GetInstance().mInfo.GetBalance() )
				maxB = BemContext.GetInstance().mInfo.GetBalance() ;
			ShowPanelBuyin("Số koin hiện tại: " + BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.GetBalance()) ,
			               mBlind * 20 , maxB , BuyIn) ;
		} else {
			PokerPlayer player = GetPlayer(srvPos);
			if( player != null ) {
				//instance popup info
				GameObject goUIRoot = GameObject.Find("UI Root");
				if( goUIRoot == null)
					return;
				Object prefPanelInfo = Resources.Load("PanelPlayerInfo", typeof(Object));
				GameObject goPanelInfo = NGUITools.AddChild(goUIRoot, (GameObject)prefPanelInfo);
				// The popup gets the avatar texture only when the avatar object is found;
				// otherwise the panel is added but SetPlayerInfo is never called.
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
				if( goAvatar != null ) {
					AvatarPokerScript aps = goAvatar.GetComponent<AvatarPokerScript>() ;
					Texture2D avatar = aps.textureAvt ;
					PanelPlayerInfo panelInfo = goPanelInfo.GetComponent<PanelPlayerInfo>();
					panelInfo.SetPlayerInfo(player, false, avatar);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the chosen amount together with the seat stored in lastPosition; the final argument is
	/// passed as 1.
	/// </summary>
	private void BuyIn( long koin )
	{
		BemContext.GetInstance().session.PokerBuyIn(koin, lastPosition, 1);
	}
	/// <summary>
	/// Instantiates a fresh PanelBuyIn under UI Root on each call, and returns without creating
	/// anything when UI Root is missing.
	/// </summary>
	protected void ShowPanelBuyin(string strTitle, long min, long max, 
	                              PanelBuyIn.KoinSelectDelegate callback)
	{
		
		GameObject goUIRoot = GameObject.Find("UI Root");
		if( goUIRoot == null)
			return;
		Object prefPanelBuyIn = Resources.Load("PanelBuyIn", typeof(Object));
		GameObject goPanelBuyIn = NGUITools.AddChild(goUIRoot, (GameObject)prefPanelBuyIn);
		PanelBuyIn scriptBuyIn = goPanelBuyIn.GetComponent<PanelBuyIn>();
		
		scriptBuyIn.SetSliderMinMax(strTitle, min, max, callback);
	}
	
	/// <summary>
	/// Resets the OK state, restores the Bet or Raise caption (chosen by actionRaiseIsBet) only
	/// while the play group is current, and destroys any open raise panel.
	/// </summary>
	protected void HidePanelRaise()
	{
		actionRaiseOrBetIsOk = false ;
		if( mActionBtnGroup.mCurrentGroup == GROUP_PLAY )
		{
			if( actionRaiseIsBet )
				mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET) ;
			else
				mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE) ;
		}
		if( panelRaise != null )
			Destroy(panelRaise) ;
	}
	
	/// <summary>
	/// Treats confirming the raise panel as a Next click; it does nothing when no panel is open.
	/// </summary>
	protected void BetOrRaise()
	{
		if( panelRaise != null )
		{
			ButtonNextClick();
		}
	}
	/// <summary>
	/// Parents the panel to the avatar panel's right anchor and stores it in panelRaise. When that
	/// anchor is missing it returns early and panelRaise keeps its previous value. SetOnHelp(true)
	/// marks the panel for tutorial use.
	/// </summary>
	protected void ShowPanelRaise(long min, long max, 
	                              PanelRaise.HidePanelCallBack hidePanelCallBack)
	{
		GameObject goUIRoot = GameObject.Find("UI Root/PanelAvatar/AnchorRight");
		if( goUIRoot == null)
			return;
		Object prefPanelRaise = Resources.Load("PanelRaise", typeof(Object));
		panelRaise = NGUITools.AddChild(goUIRoot, (GameObject)prefPanelRaise);
		PanelRaise scriptPanel = panelRaise.GetComponent<PanelRaise>();
		
		scriptPanel.SetSliderMinMax(min, max, hidePanelCallBack);
		scriptPanel.SetOnHelp(true) ;
	}
	
	/// <summary>
	/// Linear search returning the first player with a matching username, or null when the list is
	/// missing or has no match.
	/// </summary>
	public PokerPlayer GetPlayer(string username) {
		if (mArrPokerPlayer == null) {
			return null;
		}
		foreach (PokerPlayer player in mArrPokerPlayer) {
			if (username == player.username) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same search by server position; UpdatePlayerCurrentBlind and ClickOnAvatar depend on its
	/// null result for empty seats.
	/// </summary>
	public PokerPlayer GetPlayer(int srvPos) {
		if (mArrPokerPlayer == null) {
			return null;
		}
		foreach (PokerPlayer player in mArrPokerPlayer) {
			if (srvPos == player.serverPos) {
				return player;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Unlike GetPlayer, this iterates mArrPokerPlayer without a null check, so the list must exist
	/// before it is called.
	/// </summary>
	public string GetPlayerUsername(int srvPos) {
		foreach (PokerPlayer player in mArrPokerPlayer) {
			if (player.serverPos == srvPos) {
				return player.username;
			}
		}
		return null;
	}
	
	protected void HideAllAvatar() {
		Debug.Log("--------hide all avatar") ;
		// Seats 0 to 8 are probed by name; missing avatars are skipped, so this works for both
		// five-seat and nine-seat layouts.
		for( int i = 0 ; i < 9 ; i ++ )
		{
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i) ;
			if( goAvatar != null )
			{
				AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
				avtScript.setStatus( AvatarPokerScript.STATUS_HIDDEN) ;
			}
		}
	}
	
	protected void SetAllAvatarOnSit() {
		Debug.Log("--------hide all avatar") ;
		for( int i = 0 ; i < 9 ; i ++ )
		{
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i) ;
			if( goAvatar != null )
			{
				AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
				avtScript.setStatus( AvatarPokerScript.STATUS_SITTING) ;
			}
		}
	}
	
	protected void SetAvatarRunTime(float time) {
		for( int i = 0 ; i < 9 ; i ++ )
		{
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i) ;
			if( goAvatar != null )
			{
				AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
				avtScript.SetTotalTimeRun(time) ;
			}
		}
	}
	
	protected void StopAllAvatarRunTime() {
		
		for( int i = 0 ; i < 9 ; i ++ )
		{
			GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i) ;
			if( goAvatar != null )
			{
				AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
				avtScript.StopTimeCircle() ;
			}
		}
	}
	
	/// <summary>
	/// Starts the turn timer only when the avatar found under that name reports the same srvPos, so
	/// an avatar whose seat assignment no longer matches its object name is left alone.
	/// </summary>
	protected void StartAvatarRunTime(int srvPos) {
		GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos) ;
		if( goAvatar != null )
		{
			AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
			if( avtScript.srvPos == srvPos )
			{
				avtScript.RunTimeCicle();
			}
		}
	}
	
	protected void StopAvatarRunTime(int srvPos) {
		GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos) ;
		if( goAvatar != null )
		{
			AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
			if( avtScript.srvPos == srvPos )
			{
				avtScript.StopTimeCircle();
			}
		}
	}
	
	protected void PlayerLeaveTable(int srvPos) {
		Debug.Log("PlayerLeaveTable = "+ srvPos);
		GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos) ;
		if( goAvatar != null )
		{
			AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
			avtScript.setStatus( AvatarPokerScript.STATUS_HIDDEN) ;
		}
	}
	
	/// <summary>
	/// Both this method and UpdatePlayerBalance do nothing for a null avatar, which the steps rely
	/// on when an avatar object is missing from the scene.
	/// </summary>
	protected void SetStatusOnAvatar(GameObject goAvt, string strStt)
	{
		if( goAvt == null )
			return ;
		AvatarPokerScript avtScript = goAvt.GetComponent<AvatarPokerScript>();
		avtScript.SetStatus(strStt) ;
	}
	
	protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind) {
		PokerPlayer player = GetPlayer(srvPos);
		if( player != null ) {
			player.currentBlind = currentBlind;
		}
	}
	
	protected void UpdatePlayerBalance(GameObject goAvt, long pokerMoney) {
		if( goAvt == null )
			return ;
		AvatarPokerScript avtScript = goAvt.GetComponent<AvatarPokerScript>();
		avtScript.SetKoin(pokerMoney) ;
	}
	
	protected void SelectionInviteClick(System.Object tag) {
		string username = (string) tag;
		Debug.Log("------------ Invite : " + username);
		BemContext.GetInstance().session.InvitePlayer(username);
	}
	
	protected void TablePasswordSet(string pwd) {
		BemContext.GetInstance().session.SetTablePwd(pwd);
	}
	
	protected void SelectionSetPlayerClick(System.Object tag) {
		int maxPlayer = (int) tag;
		BemContext.GetInstance().session.SetNumPlayer(maxPlayer);
	}
	
	protected void SelectionKickPlayerClick(System.Object tag) {
		string username = (string) tag;
		BemContext.GetInstance().session.KickPlayer(username);
	}
	
	/// <summary>
	/// Builds one selection entry per other player, using the screen name and falling back to the
	/// username when it is null or empty. The local user is skipped, and no panel opens when nobody
	/// is left. A click passes the username to SelectionKickPlayerClick.
	/// </summary>
	protected void ShowKickDialog(ArrayList lstPlayer) {
		
		if( lstPlayer == null || lstPlayer.Count == 0)
			return;
		GameObject goUIRoot = GameObject.Find("UI Root");
		if( goUIRoot == null)
			return;
		List<ActionItem> lstItem = new List<ActionItem>();
		
		foreach( BasePlayer player in lstPlayer )
		{
			string _displayName = player.screenName ;
			if( player.username == BemContext.GetInstance().mInfo.username )
				continue ;
			if( _displayName == null || _displayName.Equals(string.Empty) )
				_displayName = player.username ;
			lstItem.Add(new ActionItem(-1, _displayName, player.username)) ;
		}
		if( lstItem.Count == 0 )
			return ;
		Object prefPanelSelection = Resources.Load("PanelSelection", typeof(Object));
		GameObject goPanel = NGUITools.AddChild(goUIRoot, (GameObject)prefPanelSelection);
		PanelSelection scriptPanel = goPanel.GetComponent<PanelSelection>();
		scriptPanel.mSelectionItemClick = SelectionKickPlayerClick;
		scriptPanel.SetListActionItem("Mời chơi", lstItem);
	}
	
	//============================================================
	//				Event list go here
	//============================================================
	public void PokerPlayerStandUp(string username) {
		// For the local user, every matching entry has its cards cleared and is removed, and then
		// the free seats are offered again. For anyone else, the first match is hidden, cleared
		// and removed.
		Debug.Log("PokerPlayerStandUp ="+username) ;
		if( username.Equals(BemContext.GetInstance().mInfo.username) )
		{
			for( int i = 0 ; i < mArrPokerPlayer.Count ; i ++ ) {
				if( ((PokerPlayer)(mArrPokerPlayer[i])).username.Equals(BemContext.GetInstance().mInfo.username) ) {
					mDeck.ClearCard( ((PokerPlayer)(mArrPokerPlayer[i])).serverPos );
					mArrPokerPlayer.RemoveAt(i);
				}
			}
			ShowSittingChoice() ;
		}
		else
		{
			foreach(PokerPlayer player in mArrPokerPlayer) {
				if (player.username.Equals(username)) {
					PlayerLeaveTable(player.serverPos);
					mDeck.ClearCard(player.serverPos) ;
					mArrPokerPlayer.Remove(player) ;
					// The loop must stop here: removing from an ArrayList during foreach would
					// make the next iteration throw.
					break;
				}
			}
		}
	}
	
	public void ShowSittingChoice() {
		// Offers a seat for every position from 0 to numUser − 1 that no player occupies; the seat
		// count is 9 only when StaticData.maxPlayer is 9, and 5 in every other case.
		int numUser = 5 ;
		if( StaticData.maxPlayer == 9 )
			numUser = 9 ;
		for( int i = 0 ; i < numUser ; i++ )
		{
			bool isExisted = false ;
			for( int j = 0 ; j < mArrPokerPlayer.Count ; j ++ )
			{
				if( ((PokerPlayer)mArrPokerPlayer[j]).serverPos == i )
				{
					isExisted = true ;
					break;
				}
			}
			if( !isExisted )
			{
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i) ;
				if( goAvatar != null )
				{
					AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
					avtScript.setStatus( AvatarPokerScript.STATUS_SITTING) ;
				}
			}
		}
	}
	
	/// <summary>
	/// The body is empty; ButtonActionClick's ACTION_TEST branch calls it with a random position.
	/// </summary>
	public void layoutAvatar(int srvPosOf6h) {
		
	}
	
	public void PokerDealer(int dealerPos) {
		mDeck.SetPokerDealer(srv6hPos, dealerPos);
	}
	
	
	public void PokerSmallBlind(int smallBlindPos, long smallBlind) {
	}
	
	public void PokerBigBlind(List<int> aBigBlindPos, long bigBlind) {
	}
	
	/// <summary>
	/// The user and card lists are not used; only the common-card placeholders are initialised.
	/// </summary>
	public void PokerDealCard(List<int> aUsers, List<int> aCards) {
		StartCoroutine(mDeck.MatchInitCommonCards());
	}
	
	/// <summary>
	/// Waits for the given delay, then flips the seat's cards to the given ids; the steps start
	/// several of these in parallel to stagger reveals.
	/// </summary>
	public IEnumerator PlayerFlip(int srvPos, List<int> aCards, float delay) {
		yield return new WaitForSeconds(delay);
		mDeck.PlayerFlipCards(srvPos, aCards) ;
	}
	
	public void PlayerFold(int srvPos) {
		mDeck.PlayerFold(srv6hPos, srvPos) ;
	}
	
	public IEnumerator MatchDeallCommonCards(List<int> aCard, float delay) {
		yield return new WaitForSeconds(delay);
		mDeck.MatchDealCommonCards(aCard);
	}
	/// <summary>
	/// vMoney layout: [nPot, nPot pot amounts, then triples for PokerPot in the same argument order
	/// as the steps use]. For example, {2, 5000, 0, 0, 0, 3000, 5, 0, 2000} gives nPot 2, keeps
	/// only 5000 from the amounts, and builds (9 − 1 − 2) / 3 = 2 pots.
	/// </summary>
	public IEnumerator ChipToCommonPot(List<int> vMoney, float delay) {
		yield return new WaitForSeconds(delay);
		Debug.Log("------------ChipToCommonPot");
		int nPot = vMoney[0];
		List<int> mPot = new List<int>() ;
		for (int i = 0; i < nPot; i++) {
			if( vMoney[i+1] > 0)
				mPot.Add(vMoney[i+1]);
		}
		List<PokerPot> pots= new List<PokerPot>();
		for (int i = 0; i < (vMoney.Count - 1 -nPot)/3 ; i++) {
			pots.Add(new PokerPot(vMoney[nPot + 1 + 3 * i] ,
			                      vMoney[nPot + 1 + 3 * i + 1],
			                      vMoney[nPot + 1 + 3 * i + 2]));
		}
		
		// Chip flights are staggered 0.1 seconds apart, starting at 1 second; for three pots they
		// start at 1.0, 1.1 and 1.2 seconds.
		float dl = 1f;
		for(int i = 0 ; i < pots.Count ; i ++ ) {
			StartCoroutine(mDeck.PlayerFlyChipToCommonPot(pots[i], srv6hPos, dl));
			dl += 0.1f;
		}
		//reset bet chip
		foreach (PokerPlayer pp in mArrPokerPlayer) {
			pp.currentBlind = 0;
			Debug.Log("--player poker deal common = " + pp.username + "||" + pp.currentBlind) ;
		}
	}
	
	public IEnumerator MatchDoShowDown(List<int> vCard, float delay) {
		yield return new WaitForSeconds(delay);
	}
	
	/// <summary>
	/// For each pot, every winner gets a flight from that pot index. Only the last winner's call
	/// passes true, and the next pot starts one second later.
	/// </summary>
	public IEnumerator PlayerAddKoin(List<SmallPotProto> aPot, float delay) {
		yield return new WaitForSeconds(delay);
		Debug.Log("PlayerAddKoin = "+aPot.Count );
		foreach( SmallPotProto potResult in aPot )
		{
			int pot = potResult.index ;
			List<int> posGetMoney = potResult.aWinnerPosition ;
			for( int i = 0 ; i < posGetMoney.Count ; i++ )
			{
				if( i == posGetMoney.Count - 1 )
					StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[i] ,pot , true , 0.1f)) ;
				else
					StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[i] ,pot , false , 0.1f)) ;
			}
			yield return new WaitForSeconds(1f) ;
		}
	}
	
	public IEnumerator PlayerGetResult(List<int> vFinalMoney, float delay) {
		yield return new WaitForSeconds(delay);
		SoundMng.GetInstance().PlaySoundWin() ;
	}
	
	public IEnumerator MatchResetGame(float delay) {
		yield return new WaitForSeconds(delay);
	}
	
	/// <summary>
	/// Chains the end-of-match stages, each present stage starting 2 seconds after the previous
	/// one. With all five present, they start at 0, 2, 4, 6 and 8, the reset at 10 and the queue
	/// drain at 9. Only the first two lists are null-checked; vMoney, vUser and vFinalMoney must be
	/// non-null.
	/// </summary>
	public void MatchEndGame(List<int> vComCard, List<int> vCard, List<int> vMoney, 
	                         List<SmallPotProto> vUser, List<int> vFinalMoney) {
		float dl = 0f ;
		if ((vComCard != null) && (vComCard.Count > 0)) {
			StartCoroutine(MatchDeallCommonCards(vComCard, dl)) ;
			dl += 2f;
		}
		if ((vCard != null) && (vCard.Count > 0)) {
			StartCoroutine(MatchDoShowDown(vCard, dl)) ;
			dl += 2f;
		}
		if (vMoney.Count > 0) {
			StartCoroutine(ChipToCommonPot(vMoney, dl)) ;
			dl += 2f;
		}
		if (vUser.Count > 0) {
			StartCoroutine(PlayerAddKoin(vUser, dl)) ;
			dl += 2f;
		}
		if (vFinalMoney.Count > 0) {
			StartCoroutine(PlayerGetResult(vFinalMoney, dl)) ;
			dl += 2f;
		}
		StartCoroutine(MatchResetGame(dl));
		// The queue drain starts one second before the reset. With only vMoney present, dl ends at
		// 2, so the chips start at 0, the queue at 1 and the reset at 2.
		StartCoroutine(DoActionQueue(dl - 1f));
	}
	
	/// <summary>
	/// pos is a long compared against the int serverPos. Only the first matching player has its
	/// money and avatar refreshed.
	/// </summary>
	public void PokerPlayerReBuyIn(long pos, long buyin) {
		Debug.Log ("EVENT_POKER_RE_BUYIN");
		foreach (PokerPlayer player in mArrPokerPlayer) {
			if (player.serverPos == pos) {
				player.pokerMoney = buyin;
				GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + pos);
				if( goAvatar != null ) {
					AvatarPokerScript avatarScript = goAvatar.GetComponent<AvatarPokerScript>();
					avatarScript.setStatus(AvatarPokerScript.STATUS_NORMAL);
					avatarScript.SetAvatarInfo(player.serverPos, player.screenName, player.username, 
					                           player.avatarName, player.pokerMoney, player.vipLevel, player.gender);
				}
				break;
			}
		}
	}
	
	public IEnumerator DoActionQueue(float delay) {
		yield return new WaitForSeconds(delay);
		// onQueue is cleared before draining, so events that arrive during the drain are
		// dispatched directly instead of being appended.
		onQueue = false;
		while (eventsQueue.Count > 0) {
			OnDispatch(eventsQueue[0]);
			eventsQueue.RemoveAt(0);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// While onQueue is set, events are only queued. Otherwise the base scene handles the event
	/// first, and then event id 138 joins the table whose id it carries, while event id 7 passes
	/// the join response to TablesPokerScene.
	/// </summary>
	public override void OnDispatch(KEvent kEvent) {
		if (onQueue) {
			eventsQueue.Add(kEvent);
			return;
		}
		base.OnDispatch(kEvent);
		switch (kEvent.eventId) {
		case 138:
			BemContext.GetInstance().session.JoinTable((int)((CommonInt)kEvent.dataObject).value);
			break;
		case 7:
			JoinTableResponse jtr = (JoinTableResponse) kEvent.dataObject;
			TablesPokerScene.DoJoinTable(jtr, false);
			break;
		}
	}
	
	/// <summary>
	/// Rotates the server seat so that srv6hPos becomes sitting position 0. For example, with
	/// srv6hPos 3, srvPos 1 and maxPlayer 9, the result is 1 − 3 = −2, then −2 + 9 = 7. A negative
	/// result stays negative when maxPlayer is neither 9 nor 5.
	/// </summary>
	public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos) {
		int sittingPos = 0;
		
		sittingPos = srvPos - srv6hPos;
		if (sittingPos < 0) {
			if( StaticData.maxPlayer == 9)
				sittingPos = sittingPos + 9;
			if( StaticData.maxPlayer == 5)
				sittingPos = sittingPos + 5;
		}
		
		return getPosOnScreenBySittingPos(sittingPos);
	}
	
	public Vector2 getPosOnScreenBySittingPos(int sittingPos) {
		Vector2 posOnScreen = new Vector2(0,0);
		// Width of a 640-unit-high screen at the camera's aspect ratio; at 16:9 this is about
		// 1137.8.
		float wScr = 640 * UICamera.mainCamera.aspect ;
		float wAvt = 160 ;
		float wIcon = 120 ;
		// maxPlayer is a local set to 9, so the nine-seat branch always runs, whatever
		// StaticData.maxPlayer is.
		int maxPlayer = 9 ;
		if( maxPlayer == 9 )
		{
			if( sittingPos == 0 )
			{
				if( ava6h != null )
				{
					posOnScreen.x = ava6h.transform.localPosition.x + ( wIcon / 2 );
					posOnScreen.y = ava6h.transform.localPosition.y ;
				}
			}
			else if( sittingPos == 1 )
			{
				
			}
			else if( sittingPos == 2 )
			{
				
			}
			else if( sittingPos == 3 )
			{
				
			}
			else if( sittingPos == 4 ) 
			{
				
			}
			else if( sittingPos == 5 )
			{
				// Seats 0 and 5 use the avatar's local x plus half the icon width (60); seat 7
				// adds half the screen width minus 60. Every other sitting position, and any
				// missing avatar, returns (0,0).
				if( ava12h != null )
				{
					posOnScreen.x = ava12h.transform.localPosition.x + ( wIcon / 2 );
					posOnScreen.y = ava12h.transform.localPosition.y ;
				}
			}
			else if( sittingPos == 6 )
			{
				
			}
			else if( sittingPos == 7 ) 
			{
				if( ava3h != null )
				{
					posOnScreen.x = ava3h.transform.localPosition.x + ( wScr / 2 ) - ( wIcon / 2 );
					posOnScreen.y = ava3h.transform.localPosition.y ;
				}
			}
			else if( sittingPos == 8 )
			{
				
			}
		}
		
		return posOnScreen;
	}
	/// <summary>
	/// Maps an ACT_ code to its label; unknown codes, including ACT_CONTINUE, return the empty
	/// string.
	/// </summary>
	public string GetActionName( int action ) {
		switch( action )
		{
		case ACT_SMALL_BLIND :
			return TXT_SMALL_BLIND;
		case ACT_BIG_BLIND :
			return TXT_BIG_BLIND ;
		case ACT_CHECK :
			return TXT_ACTION_CHECK ;
		case ACT_CALL :
			return TXT_ACTION_CALL ;
		case ACT_BET :
			return TXT_ACTION_BET ;
		case ACT_RAISE :
			return TXT_ACTION_RAISE;
		case ACT_FOLD :
			return TXT_ACTION_FOLD ;
		}
		return "" ;
	}
	/// <summary>
	/// After the delay, if the user is seated and holds at least five known cards,
	/// PokerData.findMaxType returns the category in element 0 followed by the chosen card ids, and
	/// those ids are highlighted.
	/// </summary>
	public IEnumerator GetCardTypeOnDealCommon( float delay )
	{
		yield return new WaitForSeconds(delay);
		if( srv6hPos != -1 ) {
			List<int> lstRs = mDeck.GetLstMyCard( srv6hPos ) ;
			foreach( int id in lstRs ) {
				Debug.Log("my card ="+id) ;
			}
			bool get = true ;
			if( lstRs.Count >= 5 && get )
			{
				List<int> rs = PokerData.findMaxType(lstRs ) ;
				List<int> r = rs.GetRange(1, rs.Count - 1 ) ;
				Debug.Log("resuld count ="+rs.Count + " - type= "+rs[0] ) ;
				mDeck.SetMyCardSelected( srv6hPos , r);
			}
		}
	}
	/// <summary>
	/// Registers the Fold, Call and Raise buttons under GROUP_PLAY, all routed to
	/// ButtonActionClick; the steps later change their captions through ChangeActionLabel.
	/// </summary>
	public void CreateActionGroup() {
		ButtonBaseCallback btnCallResuce = new ButtonBaseCallback(ButtonActionClick);
		List<ActionItem> lstItem = new List<ActionItem>();
		lstItem.Add( new ActionItem( ACTION_FOLD , TXT_ACTION_FOLD ) ) ;
		lstItem.Add( new ActionItem( ACTION_CHECK_OR_CALL , TXT_ACTION_CALL ) );
		lstItem.Add( new ActionItem( ACTION_RAISE_OR_BET , TXT_ACTION_RAISE ) ) ;
		mActionBtnGroup.AddActionGroup( GROUP_PLAY , lstItem , btnCallResuce );
	}
	
	protected void ButtonActionClick(GameObject goBtn)
	{
		ButtonBaseScript btnScript = goBtn.GetComponent<ButtonBaseScript>() ;
		Debug.Log("------ button action click :"+btnScript.buttonId) ;
		switch(btnScript.buttonId)
		{
		case ACTION_TEST_CHIA_BAI:
		case 1111:
			break;
		case ACTION_TEST:
			// Random.Range with integer bounds excludes the upper bound, so r is between 0 and 7.
			int r = UnityEngine.Random.Range(0,8) ;
			layoutAvatar( r ) ;
			break;
		case ACTION_CHECK_OR_CALL :
			Debug.Log("current step === +" + currentStep) ;
			// Call only advances the tutorial when the next step is 9, 10 or 11, and Raise only
			// when it is 12 or 13; at any other step these presses do nothing.
			if( currentStep + 1 == 9 || currentStep + 1 == 10 || currentStep + 1 == 11  )
			{
				if ( !onAutoRun )
				{
					ButtonNextClick() ;
				}
			}
			break;
			
		case ACTION_RAISE_OR_BET :
			if( currentStep + 1 == 12 || currentStep + 1 == 13 )
			{
				if ( !onAutoRun )
				{
					ButtonNextClick() ;
				}
			}
			break;
			
		case ACTION_FOLD :
			// Fold is sent to the session and closes any open raise panel.
			BemContext.GetInstance().session.PokerFold();
			HidePanelRaise() ;
			break;
		}
	}
	
	/// <summary>
	/// Loads the table-list scene by name.
	/// </summary>
	public void ButtonBackClick()
	{
		Application.LoadLevel("ScenePokerTables") ;
	}
	
	public void ButtonHelpClick(GameObject go) {
		// Adds a new PanelHelpPoker under the popup's left anchor on each call, or does nothing
		// when that anchor is missing.
		GameObject goFather = GameObject.Find("PanelPopup/AnchorLeft");
		if( goFather == null )
			return ;
		Object pref = Resources.Load("PanelHelpPoker", typeof(Object)) ;
		NGUITools.AddChild( goFather , (GameObject) pref ) ;
	}
}
