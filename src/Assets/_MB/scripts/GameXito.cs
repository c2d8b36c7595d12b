/*
 * Runs one five-seat card-table scene by turning server events into seat, chip and card animations
 * and sending the local user's actions back through the session. Start builds the seat avatars,
 * then the action, deck and effect panels, and fills them from the player list in StaticData.
 * OnDispatch sends each incoming KEvent to a handler that updates the PokerPlayer records in
 * mArrPokerPlayer, the avatar objects found by the name Avatar_ plus server seat, and the XitoDeck
 * in mDeck. Server seats are turned into screen seats by subtracting srv6hPos, so the local user
 * sits at client seat 0. When a result event arrives, onQueue holds back later events in
 * eventsQueue until the timed end-of-hand coroutines are done, and DoActionQueue then replays
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using bem.proto;
using UnityEngine;
using P31WinPhoneSocialNetworking;
using BemeLib;

/// <summary>
/// Overrides Start, OnDispatch, ProcessRequestLeaveTable and Player6hChat from GambCommon, and
/// calls the base method first in Start, OnDispatch and Player6hChat.
/// </summary>
public class GameXito : GambCommon
{
    
    private const int DEPTH_CARD_6h = 10;
    private const int DEPTH_EFFECT = 11;
    
    private const int ACTION_SETTING =5;
    private const int ACTION_TO =7;
    private const int ACTION_UP_BO = 8;
    private const int ACTION_THEO = 9;
    /// <summary>
    /// Id passed to ShowConfirmBox and checked again in ConfirmBoxClose, so only the leave-table
    /// confirmation with a yes answer leaves the table.
    /// </summary>
    private const int BOX_CONFIRM_QUIT = 1;
    
    /// <summary>
    /// Panel depths: the action buttons at 20 sit above the effect panel at 11 and the deck panel
    /// at 1, so buttons stay clickable over chips and cards.
    /// </summary>
    private const int DEPTH_ACTION_PANEL = 20;
    

    public const int POS_6H = 0;
    
    public const int GROUP_TEST = 7;
    /// <summary>
    /// Group ids for ActionButtonGroup.SetActiveGroup: GROUP_PLAY holds the three buttons that
    /// CreateActionGroup registers, GROUP_NONE hides the action buttons, and GROUP_WAITING holds
    /// the preselect buttons whose backgrounds SetOnTurn and MatchResetGame reset.
    /// </summary>
    public const int GROUP_PLAY = 0;
    public const int GROUP_NONE = -1;
    public const int GROUP_WAITING = 1;
    
    public const int ACTION_TEST = 11;
    /// <summary>
    /// Button ids for the preselect toggles in GROUP_WAITING; SetOnTurn reads their flags,
    /// actionCallAnyChecked and actionCheckOrFoldChecked, when the local user's turn comes.
    /// </summary>
    public const int ACTION_CALL_ANY = 14;
    public const int ACTION_CHECK_OR_FOLD = 15;
    public const int ACTION_TEST_CHIA_BAI = 12;
    
    /// <summary>
    /// Button ids compared in ButtonActionClick. They are a separate numbering from the ACT_ action
    /// codes below, which come from the server.
    /// </summary>
    public const int ACTION_FOLD = 0;
    public const int ACTION_CHECK_OR_CALL = 1;
    public const int ACTION_RAISE_OR_BET = 2;
    public const int ACTION_OK = 3;
    
    /// <summary>
    /// Action codes carried in SetOnTurn's lastAction and nextAction lists; GetActionName maps the
    /// check, call, bet, raise and fold codes to labels.
    /// </summary>
    public const int ACT_SMALL_BLIND= 1;
    public const int ACT_BIG_BLIND = 2;
    public const int ACT_CHECK = 3;
    public const int ACT_CALL = 4;
    public const int ACT_BET = 5;
    public const int ACT_RAISE = 6;
    public const int ACT_FOLD = 7;
    public const int ACT_CONTINUE = 8;
    
    public const string TXT_DEALER = "Dealer";
    public const string TXT_SMALL_BLIND = "Cược thấp";
    public const string TXT_BIG_BLIND = "Cược cao";
    public const string TXT_ACTION_OK = "Đồng ý";
    public const string TXT_ACTION_FOLD = "Úp bỏ";
    public const string TXT_ACTION_CHECK = "Bỏ tố";
    public const string TXT_ACTION_CALL = "Theo";
    public const string TXT_ACTION_RAISE = "Tố";
    public const string TXT_ACTION_BET = "Cược";
    
    /// <summary>
    /// Countdown lengths passed to SetTotalTimeRun: TIME_CHOOSE_CARD after a deal, while players
    /// pick a card, and TIME_TURN for a betting turn.
    /// </summary>
    private const int TIME_CHOOSE_CARD = 8;
    private const int TIME_TURN = 30;

    /// <summary>
    /// mGamePlaying is true while a hand runs at the table; mMePlaying is true only while the local
    /// user is dealt in. Leaving the table asks for confirmation only while mMePlaying is set.
    /// </summary>
    protected bool mGamePlaying = false;
    protected bool mMePlaying = false;
    protected bool mQuickPlay = false;
    protected EffectPokerPanel mEffect;
    protected ActionButtonGroup mActionBtnGroup = null;
    protected Hashtable mapServerPosToClientPos = new Hashtable();
    protected Hashtable mapClientPosToAvatar = new Hashtable();
    protected Hashtable mapClientPosToInvite = new Hashtable();
    protected string mHostName = string.Empty;
    /// <summary>
    /// Same ArrayList object as StaticData.listPlayer, assigned by reference in SetupLayoutPoker,
    /// so joins and removals made here also change that shared list.
    /// </summary>
    protected ArrayList mArrPokerPlayer;

    /// <summary>
    /// Table blind read from StaticData, falling back to 1000 when it is zero or less. It sets the
    /// buy-in range at 20 and 400 times the blind and appears in the table info line.
    /// </summary>
    public long mBlind = 0;
    public long bigBlind = 0;
    /// <summary>
    /// Set by SetOnTurn when the server offers ACT_BET (true) or ACT_RAISE (false). It decides
    /// whether BetOrRaise sends PokerBet or PokerRaise, and which label HidePanelRaise puts back on
    /// the raise button.
    /// </summary>
    public bool actionRaiseIsBet = false;
    public bool  actionRaiseOrBetIsOk = false;
    public bool actionCallIsCheck = false;
    public bool onRaiseIsAllIn = false;
    /// <summary>
    /// Smallest raise taken from the amount after ACT_RAISE in nextAction; onRaiseIsAllIn turns on
    /// when that minimum reaches the player's whole pokerMoney.
    /// </summary>
    public long minRaise = 0;
    public GameObject goMyAVatar;
    public GameObject xitoType;
    public bool onQueue = false;

    /// <summary>
    /// Preselected automatic actions. SetOnTurn acts on them at the local user's next turn, then
    /// clears them and resets their button backgrounds; MatchResetGame clears them between hands.
    /// </summary>
    public bool actionCheckOrFoldChecked = false;
    public bool actionCallAnyChecked = false;

    /// <summary>
    /// Server seat of the local user, or -1 while only watching. Every seat-to-screen conversion
    /// here subtracts it so the local seat lands at client seat 0.
    /// </summary>
    public int srv6hPos = 0;
    /// <summary>
    /// Second value of the last SERVICE_POKER_ON_TURN payload aimed at the local user; 0 makes the
    /// call button send PokerCheck, any other value PokerCall.
    /// </summary>
    private int iMyAction;
    /// <summary>
    /// Seat avatar object for the local user's server seat. It is hidden behind goMyAVatar while
    /// seated, and stand-up moves the seat avatar back to its position.
    /// </summary>
    private GameObject avt6h;
    public GameObject xitoPot;
    
    public int PADDING_TOP = 20;
    public int PADDING_LEFT = 10;
    public int PADDING_RIGHT = 10;
    
    public string PREFIX_AVATAR = "Avatar_";

    //Test
    private bool mTestGame = false;
    private long mMaxTo = 0;

    private long minNextTo = 0;
    /// <summary>
    /// Deck that draws cards, dealer marker, pots and chip flights. It is created in
    /// SetupLayoutPoker after the early return, so it exists only when a player list was present.
    /// </summary>
    public XitoDeck mDeck;

    private PanelChooseCard scriptPnlChooseCard;
    
    private List<int>mLstCardIdToFlip;
    /// <summary>
    /// Raise bounds from the last SERVICE_POKER_ON_TURN, with minTo clamped to maxTo there; the
    /// raise button passes them to ShowPanelSetBlind.
    /// </summary>
    private long minTo = 0;
	private long maxTo = 0;

    /// <summary>
    /// Hand-rank labels, lowest first, indexed by the cardType of each showdown block in
    /// MatchDoShowDown; a cardType of 10 or more would be out of range.
    /// </summary>
    public List<string> types = new List<string>(new string[]{
        "Bài cao",
        "Một đôi",
        "Hai đôi",
        "Ba lá",
        "Sảnh",
        "Đồng chất",
        "Cù lũ",
        "Tứ quý",
        "Sảnh đồng chất",
        "Sảnh chúa"
    });

    /// <summary>
    /// Events held back by OnDispatch while onQueue is set, in arrival order; DoActionQueue
    /// dispatches them from the front and removes each one after handling.
    /// </summary>
    public List<KEvent> eventsQueue = new List<KEvent>();
    public string poker_wait_next_game="Ván bài sẽ bắt đầu trong giây lát.";
    public string poker_wait_next_game_2="Bàn đang chơi. Hãy chờ ít phút.";
    public string poker_wait_and_sit="Hãy chọn vị trí để ngồi xuống bàn chơi.";
    public string poker_wait_player_to_play_next_game="Hãy đợi người khác vào bàn để ván chơi bắt đầu";
    /// <summary>
    /// Card id used as the local player's first card when SERVICE_POKER_SHOWDOWN lays out their
    /// cards; other seats get -1 there.
    /// </summary>
    public int cardIdHide;
    /// <summary>
    /// Reset to -1 by MatchResetGame at the end of each hand.
    /// </summary>
    public int dealerPosition = -1;
    protected Hashtable startPosOfAvatar = new Hashtable();
    private bool isRegOut = false;
    /// <summary>
    /// Time.time of the last accepted invite request; 0 means no request yet, which lets the first
    /// click through the 10-second limit.
    /// </summary>
    private float mLastInviteTime = 0;
    /// <summary>
    /// Seat the user last clicked to sit in; BuyIn sends it with the chosen amount.
    /// </summary>
    private int lastPosition = -1;
    
    

    public override void Start ()
    {
        // Base setup runs first. The avatars must then be created before SetupLayoutPoker, which
        // finds them by name in HideAllAvatar, SetAllAvatarOnSit and layoutAvatar.
        base.Start ();
        mHostName = string.Empty;
        initLayouAvatar();
        SetupLayoutPoker();
        GameObject buttonMenu=GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject anchorLeft=GameObject.Find("AnchorTopLeft");
        
        Debug.Log ("START GAME XITO ");
    }

    public void initStartPosOfAvatar()
    {
    }
    

    //Tao avatar
    private void initLayouAvatar()
    {
        Debug.Log ("------aspect=" + UICamera.mainCamera.aspect);
        // Creates five seat avatars, Avatar_0 to Avatar_4, under PanelAvatar; loops elsewhere that
        // scan up to index 8 find nothing for the higher names and skip them.
        int maxPlayer = 5;
        Debug.Log ("------aspect=" + maxPlayer);
        GameObject anchor = GameObject.Find ("PanelAvatar");
       
        Debug.Log ("-------- anchor" + anchor);
        UnityEngine.Object objAvt = Resources.Load ("AvatarPoker", typeof(UnityEngine.Object));
        for (int i = 0; i < maxPlayer; i++) {
            GameObject goAvt = null;
            goAvt = NGUITools.AddChild (anchor.gameObject, (GameObject)objAvt);
            goAvt.name = PREFIX_AVATAR + i;
			
            // Places each avatar by its index as if the local seat were 0; layoutAvatar later
            // moves them by the real rotation.
            Vector2 posOnScreen = getPosOnScreenBySittingPos (i);
			
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();

            // Every avatar click comes back to ClickOnAvatar with a sit-down flag and a server
            // seat.
            scrpAvt.SetCallBack (new AvatarPokerCallback (ClickOnAvatar));
            scrpAvt.MoveTo (posOnScreen);
        }
    }

    private void SetupLayoutPoker ()
    {
        //tao cac layer
        GameObject goUIRoot = GameObject.Find ("UI Root");
        //Create Panel Action
        GameObject goPanelActionBtn = NGUITools.AddChild (goUIRoot);
        // The action button panel is created before the early return below, so mActionBtnGroup
        // exists even when there is no player list.
        goPanelActionBtn.name = "PanelGameAction";
        UIPanel panelActionBtn = goPanelActionBtn.AddComponent<UIPanel> ();
        panelActionBtn.depth = DEPTH_ACTION_PANEL;
        mActionBtnGroup = goPanelActionBtn.AddComponent<ActionButtonGroup> ();

        mArrPokerPlayer = StaticData.listPlayer;
        
        mBlind = StaticData.tableBlind;
        // Example: a table blind of 0 becomes 1000, giving a buy-in range of 20000 to 400000
        // before the balance cap.
        if (mBlind <= 0) {
            mBlind = 1000;
        }
        
        mMaxTo = StaticData.maxTo;
        // With no player list, or in test mode, setup stops here and the deck, effect panel and
        // seat layout are not created.
        if (mArrPokerPlayer == null || mTestGame) {
            return;
        }

        //Checkin ngồi trên xtấn tây
        srv6hPos = -1;
       
        // Looks for the local username in the player list; srv6hPos stays -1 when the user is only
        // watching, and the last match wins if the name appears twice.
        if (mArrPokerPlayer != null) {
            foreach (BasePlayer player in mArrPokerPlayer) {
                if (player.username == BemContext.GetInstance ().mInfo.username) {
                    srv6hPos = player.serverPos;
                }
            }
        }

        // A watcher sees every seat as an empty place to sit. A seated user first has all seats
        // hidden, and ShowInfoOnAvatar below shows the occupied ones again.
        if (srv6hPos == -1) {
        
           
            SetAllAvatarOnSit ();
        } else {
            //Hide all avatar
            HideAllAvatar ();
        }

        mGamePlaying = false;
        CreateActionGroup ();
        
        GameObject goUIRoot1 = GameObject.Find ("UI Root");
        // Deck panel at depth 1, below the effect and action panels.
        GameObject goPanelDeck = NGUITools.AddChild (goUIRoot1);
        goPanelDeck.name = "PanelDeck";
        goPanelDeck.AddComponent<UIPanel> ();
		
		mDeck = goPanelDeck.AddComponent<XitoDeck> ();
		// The deck and the effect panel get the same seat-to-screen function, so chips, cards and
		// chat bubbles line up with the rotated avatars.
		mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition;
        goPanelDeck.GetComponent<UIPanel> ().depth = 1;
        mDeck.MatchInitCommonPot ();
        mDeck.xitoPot =  xitoPot;
        mDeck.SetupBlindPot (goUIRoot1);
		GameObject goPanelEffect = NGUITools.AddChild (goUIRoot);
		goPanelEffect.name = "PanelEffect";
		UIPanel panelEffect = goPanelEffect.AddComponent<UIPanel> ();
		panelEffect.depth = DEPTH_EFFECT;
		
		mEffect = goPanelEffect.AddComponent<EffectPokerPanel> ();
		
		mEffect.getAvatarPokerScreenPos = GetAvatarPokerScreenPosition;

        // Rotates the avatars around the local seat. This has to come after mDeck exists because
        // layoutAvatar also turns each seat's cards through mDeck.xoayUser.
        layoutAvatar (srv6hPos);
        //Set for Player
        if (mArrPokerPlayer != null) {
            // Each entry is cast to PokerPlayer, so a list holding any other type throws here. One
            // player with isPlaying set is enough to mark the hand as running.
            foreach (PokerPlayer player in mArrPokerPlayer) {
                if (player.isPlaying) {
                    mGamePlaying = true;
                }                
                ShowInfoOnAvatar (player);
            }
        }


        
        UpdateTableInfo ();
        Debug.Log("------- Call update table info");

        // Joining in the middle of a hand: no action buttons until the server gives the user a
        // turn.
        if (mGamePlaying) {
            mActionBtnGroup.SetActiveGroup (GROUP_NONE);
        }
        
        // Message choice: seated with no hand and two or more players, the hand starts soon;
        // seated alone, wait for others; seated during a hand, the table is busy; watching, pick a
        // seat. A seated user is always in the list, so the count here is at least 1.
        if (srv6hPos != -1 && !mGamePlaying) {
            if (mArrPokerPlayer.Count > 1) {
                AddTopMessage (poker_wait_next_game);
            } else if (mArrPokerPlayer.Count == 1) {
                AddTopMessage (poker_wait_player_to_play_next_game);

            }
        } else if (srv6hPos != -1 && mGamePlaying) {
            AddTopMessage (poker_wait_next_game_2);

        } else if (srv6hPos == -1) {
            AddTopMessage (poker_wait_and_sit);
        }

        
    }
    
    /// <summary>
    /// Development path reached from button ids ACTION_TEST_CHIA_BAI or 1111. It creates a second
    /// deck panel that replaces mDeck, deals sample cards to three seats, sets up a pot for each
    /// seat and logs what PokerData.findMaxType returns for a fixed five-card list.
    /// </summary>
    void TestGame ()
    {
        GameObject goUIRoot = GameObject.Find ("UI Root");
        GameObject goPanelDeck = NGUITools.AddChild (goUIRoot);
        goPanelDeck.name = "PanelDeck";
        goPanelDeck.AddComponent<UIPanel> ();
       mDeck = goPanelDeck.AddComponent<XitoDeck> ();
		mDeck.GetAvatarPokerScreenPos = GetAvatarPokerScreenPosition;
        goPanelDeck.GetComponent<UIPanel> ().depth = 1;
        mDeck.SetupBlindPot (goUIRoot);

        mDeck.PlayerInitCards (1, 0, false, 9);
        mDeck.PlayerInitCards (1, 0, false, 19);
        mDeck.PlayerInitCards (1, 0, false, 29);
        for (int i = 0; i < StaticData.maxPlayer; i++) {
            mDeck.PlayerInitPot (srv6hPos,i);
        }
        
        List<int> cards=new List<int>();
        cards.Add(50);
        cards.Add(51);
        cards.Add(49);
        cards.Add(2);
        cards.Add(1);

        List<int>vReturn=PokerData.findMaxType(cards);
        foreach(int value in vReturn)
        {
            Debug.Log ("value = "+value);   
        }

    }
    private void UpdateTableInfo ()
    {
        // Two-line header: the short game title for the current game code, then the table name and
        // the blind formatted by BemUtil.
        string strTableInfo = string.Format ("{0}\nBàn:{1} - Cược: {2}", 
                    BemUtil.GetShortGameTitleFromCode (BemContext.GetInstance ().mInfo.currentGameCode), 
                    StaticData.tableName,
                    BemUtil.FormatCurrencyAndRoundUp (mBlind, 1000000));
        SetTableInfo (strTableInfo);
    
    }
    /// <summary>
    /// Registers the GROUP_PLAY buttons (call, raise, fold). Their ids are the cases
    /// ButtonActionClick handles, and SetOnTurn and the ON_TURN handler rewrite their labels each
    /// turn.
    /// </summary>
    public void CreateActionGroup ()
    {
        Debug.Log("-----mActionBtnGroup " + mActionBtnGroup);
        ButtonBaseCallback callback = new ButtonBaseCallback (ButtonActionClick);
        List<ActionItem> arrItem = new List<ActionItem> ();
        arrItem.Add (new ActionItem (ACTION_CHECK_OR_CALL, TXT_ACTION_CALL));
        arrItem.Add (new ActionItem (ACTION_RAISE_OR_BET, TXT_ACTION_RAISE));
        arrItem.Add (new ActionItem (ACTION_FOLD, TXT_ACTION_FOLD));
        mActionBtnGroup.AddActionGroup (GROUP_PLAY, arrItem , callback);
		
    }
    public void ButtonHelpClick(GameObject go)
    {
        // Does nothing if the popup anchor is missing; otherwise it adds a new help panel on every
        // click.
        GameObject goParent= GameObject.Find("PanelPopup/AnchorLeft");
        if(goParent==null)
            return ;
        UnityEngine.Object objDlg=Resources.Load("PanelHelpMb",typeof(UnityEngine.Object));
        GameObject goDLg=NGUITools.AddChild(goParent,(GameObject)objDlg);
        
    }

    /// <summary>
    /// Clears every blind pot, then shows one for each player still in the hand, placed by that
    /// player's clientPos. When no hand is running, all pots stay hidden.
    /// </summary>
    private void CheckShowBlindPot()
    {
        mDeck.HideAllBindPot();
        if (!mGamePlaying)
        {
            return;
        }
        foreach (BasePlayer p in mArrPokerPlayer)
        {
            if (p.isPlaying)
            {
				mDeck.ShowBlindPot (p.clientPos);
            }
        }
    }
    private void LiengToSelected(long koin)
    {
        // Sends the chosen amount to the server through the session's LiengTo request.
        BemContext.GetInstance ().session.LiengTo (koin);
    }

    //Hanh dong submit
    protected virtual void ButtonActionClick (GameObject goBtn)
    {
        ButtonBaseScript btnActionBase = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnActionBase.buttonId);

        // Chooses the request from the clicked button's id; ids with no case do nothing.
        switch (btnActionBase.buttonId) {
        case ACTION_TEST_CHIA_BAI:
        case 1111:
			//test
            TestGame ();
            break;
        case ACTION_TEST:
        
            // Random.Range with int bounds excludes the upper bound, so the test layout gets a
            // local seat from 0 to 7.
            int i = UnityEngine.Random.Range (0, 8);
            layoutAvatar (i);
            break;
            
        case ACTION_CHECK_OR_CALL: //theo
            // iMyAction comes from the last ON_TURN payload: 0 means there is nothing to match, so
            // the button checks; otherwise it calls. The raise panel is closed either way.
            if (iMyAction == 0) {
                BemContext.GetInstance ().session.PokerCheck ();
            } else {
                BemContext.GetInstance ().session.PokerCall ();
            }
            HidePanelRaise ();
            break;
            
        case ACTION_RAISE_OR_BET: //To
            // Opens the amount panel bounded by this turn's minTo and maxTo; the chosen amount
            // goes to NewBlindSet, which sends it as PokerBet.
            ShowPanelSetBlind (TXT_ACTION_RAISE, minTo, maxTo, NewBlindSet);
            break;
            
        case ACTION_FOLD: //up bo
            BemContext.GetInstance ().session.PokerFold ();
            HidePanelRaise ();
            break;
        }
        
        
    }
    private void NewBlindSet (long koin)
    {
        BemContext.GetInstance ().session.PokerBet(koin);
    }
    
    /// <summary>
    /// Final results of a hand: after a 2-second pause and the win sound, each entry updates the
    /// winner's money, reveals that seat's cards and shows the hand rank once all five cards are
    /// known. It ends by hiding the pot and buttons and announcing the next hand.
    /// </summary>
    public IEnumerator ShowGameResult (List<GambPlayerResult> arrResult)
    {

        yield return new WaitForSeconds (2.0f);
        SoundMng.GetInstance().PlaySoundWin();
        int count = 1;
        foreach (GambPlayerResult result in arrResult) {
            string username = result.username;
            long balance = result.balance;
            long diff = result.money;
            List<int>arrCardId=result.lstCardId;
            int typeCard=MaubinhChiChecker.checkChi(arrCardId);
            // tlThoi is used as the result's server seat for every lookup below.
            int svPos=result.tlThoi;
            long mBalance=result.position;
              
            BasePlayer bp=GetPlayer(svPos);
            List<GameObject> lstGoCards = (List<GameObject>)mDeck.htbListCard[svPos];
			
			string typeName = string.Empty;
            // The rank is only worked out for a full five-card hand. The local user's rank goes on
            // the xitoType label, everyone else's on their seat avatar status.
            if (arrCardId.Count == 5) {
                
                int type=MaubinhChiChecker.checkChi(arrCardId);
                typeName= MaubinhChiChecker.getBinhName(type);
                if (IsMe(bp.username)) {
                    xitoType.SetActive(true);
					PokerPotBlind2 script = xitoType.GetComponent<PokerPotBlind2>();
					script.setString(typeName);
                } else {
					AvatarPokerScript script = getAvatarScript(bp.serverPos);
					script.SetStatus(typeName);
                }
            }
            //cập nhật tiền người chơi
            if (IsMe (username)) {
                AvatarScript script = goMyAVatar.GetComponent<AvatarScript> ();
                if (script) {
                    script.SetKoin (balance);
                }
            } else {
                AvatarPokerScript script = getAvatarScript (svPos);
                if (script) {
                    script.SetKoin (balance);
                }
            }
            
            mDeck.cardForSvpos(svPos,arrCardId);
            
            PokerPlayer player = GetPlayer (svPos);
            int clientPos = GetTblPs (srv6hPos, svPos);
            
            // A change of zero shows no effect. A positive or negative change shows the amount and
            // flies chips between the common pot and the seat.
            if (diff != 0) {
                mEffect.AddKoinEffectToPos (srv6hPos, svPos, diff);
                
                StartCoroutine (mDeck.PlayerFlyChipFromCommonPot (srv6hPos, svPos,0.5f, diff));
            }
            
            
            
        }
        // All results are handled before the pot is hidden and the buttons turned off, so the chip
        // flights started above still start from the pot.
        mDeck.xitoPot.SetActive(false);
        mActionBtnGroup.SetActiveGroup (GROUP_NONE);
        AddTopMessage (poker_wait_next_game);
    }
    
    /// <summary>
    /// Turns a server seat into a client seat for a five-seat table. Example: local seat 3 and
    /// server seat 1 give 1 - 3 = -2, then -2 + 5 = 3. While watching (srv6hPos below 0) the server
    /// seat is returned as it is.
    /// </summary>
    int GetTblPs(int srv6hPos, int srvPos){
        int clientPos=0;
        
        clientPos=srv6hPos < 0 ? srvPos : srvPos-srv6hPos;
        if(clientPos<0)
        {
            clientPos+=5;
        }
        
        
        return clientPos;
    }
    
    IEnumerator FlipCard (List<int> lstCardId, int point)
    {
        yield return new WaitForSeconds (1);
    }
	
    /// <summary>
    /// Score label: -1 shows the fold text, 1000, 2000 and 3000 have fixed names, and any other
    /// value is shown as that number followed by the points word, so 7 becomes "7 điểm".
    /// </summary>
    private string GetLiengPointTitle (int point)
    {
        string strTitle = string.Empty;
        switch (point) {
        case -1:
            strTitle = TXT_ACTION_FOLD;
            break;
        case 1000:
            strTitle = "Ảnh";
            break;
        case 2000:
            strTitle = "Liêng";
            break;
        case 3000:
            strTitle = "Sáp";
            break;
        default:
            strTitle = point + " điểm";
            break;
        }
        return strTitle;
    }
	
	/// <summary>
	/// Same rotation as GetTblPs, but the wrap is 9 or 5 depending on StaticData.maxPlayer. Example
	/// with 5 seats: local seat 2 and server seat 0 give -2 + 5 = 3. The result goes to
	/// getPosOnScreenBySittingPos, which places only seats 0 to 4.
	/// </summary>
	public Vector2 GetAvatarPokerScreenPosition (int srv6hPos, int srvPos)
	{
		int clientPos = 0;
		
		clientPos = srv6hPos < 0 ? srvPos : srvPos - srv6hPos;
		if (clientPos < 0) {
            if(StaticData.maxPlayer==9){
                clientPos += 9;
            }
            if(StaticData.maxPlayer==5){
                
                clientPos += 5;
            }
		}
		return getPosOnScreenBySittingPos (clientPos);
	}
	
    
    public void ButtonChatClick ()
    {
        // Only a user who has a seat in the player list gets the chat input; watchers get nothing.
        foreach (PokerPlayer player in mArrPokerPlayer) {
            if (IsMe(player.username)) {
                ShowChatInput ();
                return;
            }
        }
    }

    
    public void LoadInviteList ()
    {
        BemContext.GetInstance ().session.RequestListInvite ();
    }
    
    public void ButtonInviteClick ()
    {
        // Throttles invite requests to one per 10 seconds. Example: last request at 100.0, click
        // at 105.0, 5 < 10 so a toast is shown and nothing is sent; at 110.5 the request goes out
        // and the timer resets.
        float MIN_TIME_BETWEEN_INVITE = 10.0f;
        if (mLastInviteTime != 0 && Time.time - mLastInviteTime < MIN_TIME_BETWEEN_INVITE) {
            if (BemContext.GetInstance ().mCurrentScence != null) {
                BemContext.GetInstance ().mCurrentScence.ShowToastMessage ("Bạn phải đợi 10s để thực hiện tiếp thao tác này");
            }
            return;
        }
        mLastInviteTime = Time.time;
        
        BemContext.GetInstance ().session.RequestListInvite ();
    }
    
    /// <summary>
    /// Avatar click handler. With isSitDown set the avatar is an empty seat: -1 opens the invite
    /// list and any real seat starts a buy-in. Otherwise it opens the player info panel for that
    /// seat's occupant.
    /// </summary>
    protected void ClickOnAvatar (bool isSitDown, int srvPos)
    {
        Debug.Log("--------pos ="+isSitDown+"|"+srvPos);
        if (isSitDown) {

            if (srvPos == -1) {
                ButtonInviteClick ();
            } else {
                lastPosition = srvPos;
                // Buy-in range is 20 to 400 times the blind, with the top capped at the current
                // balance. Example: blind 1000 and balance 250000 give 20000 to 250000. Game codes
                // containing "vip" label the money Xu, others Chip.
                long maxBuyIn = mBlind * 400;
                if (maxBuyIn > BemContext.GetInstance ().mInfo.balance) {
                    maxBuyIn = BemContext.GetInstance ().mInfo.balance;
                }
                string stringKoin = BemContext.GetInstance().mInfo.currentGameCode.Contains("vip")?" Xu":" Chip";
                ShowPanelBuyin ("Số"+stringKoin+" hiện tại: " + BemUtil.FormatCurrencyAndRoundUp (BemContext.GetInstance ().mInfo.balance), mBlind * 20, maxBuyIn, BuyIn);
            }
        } else {
            BasePlayer playerInfo = GetPlayer (srvPos);
            if (playerInfo != null) {
                GameObject goUIRoot = GameObject.Find ("UI Root");
                if (goUIRoot == null) {
                    return;
                }
                // Checks whether the local user is seated; a watcher's info panel has its
                // make-friend button hidden.
                bool isPlayer=false;
                for(int y=0;y<mArrPokerPlayer.Count;y++)
                {
                    if(IsMe(((BasePlayer)mArrPokerPlayer[y]).username)){
                        isPlayer=true;
                    }
                }
                UnityEngine.Object objPnl = Resources.Load ("PanelPlayerInfo", typeof(UnityEngine.Object));
                GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objPnl);
                
                // The avatar picture is taken from the object named by server seat, and the panel
                // is only filled when that object exists.
                GameObject goAvatar=GameObject.Find(PREFIX_AVATAR+srvPos);
                if(goAvatar!=null)
                {
                    
                    AvatarPokerScript sptrAvatar = goAvatar.GetComponent<AvatarPokerScript>();
                    Texture2D texture=sptrAvatar.textureAvt;
                    
                    PanelPlayerInfo script = goDlg.GetComponent<PanelPlayerInfo> ();
                    script.SetPlayerInfo (playerInfo, false, texture);
                    if(!isPlayer)
                        script.HideBtnMakeFriend();

                }
                
                
            }
        }
    }
    
    private void BuyIn (long koin)
    {
        // Sends the amount with the seat remembered by ClickOnAvatar and a constant third argument
        // of 1.
        BemContext.GetInstance ().session.PokerBuyIn (koin, lastPosition, 1);
    }

    protected void ShowPanelBuyin (string strTitle, long min, long max, PanelBuyIn.KoinSelectDelegate callback)
    {
        // Does nothing if there is no UI Root; otherwise it adds a new buy-in panel with the
        // slider set from min to max and hands the chosen value to callback.
        GameObject goUIRoot = GameObject.Find ("UI Root");
        if (goUIRoot == null) {
            return;
        }
        UnityEngine.Object objDlg = Resources.Load ("PanelBuyIn", typeof(UnityEngine.Object));
        GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objDlg);
        PanelBuyIn script = goDlg.GetComponent<PanelBuyIn> ();
        
        script.SetSliderMinMax (strTitle, min, max, callback);
    }
    
    /// <summary>
    /// Clears the raise flag, puts back the raise button's Bet or Raise label when the play group
    /// is showing, and destroys any open raise panel.
    /// </summary>
    protected void HidePanelRaise ()
    {
        actionRaiseOrBetIsOk = false;
        
        if (mActionBtnGroup.mCurrentGroup == GROUP_PLAY) {
            if (actionRaiseIsBet) {
                mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET);
            } else {
                mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE);
            }
        }
        
        if (panelRaise != null) {
            Destroy (panelRaise);
        }
    }
    
    /// <summary>
    /// Sends the raise panel's slider value as a bet or a raise depending on actionRaiseIsBet; does
    /// nothing when no raise panel is open.
    /// </summary>
    protected void BetOrRaise ()
    {
        if (panelRaise != null) {
            PanelRaise script = panelRaise.GetComponent<PanelRaise> ();
            PokerPlayer me=GetPlayer(BemContext.GetInstance().mInfo.username);
            long blind = me.currentBlind;
            
            long money = script.GetSliderValue ();
            if (actionRaiseIsBet) {
                BemContext.GetInstance ().session.PokerBet (money);
                
            } else {
                BemContext.GetInstance ().session.PokerRaise (money);
            }
        }
    }
    
    /// <summary>
    /// The only open raise panel, created by ShowPanelRaise and destroyed by HidePanelRaise.
    /// </summary>
    private GameObject panelRaise;
    protected void ShowPanelRaise (long min, long max, PanelRaise.HidePanelCallBack hidePanelCallBack)
    {
        // The raise panel is attached under the right avatar panel; if that path is missing, no
        // panel is created and panelRaise keeps its old value.
        GameObject goRaiseParent = GameObject.Find ("UI Root/PanelAvatar/PanelRight");
        if (goRaiseParent == null) {
            return;
        }
        UnityEngine.Object objDlg = Resources.Load ("PanelRaise", typeof(UnityEngine.Object));
        panelRaise = NGUITools.AddChild (goRaiseParent, (GameObject)objDlg);
        PanelRaise script = panelRaise.GetComponent<PanelRaise> ();
        script.SetSliderMinMax (min, max, hidePanelCallBack);
    }

    /// <summary>
    /// Linear search by username; returns the first match, or null when the list is missing or no
    /// player matches.
    /// </summary>
    public PokerPlayer GetPlayer (string username)
    {
        if (mArrPokerPlayer == null) {
            return null;
        }
        foreach (PokerPlayer item in mArrPokerPlayer) {
            if (username == item.username) {
                return item;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Linear search by server seat; returns the first match, or null when the list is missing or
    /// the seat is empty.
    /// </summary>
    public PokerPlayer GetPlayer (int srvPos)
    {
        if (mArrPokerPlayer == null) {
            return null;
        }
        foreach (PokerPlayer item in mArrPokerPlayer) {
            if (srvPos == item.serverPos) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Username of the player at a server seat, or null for an empty seat; many handlers pass the
    /// result straight to IsMe.
    /// </summary>
    public string GetPlayerUsername(int srvPos)
    {
        foreach (PokerPlayer item in mArrPokerPlayer) {
            if (item.serverPos == srvPos) {
                return item.username;
            }
        }
        return null;
    }

    /// <summary>
    /// Scans names up to index 8 and hides each seat avatar that exists; with five seats, indexes 5
    /// to 8 are not found and are skipped.
    /// </summary>
    protected void HideAllAvatar ()
    {
        Debug.Log ("--------hide all avatar");
        int maxPlayer = 9;
        
        for (int i = 0; i < maxPlayer; i++) {
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
            
            if (goAvt != null) {
                AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
                scrpAvt.setStatus (AvatarPokerScript.STATUS_HIDDEN);
            }
        }
    }
	
    /// <summary>
    /// Puts every existing seat avatar into the empty-seat state, so a watcher can click any of
    /// them to sit down.
    /// </summary>
    protected void SetAllAvatarOnSit ()
    {
        Debug.Log ("--------hide all avatar");
        int maxPlayer = 9;
        
        for (int i = 0; i < maxPlayer; i++) {
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
			
            if (goAvt != null) {
                AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
                scrpAvt.setStatus (AvatarPokerScript.STATUS_SITTING);
            }
        }
    }	
	
    /// <summary>
    /// Sets the countdown length on every seat avatar without starting it.
    /// </summary>
    protected void SetAvatarRunTime(float time){
        int maxPlayer = 9;
        
        for (int i = 0; i < maxPlayer; i++) {
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
            
            if (goAvt != null) {
                AvatarPokerScript script = goAvt.GetComponent<AvatarPokerScript> ();
                script.SetTotalTimeRun(time);
            }
        }
    }
    /// <summary>
    /// Stops every seat countdown and the local user's own; goMyAVatar must be set in the scene,
    /// since it is used here without a null check.
    /// </summary>
    protected void StopAllAvatarRunTime ()
    {
        int maxPlayer = 9;
        
        for (int i = 0; i < maxPlayer; i++) {
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
            
            if (goAvt != null) {
                AvatarPokerScript script = goAvt.GetComponent<AvatarPokerScript> ();
                script.StopTimeCircle();
            }
        }
        AvatarScript scriptMy=goMyAVatar.GetComponent<AvatarScript>();
        scriptMy.StopTimeCircle();
    }
    
    /// <summary>
    /// Starts a TIME_TURN countdown on the avatar named after this seat, but only if that avatar
    /// still holds the seat, and also on goMyAVatar when the seat belongs to the local user.
    /// </summary>
    protected void StartAvatarRunTime(int srvPos)
    {
        GameObject goBasePlayerAvatar = GameObject.Find(PREFIX_AVATAR+srvPos);
        
        if (goBasePlayerAvatar!= null) {
            AvatarPokerScript basePlayerAvatarSrpt = goBasePlayerAvatar.GetComponent<AvatarPokerScript> ();
            if(basePlayerAvatarSrpt.srvPos==srvPos)
            {
                
                basePlayerAvatarSrpt.SetTotalTimeRun(TIME_TURN);
                basePlayerAvatarSrpt.RunTimeCicle();
                
            }
		}
        string username=GetPlayerUsername(srvPos);
        if(IsMe(username)){
            AvatarScript scriptMy=goMyAVatar.GetComponent<AvatarScript>();
            scriptMy.SetTotalTimeRun(TIME_TURN);
            scriptMy.RunTimeCicle();

        }
    }
    
    /// <summary>
    /// Returns the seat avatar only when its srvPos still matches the requested seat; a missing
    /// object or one that now holds another seat gives null, which callers check.
    /// </summary>
    protected AvatarPokerScript getAvatarScript(int srvPos)
    {
		Debug.Log("------ avatar pos "+PREFIX_AVATAR+srvPos);
		GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
		if (goAvt != null) {
			AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
			if(scrpAvt.srvPos==srvPos)
				return scrpAvt;
		}
		Debug.Log("--------- srvPos null "+srvPos);
        return null;
    }
    /// <summary>
    /// Stops the countdown on the seat avatar when it still holds this seat, and on the local
    /// avatar when the seat is the user's own.
    /// </summary>
    protected void StopAvatarRunTime (int srvPos)
    {
        
        GameObject goBasePlayerAvatar = GameObject.Find(PREFIX_AVATAR+srvPos);
        
        if (goBasePlayerAvatar!= null) {
            AvatarPokerScript basePlayerAvatarSrpt = goBasePlayerAvatar.GetComponent<AvatarPokerScript> ();
			if(basePlayerAvatarSrpt.srvPos==srvPos)
                basePlayerAvatarSrpt.StopTimeCircle();
            
		}
        string username=GetPlayerUsername(srvPos);
        if(IsMe(username)){
            AvatarScript scriptMy=goMyAVatar.GetComponent<AvatarScript>();
            scriptMy.StopTimeCircle();
        }

    }
    protected override void ProcessRequestLeaveTable ()
    {
        // While dealt into a hand, leaving needs a confirmation that warns of a penalty;
        // ConfirmBoxClose then does the same leave steps. Otherwise the user leaves at once.
        if (mMePlaying) {
            ShowConfirmBox (
                BOX_CONFIRM_QUIT, 
                new ConfirmBoxCallback (ConfirmBoxClose), 
                "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?",
                "Bạn đang thoát khỏi bàn chơi");

            return;
        }
        BemContext.GetInstance ().session.LeaveTable ();
        ShowLoadingBox ();
        Application.LoadLevel ("SceneTables");
    }
    
    public void ConfirmBoxClose (int boxId, bool yesClick)
    {
        if (boxId == BOX_CONFIRM_QUIT && yesClick) {
            BemContext.GetInstance ().session.LeaveTable ();
            ShowLoadingBox ();
            Application.LoadLevel ("SceneTables");
        }
    }
    
    /// <summary>
    /// For the local user, the seat avatar is kept as avt6h and pushed behind, and the personal
    /// avatar shows the details. Any other player's seat avatar is set to normal and filled in.
    /// Other seats with no avatar object are skipped.
    /// </summary>
    protected void ShowInfoOnAvatar (PokerPlayer bp)
    {
        Debug.Log("-----------join table = "+bp.serverPos);
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + bp.serverPos);
        if (IsMe (bp.username)) {
            avt6h = goAvt;
            goMyAVatar.SetActive (true);
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
            scrpAvt.setStatus (AvatarPokerScript.STATUS_DEPTH_HIDDEN);
            AvatarScript script = goMyAVatar.GetComponent<AvatarScript> ();
            script.SetAvatarInfo (bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel,bp.gender);
            script.CheckShowHostIcon("-");
        } else if (goAvt != null) {
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
            scrpAvt.setStatus (AvatarPokerScript.STATUS_NORMAL);
            scrpAvt.SetAvatarInfo (bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel,bp.gender);
        }
    }
    protected virtual void ButtonActionHostClick(int btnId)
    {
        Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
        // Host menu: id 4 opens a choice of 2 to 4 players, id 3 opens a table password entry, and
        // id 5 toggles quick play and sends the new state.
        switch (btnId) {
        case 4: // so ng choi
            GameObject goUIRoot = GameObject.Find ("UI Root");
            if (goUIRoot == null) {
                return;
            }
            List<ActionItem> arrItem = new List<ActionItem> ();
            
            // Each item's tag is the player count as an int, which SelectionSetPlayerClick casts
            // straight back.
            for (int i = 2; i <= 4; i++) {
                arrItem.Add (new ActionItem (-1, i + " người chơi", i));
            }
            UnityEngine.Object objPnl = Resources.Load ("PanelSelection", typeof(UnityEngine.Object));
            GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objPnl);
            PanelSelection script = goDlg.GetComponent<PanelSelection> ();
            script.mSelectionItemClick = SelectionSetPlayerClick;
            script.SetListActionItem ("Số người chơi", arrItem);
            break;

        case 3: // mat khau
            GameObject goUIRoot1 = GameObject.Find ("UI Root");
            if (goUIRoot1 == null) {
                return;
            }
            UnityEngine.Object objPnl1 = Resources.Load ("PanelPassword", typeof(UnityEngine.Object));
            GameObject goDlg1 = NGUITools.AddChild (goUIRoot1, (GameObject)objPnl1);
            PanelPassword pwdScript = goDlg1.GetComponent<PanelPassword> ();
            pwdScript.mPasswordInputDone = TablePasswordSet;
            pwdScript.SetTitle ("Đặt mật khẩu");
        
            break;

        case 5: //time out
            mQuickPlay = !mQuickPlay;
            BemContext.GetInstance ().session.SetQuickPlayMode (mQuickPlay);

            break;
        }
    }
    
    protected void ShowHostActionMenu ()
    {
        // The host menu is added under the right popup anchor, and its button ids come back to
        // ButtonActionHostClick.
        GameObject goParent = GameObject.Find ("PanelPopup/AnchorRight");
        if (goParent == null) {
            return;
        
        }
        
        UnityEngine.Object objDlg = Resources.Load ("PanelHostMenu", typeof(UnityEngine.Object));
        GameObject goDLg = NGUITools.AddChild (goParent, (GameObject)objDlg);
        PanelHostMenu script = goDLg.GetComponent<PanelHostMenu> ();
        script.callback = ButtonActionHostClick;
    }
	
    /// <summary>
    /// Frees a seat on screen: a seated viewer sees the empty seat hidden, a watcher sees it as a
    /// place to sit. It also drops the dealer marker. The player's record is removed by the caller.
    /// </summary>
    protected void PlayerLeaveTable (int srvPos)
    {
        Debug.Log("PlayerLeaveTable = "+srvPos);
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
        if (goAvt != null) {
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
		    bool isPlayer=false;
			foreach (PokerPlayer bp in mArrPokerPlayer) {
                if (IsMe (bp.username)) {
					isPlayer=true;
				}
			}
			if(isPlayer)
                scrpAvt.setStatus (AvatarPokerScript.STATUS_HIDDEN);
			else
                scrpAvt.setStatus(AvatarPokerScript.STATUS_SITTING);
        }
        mDeck.RemoveDealerWhenPlayerLeave(srvPos);
        
    }

    protected void CheckShowInvite ()
    {
        int[] arrPos = {1,2,3,4,5,6,7,8};
    }
    
    protected bool AmIHost ()
    {
        // True when the local username equals mHostName.
        if (BemContext.GetInstance ().mInfo.username == mHostName) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Server seat for a username, or -1 when not found; null entries in the list are skipped.
    /// </summary>
    public int GetServerPositionFromUsername (string username)
    {
        foreach (PokerPlayer item in mArrPokerPlayer) {
            if (item != null && item.username.Equals (username)) {
                return item.serverPos;
            }
        }
        return -1;
    }
    
    
    protected virtual void PlayerChangeReadyStatus (string username, bool ready)
    {
        // Ready marks are ignored once a hand is running. The avatar is looked up in
        // mapClientPosToAvatar by server seat.
        if (mGamePlaying) {
            return;
        }
        int serverPos=GetServerPositionFromUsername (username);
        GameObject goAvt = (GameObject)mapClientPosToAvatar [serverPos];
        
        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
        scrpAvt.SetReady (ready);
    }
    
    /// <summary>
    /// Both helpers do nothing when no avatar object exists for the seat.
    /// </summary>
    protected void SetNameOnAvatar (int srvPos)
    {
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
        if (goAvt == null) {
            return;
        }
        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
        scrpAvt.SetNameOnAvatar ();
    }
    
    protected void SetStatusOnAvatar (int srvPos, string strStt)
    {
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
        if (goAvt == null) {
            return;
        }
        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
        scrpAvt.SetStatus (strStt);
    }
    /// <summary>
    /// Changes only the stored bet for the current round; nothing on screen is redrawn.
    /// </summary>
    protected void UpdatePlayerCurrentBlind (int srvPos, long currentBlind)
    {
        PokerPlayer player = GetPlayer (srvPos);
        if (player != null) {
            player.currentBlind = currentBlind;
        }
    }
    
    /// <summary>
    /// Sets the money on both the seat avatar and the player record; if the avatar object is
    /// missing, the record is not changed either.
    /// </summary>
    protected void UpdatePlayerPokerMoney(int srvPos,long pokerMoney)
    {
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
        if (goAvt == null) {
            return;
        }
        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
        scrpAvt.SetKoin(pokerMoney);
        PokerPlayer player = GetPlayer (srvPos);
        if (player != null) {
            player.pokerMoney=pokerMoney;
        }
    }
    /// <summary>
    /// Like UpdatePlayerPokerMoney, but also stores the balance; for the local user it also updates
    /// the account balance in BemContext.
    /// </summary>
    protected void UpdatePlayerBalance (int srvPos, long pokerMoney, long balance)
    {
        GameObject goAvt = GameObject.Find (PREFIX_AVATAR + srvPos);
        if (goAvt == null) {
            return;
        }
       
        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
        scrpAvt.SetKoin(pokerMoney);
        PokerPlayer player = GetPlayer (srvPos);
        if (player != null) {
            player.balance = balance;
            player.pokerMoney=pokerMoney;
        }
        if (player != null && IsMe (player.username)) {
            BemContext.GetInstance ().mInfo.balance = balance;
        }
    }

    protected void SelectionInviteClick (object tag)
    {
        // The tag is the username string that the invite list handler set on each item.
        string username = (string)tag;
        Debug.Log ("------------ Invite : " + username);
        BemContext.GetInstance ().session.InvitePlayer (username);
    }
    
    protected void TablePasswordSet (string pwd)
    {
        BemContext.GetInstance ().session.SetTablePwd (pwd);
    }

    protected void SelectionSetPlayerClick (object tag)
    {
        int numPlayer = (int)tag;
        BemContext.GetInstance ().session.SetNumPlayer (numPlayer);
    }
    
    protected void SelectionKickPlayerClick (object tag)
    {
        string kickPlayer = (string)tag;
        BemContext.GetInstance ().session.KickPlayer (kickPlayer);
    }
    
    /// <summary>
    /// Kick choice list: the local user is left out, screen names fall back to usernames, and
    /// nothing opens when no other player remains.
    /// </summary>
    protected void ShowKickDialog (ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0) {
            return;
        }
        GameObject goUIRoot = GameObject.Find ("UI Root");
        if (goUIRoot == null) {
            return;
        }
        List<ActionItem> lstActionItem = new List<ActionItem> ();
        foreach (BasePlayer playerInfo in lstPlayer) {
            string displayName = playerInfo.screenName;
            if (playerInfo.username == BemContext.GetInstance ().mInfo.username) {
                continue;
            }
            if (displayName == null || displayName == string.Empty) {
                displayName = playerInfo.username;
            }

            lstActionItem.Add (new ActionItem (-1, displayName, playerInfo.username));
        }
        
        if (lstActionItem.Count == 0) {
            return;
        }
        
        UnityEngine.Object objDlg = Resources.Load ("PanelSelection", typeof(UnityEngine.Object));
        GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objDlg);
        PanelSelection script = goDlg.GetComponent<PanelSelection> ();
        script.mSelectionItemClick = SelectionKickPlayerClick;
        script.SetListActionItem ("Mời chơi", lstActionItem);
    }

    /// <summary>
    /// Shows the user's own chat line as a bubble at their seat, after the base handling; watchers
    /// get no bubble.
    /// </summary>
    public override void Player6hChat (string msg)
    {
        base.Player6hChat (msg);
        PokerPlayer pk = null;
        foreach (PokerPlayer item in mArrPokerPlayer) {
            if (IsMe (item.username)) {
                pk = item;
            }
        }
		if (mEffect != null && pk != null) {
			mEffect.AddChatToPos (srv6hPos, pk.serverPos, msg);
		}
    }
    
    /// <summary>
    /// Stand-up. For the local user it clears their cards and dealer marker, removes their record,
    /// brings their seat avatar back where the personal avatar stood and offers the empty seats
    /// again. For anyone else it frees the seat and removes every record with that name.
    /// </summary>
    public void PokerPlayerStandUp (string username)
    {
        Debug.Log("PokerPlayerStandUp ="+username);
        if (IsMe (username)) {
            for (int i = 0; i < mArrPokerPlayer.Count; i++) {
                PokerPlayer pp=(PokerPlayer)mArrPokerPlayer[i];
                if (pp.username.Equals (BemContext.GetInstance ().mInfo.username)) {
                    mDeck.ClearCard (((PokerPlayer)mArrPokerPlayer [i]).serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(((PokerPlayer)mArrPokerPlayer [i]).serverPos);

                    mArrPokerPlayer.RemoveAt (i);
                    GameObject goAvtSit = GameObject.Find (PREFIX_AVATAR + pp.serverPos);
                    goAvtSit.SetActive (true);
                    goAvtSit.transform.localPosition = avt6h.transform.localPosition;
                    goMyAVatar.SetActive (false);
                    AvatarPokerScript scrpAvtStand = goAvtSit.GetComponent<AvatarPokerScript> ();
                    scrpAvtStand.srvPos=i;
                    scrpAvtStand.setStatus (AvatarPokerScript.STATUS_SITTING);
                    AvatarPokerScript scrpAvt6h = avt6h.GetComponent<AvatarPokerScript> ();
                    scrpAvt6h.srvPos=i;
                    scrpAvt6h.setStatus (AvatarPokerScript.STATUS_SITTING);
                    ChangeAlpha(avt6h,1);
                
                }
                // Re-marks seats 0 to 4 that no listed player holds as places to sit.
                ShowSittingChoice();
            }
        } else {
            for (int i = 0; i < mArrPokerPlayer.Count; i++) {
                PokerPlayer pp=(PokerPlayer)mArrPokerPlayer[i];
                if (pp.username.Equals (username)) {
                    PlayerLeaveTable (pp.serverPos);
                    mDeck.ClearCard (pp.serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(pp.serverPos);
                    
                    mArrPokerPlayer.Remove (pp);
                }
            }
            
        }
        // After standing up, the user gets no action buttons.
        if (IsMe (username)) {
            mActionBtnGroup.SetActiveGroup (GROUP_NONE);
        }
    }
    /// <summary>
    /// For each seat 0 to 4 held by no listed player, sets the avatar's srvPos to that seat and
    /// shows it as a place to sit.
    /// </summary>
    public void ShowSittingChoice(){
        int maxPlayer = 5;
        
        for (int i = 0; i < maxPlayer; i++) {
            
            bool flag=false;
            for (int j=0;j<mArrPokerPlayer.Count;j++)
            {
                if(((PokerPlayer)mArrPokerPlayer[j]).serverPos==i)
                flag=true;
            }
            if(!flag){
                GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
                if (goAvt != null) {
                    AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
                    scrpAvt.srvPos=i;
                    scrpAvt.setStatus (AvatarPokerScript.STATUS_SITTING);
                }
            }
        }
    }
    /// <summary>
    /// Rotates the five seats so the local seat shows at client seat 0, and also sets srv6hPos.
    /// Example with local seat 2: server seats 0,1,2,3,4 become client seats 3,4,0,1,2. With -1
    /// every seat keeps its own number.
    /// </summary>
    public void layoutAvatar (int srvPosOf6h)
    {
        int maxPlayer = 5;
        
        srv6hPos = srvPosOf6h;
        
        for (int i = 0; i < maxPlayer; i++) {
            int clientPos = srvPosOf6h < 0 ? i : i - srvPosOf6h;
            if (clientPos < 0) {
                clientPos += maxPlayer;
            }
            BasePlayer bp = GetPlayer (i);
            // Expects Avatar_0 to Avatar_4 to exist, as initLayouAvatar creates them; a missing
            // one would throw at the next line.
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + i);
            Debug.Log("-------- old pos:"+goAvt.transform.localPosition.x);
            Vector2 posOnScreen = getPosOnScreenBySittingPos (clientPos);
            Debug.Log("-------- new pos:"+posOnScreen.x);
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
            
            scrpAvt.SetCallBack (new AvatarPokerCallback (ClickOnAvatar));
            // Re-binds each avatar to its own server seat, so getAvatarScript and the countdown
            // methods match it again.
            scrpAvt.srvPos = i;
            scrpAvt.MoveTo (posOnScreen);
            if (bp == null) {
                scrpAvt.setStatus (AvatarPokerScript.STATUS_HIDDEN);
            }
            //Quay những cây bài
            Debug.Log("------move to ="+PREFIX_AVATAR+i+"---"+clientPos+"||"+posOnScreen.x+"|"+posOnScreen.y);
            // Turns that seat's cards to the same screen position as its avatar.
            mDeck.xoayUser (i, clientPos, posOnScreen, false);//xoayUser(svpos(lay duoc tu server),cilentPos(tinh toan),vt tren man hinh)
            
            if (bp != null && IsMe (bp.username)) {
                avt6h = goAvt;
            }
        }
    }
    /// <summary>
    /// A player took a seat: builds the record from the proto, with the int flags compared to 1. If
    /// it is the local user, the table is re-rotated around the new seat and the seat avatar is
    /// hidden behind the personal one.
    /// </summary>
    public void PokerBuyIn(GambPlayer playerProto)
    {

        PokerPlayer player = new PokerPlayer (playerProto.username, playerProto.screenName, playerProto.seatPosition,playerProto.balance,playerProto.balanceVip,playerProto.isPlaying==1,playerProto.isHost==1,playerProto.gender,playerProto.imgAvatar,playerProto.quiter);
        
        
        player.serverPos=playerProto.seatPosition;
        player.pokerMoney=playerProto.pokerMoney;
        player.currentBlind=playerProto.pokerPotMoney;
        player.pokerStatus=playerProto.pokerStatus;
        player.serverPos=playerProto.seatPosition;
        player.desc=playerProto.desc;
        Debug.Log("--- Player :"+player.username+"|"+playerProto.seatPosition);
        if(IsMe(player.username))
        {
            srv6hPos=playerProto.seatPosition;
            layoutAvatar(srv6hPos);
            GameObject goAvt = GameObject.Find (PREFIX_AVATAR + player.serverPos);
            AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
            scrpAvt.setStatus(AvatarPokerScript.STATUS_DEPTH_HIDDEN);
            goMyAVatar.SetActive(true);
            
        }
        // The record is added after the layout, and it is not checked for duplicates before being
        // shown.
        mArrPokerPlayer.Add (player);
        ShowInfoOnAvatar (player);


    }
    /// <summary>
    /// Small blind: flies the chips, labels the seat, stores the bet and takes it from the stack.
    /// Example: stack 50000 and blind 500 leave 49500.
    /// </summary>
    public void PokerSmallBlind(int smallBlindPos,long smallBlind)
    {
        for (int i=0;i< mArrPokerPlayer.Count;i++)
        {
            if(((PokerPlayer)mArrPokerPlayer[i]).serverPos == smallBlindPos)
            {
              StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos,((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, smallBlind));
            }
        }
        SetStatusOnAvatar (smallBlindPos, TXT_SMALL_BLIND);
        UpdatePlayerCurrentBlind (smallBlindPos, smallBlind);
        PokerPlayer blindPlayer=GetPlayer(smallBlindPos);
        if(blindPlayer!=null){
            long money=blindPlayer.pokerMoney;
            UpdatePlayerPokerMoney(smallBlindPos,money-smallBlind);
        }
    }
    /// <summary>
    /// Same as the small blind for each seat in aBigBlindPos, each paying the same bigBlind, which
    /// is also kept on the field.
    /// </summary>
    public void PokerBigBlind(List<long> aBigBlindPos,long bigBlind)
    {
        
        this.bigBlind=bigBlind;
        
        for (int i=0;i< mArrPokerPlayer.Count;i++)
        {
            for(int j=0;j<aBigBlindPos.Count;j++){
                if(((PokerPlayer)mArrPokerPlayer[i]).serverPos == aBigBlindPos[j])
                {
                    
                    StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos,((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, bigBlind));
                    SetStatusOnAvatar ((int)aBigBlindPos[j], TXT_BIG_BLIND);
                    UpdatePlayerCurrentBlind ((int)aBigBlindPos[j], bigBlind);
                    PokerPlayer blindPlayer=GetPlayer((int)aBigBlindPos[j]);
                    if(blindPlayer!=null){
                        long money=blindPlayer.pokerMoney;
                        
                        UpdatePlayerPokerMoney((int)aBigBlindPos[j],money-bigBlind);
                    }
                }           
            }
        }
    }
    
    /// <summary>
    /// Flips the given cards of one seat after a delay, so it can be run as a coroutine.
    /// </summary>
    public IEnumerator PlayerFlip (int srvPos, List<int> aCards, float delay)
    {
		yield return new WaitForSeconds (delay);
        mDeck.PlayerFlipCards (srvPos, aCards);
    }
    
    public void PlayerFold (int srvPos)
    {
        // Folds the seat's cards in the deck; folding the local seat ends mMePlaying.
        mDeck.PlayerFold (srv6hPos, srvPos);
        if (srvPos == srv6hPos) {
            mMePlaying = false;
        }
    }
    
    /// <summary>
    /// Turn change: moves the countdown to the next seat, shows what the last seat did, then, if
    /// the turn is the local user's, sets up the buttons or fires a preselected action. lastAction
    /// holds a code and an optional total bet; nextAction lists codes, where ACT_CALL and ACT_RAISE
    /// are each followed by an amount.
    /// </summary>
    public void SetOnTurn (long nextPlayPos, long lastPlayPos, List<long>lastAction, List<long>nextAction, long newPokerMoney)
    {
		bool flag = false;
        StopAllAvatarRunTime ();

		StartAvatarRunTime((int)nextPlayPos);
        
        PokerPlayer pULast = GetPlayer ((int)lastPlayPos);
        PokerPlayer pu = GetPlayer ((int)nextPlayPos);
       
		long lastPlayMoney = -1;
		long lastAct = -1;
        if (pULast != null) {
            lastAct=lastAction[0];
            

                if (lastAction.Count>1) {
                  
                    lastPlayMoney = lastAction[1];
                    
                    if (lastPlayMoney > 0) {
						// The amount just added is the new total minus the seat's earlier bet this
						// round. Example: total 3000 after 1000 gives 2000, and chips fly only
						// when it is above zero. The stored bet is updated only when newPokerMoney
						// is zero or less.
						long actionMoney = lastPlayMoney - pULast.currentBlind;
                        Debug.Log("diff money ="+actionMoney+"-pkLast.currentBlind"+pULast.currentBlind+"|money="+lastPlayMoney);
                        if(newPokerMoney>0){
                            SetStatusOnAvatar((int)lastPlayPos,GetActionName((int)lastAct));
                        }else if(newPokerMoney<=0){
                            pULast.currentBlind=lastPlayMoney;
                        }
                        UpdatePlayerPokerMoney((int)lastPlayPos,newPokerMoney);
                        if(actionMoney>0)
                        {   
                            StartCoroutine (mDeck.PlayerFlyChipToIndividualPot (srv6hPos, (int)lastPlayPos,lastPlayMoney));
                        }
                        
                     
                    }else if(lastAct!=-1){
                        SetStatusOnAvatar((int)lastPlayPos,GetActionName((int)lastAct));
                    }
                    
                }
                // A fold folds the seat's cards. If the seat is the local user's, flag hides the
                // buttons even though it is not their turn.
                if (lastAct == ACT_FOLD) { 
                    PlayerFold ((int)lastPlayPos);
                    SetStatusOnAvatar ((int)lastPlayPos, TXT_ACTION_FOLD);
                    if (IsMe (GetPlayerUsername((int)lastPlayPos))) { 
                        
                        flag = true;
                        mActionBtnGroup.SetActiveGroup (GROUP_NONE);
                    }
                }
        }
        

        

        
        if (IsMe (GetPlayerUsername ((int)nextPlayPos))) {
            bool isCallToCheck=false;
            bool isBet = false;
            int i=0;

            // Walks nextAction one code at a time, stepping past the amount that follows ACT_CALL
            // or ACT_RAISE. Example: [4, 2000, 6, 4000, 7] with 500 already bet labels the call
            // button with 1500, sets minRaise to 4000, and then reads the fold code.
            while(i<nextAction.Count){
                int act=(int)nextAction[i];
                switch(act)
                {
                case ACT_CHECK: //bo to
                    actionCallIsCheck = true;
                    mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                    i++;
                    break;
                    
                case ACT_CALL: //theo
                    actionCallIsCheck = false;
                    i++;
                    long callMoney=nextAction[i];
                    if(callMoney>0){
                        
                        if(pu!=null && callMoney>0)
                        {
                            // What is left to call is the call total minus the player's bet this
                            // round. At zero or below the button is labelled check and
                            // isCallToCheck is set, which the check-or-fold preselect reads.
                            long sub=(int)(callMoney-pu.currentBlind);
                            if(sub>0){
                                mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL, "Theo "+BemUtil.FormatCurrencyAndRoundUp (callMoney - pu.currentBlind));
                            }
                            else{
                                mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                                isCallToCheck = true;
                            }
                        }else
                            mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL,string.Empty);
                    }else
                    {
                        isCallToCheck=true;
                        mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL,TXT_ACTION_CHECK);
                    }
                    i++;
                    break;
                    
                case ACT_BET: //cược
                    actionRaiseIsBet = true;
                    mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET);
                    i++;
                    isBet = true;
                    break;
                    
                case ACT_RAISE: //tố
                    actionRaiseIsBet = false;
                    mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE);
                    i++;
                    long raiseMin=nextAction[i];
                    if(raiseMin>=0)
                        minRaise = raiseMin;
                    onRaiseIsAllIn = false;
                    isBet = true;
                    // A minimum raise at or above the player's stack marks the raise as all-in.
                    if(pu!=null && minRaise >= pu.pokerMoney){
                       onRaiseIsAllIn = true;
                    }

                    i++;
                    break;

                case ACT_FOLD:
                    i++;
                    break;

                default:
                    i++;
                    break;
                }

            }
            // Check-or-fold preselect: check when check is offered, call when the call costs
            // nothing, fold otherwise. It acts without showing the play buttons, then clears the
            // toggle.
            if (actionCheckOrFoldChecked) {
                
                bool isContainCheck = false;
                
                for(int k=0;k<nextAction.Count;k++)
                {
                    if(nextAction[k]==ACT_CHECK)
                    {
                        isContainCheck=true;;
                    }
                }
                if(!isContainCheck)
                {
                    
                    if(isCallToCheck){
                        BemContext.GetInstance ().session.PokerCall();
                    }else{
                        BemContext.GetInstance ().session.PokerFold();
                    }
                }else{
                    BemContext.GetInstance ().session.PokerCheck();
                }
                mActionBtnGroup.ChangeBgrButton (GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
                actionCheckOrFoldChecked = false;
                
            } else if (actionCallAnyChecked) { 
                
                bool isContainCall=false;
                
                for(int k=0;k<nextAction.Count;k++)
                {
                    if(nextAction[k]==ACT_CALL)
                    {
                        isContainCall=true;;
                    }
                }
                if(isContainCall)
                { 
                    BemContext.GetInstance ().session.PokerCall();
                }else{
                    mActionBtnGroup.SetActiveGroup(GROUP_PLAY);
                }
                mActionBtnGroup.ChangeBgrButton (GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
                actionCallAnyChecked = false;
            } else { 
                mActionBtnGroup.SetActiveGroup (GROUP_PLAY);
            }
        } else if(flag) { 
            mActionBtnGroup.SetActiveGroup (GROUP_NONE);
        }
        Debug.Log ("-----i have fold "+flag+"|"+mMePlaying+"|"+GetPlayerUsername(((int)nextPlayPos)));
        
    }

    public IEnumerator MatchDeallCommonCards (List<int> aCard, float delay)
    {
        // Deals the common cards after the delay, so the end-of-hand sequence can space out its
        // steps.
        yield return new WaitForSeconds (delay);
        mDeck.MatchDealCommonCards (aCard);
    }

    /// <summary>
    /// vMoney layout: a count n, then n pot amounts, then three values per pot. Example: [2, 5000,
    /// 0, a, b, c] keeps 5000 (zero amounts are skipped) and builds (6-1-2)/3 = 1 PokerPot from a,
    /// b, c. Chip flights start 1.0, 1.1, ... seconds apart, and every stored round bet is then
    /// reset to 0.
    /// </summary>
    public IEnumerator ChipToCommonPot (List<long>vMoney, float delay)
    {
        yield return new WaitForSeconds (delay);
        Debug.Log ("------------ChipToCommonPot");
        int nPot = (int)vMoney [0];
        List<long> mPot = new List<long> ();
        for (int i=0; i<nPot; i++) {
            if(vMoney[i+1]>0)
                mPot.Add (vMoney [i + 1]);
        }
        List<PokerPot> pots = new List<PokerPot> ();

        for (int i=0; i<((vMoney.Count-1-nPot)/3); i++) {

            pots.Add (new PokerPot (vMoney [nPot + 1 + 3 * i], vMoney [nPot + 1 + 3 * i + 1], vMoney [nPot + 1 + 3 * i + 2]));
            
        }
        
        float dl = 1;
        for (int i=0; i<pots.Count; i++) {
            StartCoroutine(mDeck.PlayerFlyChipToCommonPot (pots [i],srv6hPos,dl));
            dl+= 0.1f;
        }
        
        foreach(PokerPlayer pp in mArrPokerPlayer){
            pp.currentBlind = 0;
            Debug.Log("--player poker deal common = "+pp.username +"||"+pp.currentBlind);
        }
    }
    
    /// <summary>
    /// vCard holds blocks of six values: seat, rank index, two kept cards and two rejected cards.
    /// Integer division ignores a short last block, so 13 values give 2 blocks. The rank index
    /// picks the status label from types.
    /// </summary>
    public IEnumerator MatchDoShowDown (List<int>vCard, float delay)
    {
        yield return new WaitForSeconds (delay);
        
        int MAX = 6;
        for (int i=0; i<vCard.Count/MAX; i++) {
            int pos=vCard[i*MAX];
            int cardType=vCard[MAX*i+1];
            int card1 = vCard[MAX*i+2];
            int card2 = vCard[MAX*i+3];
            List<int> cards = new List<int> ();
            cards.Add (card1);
            cards.Add (card2);
            int card3 = vCard[MAX*i+4];
            int card4 = vCard[MAX*i+5];
            List<int> cardsReject = new List<int> ();
            cardsReject.Add (card3);
            cardsReject.Add (card4);

            mDeck.PlayerDoShowDown (srv6hPos, pos, cards, cardsReject, cardType);
            SetStatusOnAvatar(pos,types[cardType]);
            
        }
    }
    
    /// <summary>
    /// For each pot, chips fly to every winner, and only the last winner's call gets true. A
    /// one-second wait follows each pot, which MatchEndGame allows for with vUser.Count + 1
    /// seconds.
    /// </summary>
    public IEnumerator PlayerAddKoin (List<SmallPotProto>aPot, float delay)
    {
        yield return new WaitForSeconds (delay);
        foreach (SmallPotProto potResult in aPot) {
            int pot = potResult.index;
            List<int>posGetMoney=potResult.aWinnerPosition;
            for(int i=0;i<posGetMoney.Count;i++){
                if(i==posGetMoney.Count-1)
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos,posGetMoney[i],pot,true,0.1f));
                else
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos,posGetMoney[i],pot,false,0.1f));
            }
            yield return new WaitForSeconds(1f);
        }
    }
    
    
    
    
    /// <summary>
    /// vFinalMoney holds a count, then five values per player; the fourth value of each block is
    /// compared to 1 to make the win flag. Example: a count of 2 reads items 1 to 10. Balances are
    /// updated, winners get the win mark, and positive winnings show as a money effect.
    /// </summary>
    public IEnumerator PlayerGetResult (List<long> vFinalMoney, float delay)
    {
        yield return new WaitForSeconds (delay);
        SoundMng.GetInstance().PlaySoundWin();
        long userNumber = vFinalMoney [0];
        int MAX = 5;
        List<PokerEndgame> pes = new List<PokerEndgame> ();
        for (int i=0; i<userNumber; i++) {
            PokerEndgame pe = new PokerEndgame (vFinalMoney [1 + i * MAX], vFinalMoney [1 + i * MAX + 1], vFinalMoney [1 + i * MAX + 2], vFinalMoney [1 + i * MAX + 3] == 1, vFinalMoney [1 + i * MAX + 4]);
            pes.Add (pe);
        }
        for (int i=0; i<userNumber; i++) {
            UpdatePlayerBalance ((int)pes [i].index, pes [i].pokermoney,pes[i].balance);
            
            if (pes [i].isWin) {
                mEffect.AddOnAvatarEffectToPos (srv6hPos, (int)pes [i].index, "stt_thang");
            }
            if (pes [i].winmoney > 0) {
                mEffect.AddKoinEffectToPos (srv6hPos, (int)pes [i].index, pes [i].winmoney);
            }
        }
    }
    
    public IEnumerator MatchResetGame (float delay)

    {
        // After the delay: clears the deck and raise panel, restores names on every seat, asks the
        // server to start the next hand, shows a waiting message for two or more players or for
        // one alone, and clears both preselects.
        yield return new WaitForSeconds (delay);
        mDeck.ResetGame ();


        HidePanelRaise ();
            
        
        dealerPosition=-1;
        
        foreach(PokerPlayer pp in mArrPokerPlayer){

            SetNameOnAvatar(pp.serverPos);
        }
        BemContext.GetInstance ().session.PokerPingToStart ();
        if (mArrPokerPlayer.Count > 1) {
            AddTopMessage (poker_wait_next_game);
        } else {
            AddTopMessage (poker_wait_player_to_play_next_game);
        
        }
        actionCallAnyChecked = false;
        mActionBtnGroup.ChangeBgrButton (GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
        actionCheckOrFoldChecked = false;
        mActionBtnGroup.ChangeBgrButton (GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
        
    }
    /// <summary>
    /// Plays the hand's end as a timeline. Each part that has data starts at the running delay dl,
    /// and dl then grows by that part's length. Example with every part present and two winner
    /// pots: cards at 0, showdown at 2, pots at 4, payouts at 6, results at 9; reset at 12, and
    /// queued events replay from 10.
    /// </summary>
    public void MatchEndGame (List<int>vComCard, List<int> vCard, List<long> vMoney, List<SmallPotProto> vUser, List<long> vFinalMoney)
    {
        mActionBtnGroup.SetActiveGroup (GROUP_NONE);
        float dl = 0.0f;
        

        if (vComCard != null && vComCard.Count > 0) {
            StartCoroutine(MatchDeallCommonCards (vComCard, dl));
            dl += 2f;
        }
        if (vCard != null && vCard.Count > 0) {
            StartCoroutine(MatchDoShowDown (vCard, dl));
            dl += 2f;
        }
        // Unlike the card lists, the money and winner lists are not null-checked before Count is
        // read.
        if (vMoney.Count > 0) {
            StartCoroutine(ChipToCommonPot (vMoney, dl));
            dl += 2f;
        }
        if (vUser.Count > 0) {
            StartCoroutine(PlayerAddKoin (vUser, dl));
            dl += vUser.Count + 1;
        }
        if (vFinalMoney.Count > 0) {
            StartCoroutine(PlayerGetResult (vFinalMoney, dl));
            dl += 2;
        }
        mMePlaying = false;
        StartCoroutine (MatchResetGame (dl + 1));
        
        // Queued events replay one second before the last step's window ends and before the reset
        // at dl + 1.
        StartCoroutine(DoActionQueue(dl-1));
    }
    /// <summary>
    /// A seat's automatic rebuy: announces it, sets the seat's money to the buy-in, restores its
    /// avatar and, for the local user, fades the seat avatar out and pushes it behind the personal
    /// one.
    /// </summary>
    public void PokerPlayerReBuyIn (long pos, long buyin)
    {
        Debug.Log("EVENT_POKER_RE_BUYIN");
        foreach (PokerPlayer player in mArrPokerPlayer) {
            if (player.serverPos == pos) {
                string stringKoin = BemContext.GetInstance().mInfo.currentGameCode.Contains("vip")?" Xu":" Chip";
                AddTopMessage (player.screenName + " tự động mua vào " + buyin +stringKoin);
                player.pokerMoney = buyin;
                GameObject goAvt = GameObject.Find (PREFIX_AVATAR + pos);
                if (goAvt != null) {
                    AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
                    scrpAvt.setStatus(AvatarPokerScript.STATUS_NORMAL);
                    scrpAvt.SetAvatarInfo (player.serverPos, player.screenName, player.username, player.avatarName, player.pokerMoney, player.vipLevel, player.gender);
                }
                if(IsMe(player.username)){
                    ChangeAlpha(avt6h,0);
                    AvatarPokerScript scrpAvt6h = goAvt.GetComponent<AvatarPokerScript> ();
                    scrpAvt6h.setStatus (AvatarPokerScript.STATUS_DEPTH_HIDDEN);
                }
            }
        }
    }
    
    /// <summary>
    /// Clears onQueue before replaying, so OnDispatch handles the held events instead of adding
    /// them back. Each event is removed only after dispatch, with 0.2 seconds between events.
    /// </summary>
    public IEnumerator DoActionQueue (float delay)
    {
        yield return new WaitForSeconds (delay);
        
        Debug.Log ("-----------------Do Action QUEUE SIZE =" + eventsQueue.Count);
        onQueue = false;
        while (eventsQueue.Count > 0) {

            Debug.Log ("Action Queue = " + eventsQueue [0].eventId);
            OnDispatch (eventsQueue[0]);
            eventsQueue.RemoveAt (0);
            yield return new WaitForSeconds(0.2f);
        }
    }
    
    #region event
    
    /// <summary>
    /// Fades an object to tAlpha over 0.3 seconds. The first call adds a TweenAlpha that starts at
    /// 1, and when the first target is also 1 there is no tween, because the object is already
    /// opaque.
    /// </summary>
    public static void ChangeAlpha (GameObject go, float tAlpha)
    {
        TweenAlpha tw = go.GetComponent<TweenAlpha> ();
        if (!tw) {
            tw = go.AddComponent<TweenAlpha> ();
            tw.from = 1;
            if (tAlpha == 1)
                return;
        }
        tw.from = tw.value;
        tw.to = tAlpha;
        tw.duration = 0.3f;
        tw.PlayForward ();
    }
    
    
    public override void OnDispatch (KEvent kEvent)
    {

        // While the end-of-hand sequence runs, every event except leave-table is held back.
        // Leave-table still goes through, so a departure is not delayed.
        if (onQueue && kEvent.eventId!=EventCode.SERVICE_GAMB_LEAVE_TABLE) {
            eventsQueue.Add (kEvent);
            return;
        }
        
        
        base.OnDispatch (kEvent);

        switch (kEvent.eventId) {
            
        case EventCode.SERVICE_GAMB_QUICHOI_HELP:
            bem.proto.CommonString showHelp=(bem.proto.CommonString)kEvent.dataObject;
            string help=showHelp.value;
            Debug.Log("Help="+help);
            ShowGameHelpBox(help);
            break;
            
            
        // Payload: [server seat, new money], handled as that seat's rebuy.
        case EventCode.SERVICE_GAME_GAMB_CHANGE_MONEY:
            
            {
                bem.proto.CommonVectorValue lstResult=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> listResul=lstResult.lstIntValue;
                long srvPos=listResul[0];
                long pokerMoney=listResul[1];
                
                PokerPlayerReBuyIn(srvPos,pokerMoney);
                
            }
            break;
            
            
        case EventCode.SERVICE_POKER_NEW_RESULT:
            {
                bem.proto.ListSmallPotProto sResult=(bem.proto.ListSmallPotProto)kEvent.dataObject;
                List<long> potMoney=sResult.aPotMoney;
                List<long> userMoney=sResult.aUserMoney;
                List<SmallPotProto>users=sResult.aPots;
                List<int>showDown=sResult.aShowDown;
                List<int>communityCard=sResult.communityCard;
                
                // onQueue is set before MatchEndGame starts the timeline, so events that arrive
                // during the animations wait for DoActionQueue.
                onQueue=true;
                
                StopAllAvatarRunTime();
                MatchEndGame(communityCard, showDown, potMoney, users, userMoney);
            }
            
            break;
            
        case EventCode.SERVICE_POKER_ONFLOP:
            {
                bem.proto.CommonPokerProto pokerRespose=(bem.proto.CommonPokerProto)kEvent.dataObject;
                List<int> cards=pokerRespose.aCard;
                List<long> potMoney=pokerRespose.aMoney;
            
                // Deals the new common cards and moves bets into the pot at once, then highlights
                // the user's best hand one second later.
                StartCoroutine(MatchDeallCommonCards (cards, 0f));
                StartCoroutine(ChipToCommonPot (potMoney, 0f));

                StartCoroutine(GetCardTypeOnDealCommon(1));
            }

            break;            

            //Den luot co click vao bai khong
        case EventCode.SERVICE_POKER_ON_TURN:

            {
                bem.proto.CommonVectorValue turnInfo=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstResul=turnInfo.lstIntValue;

                // Payload: [seat whose turn it is, check-or-call flag, raise minimum, raise
                // maximum]. A minimum above the maximum is clamped, so 5000 and 3000 become 3000
                // and 3000.
                int controllingPos = (int)lstResul[0];
                int actions = (int)lstResul[1];
                minTo=lstResul[2];
                maxTo=lstResul[3];
                if(minTo>maxTo){
                    minTo=maxTo;
                }
                //Stop action time
                StopAllAvatarRunTime();
                //Start actitime
                StartAvatarRunTime(controllingPos);
                
                if (IsMe (GetPlayerUsername (controllingPos))) {
                    iMyAction=actions;
                    if (iMyAction == 0) {
                        mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                    } else {
                        mActionBtnGroup.ChangeActionLabel (GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CALL);
                    }
                    mActionBtnGroup.SetActiveGroup (GROUP_PLAY);
                } else {
                    //Tat nut hanh dong
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE);
                }
            }
        
            break;
            
        case EventCode.SERVICE_POKER_DEAL:
            {
            Debug.Log ("EVENT_POKER_DEAL");
            
            xitoType.SetActive(false);
            bem.proto.DealHoleCards dealer=(bem.proto.DealHoleCards)kEvent.dataObject;
            long smallBlind=dealer.smallBlind;
            long bigBlind=dealer.bigBlind;
            int dealerPosition=dealer.dealerPosition;
            int smallBlindPos=(int)dealer.smallBlindPos;
            List<long> bigBlindPos = dealer.bigBlindPos;
            List<int > cards = dealer.cards;
            List<int> listUser = dealer.listUser;

            mDeck.ClearCard ();
            GameObject goUIRoot = GameObject.Find ("UI Root");
            // Without a UI Root, the rest of the deal handling below is skipped.
            if(goUIRoot == null){
                return;
            }
            
            // Opens the card-choice panel with the dealt cards and points it back at this scene,
            // which sends the pick through chooseCard.
            UnityEngine.Object objDlg = Resources.Load ("PanelChooseCard", typeof(UnityEngine.Object));
            GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objDlg);
            scriptPnlChooseCard = goDlg.GetComponent<PanelChooseCard> ();
            scriptPnlChooseCard.setCard(cards);
            scriptPnlChooseCard.mScence=this;
            
            // bigBlindPos is read as triples [seat, amount, stack after paying] followed by one
            // total; stopping at Count - 1 leaves the total out. Example: 7 values give triples at
            // 0 and 3, and item 6 is the pot total.
            for(int i=0;i<bigBlindPos.Count -1;i+=3)
            {
                int pos=(int)bigBlindPos[i];
                long paoChicken=bigBlindPos[i+1];
                long pokerMoney=bigBlindPos[i+2];
                
                //tru tien trong balance,update Avatar
                PokerPlayer pp=GetPlayer(pos);
                // Gets the record for each triple's seat without a null check, so every seat in
                // the payload must be in the player list.
                pp.pokerMoney=pokerMoney;
                if(IsMe(pp.username))
                {
                    AvatarScript script = goMyAVatar.GetComponent<AvatarScript> ();
                    script.SetKoin(pokerMoney);
                    script.SetNameOnAvatar();
                }
                else
                {
                    
                    AvatarPokerScript avatar = getAvatarScript (pos);
                    if(avatar)
                    {
                      avatar.SetKoin(pokerMoney);
                      avatar.SetNameOnAvatar(true);
                    }
                   
                }
            }
            mDeck.xitoPot.SetActive(true);
            long totalPot=bigBlindPos[bigBlindPos.Count-1];
            mDeck.setBoardKoin(totalPot);
            
            // The local user is dealt in only when their seat appears in listUser.
            for(int i=0;i<listUser.Count;i++)
            {
                for(int j=0;j<mArrPokerPlayer.Count;j++){
                    if(((PokerPlayer)mArrPokerPlayer[j]).serverPos==listUser[i])
                        if(IsMe(((PokerPlayer)mArrPokerPlayer[j]).username)){
                            mMePlaying=true;
                        }
                }
            }
            
            gameLieng9IsPlaying=true;
            // Every listed player is marked as playing and starts the card-choice countdown; other
            // seats are also faded back to full opacity.
            foreach(PokerPlayer p in mArrPokerPlayer){
                p.isPlaying = true;
            
                int svPos=p.serverPos;
                string username=GetPlayerUsername(svPos);
                if(!IsMe(username))
                {
                    GameObject goAvatar=GameObject.Find(PREFIX_AVATAR+svPos);
                    ChangeAlpha(goAvatar,1);
                    AvatarPokerScript avatar = getAvatarScript(svPos);
                    
                    //neu van ton tai
                    if(avatar)  
                    {
                        avatar.SetTotalTimeRun(TIME_CHOOSE_CARD);
                        avatar.RunTimeCicle();
                    }
                }
                else
                {
                    AvatarScript avatar=goMyAVatar.GetComponent<AvatarScript>();
                    avatar.SetTotalTimeRun(TIME_CHOOSE_CARD);
                    avatar.RunTimeCicle();
                    ChangeAlpha(goMyAVatar,1);
                }
                
            }
            }
            break;
            
        
            
            
        case EventCode.SERVICE_POKER_INVITE_LIST:

            {
                bem.proto.CommonVectorValue bgrLstInvite=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<String> lstString=bgrLstInvite.lstStringValue;
                List<long>lstInt = bgrLstInvite.lstIntValue;
                List<ActionItem> arrItem = new List<ActionItem> ();
                int TOP_INVITE = 10;
                // Usernames and display names come in pairs in the string list, and money amounts
                // in the int list. At most 10 entries are listed (the break after i = 9), and the
                // loop stops early when the strings run out.
                for (int i = 0; i < lstInt.Count; i++) {
                    if (i * 2 >= lstString.Count) {
                        break;
                    }
                    string username = lstString [i * 2];
                    string displayName = lstString [i * 2 + 1];
                    if (displayName == null || displayName == string.Empty) {
                        displayName = username;
                    }
                    long koin = lstInt [i];
                    string stringKoin = BemContext.GetInstance().mInfo.currentGameCode.Contains("vip")?" Xu":" Chip";
                    string actionDisplay = string.Format ("{0} -"+stringKoin+": {1}", displayName, BemUtil.FormatCurrencyAndRoundUp (koin));
                    ActionItem item = new ActionItem (-1, actionDisplay, username);
                    arrItem.Add (item);
                    if (i>=TOP_INVITE-1) {
                            break;
                    }
                }
                
                // An empty list shows a toast saying no free player is available, instead of
                // opening a panel.
                if (arrItem.Count > 0) {
                    GameObject goUIRoot = GameObject.Find ("UI Root");
                    if (goUIRoot == null) {
                        return;
                    }
                    UnityEngine.Object objDlg = Resources.Load ("PanelSelection", typeof(UnityEngine.Object));
                    GameObject goDlg = NGUITools.AddChild (goUIRoot, (GameObject)objDlg);
                    PanelSelection script = goDlg.GetComponent<PanelSelection> ();
                    script.mSelectionItemClick = SelectionInviteClick;
                    script.SetListActionItem ("Mời chơi", arrItem);
                } else {
                    ShowToastMessage ("Không có người chơi rảnh");
                }
            }
            break;
            
            //Vao ban
        case EventCode.SERVICE_GAMB_SERVER_SHOW_USER:
            // A new seated player goes through PokerBuyIn, which re-rotates the table if it is the
            // local user.
            PokerBuyIn((GambPlayer)kEvent.dataObject);
            break;
            
            //Ra ban
        case EventCode.SERVICE_POKER_STAND_UP:

            Debug.Log("SERVICE_POKER_STAND_UP onscene 9");
            {
                bem.proto.CommonVectorValue declareResult=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<String> listUsername=declareResult.lstStringValue;
                String username=listUsername[0];
            
                // Stand-up payload: the username is the first string. Standing up also ends the
                // local user's part in the hand.
                PokerPlayerStandUp(username);
                if (IsMe(username)) {
                    mMePlaying = false;
                }
                
            }
            break;
            
            //nhan tin nhắn từ server
        case EventCode.SERVICE_RECEIVE_CHAT:

            {
                
                bem.proto.CommonVectorValue declareResult1=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<String> lstResulString=declareResult1.lstStringValue;
                
                String username1=lstResulString[0];
                String msg1=lstResulString[1];
                
                // A chat bubble is drawn only when the sender has a seat in the player list.
                int srvPos = GetServerPositionFromUsername (username1);
                Debug.Log ("-------srv 6h pos = " + srv6hPos + "|" + srvPos);
                
                if (mEffect != null && srvPos != -1) {
                    mEffect.AddChatToPos (srv6hPos, srvPos, msg1);
                }
            }
            
            break;
            
        case EventCode.SERVICE_REQUEST_GAMB_JOIN_TABLE://vao ban co 1 thang

            bem.proto.JoinTableResponse jointable=(bem.proto.JoinTableResponse)kEvent.dataObject;
            ArrayList arrTable=TablesPokerScene.ParseListPlayer (jointable);

            if (arrTable.Count > 0) {
                PokerPlayer bp = (PokerPlayer)arrTable [0];
               
                GameObject gb=GameObject.Find(PREFIX_AVATAR+bp.serverPos);
                // Someone joining during a hand who is not dealt in is marked as waiting and shown
                // at half opacity until the next hand.
                if(mGamePlaying&&!bp.isPlaying)
                {
                    AvatarPokerScript scrAv=getAvatarScript(bp.serverPos);
                    if(scrAv!=null)
                        scrAv.SetStatus("Đang chờ");
                    ChangeAlpha(gb,0.5f);
                }
                PlayerJoin(bp);
            }
            break;

        case EventCode.SERVICE_GAMB_LEAVE_TABLE:
            bem.proto.CommonVectorValue resultLeaveTable=(bem.proto.CommonVectorValue)kEvent.dataObject;
            List<String> lstLeaveTable=resultLeaveTable.lstStringValue;
            List<long>lstInt2=resultLeaveTable.lstIntValue;
            String username3=lstLeaveTable[0];
            
            
            // The local user leaving switches scene. For others, only the first matching record is
            // removed, and the break is needed because changing the list inside foreach would
            // throw on the next step.
            if (IsMe(username3)) {
                Application.LoadLevel("SceneTables");
            } else {
                foreach (PokerPlayer p in mArrPokerPlayer) {
                    if (p.username == username3) {
                        PlayerLeaveTable (p.serverPos);
                        //Xoa deck
                        mDeck.ClearCard (p.serverPos);
                        mArrPokerPlayer.Remove (p);
                        break;
                    }
                }
            }
            break;

            //Bỏ tố
        case EventCode.SERVICE_POKER_CHECK:

            {
                
                bem.proto.CommonVectorValue bgrList=(bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> bgrlstResul=bgrList.lstIntValue;
                
                // Payload: [seat]. Shows the check label, stops that seat's countdown and hides
                // the buttons if it was the local user.
                int pos = (int)bgrlstResul[0];
                PokerPlayer bp = GetPlayer (pos);
                AvatarPokerScript avatarPoker = getAvatarScript(pos);
                
                if(avatarPoker!=null)
                    avatarPoker.SetStatus(TXT_ACTION_CHECK);
                StopAvatarRunTime (pos);
                string username = GetPlayerUsername(pos);
                if (IsMe (username)) {
                    mActionBtnGroup.SetActiveGroup (GROUP_NONE);
                }
            }
            break;
            
            
            //Overload
        case EventCode.SERVICE_POKER_OVERLOAD:

            {
                bem.proto.CommonVectorValue overload = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstResul = overload.lstIntValue;
                // Payload: [seat, money shown on the avatar, pot total, raised amount]. The raise
                // label and chip flight use the fourth value and the board shows the third; the
                // record found for the seat must exist.
                int pos = (int)lstResul [0];
                long blind = lstResul [1];
                long potMoney = lstResul [2];
                long pokerMoney= lstResul[3];
                PokerPlayer bp = GetPlayer (pos);
                
                if (IsMe (bp.username)){
                    AvatarScript avatar = goMyAVatar.GetComponent<AvatarScript>();
                    if(avatar !=null)
                    {
                        avatar.SetStatus("Tố "+BemUtil.FormatCurrencyAndRoundUp(pokerMoney,1000));
                        avatar.SetKoin(blind);
                    }
                }else {
                    AvatarPokerScript avatarPoker = getAvatarScript (pos);
                    if(avatarPoker !=null)
                    {
                        avatarPoker.SetStatus("Tố "+BemUtil.FormatCurrencyAndRoundUp(pokerMoney,1000));
                        avatarPoker.SetKoin(blind);
                    }
                }
                StopAvatarRunTime (pos);
                string username = GetPlayerUsername (pos);
                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos,pos, pokerMoney));
                mDeck.setBoardKoin (potMoney);
                if (IsMe (username)) {
                    mActionBtnGroup.SetActiveGroup (GROUP_NONE);
                }
            }
            break;
            
            //theo
        case EventCode.SERVICE_POKER_CALL:

            {
                bem.proto.CommonVectorValue callVE = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstResul = callVE.lstIntValue;
                
                // Same payload layout as the raise event: [seat, money shown on the avatar, pot
                // total, amount called].
                int pos = (int)lstResul [0];
                long blind = lstResul [1];
                long potMoney = lstResul [2];
                long pokerMoney= lstResul[3];
                PokerPlayer bp = GetPlayer (pos);
                
                if (IsMe (bp.username)){
                   AvatarScript avatar = goMyAVatar.GetComponent<AvatarScript>();
                   if(avatar !=null)
                   {
                        avatar.SetStatus("Theo "+BemUtil.FormatCurrencyAndRoundUp(pokerMoney,1000));
                        avatar.SetKoin(blind);
                   }
                }else {
                    AvatarPokerScript avatarPoker = getAvatarScript (pos);
                    if(avatarPoker !=null)
                    {
                        avatarPoker.SetStatus("Theo "+BemUtil.FormatCurrencyAndRoundUp(pokerMoney,1000));
                        avatarPoker.SetKoin(blind);
                    }
                }
                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos,pos, pokerMoney));
                mDeck.setBoardKoin (potMoney);
                string username = GetPlayerUsername (pos);
                if (IsMe (username)) {
                    mActionBtnGroup.SetActiveGroup (GROUP_NONE);
                }
            }
            break;
            
            //Rut bai
        case EventCode.SERVICE_POKER_SHOWDOWN:

            {
                // A card reveal closes any open card-choice panel first.
                if(scriptPnlChooseCard)
                    scriptPnlChooseCard.ButtonCloseClick();
                bem.proto.CommonVectorValue draw = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstResul = draw.lstIntValue;
                
                int pos = (int)lstResul [0];
                int card2 = (int)lstResul [1];
                Debug.Log ("-----Show my card time out =" + card2);
                string username = GetPlayerUsername (pos);
                if (IsMe (username)) {
                    AvatarScript avatar = goMyAVatar.GetComponent<AvatarScript> ();
                    avatar.StopTimeCircle ();
                } else {
                    GameObject goAvt = GameObject.Find (PREFIX_AVATAR + pos);
                    if (goAvt != null) {
                        AvatarPokerScript scrpAvt = goAvt.GetComponent<AvatarPokerScript> ();
                        if (scrpAvt) {
                            scrpAvt.StopTimeCircle ();
                        }
                    }
                }
                if (IsMe (username)) {
                    
                    // Payload: [seat, card]. The local seat's first card uses cardIdHide, other
                    // seats get -1, and then the revealed card is added to the seat.
                    mDeck.PlayerInitCards (srv6hPos, pos, true, cardIdHide);
                }else{
                    mDeck.PlayerInitCards (srv6hPos, pos, false, -1);
                }
                mDeck.PlayerInitCards (srv6hPos, pos, false, card2);
            }
            break;
            
            
            //tat tra
        case EventCode.SERVICE_POKER_ALL_IN:

            {
                bem.proto.CommonVectorValue allInProto = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstResul = allInProto.lstIntValue;
                
                // Payload: [seat, money]. The seat is faded to half opacity and given the fold
                // label; for another seat the money value also goes on its avatar.
                int pos = (int)lstResul [0];
                long potMoney = lstResul [1];
                PokerPlayer pp=GetPlayer(pos);
                if(!IsMe(pp.username))
                {
                    GameObject goAvatar=GameObject.Find(PREFIX_AVATAR+pos);
                    ChangeAlpha(goAvatar,0.5f);
                    AvatarPokerScript avatarPoker = getAvatarScript (pos);
                    if(avatarPoker!=null)
                    {
                        avatarPoker.SetStatus("Úp bài");
                        
                        avatarPoker.SetKoin(potMoney);
                    }
                }else{
                    ChangeAlpha(goMyAVatar,0.5f);
                    AvatarScript scrp = goMyAVatar.GetComponent<AvatarScript>();
                    scrp.SetStatus("Úp bài");
                }
            }
            break;
            
            
        case EventCode.SERVICE_POKER_DESTROY:

            {
                bem.proto.CommonVectorValue lstDestroy = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> lstInt = lstDestroy.lstIntValue;
                
                // Restores names on the avatars of everyone still playing before new cards are
                // added.
                foreach(PokerPlayer pp in mArrPokerPlayer){
                    if(IsMe(pp.username)){
                        AvatarScript scrp = goMyAVatar.GetComponent<AvatarScript>();
                        
                        if(pp.isPlaying)
                            scrp.SetNameOnAvatar();
                    }else{
                        AvatarPokerScript scrp = getAvatarScript(pp.serverPos);
                        
                        if(pp.isPlaying && scrp)
                            scrp.SetNameOnAvatar();
                    }
                }
                
                // Payload pairs [seat, card]. Each card is added, and once a seat holds exactly
                // five cards its hand rank is worked out from the deck's card list and shown.
                for (int i = 0; i < lstInt.Count; i += 2) {
                    int srvPos=(int)lstInt[i];
                    int cardId=(int)lstInt[i+1];
                    mDeck.PlayerInitCards(srv6hPos,srvPos,false,cardId);
                    
                    BasePlayer bp=GetPlayer(srvPos);
                    
                    List<int> cards = new List<int> ();
                    List<GameObject> arrPosCard = (List<GameObject>)mDeck.htbListCard [srvPos];
                    foreach (GameObject card in arrPosCard) {
                        CardScript script = card.GetComponent<CardScript> ();
                        
                        cards.Add (script.cardId);
                    }
                    string typeName = string.Empty;
                    if(cards.Count==5){
                        
                        int type=MaubinhChiChecker.checkChi(cards);
                        typeName= MaubinhChiChecker.getBinhName(type);
                        if(IsMe(bp.username)){
                            xitoType.SetActive(true);
                            
                            PokerPotBlind2 script=xitoType.GetComponent<PokerPotBlind2>();
                            script.setString(typeName);
                        }else{
                            AvatarPokerScript scrp = getAvatarScript(bp.serverPos);
                            scrp.SetStatus(typeName);
                        }
                        
                        
                    }
                }
            }
            break;
            
            
        case EventCode.SERVICE_POKER_NEW_GAME:
            
            // New hand: closes any card-choice panel, clears the playing flags and countdowns,
            // then shows the previous hand's results as a coroutine.
            if(scriptPnlChooseCard)
                scriptPnlChooseCard.ButtonCloseClick();
            mGamePlaying = false;
            mMePlaying = false;
            gameLieng9IsPlaying=false;
            StopAllAvatarRunTime ();
            bem.proto.GambResultResponse ResultGame=(bem.proto.GambResultResponse)kEvent.dataObject;
            List<GambPlayerResult> lstResultGame=ResultGame.lstResult;
            
            StartCoroutine(ShowGameResult (lstResultGame));
            
            break;
        }
    }
    #endregion
    
    /// <summary>
    /// Screen position of a client seat, on a 640-unit-high layout whose width is 640 times the
    /// camera aspect. Example at 16:9: width is about 1137.8 and seat spacing (1137.8-240-480)/3 is
    /// about 139.3. Seat 0 is (0,-170), seat 1 about (-488.9,0), seats 2 and 3 about (∓208.9,220),
    /// seat 4 about (468.9,0). Any other seat gives (0,0).
    /// </summary>
    public Vector2 getPosOnScreenBySittingPos (int sittingPos)
    {
        float HEIGHT_STANDARD_YT = 640;

        float WIDTH_AVT_YT = HEIGHT_STANDARD_YT * UICamera.mainCamera.aspect;
        float HEIGHT_AVT_YT = HEIGHT_STANDARD_YT;
        float AVT_6H_H = 160;
        float AVT_W = 120;
        
        float AVT_DISTANT_X = (WIDTH_AVT_YT - 240 - 4 * AVT_W) / (3);
        int PADDING_BOTTOM = 70;
        Vector2 vtReturn = new Vector2(0,0);
        if (sittingPos == 0) {
            vtReturn.x=0;
            vtReturn.y= -(HEIGHT_STANDARD_YT- PADDING_BOTTOM - HEIGHT_AVT_YT/2 - AVT_6H_H/2);
        } else if (sittingPos == 1) {
            vtReturn.x = -(WIDTH_AVT_YT-PADDING_TOP-WIDTH_AVT_YT/2-AVT_W/2); 
            vtReturn.y=0; 
        } else if (sittingPos == 2) {
            vtReturn.x = - AVT_DISTANT_X/2 - AVT_DISTANT_X;
            vtReturn.y = HEIGHT_AVT_YT - PADDING_TOP - HEIGHT_AVT_YT/2 -   AVT_6H_H/2;
        } else if (sittingPos == 3) {
            vtReturn.x = AVT_DISTANT_X/2 + AVT_DISTANT_X ;
            vtReturn.y = HEIGHT_AVT_YT - PADDING_TOP - HEIGHT_AVT_YT/2 -   AVT_6H_H/2;
        } else if (sittingPos == 4) {
            vtReturn.x = (WIDTH_AVT_YT-PADDING_TOP-WIDTH_AVT_YT/2 - AVT_W/2-20);
            vtReturn.y = 0;
        }
        return vtReturn;
    }
    
    /// <summary>
    /// Label for an ACT_ code; the blind and continue codes, like any unknown code, give an empty
    /// string.
    /// </summary>
    public string GetActionName (int action)
    {
        switch (action) {
        case ACT_CHECK:
            return TXT_ACTION_CHECK;
        case ACT_CALL:
            return TXT_ACTION_CALL;
        case ACT_BET:
            return TXT_ACTION_BET;
        case ACT_RAISE:
            return TXT_ACTION_RAISE;
        case ACT_FOLD:
            return TXT_ACTION_FOLD;
        default:
            return string.Empty;
        }
    }
	
	
	/// <summary>
	/// After the delay, if the user is seated and holds at least five cards, findMaxType's result
	/// is split: the first item is the rank and the rest are the cards to highlight. Example: [t,
	/// a, b, c, d, e] highlights a to e.
	/// </summary>
	public IEnumerator GetCardTypeOnDealCommon(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(srv6hPos != -1)
		{
			List<int>myCards = mDeck.GetLstMyCard(srv6hPos);
			foreach(int id in myCards)
			{
				Debug.Log("my card ="+id);
			}
			bool get=true;
			if(myCards.Count>=5 && get)
			{
				List<int>rs=PokerData.findMaxType(myCards);
                
				List<int>r = rs.GetRange(1,rs.Count-1);

                Debug.Log("resuld count ="+rs.Count+" - type= "+rs[0] );
				mDeck.SetMyCardSelected(srv6hPos, r);
			}
		}
    }
    public void chooseCard(int cardId){
        // Sends the picked card id to the server.
        BemContext.GetInstance().session.xitoChooseCard(cardId);
    }

    //nhan vao ban
    private void PlayerJoin (PokerPlayer bp)
    {
        // Adds the record without a duplicate check and fills in its seat avatar.
        mArrPokerPlayer.Add (bp);
        ShowInfoOnAvatar (bp);
    }
}
