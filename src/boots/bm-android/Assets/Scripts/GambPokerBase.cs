/*
 * Runs the client side of a multi-seat poker table in a Unity scene built with NGUI. Server events
 * reach OnDispatch, which updates the seated PokerPlayer list in mArrPokerPlayer. That list drives
 * the avatar objects, found by name from server seat numbers, the PokerDeck card and chip
 * animations, the EffectPokerPanel effects and the ActionButtonGroup buttons. Player choices go
 * back through the BemContext session. The seat view is rotated so the local player's server seat,
 * kept in srv6hPos, is drawn at the bottom, and that value is passed to every deck and effect
 * call. When a hand ends, onQueue is raised and later events wait in eventsQueue until
 * DoActionQueue replays them, which is timed to fall inside the end-of-hand animation timeline.
 */
using System.Collections.Generic;
using bem.proto;
using UnityEngine;
using System.Collections;
using System;

//base for gamb 4
public abstract class GambPokerBase : GambCommon
{
    /// <summary>
    /// Dialog id given to ShowConfirmBox in ProcessRequestLeaveTable; ConfirmBoxClose compares
    /// against it so that only a yes on this dialog leaves the table.
    /// </summary>
    const int BOX_CONFIRM_QUIT = 1;
    /// <summary>
    /// NGUI draws panels with a higher depth over those with a lower one, so SetupLayout gives the
    /// action-button panel this depth to draw it over lower-depth panels.
    /// </summary>
    const int DEPTH_ACTION_PANEL = 20;

	/// <summary>
	/// Relative slot 0 in getPosOnScreenBySittingPos, the bottom-centre place; layoutAvatar maps
	/// the seat in srv6hPos onto it.
	/// </summary>
	public const int POS_6H = 0;
   public const int GROUP_TEST = 7;
    /// <summary>
    /// Button-group ids for ActionButtonGroup. SetOnTurn shows GROUP_PLAY on the local player's
    /// turn and GROUP_WAITING while the player holds cards between turns. GROUP_NONE hides the
    /// buttons after a fold, a stand-up or the end of a hand.
    /// </summary>
    public const int GROUP_PLAY = 0;
    public const int GROUP_NONE = -1;
    public const int GROUP_WAITING = 1;

    public const int ACTION_TEST = 11;
    /// <summary>
    /// Buttons in GROUP_WAITING that work as toggles; their background is switched back to
    /// "btn_uncheck" once SetOnTurn or MatchResetGame clears the matching flag.
    /// </summary>
    public const int ACTION_CALL_ANY = 14;
    public const int ACTION_CHECK_OR_FOLD = 15;
    public const int ACTION_TEST_CHIA_BAI = 12;

    /// <summary>
    /// Button ids inside GROUP_PLAY. SetOnTurn and HidePanelRaise rewrite the labels of
    /// ACTION_CHECK_OR_CALL and ACTION_RAISE_OR_BET to match what the server offers on that turn.
    /// </summary>
    public const int ACTION_FOLD = 0;
    public const int ACTION_CHECK_OR_CALL = 1;
    public const int ACTION_RAISE_OR_BET = 2;
    public const int ACTION_OK = 3;

    /// <summary>
    /// Server action codes found in the turn vectors of events 269 and 270. In the last-action
    /// part, CALL, BET and RAISE carry one extra amount; in the next-action list, CALL and RAISE
    /// are each followed by one amount and BET is not.
    /// </summary>
    public const int ACT_SMALL_BLIND = 1;
    public const int ACT_BIG_BLIND = 2;
    public const int ACT_CHECK = 3;
    public const int ACT_CALL = 4;
    public const int ACT_BET = 5;
    public const int ACT_RAISE = 6;
    public const int ACT_FOLD = 7;
    public const int ACT_CONTINUE = 8;

    /// <summary>
    /// Text shown on avatars and buttons; GetActionName maps the ACT_ codes to these labels.
    /// </summary>
    public const string TXT_DEALER = "Dealer";
    public const string TXT_SMALL_BLIND = "Cược thấp";
    public const string TXT_BIG_BLIND = "Cược cao";
    public const string TXT_ACTION_OK = "Đồng ý";
    public const string TXT_ACTION_FOLD = "Bỏ bài";
    public const string TXT_ACTION_CHECK = "Xem bài";
    public const string TXT_ACTION_CALL = "Theo";
    public const string TXT_ACTION_RAISE = "Thêm cược";
    public const string TXT_ACTION_BET = "Cược";
    public const string TXT_ALL_IN = "Tất tay";
    public const string TXT_CALL_ANY = "Theo mọi cược";
    public const string TXT_CHECK_OR_FOLD = "Xem/Bỏ";

    /// <summary>
    /// When firstTime is true, PlayerChangeReadyStatus ignores ready updates. iHaveCard is set by
    /// the deal event when the local player is dealt in, and cleared on that player's fold,
    /// stand-up or the end of the hand. It decides whether leaving asks for confirmation and
    /// whether the waiting buttons appear.
    /// </summary>
    protected bool firstTime = false;
    protected bool iHaveCard = false;
    /// <summary>
    /// Flipped by host menu button 5; the new value is sent to the server at once.
    /// </summary>
    protected bool quickPlay =  false;

    protected EffectPokerPanel mEffectPanel;
    protected ActionButtonGroup mActionGroup;
    // GamePoker9's names for the same things
    protected EffectPokerPanel mEffectPoker { get { return mEffectPanel; } set { mEffectPanel = value; } }
    /// <summary>
    /// Getter only, so this alias cannot replace the group; SetupLayout is what creates it.
    /// </summary>
    protected ActionButtonGroup mActionBtnGroup { get { return mActionGroup; } }
    protected bool isGamePlaying;
    protected string mCurrentTurnUser;
    /// <summary>
    /// Non-generic list of PokerPlayer objects for occupied seats. PlayerJoin creates it on first
    /// use. Both GetPlayer overloads return null while it is missing, but the other loops over it
    /// expect it to exist already.
    /// </summary>
    protected System.Collections.ArrayList mArrPokerPlayer;

    /// <summary>
    /// posToAvatar is read by PlayerChangeReadyStatus with a boxed int server seat as key, and the
    /// value is cast to GameObject.
    /// </summary>
    protected Hashtable usernameToAvatar = new Hashtable();
    protected Hashtable posToAvatar = new Hashtable();
    protected Hashtable posToInvite = new Hashtable();

    /// <summary>
    /// Compared with the local username in AmIHost.
    /// </summary>
    protected string hostName = string.Empty;
    
    /// <summary>
    /// Used as a horizontal inset for side seats in getPosOnScreenBySittingPos.
    /// </summary>
    public int PADDING_TOP = 20;
    public int PADDING_LEFT = 10;
    public int PADDING_RIGHT = 10;
    /// <summary>
    /// Avatar objects are looked up by this prefix plus the server seat; seat 3 becomes "Avatar_3".
    /// </summary>
    public string PREFIX_AVATAR = "Avatar_";
    /// <summary>
    /// Sets the buy-in range in ClickOnAvatar: the minimum is 20 times this value and the maximum
    /// is 400 times it, capped at the balance.
    /// </summary>
    public long mBlind;
    public PokerDeck mDeck;
    /// <summary>
    /// Hand-rank labels indexed by the cardType value in MatchDoShowDown; with ten entries, the
    /// valid indexes are 0 to 9.
    /// </summary>
    public List<string> types = new List<string>(new string[] { "Bài cao", "Một đôi", "Hai đôi", "Ba lá", "Sảnh", "Đồng chất", "Cù lũ", "Tứ quý", "Sảnh đồng chất", "Sảnh chúa" });
    /// <summary>
    /// Events buffered while onQueue is true; DoActionQueue replays them in arrival order and
    /// removes them.
    /// </summary>
    public List<KEvent> eventsQueue = new List<KEvent>();
    public long bigBlind = 0;

    /// <summary>
    /// State written by SetOnTurn for the current turn. actionRaiseIsBet chooses PokerBet or
    /// PokerRaise in BetOrRaise and the restored label in HidePanelRaise. onRaiseIsAllIn is set
    /// when the minimum raise reaches the player's stack.
    /// </summary>
    public bool actionRaiseIsBet = false;
    public bool actionRaiseOrBetIsOk = false;
    public bool actionCallIsCheck = false;
    public bool onRaiseIsAllIn = false;
    /// <summary>
    /// Last non-negative minimum raise read after ACT_RAISE; it keeps its earlier value when the
    /// server sends a negative amount.
    /// </summary>
    public long minRaise = 0;
    public bool onQueue = false;
    /// <summary>
    /// Pre-selections made while waiting. On the local player's next turn, SetOnTurn acts on them
    /// and clears them, and MatchResetGame clears both between hands.
    /// </summary>
    public bool actionCheckOrFoldChecked = false;
    public bool actionCallAnyChecked = false;

    /// <summary>
    /// Server seat drawn at bottom centre, passed to the deck and effect panel so they can turn
    /// server seats into screen slots. It is 0 until the local player buys in.
    /// </summary>
    public int srv6hPos = 0;

    /// <summary>
    /// -1 means no dealer marker. PokerDealer sets it, layoutAvatar re-applies it after rotating
    /// seats, and MatchResetGame clears it.
    /// </summary>
    public int dealerPosition = -1;
    /// <summary>
    /// Seat picked by clicking an empty avatar, held until the PanelBuyIn callback sends it with
    /// the chosen amount.
    /// </summary>
    private int lastPosition = -1;

    public string poker_wait_next_game = "Ván bài sẽ bắt đầu trong giây lát.";
    public string poker_wait_next_game_2 = "Bàn đang chơi. Hãy chờ ít phút.";
    public string poker_wait_and_sit = "Hãy chọn vị trí để ngồi xuống bàn chơi.";
    public string poker_wait_player_to_play_next_game = "Hãy đợi người khác vào bàn để ván chơi bắt đầu";
    /// <summary>
    /// Turned on when the local player's buy-in arrives and off when that player's stand-up event
    /// arrives.
    /// </summary>
    public GameObject goBtnStandUp;

    protected GambPokerBase() { }

    /// <summary>
    /// Keeps the device screen awake for the whole table session, then runs the base start-up
    /// before SetupLayout so the base state is ready first.
    /// </summary>
    public override void Start()
    {
        // screen sleep time "Never Sleep", it mean never turn off screen
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        base.Start();
        
        
        SetupLayout();
    }

    /// <summary>
    /// Creates a new child of "UI Root" with its own UIPanel and ActionButtonGroup, which
    /// mActionGroup then points to. It sets a 15-second countdown on the avatars it finds. If
    /// StaticData holds a stored event, it is dispatched here, after the action group exists,
    /// because the handlers use that group.
    /// </summary>
    protected void SetupLayout()
    {
        GameObject UIRoot = GameObject.Find("UI Root");
        GameObject goPanelActionButton = NGUITools.AddChild(UIRoot);
        goPanelActionButton.name = "PanelGameAction";
        UIPanel p = goPanelActionButton.AddComponent<UIPanel>();
        p.depth = DEPTH_ACTION_PANEL;
        mActionGroup = goPanelActionButton.AddComponent<ActionButtonGroup>();
        float time = 15;
        Debug.Log("------ set time:" + time);
        SetAvatarRunTime(time);

        if (StaticData.kEventTimePlay != null)
        {
            OnDispatch(StaticData.kEventTimePlay);
        }
    }


    /// <summary>
    /// Callback set on each avatar by layoutAvatar. For an empty seat, a player who is not seated
    /// stores the seat and opens the buy-in slider; a seated player asks the server for the invite
    /// list instead. For an occupied seat, it opens the player-info popup with that avatar's
    /// texture and hides the make-friend button when the local user has no seat.
    /// </summary>
    protected void ClickOnAvatar(bool isSitDown, int srvPos)
    {
        Debug.Log("--------pos =" + isSitDown + "|" + srvPos);
        if (isSitDown)
        {
            PokerPlayer p = GetPlayer(BemContext.GetInstance().mInfo.username);
            if (p == null)
            {
                lastPosition = srvPos;
                // Example: with mBlind 100 and a balance of 30000, the maximum 40000 is capped to
                // 30000 and the minimum stays 2000.
                long max = mBlind * 400;
                if (max > BemContext.GetInstance().mInfo.GetBalance())
                {
                    max = BemContext.GetInstance().mInfo.GetBalance();
                }
                ShowPanelBuyin("Tài khoản hiện tại: " + BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.GetBalance()), mBlind * 20, max, BuyIn);
            }
            else
            {
                // An empty seat clicked by a player who already sits is used to invite someone
                // rather than to move.
                BemContext.GetInstance().session.RequestListInvite();
            }
        }
        else
        {   
            BasePlayer p = GetPlayer(srvPos);
            if (p != null)
            {
                GameObject goRootUI = GameObject.Find("UI Root");
                if (goRootUI == null)
                {
                    return;
                }
                // Scans the whole list for the local user; the result only controls whether the
                // make-friend button stays visible.
                bool isInTable = false;
                foreach (BasePlayer bp in mArrPokerPlayer)
                {
                    if (IsMe(bp.username))
                    {
                        isInTable = true;
                    }
                }
                UnityEngine.Object playerInfoPopup = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));

                    GameObject goPlayerInfoPopuup = NGUITools.AddChild(goRootUI, (GameObject)playerInfoPopup);
                    GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
                    // The popup is created before this check, so when the avatar object is missing
                    // it stays on screen without player data.
                    if (goAvatar != null)
                    {
                        AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                        Texture2D t = avtScript.textureAvt;
                        PanelPlayerInfo ppi = goPlayerInfoPopuup.GetComponent<PanelPlayerInfo>();
                        ppi.SetPlayerInfo(p, false, t);

                        if (!isInTable)
                        {
                            ppi.HideBtnMakeFriend();
                        }
                    }
                
            }
        }
    }

    /// <summary>
    /// Buy-in slider callback: sends the chosen amount together with the seat stored by
    /// ClickOnAvatar.
    /// </summary>
    void BuyIn(long koin)
    {
        BemContext.GetInstance().session.PokerBuyIn(koin, lastPosition, 1);
    }

    /// <summary>
    /// Loads the PanelBuyIn prefab under "UI Root" and gives it the title, slider range and
    /// callback; it returns without a panel when the root is missing.
    /// </summary>
    protected void ShowPanelBuyin(string strTitle, long min, long max, PanelBuyIn.KoinSelectDelegate callback)
    {
        GameObject goRootUI = GameObject.Find("UI Root");
        if (goRootUI == null)
        {
            return;
        }
        UnityEngine.Object panelBuyin = Resources.Load("PanelBuyIn", typeof(UnityEngine.Object));

        GameObject goPanelBuyIOb = NGUITools.AddChild(goRootUI, (GameObject)panelBuyin);
        PanelBuyIn pBuyIn = goPanelBuyIOb.GetComponent<PanelBuyIn>();
        pBuyIn.SetSliderMinMax(strTitle, min, max, callback);
    }

    /// <summary>
    /// Live raise-slider panel. After Destroy, the field still points at the object, and Unity's
    /// overloaded equality then treats it as null, which BetOrRaise and HidePanelRaise rely on.
    /// </summary>
    GameObject panelRaise = null;

    /// <summary>
    /// Drops the OK state and, when the play group is showing, puts the raise button label back to
    /// Bet or Raise according to actionRaiseIsBet. It then destroys the slider panel if one is
    /// open.
    /// </summary>
    protected void HidePanelRaise()
    {

        actionRaiseOrBetIsOk = false;
        if (mActionGroup.mCurrentGroup == GROUP_PLAY)
        {
            if (actionRaiseIsBet)
            {
                mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET);
            }
            else
            {
                mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_RAISE);
            }
        }
        if (panelRaise != null)
        {
            UnityEngine.Object.Destroy(panelRaise);
        }
    }

    /// <summary>
    /// Sends the slider value as a bet or a raise according to actionRaiseIsBet; it does nothing
    /// when no raise panel is open.
    /// </summary>
    protected void BetOrRaise()
    {
        if (panelRaise != null)
        {
            PanelRaise p = panelRaise.GetComponent<PanelRaise>();
            PokerPlayer pp = GetPlayer(BemContext.GetInstance().mInfo.username);
            long blindToDisplay = pp.currentBlind;
            long value = p.GetSliderValue();
            if (actionRaiseIsBet)
            {
                BemContext.GetInstance().session.PokerBet(value);
            }
            else
            {
                BemContext.GetInstance().session.PokerRaise(value);
            }
        }
    }

    /// <summary>
    /// Adds the PanelRaise prefab under the right-hand avatar panel and stores it in panelRaise for
    /// BetOrRaise and HidePanelRaise. If that panel path does not exist, no slider appears.
    /// </summary>
    protected void ShowPanelRaise(long min, long max, PanelRaise.HidePanelCallBack hidePanelCallBack)
    {
        GameObject goRootUI = GameObject.Find("UI Root/PanelAvatar/PanelRight");
        if (goRootUI == null)
        {
            return;
        }
        UnityEngine.Object panelRaiseO = Resources.Load("PanelRaise", typeof(UnityEngine.Object));

        panelRaise = NGUITools.AddChild(goRootUI, (GameObject)panelRaiseO);
        PanelRaise pRaise = panelRaise.GetComponent<PanelRaise>();
        pRaise.SetSliderMinMax(min, max, hidePanelCallBack);
    }

    /// <summary>
    /// Linear search returning the first player whose username matches; it returns null when the
    /// list is missing or nobody matches.
    /// </summary>
    public PokerPlayer GetPlayer(string username)
    {        
        if (mArrPokerPlayer == null)
        {
            return null;
        }
        foreach (PokerPlayer bp in mArrPokerPlayer)
        {
            if (username == bp.username)
            {
                return bp;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search keyed by server seat; the blind, money and turn handlers use it to reach a
    /// seat's PokerPlayer.
    /// </summary>
    public PokerPlayer GetPlayer(int srvPos)
    {
        if (mArrPokerPlayer == null)
        {            
            return null;
        }
        foreach (PokerPlayer bp in mArrPokerPlayer)
        {
            if (srvPos == bp.serverPos)
            {                
                return bp;
            }
        }
        return null;
    }

	/// <summary>
	/// Returns null when no player sits at srvPos. SetOnTurn passes that result straight to IsMe
	/// for empty or unknown seats.
	/// </summary>
	public string GetPlayerUsername(int srvPos)
	{
		foreach (PokerPlayer bp in mArrPokerPlayer) {
			if(bp.serverPos == srvPos)
			{
				return bp.username;
			}
			           
		}
		return null;
	}

    /// <summary>
    /// Walks a fixed nine avatar names whatever the table size and skips names with no object, so a
    /// five-seat scene only changes Avatar_0 to Avatar_4.
    /// </summary>
    protected void HideAllAvatar()
    {
        Debug.Log ("--------hide all avatar");
        for (int i = 0; i < 9; i++)
        {
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i);
            if (goAvatar != null)
            {                
                AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                avtScript.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
        }
    }

    /// <summary>
    /// Marks all nine avatar slots, where they exist, as seats that can be picked.
    /// </summary>
    protected void SetAllAvatarOnSit()
    {
        Debug.Log ("--------SetAllAvatarOnSit");
        for (int i = 0; i < 9; i++)
        {
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i);
            if (goAvatar != null)
            {
                AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                avtScript.setStatus(AvatarPokerScript.STATUS_SITTING);
            }
        }
    }

    /// <summary>
    /// Gives every existing avatar the same countdown length; SetupLayout passes 15 seconds.
    /// </summary>
    protected void SetAvatarRunTime(float time)
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i);
            if (goAvatar != null)
            {
                AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
				avtScript.SetTotalTimeRun(time);
            }
        }
    }

    /// <summary>
    /// Stops the countdown ring on every avatar; SetOnTurn calls it before starting the next
    /// player's ring, so only one ring runs.
    /// </summary>
    protected void StopAllAvatarRunTime()
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i);
            if (goAvatar != null)
            {
                AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                avtScript.StopTimeCircle();
            }
        }
    }

    /// <summary>
    /// Starts the ring only when the avatar's stored srvPos matches. That stored value is written
    /// by layoutAvatar, so rings start only after a layout pass.
    /// </summary>
    protected void StartAvatarRunTime(int srvPos)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar != null)
        {
            AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();

            if (avtScript.srvPos == srvPos)
            {
                avtScript.RunTimeCicle();
            }
        }
    }

    /// <summary>
    /// Counterpart of StartAvatarRunTime with the same srvPos match before stopping a single ring.
    /// </summary>
    protected void StopAvatarRunTime(int srvPos)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar != null)
        {
            AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();

            if (avtScript.srvPos == srvPos)
            {
                avtScript.StopTimeCircle();
            }
        }
    }

    /// <summary>
    /// A player holding cards gets a confirmation dialog, and ConfirmBoxClose finishes the leave.
    /// Otherwise the leave request is sent, a loading box is shown and the table list scene loads
    /// at once.
    /// </summary>
    protected override void ProcessRequestLeaveTable()
    {
        if (iHaveCard)
        {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?", "Bạn đang thoát khỏi bàn chơi");
        }
        else
        {
            BemContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("SceneTables");
        }
    }

    /// <summary>
    /// Ignores other dialog ids and the no answer; a yes on the quit dialog runs the same leave
    /// steps as the path without cards.
    /// </summary>
    public void ConfirmBoxClose(int boxId, bool yesClick)
    {
        if (boxId == BOX_CONFIRM_QUIT && yesClick)
        {
            BemContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
            Application.LoadLevel("SceneTables");
        }
    }

    /// <summary>
    /// Switches the seat's avatar to the normal state and fills it from the player's fields;
    /// nothing happens if no avatar has that seat number.
    /// </summary>
    protected void ShowInfoOnAvatar(PokerPlayer bp)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + bp.serverPos);
        Debug.Log("-----------join table = " + bp.serverPos);
        if (goAvatar != null)
        {
            AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
            avtScript.setStatus(AvatarPokerScript.STATUS_NORMAL);
            avtScript.SetAvatarInfo(bp.serverPos, bp.screenName, bp.username, bp.avatarName, bp.pokerMoney, bp.vipLevel, bp.gender);
        }
    }

    /// <summary>
    /// Host menu callback. Id 4 opens a player-count picker, id 3 a password input and id 5 flips
    /// quick-play mode. Other ids only log.
    /// </summary>
    protected virtual void ButtonActionHostClick(int btnId)
    {
        Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
        switch (btnId)
        {
			case 4:{
				GameObject UIRoot = GameObject.Find("UI Root");
				if (UIRoot == null) {
					return;
				}
				List<ActionItem> listItem = new List<ActionItem>();
				
				
				// Items for 2, 3 and 4 players carry the count as a boxed int, which
				// SelectionSetPlayerClick casts back before sending.
				for (int i = 2; i <= 4; i++) {					
					listItem.Add(new ActionItem(-1,i+" người chơi",i));
				}
				
				
				
				UnityEngine.Object panelSel = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
				
				GameObject goPanelSelectionOb = NGUITools.AddChild(UIRoot, (GameObject)panelSel);
				PanelSelection pSelection = goPanelSelectionOb.GetComponent<PanelSelection>();
				pSelection.mSelectionItemClick = SelectionSetPlayerClick;
				pSelection.SetListActionItem("Số người chơi",listItem);
				break;
			}
			case 3:
			{
                GameObject goRootUI = GameObject.Find("UI Root");
                if (goRootUI == null)
                {
                    return;
                }
                UnityEngine.Object panelPassword = Resources.Load("PanelPassword", typeof(UnityEngine.Object));

                GameObject goPanelPasswordOb = NGUITools.AddChild(goRootUI, (GameObject)panelPassword);
                PanelPassword pPassword = goPanelPasswordOb.GetComponent<PanelPassword>();
                pPassword.mPasswordInputDone = TablePasswordSet;
                pPassword.SetTitle("Đặt mật khẩu");
                break;
			}
			case 5:
            {
				quickPlay = !quickPlay;
				
				
				BemContext.GetInstance().session.SetQuickPlayMode (quickPlay);
                break;
            }
        }
    }

    /// <summary>
    /// Adds PanelHostMenu under the popup's right anchor and routes its buttons to
    /// ButtonActionHostClick; it does nothing if the anchor is missing.
    /// </summary>
    protected void ShowHostActionMenu()
    {
        GameObject goAnchorRight = GameObject.Find("PanelPopup/AnchorRight");
        if (goAnchorRight == null)
        {
            return;
        }
        UnityEngine.Object hostPanelMenuOb = Resources.Load("PanelHostMenu", typeof(UnityEngine.Object));

        GameObject goPanelGambHostMenu = NGUITools.AddChild(goAnchorRight, (GameObject)hostPanelMenuOb);
        PanelHostMenu script = goPanelGambHostMenu.GetComponent<PanelHostMenu>();
        script.callback = ButtonActionHostClick;
    }

    /// <summary>
    /// When the local user is seated, the emptied avatar is hidden. For a user without a seat, it
    /// becomes a pickable seat. The deck then drops any dealer marker at that seat, even when no
    /// avatar object was found.
    /// </summary>
    protected void PlayerLeaveTable(int srvPos)
    {
        Debug.Log("PlayerLeaveTable = " + srvPos);
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar != null)
        {
            AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
            bool isInTable = false;
            foreach (PokerPlayer bp in mArrPokerPlayer)
            {
                if (IsMe(bp.username))
                {
                    isInTable = true;
                }
            }
            if (isInTable)
            {
                avtScript.setStatus(AvatarPokerScript.STATUS_HIDDEN);
            }
            else
            {
                avtScript.setStatus(AvatarPokerScript.STATUS_SITTING);
            }
        }

        mDeck.RemoveDealerWhenPlayerLeave(srvPos);
    }

    protected void CheckShowInvite()
    {
        int[] inviteArray = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        
    }

    /// <summary>
    /// True when the local username equals hostName.
    /// </summary>
    protected bool AmIHost()
    {
        if (BemContext.GetInstance().mInfo.username == hostName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching player's seat, skips null entries, and returns -1 when the
    /// username is not seated.
    /// </summary>
    public int GetServerPositionFromUsername(string username)
    {
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (p != null)
            {
                if (p.username.Equals(username))
                {
                    return p.serverPos;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Shows the ready mark for a username through posToAvatar. It does nothing while firstTime is
    /// set, and it expects the player to be seated with an avatar stored for that seat.
    /// </summary>
    protected virtual void PlayerChangeReadyStatus(string username, bool ready)
    {
        if (firstTime)
        {
            return;
        }
        int pos = GetServerPositionFromUsername(username);

        GameObject goAvatar = (GameObject)posToAvatar[pos];
        AvatarPokerScript script = goAvatar.GetComponent<AvatarPokerScript>();
        script.SetReady(ready);
    }

    /// <summary>
    /// Asks the avatar at srvPos to show the player's name again in place of a status;
    /// MatchResetGame uses it to clear blind and action labels.
    /// </summary>
    protected void SetNameOnAvatar(int srvPos)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar == null)
        {
            return;
        }
        AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
        avtScript.SetNameOnAvatar();
    }

    /// <summary>
    /// Puts a status string on the avatar at srvPos, such as a blind label, an action name or a
    /// hand-rank label; it is skipped when there is no such avatar.
    /// </summary>
    protected void SetStatusOnAvatar(int srvPos, string strStt)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar == null)
        {
            return;
        }
        AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
        avtScript.SetStatus(strStt);
    }

    /// <summary>
    /// currentBlind is what the seat has put in during the current betting round. SetOnTurn
    /// subtracts it to find new chips and the call cost, and ChipToCommonPot resets it to 0.
    /// </summary>
    protected void UpdatePlayerCurrentBlind(int srvPos, long currentBlind)
    {
        PokerPlayer pp = GetPlayer(srvPos);
        if (pp != null)
        {
            pp.currentBlind = currentBlind;
        }
    }

    /// <summary>
    /// Updates the chip count on the avatar and then in the model. Because of the early return, the
    /// model is left unchanged when no avatar object exists for the seat.
    /// </summary>
    protected void UpdatePlayerPokerMoney(int srvPos, long pokerMoney)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar == null)
        {
            return;
        }
        AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
        avtScript.SetKoin(pokerMoney);

        PokerPlayer pp = GetPlayer(srvPos);
        if (pp != null)
        {
            pp.pokerMoney = pokerMoney;
        }
    }

    /// <summary>
    /// Like UpdatePlayerPokerMoney, but it also stores the account balance. When the seat belongs
    /// to the local user, the shared BemContext balance is updated as well.
    /// </summary>
    protected void UpdatePlayerBalance(int srvPos, long pokerMoney, long balance)
    {
        GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + srvPos);
        if (goAvatar == null)
        {
            return;
        }
        AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
        avtScript.SetKoin(pokerMoney);

        PokerPlayer pp = GetPlayer(srvPos);
        if (pp != null)
        {            
            pp.balance = balance;
            pp.pokerMoney = pokerMoney;
        }
        if (pp != null && IsMe(pp.username))
        {
            BemContext.GetInstance().mInfo.SetBalance(balance);
        }
    }

    /// <summary>
    /// Invite list callback; the tag is the username string set in the event 141 handler.
    /// </summary>
    protected void SelectionInviteClick(object tag)
    {
        string jTag = (string)tag;
        Debug.Log("------------ Invite : " + jTag);
        BemContext.GetInstance().session.InvitePlayer(jTag);
    }

    /// <summary>
    /// Password panel callback; the text goes to the server unchanged.
    /// </summary>
    protected void TablePasswordSet(string pwd)
    {
        BemContext.GetInstance().session.SetTablePwd(pwd);
    }

    protected void SelectionSetPlayerClick(object tag)
    {
        int jTag = (int)tag;
        BemContext.GetInstance().session.SetNumPlayer(jTag);
    }

    /// <summary>
    /// Kick list callback; the tag is the username set in ShowKickDialog.
    /// </summary>
    protected void SelectionKickPlayerClick(object tag)
    {
        string jTag = (string)tag;
        BemContext.GetInstance().session.KickPlayer(jTag);
    }

    /// <summary>
    /// Builds a pick list of every player except the local user, showing the screen name or the
    /// username when the screen name is empty. It returns without UI for a null or empty list or
    /// when only the local user is in it.
    /// </summary>
    protected void ShowKickDialog(System.Collections.ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0)
        {
            return;
        }
        GameObject goRootUI = GameObject.Find("UI Root");
        if (goRootUI == null)
        {
            return;
        }
        List<ActionItem> listItem = new List<ActionItem>();
        foreach (BasePlayer p in lstPlayer)
        {
            string name = p.screenName;
            if (p.username == BemContext.GetInstance().mInfo.username)
            {
                continue;
            }
            if (name == null || name == string.Empty)
            {
                name = p.username;
            }
            listItem.Add(new ActionItem(-1, name, p.username));
        }

        if (listItem.Count == 0)
        {
            return;
        }


        UnityEngine.Object panelSel = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
        GameObject goPanelSelectionOb = NGUITools.AddChild(goRootUI, (GameObject)panelSel);
        PanelSelection pSelection = goPanelSelectionOb.GetComponent<PanelSelection>();
        pSelection.mSelectionItemClick = SelectionKickPlayerClick;
        pSelection.SetListActionItem("Mời chơi", listItem);
    }

    /// <summary>
    /// For the local user, it clears that seat's cards and dealer marker, removes the player and
    /// offers the free seats again. For another user, it runs the same cleanup as a table leave.
    /// Either way, the local user's action buttons are hidden afterwards.
    /// </summary>
    public void PokerPlayerStandUp(string username)
    {
        Debug.Log("PokerPlayerStandUp =" + username);
        if (IsMe(username))
        {
            for (int i = 0; i < mArrPokerPlayer.Count; i++)
            {
                if (((PokerPlayer)mArrPokerPlayer[i]).username.Equals(BemContext.GetInstance().mInfo.username))
                {
                    mDeck.ClearCard(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(((PokerPlayer)mArrPokerPlayer[i]).serverPos);
                    mArrPokerPlayer.RemoveAt(i);
                }                
            }
            ShowSittingChoice();
        }
        else
        {
            for (int i = 0; i < mArrPokerPlayer.Count; i++)
            {
                PokerPlayer pp = (PokerPlayer)mArrPokerPlayer[i];
                if (pp.username.Equals(username))
                {
                    PlayerLeaveTable(pp.serverPos);
                    mDeck.ClearCard(pp.serverPos);
                    mDeck.RemoveDealerWhenPlayerLeave(pp.serverPos);
                    mArrPokerPlayer.Remove(pp);
                }
            }
        }
        if (IsMe(username))
        {
            mActionGroup.SetActiveGroup(GROUP_NONE);
        }
    }

    /// <summary>
    /// Seat count is 9 when StaticData.maxPlayer is 9 and 5 otherwise. Every seat number with no
    /// player gets its avatar switched to the pickable state.
    /// </summary>
    public void ShowSittingChoice()
    {
        int sittingPosNumber = 5;

        if (StaticData.maxPlayer == 9)
        {
            sittingPosNumber = 9;
        }
        for (int i = 0; i < sittingPosNumber; i++)
        {
            bool isFound = false;
            for (int j = 0; j < mArrPokerPlayer.Count; j++)
            {
                if (((PokerPlayer)mArrPokerPlayer[j]).serverPos == i)
                {
                    isFound = true;
                }
            }
            if (!isFound)
            {

                GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + i);
                if (goAvatar != null)
                {
                    AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                    avtScript.setStatus(AvatarPokerScript.STATUS_SITTING); 
                }
            }
        }
    }

    /// <summary>
    /// Rotates the table so server seat srvPosOf6h sits in slot 0. It wires each avatar's click
    /// callback and server seat, tells the deck about the mapping, moves the avatar and re-applies
    /// the dealer marker. Every avatar name from 0 to seat count minus 1 must exist, because the
    /// found object is used directly.
    /// </summary>
    public void layoutAvatar(int srvPosOf6h)
    {
        int sittingPosNumber = 5;
        if (StaticData.maxPlayer == 9)
        {
            sittingPosNumber = 9;
        }
        this.srv6hPos = srvPosOf6h;

        for (int sittingPos = 0; sittingPos < sittingPosNumber; sittingPos++)
        {
            // Relative slot equals server seat minus the bottom seat, wrapped by the seat count.
            // With 9 seats and bottom seat 3, seat 5 maps to 2 and seat 1 maps to -2 + 9 = 7.
            int sittingPosOn6h = sittingPos - srvPosOf6h;
            if (sittingPosOn6h < 0)
            {
                sittingPosOn6h += sittingPosNumber;
            }
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + sittingPos);
            Debug.Log("-------- old pos:"+goAvatar.transform.localPosition.x);
            Vector2 pos = getPosOnScreenBySittingPos(sittingPosOn6h);



            Debug.Log("-------- new pos:"+pos.x);
            AvatarPokerScript avatar = goAvatar.GetComponent<AvatarPokerScript>();
            avatar.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            avatar.srvPos = sittingPos;
            Debug.Log("------move to =" + PREFIX_AVATAR + sittingPos + "---" + sittingPosOn6h + "||" + pos.x + "|" + pos.y);
            mDeck.xoayUser(sittingPos, sittingPosOn6h,pos, false);

            if(dealerPosition != -1)
            {
                mDeck.SetPokerDealer(srv6hPos,dealerPosition);
            }
			avatar.MoveTo(pos);
		  
        }
    }

    /// <summary>
    /// Adds the newly bought-in player from the protocol object and shows them on their avatar.
    /// When the buyer is the local user, that seat becomes the bottom seat, the table is laid out
    /// again and the stand-up button appears. After the local user's buy-in, avatars in status 2
    /// are switched to status 1.
    /// </summary>
    public void PokerBuyIn(GambPlayer playerProto)
    {
        PokerPlayer newPlayer = new PokerPlayer(playerProto.username, playerProto.screenName, playerProto.seatPosition, playerProto.balance, playerProto.balanceVip, (playerProto.isPlaying == 1), (playerProto.isHost == 1),playerProto.gender,
                                                       playerProto.imgAvatar, playerProto.quiter);
        newPlayer.serverPos = playerProto.seatPosition;
        newPlayer.pokerMoney = playerProto.pokerMoney;
        newPlayer.currentBlind = playerProto.pokerPotMoney;
        newPlayer.pokerStatus = playerProto.pokerStatus;
        newPlayer.serverPos = playerProto.seatPosition;
        newPlayer.desc = playerProto.desc;
        Debug.Log("--- Player :" + newPlayer.username + "|" + playerProto.seatPosition);
        mArrPokerPlayer.Add(newPlayer);
        ShowInfoOnAvatar(newPlayer);
        bool isMyBuyin = false;
        if (IsMe(newPlayer.username))
        {
            srv6hPos = playerProto.seatPosition;
            Debug.Log("---------------------- srv6hPos " + srv6hPos);
            layoutAvatar(srv6hPos);
            isMyBuyin = true;
            goBtnStandUp.SetActive(true);
        }       
        int sittingPosNumber = 5;
        if (StaticData.maxPlayer == 9)
        {
            sittingPosNumber = 9;
        }
        for (int sittingPos = 0; sittingPos < sittingPosNumber; sittingPos++)
        {
            GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + sittingPos);
            AvatarPokerScript avatar = goAvatar.GetComponent<AvatarPokerScript>();
            // Runs for every seat only when isMyBuyin is true, and it requires each avatar name in
            // range to exist.
            if (isMyBuyin && avatar.currentStatus == 2)
            {
                avatar.setStatus(1);
            }
        }
        
        
    }

    /// <summary>
    /// Shows the dealer marker relative to the bottom seat and keeps the position so layoutAvatar
    /// can place it again after a rotation.
    /// </summary>
    public void PokerDealer(int dealerPos)
    {
        mDeck.SetPokerDealer(srv6hPos, dealerPos);
        dealerPosition = dealerPos;
    }

    

    /// <summary>
    /// Flies the small blind chips to the seat's own pot, labels the avatar, records the blind as
    /// the seat's current bet and lowers its shown stack locally. For example, 5000 minus a 50
    /// blind shows 4950.
    /// </summary>
    public void PokerSmallBlind(int smallBlindPos, long smallBlind)
    {
        for (int i = 0; i < mArrPokerPlayer.Count; i++)
        {
            if (((PokerPlayer)mArrPokerPlayer[i]).serverPos == smallBlindPos)
            {
                StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, smallBlind));
            }
        }
        SetStatusOnAvatar(smallBlindPos, TXT_SMALL_BLIND);
        UpdatePlayerCurrentBlind(smallBlindPos, smallBlind);
        PokerPlayer pp = GetPlayer(smallBlindPos);
        if (pp != null)
        {
            long money = pp.pokerMoney;
            UpdatePlayerPokerMoney(smallBlindPos, money - smallBlind);
        }
    }

    /// <summary>
    /// Big blinds arrive as a list, so several seats can post one. Each matching seated player gets
    /// the same chip, label, current bet and stack steps as the small blind. bigBlind is also
    /// stored on the instance.
    /// </summary>
    public void PokerBigBlind(List<long> aBigBlindPos, long bigBlind)
    {
        this.bigBlind = bigBlind;
        for (int i = 0; i < mArrPokerPlayer.Count; i++)
        {
            for (int j = 0; j < aBigBlindPos.Count; j++)
            {
                if (((PokerPlayer)mArrPokerPlayer[i]).serverPos == aBigBlindPos[j])
                {                    
                    StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos, 0.5f, bigBlind));
                    SetStatusOnAvatar((int)aBigBlindPos[j], TXT_BIG_BLIND);
                    UpdatePlayerCurrentBlind((int)aBigBlindPos[j], bigBlind);

                    PokerPlayer pp = GetPlayer((int)aBigBlindPos[j]);
                    if (pp != null)
                    {
                        long money = pp.pokerMoney;
                        UpdatePlayerPokerMoney((int)aBigBlindPos[j], money - bigBlind);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each seated player named in aUsers, the deck sets up hole cards and the seat's pot. The
    /// local player's face values go in through a flip 0.5 s later. The common-card area is set up
    /// last as a coroutine.
    /// </summary>
    public void PokerDealCard(List<int> aUsers, List<int> aCards)
    {        
        for (int i = 0; i < mArrPokerPlayer.Count; i++)
		{
			for (int j = 0; j < aUsers.Count; j++) {
				if (((PokerPlayer)mArrPokerPlayer[i]).serverPos == aUsers[j])
				{
                    mDeck.PlayerInitCards(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos, IsMe(((PokerPlayer)mArrPokerPlayer[i]).username));
					if(IsMe(((PokerPlayer)mArrPokerPlayer[i]).username))
					{
                        StartCoroutine(PlayerFlip(((PokerPlayer)mArrPokerPlayer[i]).serverPos, aCards,0.5f));
					}
                    mDeck.PlayerInitPot(srv6hPos, ((PokerPlayer)mArrPokerPlayer[i]).serverPos);
                    Debug.Log("-------------Poker Deal Card =" + ((PokerPlayer)mArrPokerPlayer[i]).username + "|" +((PokerPlayer)mArrPokerPlayer[i]).serverPos);
				}
			}
		}
        StartCoroutine(mDeck.MatchInitCommonCards());
    }

    /// <summary>
    /// Waits, then has the deck flip the cards at srvPos to the given values.
    /// </summary>
    public IEnumerator PlayerFlip(int srvPos, List<int> aCards,float delay)
    {
        yield return new WaitForSeconds(delay);
        mDeck.PlayerFlipCards(srvPos, aCards);
    }

    /// <summary>
    /// Folds the cards at srvPos. iHaveCard is cleared only when that seat is srv6hPos, the bottom
    /// seat set from the local player's buy-in.
    /// </summary>
    public void PlayerFold(int srvPos)
    {
        mDeck.PlayerFold(srv6hPos, srvPos);
        if (srvPos == srv6hPos)
        {
            iHaveCard = false;
        }
    }

    /// <summary>
    /// Handles one turn change in three steps. It applies the last player's action to that seat. It
    /// then sets the play buttons from nextAction when the next seat is the local player, or
    /// carries out a pre-selection made earlier. Finally it picks the button group for the local
    /// player. newPokerMoney is applied to the last player's seat.
    /// </summary>
    public void SetOnTurn(long nextPlayPos,long lastPlayPos, List<long> lastAction, List<long> nextAction, long newPokerMoney)
    {        
        bool amIFold = false;
        StopAllAvatarRunTime();        
        StartAvatarRunTime((int)nextPlayPos);
        PokerPlayer pkNext = GetPlayer((int)nextPlayPos);
        PokerPlayer pkLast = GetPlayer((int)lastPlayPos);
        long money = -1;
        long action = -1;
        if (pkLast != null)
        {
            action = lastAction[0];
            if (lastAction.Count > 1)
            {
                money = lastAction[1];
                if (money > 0)
                {
                    // The amount is the player's total for this round, so only the increase flies
                    // to the pot: with a current bet of 100 and a new total of 300, 200 moves.
                    long moneyFlyToPot = money - pkLast.currentBlind;
                    Debug.Log("diff money =" + moneyFlyToPot + "-pkLast.currentBlind" + pkLast.currentBlind + "|money=" + money);
                    // A stack of zero or less after the action is shown as all-in in place of the
                    // action name.
                    if (newPokerMoney > 0)
                    {
                        SetStatusOnAvatar((int)lastPlayPos, GetActionName((int)action));
                    }
                    else if (newPokerMoney <= 0)
                    {
                        SetStatusOnAvatar((int)lastPlayPos, TXT_ALL_IN);
                    }

                    pkLast.currentBlind = money;

                    UpdatePlayerPokerMoney((int)lastPlayPos, newPokerMoney);
                    if (moneyFlyToPot > 0)
                    {
                        StartCoroutine(mDeck.PlayerFlyChipToIndividualPot(srv6hPos, (int)lastPlayPos, money));
                    }
                }
                else
                {
                    // An action with no positive amount, such as a check, still gets its label.
                    if (action != -1)
                    {
                        SetStatusOnAvatar((int)lastPlayPos, GetActionName((int)action));
                    }
                }
            }
            // Fold handling runs even when the fold carried an amount; a fold by the local player
            // also hides the action buttons.
            if (action == ACT_FOLD)
            {
                PlayerFold((int)lastPlayPos);
                SetStatusOnAvatar((int)lastPlayPos, TXT_ACTION_FOLD);
                if (IsMe(GetPlayerUsername((int)lastPlayPos)))
                {
                    amIFold = true;
					mActionGroup.SetActiveGroup(GROUP_NONE);
                }
            }            
        }

        // nextAction is a list of codes, each possibly followed by an amount. The switch moves i
        // past each code and its amount: [4, 200, 6, 400, 7] reads as call 200, raise with a
        // minimum of 400, fold.
        if (IsMe(GetPlayerUsername((int)nextPlayPos)))
        {
            bool isCall0 = false;
            bool isRaiseOrBet = false;
            int i = 0;
            while (i < nextAction.Count)
            {
                int act = (int)nextAction[i];
                switch (act)
                {
                    case ACT_CHECK:
                        {                            
                            actionCallIsCheck = true;
                            mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                            i++;
                            break;
                        }
                    case ACT_CALL:
                        {
                            actionCallIsCheck = false;
                            i++;
                            // The value after ACT_CALL is the total to match; the label shows the
                            // remaining cost after subtracting currentBlind.
                            long m = nextAction[i];
                            if (m > 0)
                            {
                                if (pkNext != null && m > 0)
                                {
                                    // Example: to match 200 with 50 already in, the label reads
                                    // 150. A cost of 0 or less turns the button into Check and
                                    // marks isCall0.
                                    int moneyDisplayOnCall = (int)(m - pkNext.currentBlind);
                                    if (moneyDisplayOnCall > 0)
                                    {
                                        mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, "Theo " + BemUtil.FormatCurrencyAndRoundUp(m - pkNext.currentBlind));                                        
                                    }
                                    else
                                    {
                                        mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                                        isCall0 = true;
                                    }
                                    // A stack no larger than the remaining cost makes the button
                                    // all-in, overriding the label set just above.
                                    if (pkNext.pokerMoney <= m - pkNext.currentBlind)
                                    {
                                        mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ALL_IN); 
                                    }
                                }
                                else
                                {
                                    mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ALL_IN);
                                }
                            }
                            else
                            {
                                isCall0 = true;
                                mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_CHECK_OR_CALL, TXT_ACTION_CHECK);
                            }
                            i++;                            
                            break;
                        }
                    case ACT_BET:
                        {
                            actionRaiseIsBet = true;
                            mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_BET); 
                            i++;                            
                            isRaiseOrBet = true;
                            break;
                        }
                    case ACT_RAISE:
                        {
                            actionRaiseIsBet = false;
                            mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET,TXT_ACTION_RAISE); 
                            i++;
                            long value = nextAction[i];
                            if (value >= 0)
                            {
                                minRaise = value;
                            }
                            onRaiseIsAllIn = false;
                            isRaiseOrBet = true;
                            // A minimum raise at or above the stack turns the raise button into
                            // all-in and sets onRaiseIsAllIn.
                            if (pkNext != null && minRaise >= pkNext.pokerMoney)
                            {
                                mActionGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ALL_IN);
                                onRaiseIsAllIn = true;
                            }
                            i++;                            
                            break;
                        }
                    case ACT_FOLD:
                        {
                            i++;
                            break;
                        }
                    default:
                        {
                            i++;
                            break;
                        }
                }
            }
            // Check-or-fold pre-selection: it checks when ACT_CHECK is among the values, calls
            // when the call cost was zero, and folds otherwise. The toggle is then cleared.
            if (actionCheckOrFoldChecked)
            {
                bool haveCall0 = false;

                for (int k = 0; k < nextAction.Count; k++)
                {
                    if (nextAction[k] == ACT_CHECK)
                    {
                        haveCall0 = true;
                    }
                }
                if (!haveCall0)
                {
                    if (isCall0)
                    {
                        
                        BemContext.GetInstance().session.PokerCall();
                    }
                    else
                    {
                        BemContext.GetInstance().session.PokerFold();
                    }
                }
                else
                {
                    
                    BemContext.GetInstance().session.PokerCheck();
                }
                mActionGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
                actionCheckOrFoldChecked = false;
            }
            else if (actionCallAnyChecked)
            {
                bool haveACall = false;

                for (int k = 0; k < nextAction.Count; k++)
                {
                    if (nextAction[k] == ACT_CALL)
                    {
                        haveACall = true;
                    }
                }
                if (haveACall)
                {
                    BemContext.GetInstance().session.PokerCall();
                }
                else
                {
                    mActionGroup.SetActiveGroup(GROUP_PLAY);
                }
                mActionGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
                actionCallAnyChecked = false;
            }
            else
            {
                mActionGroup.SetActiveGroup(GROUP_PLAY);
            } 
            
            // The raise button is enabled only when the server offered a bet or a raise on this
            // turn.
            mActionGroup.EnbaleButton(GROUP_PLAY, ACTION_RAISE_OR_BET, isRaiseOrBet); 
        }
        else if (amIFold)
        {
            mActionGroup.SetActiveGroup(GROUP_NONE);
        }
        else if (iHaveCard)
        {
			mActionGroup.SetActiveGroup(GROUP_WAITING);
        }
        Debug.Log("-----i have fold " + amIFold + "|" + iHaveCard + "|" + GetPlayerUsername((int)nextPlayPos));
    }

    /// <summary>
    /// Waits, then hands the common cards to the deck; used on a new street and at the end of a
    /// hand.
    /// </summary>
    public IEnumerator MatchDeallCommonCards(List<int> aCard, float delay)
    {
        yield return new WaitForSeconds(delay);
        mDeck.MatchDealCommonCards(aCard);
    }

    

    /// <summary>
    /// vMoney starts with a pot count n, then n pot totals, then groups of three values that each
    /// build a PokerPot. Each pot is animated 0.1 s after the previous one, starting at 1 s. Every
    /// player's current bet is then reset, so the next street's differences start from 0.
    /// </summary>
    public IEnumerator ChipToCommonPot(List<long> vMoney, float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("------------ChipToCommonPot");
        int nPot = (int)vMoney[0];
        List<long> mPot = new List<long>();
        for (int i = 0; i < nPot; i++)
        {
            if (vMoney[i + 1] > 0)
            {
                mPot.Add(vMoney[i + 1]);
            }
        }
        List<long[]> vTemp = new List<long[]>();
        // Group count is the values left after the count and the n totals, divided by 3. For [2,
        // 500, 0, a, b, c, d, e, f], that is (9 - 1 - 2) / 3 = 2 pots.
        for (int i = 0; i < (vMoney.Count - 1 - nPot) / 3; i++)
        {
            vTemp.Add(new long[] { vMoney[nPot + 1 + 3 * i], vMoney[nPot + 1 + 3 * i + 1], vMoney[nPot + 1 + 3 * i + 2] });
        }
        float dl = 1;
        List<PokerPot> pots = new List<PokerPot>();
        for (int i = 0; i < vTemp.Count; i++)
        {
            pots.Add(new PokerPot(vTemp[i][0], vTemp[i][1], vTemp[i][2]));
        }
        for (int i = 0; i < pots.Count; i++)
        {
            
            StartCoroutine(mDeck.PlayerFlyChipToCommonPot(pots[i], srv6hPos ,dl));
            dl += 0.1f;
        }

        
        foreach (PokerPlayer pp in mArrPokerPlayer)
        {
            pp.currentBlind = 0;
            Debug.Log("--player poker deal common = " + pp.username + "||" + pp.currentBlind);
        }        
    }

    /// <summary>
    /// vCard holds six values per revealed hand: seat, hand type, two cards to show and two
    /// set-aside cards; 12 values mean two hands. The avatar label comes from types[cardType].
    /// </summary>
    public IEnumerator MatchDoShowDown(List<int> vCard, float delay)
    {
        yield return new WaitForSeconds(delay);
        int MAX = 6;
        for (int i = 0; i < vCard.Count / MAX; i++)
        {
            int pos = vCard[i * MAX];
            int cardType = vCard[MAX * i + 1];
            int card1 = vCard[MAX * i + 2];
            int card2 = vCard[MAX * i + 3];
            List<int> cards = new List<int>();
            cards.Add(card1);
            cards.Add(card2);
            int card3 = vCard[MAX * i + 4];
            int card4 = vCard[MAX * i + 5];
            List<int> cardsReject = new List<int>();
            cardsReject.Add(card3);
            cardsReject.Add(card4);
            mDeck.PlayerDoShowDown(srv6hPos,pos, cards, cardsReject, cardType);
            SetStatusOnAvatar(pos, types[cardType]);
        }
    }

    /// <summary>
    /// For each pot, chips fly to every winner with a 0.1 s delay. The true flag is passed only for
    /// the last winner of that pot, and the routine waits one second before the next pot.
    /// </summary>
    public IEnumerator PlayerAddKoin(List<SmallPotProto> aPot, float delay)
    {
        yield return new WaitForSeconds(delay);

        foreach (SmallPotProto potResult in aPot)
        {
            int pot = potResult.index;
            List<int> posGetMoney = potResult.aWinnerPosition;
            for (int i = 0; i < posGetMoney.Count; i++)
            {
                if(i == posGetMoney.Count -1)
                {
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[i], pot ,true,0.1f));
                }
                else
                {
                    StartCoroutine(mDeck.PlayerFlyingCommonPotToAvatar(srv6hPos, posGetMoney[i], pot ,false,0.1f));
                }                
            }
            yield return new WaitForSeconds(1.0f);
        }
  
    }

    /// <summary>
    /// vFinalMoney starts with a player count, followed by five values per player, passed in order
    /// to PokerEndgame. The fourth value becomes true only when it equals 1. It updates each seat's
    /// stack and balance, then adds win and amount effects where they apply.
    /// </summary>
    public IEnumerator PlayerGetResult(List<long> vFinalMoney,float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundMng.GetInstance().PlaySoundWin();
        long userNumber = vFinalMoney[0];
        int MAX = 5;
        List<PokerEndgame> pes = new List<PokerEndgame>();
        for (int i = 0; i < userNumber; i++)
        {
            PokerEndgame pe = new PokerEndgame(vFinalMoney[1 + (i * MAX)], vFinalMoney[1 + (i * MAX) + 1], vFinalMoney[1 + (i * MAX) + 2],
                                               (vFinalMoney[1 + (i * MAX) + 3] == 1) ? true : false, vFinalMoney[1 + (i * MAX) + 4]);
            pes.Add(pe);
        }

        for (int i = 0; i < userNumber; i++)
        {
            UpdatePlayerBalance((int)pes[i].index, pes[i].pokermoney, pes[i].balance);
            if (pes[i].isWin)
            {
                mEffectPanel.AddOnAvatarEffectToPos(srv6hPos ,(int)pes[i].index, "stt_thang");
            }
            if (pes[i].winmoney > 0)
            {
                mEffectPanel.AddKoinEffectToPos(srv6hPos,(int)pes[i].index, pes[i].winmoney);
            }
        }
        
    }

    /// <summary>
    /// Clears the table for the next hand: deck, raise panel, dealer marker and avatar labels. It
    /// asks the server to start again and shows a wait message that depends on whether more than
    /// one player is seated. It then clears both waiting toggles.
    /// </summary>
    public IEnumerator MatchResetGame(float delay)
    {
        yield return new WaitForSeconds(delay);        
        mDeck.ResetGame();
        HidePanelRaise();
        dealerPosition = -1;
        foreach (PokerPlayer pp in mArrPokerPlayer)
        {
            SetNameOnAvatar(pp.serverPos);
        }
        BemContext.GetInstance().session.PokerPingToStart();

		if(mArrPokerPlayer.Count >1 )
		{
			AddTopMessage(poker_wait_next_game);
		}else
		{
			AddTopMessage(poker_wait_player_to_play_next_game);
		}
        actionCallAnyChecked = false;
        mActionGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
        actionCheckOrFoldChecked = false;
        mActionGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
    }

    /// <summary>
    /// Schedules the end-of-hand steps on one growing timeline: 2 s for common cards, showdown,
    /// chip gathering and results, and pot count plus 1 s for pot payouts. With all parts and 2
    /// pots, they start at 0, 2, 4, 6 and 9, the queue replays at 10 and the reset runs at 12.
    /// vMoney, vUser and vFinalMoney must not be null.
    /// </summary>
    public void MatchEndGame(List<int> vComCard, List<int> vCard, List<long> vMoney, List<SmallPotProto> vUser, List<long> vFinalMoney)
    {
		mActionGroup.SetActiveGroup(GROUP_NONE);
        float delay = 0.0f;
        if (vComCard != null && vComCard.Count > 0)
        {
            StartCoroutine(MatchDeallCommonCards(vComCard,delay));
            delay += 2;
        }
        if (vCard != null && vCard.Count > 0)
        {
            
            StartCoroutine(MatchDoShowDown(vCard,delay));
            delay += 2;
        }
        if (vMoney.Count > 0)
        {
            StartCoroutine(ChipToCommonPot(vMoney,delay));
            // cho chip chay ve pot mat 2 s
            delay += 2;
        }
        if (vUser.Count > 0)
        {            
            StartCoroutine(PlayerAddKoin(vUser,delay));
            delay += vUser.Count + 1;
        }
        if (vFinalMoney.Count > 0)
        {
            
            StartCoroutine(PlayerGetResult(vFinalMoney,delay));
            delay += 2;
        }
        iHaveCard = false;
        // Reset comes one second after the last step, while the queued events replay one second
        // before that point, inside the last step.
        StartCoroutine(MatchResetGame(delay+1));
        StartCoroutine(DoActionQueue(delay-1));
    }

    /// <summary>
    /// Sets the seat's stack to the re-buy amount, refreshes its avatar and posts a top message.
    /// The unit is " Xu" when the game code contains "vip" and " Chip" otherwise. The message is
    /// only posted when the avatar object exists.
    /// </summary>
    public void PokerPlayerReBuyIn(long pos, long buyin)
    {        
        Debug.Log("EVENT_POKER_RE_BUYIN");
        foreach (PokerPlayer p in mArrPokerPlayer)
        {
            if (p.serverPos == pos)
            {
                p.pokerMoney = buyin;
                GameObject goAvatar = GameObject.Find(PREFIX_AVATAR + pos);
                if (goAvatar != null)
                {
                    AvatarPokerScript avtScript = goAvatar.GetComponent<AvatarPokerScript>();
                    avtScript.setStatus(AvatarPokerScript.STATUS_NORMAL);
                    avtScript.SetAvatarInfo(p.serverPos, p.screenName, p.username, p.avatarName, p.pokerMoney, p.vipLevel, p.gender);
                    string gameType = BemContext.GetInstance().mInfo.currentGameCode.Contains("vip") ? " Xu" : " Chip";
                    AddTopMessage(p.screenName + " tự động mua vào " + buyin + gameType);
                }
            }
        }
    }

    /// <summary>
    /// Clears onQueue before replaying, so the replayed events are handled rather than queued
    /// again. They run oldest first, 0.2 s apart.
    /// </summary>
    public IEnumerator DoActionQueue(float delay)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("-----------------Do Action QUEUE SIZE =" + eventsQueue.Count);
        onQueue = false;
        while (eventsQueue.Count > 0)
        {
            Debug.Log("Action Queue = " + eventsQueue[0].eventId);
            OnDispatch(eventsQueue[0]);
            eventsQueue.RemoveAt(0);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// While onQueue is true, every event except id 8, which the switch handles as a player
    /// leaving, is buffered and skips both the base handling and this switch. Other events get the
    /// base handling first, then the poker cases.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        Debug.Log("--------poker dispatch");
        if (onQueue && kEvent.eventId != 8)
        {
            eventsQueue.Add(kEvent);
            return;
        }
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            // Invite list: names arrive as pairs of key and display name, with one amount per
            // entry. Each row shows name, amount and unit, and its tag is the key. An empty result
            // shows a toast.
            case 141:
                {
                    CommonVectorValue tempInviteList = (CommonVectorValue)kEvent.dataObject;
                    List<string> vUserName = tempInviteList.lstStringValue;
                    List<long> vMoney = tempInviteList.lstIntValue;
                    List<ActionItem> listItem = new List<ActionItem>();
                    int maxRow = 10;
                    for (int i = 0; i < vMoney.Count; i++)
                    {
                        // Stops when the name pairs run out: 3 amounts and 4 names give 2 rows.
                        if(i * 2 >= vUserName.Count)
                        {
                            break;
                        }
                        string key = vUserName[i*2];
                        string name = vUserName[i * 2 + 1];
                        if(name == null || name == string.Empty)
                        {
                            name = key;
                        }
                        long value = vMoney[i];
                        // Unit is "Xu" by default and "Chip" when the game code contains "vip".
                        string valueType = "Xu";
                        if(BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"))
                        {
                            valueType = "Chip";
                        }
                        string tItem = string.Format("{0} - {1} {2}",name, BemUtil.FormatCurrencyAndRoundUp(value), valueType);
					    ActionItem t = new ActionItem(-1,tItem,key);
					    listItem.Add(t);
                        // Stops after index 9, so the picker holds at most maxRow rows, which is
                        // 10.
                        if (i >= maxRow -1)
                        {
                            break;
                        }
                    }
                    if (listItem.Count > 0)
                    {
                        GameObject goRootUI = GameObject.Find("UI Root");
                        if (goRootUI == null)
                        {
                            return;
                        }
                        UnityEngine.Object panelSel = Resources.Load("PanelSelection", typeof(UnityEngine.Object));

                        
                        GameObject goPanelInvite = NGUITools.AddChild(goRootUI, (GameObject)panelSel);
                        PanelSelection pSelection = goPanelInvite.GetComponent<PanelSelection>();
                        pSelection.mSelectionItemClick = SelectionInviteClick;
                        pSelection.SetListActionItem("Mời chơi", listItem);
                    }
                    else
                    {
                        ShowToastMessage("Không có người chơi rảnh");
                    }
                    break;
                }
            // Stores the two values as the account's normal and VIP balances in the shared
            // context.
            case 32:
                {
                    CommonVectorValue cVector = (CommonVectorValue)kEvent.dataObject;
                    long balance = cVector.lstIntValue[0];
                    long balanceV = cVector.lstIntValue[1];
                    Debug.Log("Balance = " + balance + "  " + balanceV);
                    BemContext.GetInstance().mInfo.balance = balance;
                    BemContext.GetInstance().mInfo.balanceVip = balanceV;
                    break;
                }
            case 345:
                {
                    CommonString helpString = (CommonString)kEvent.dataObject;
                    string text = helpString.value;
                    Debug.Log("Help=" + text);
                    ShowGameHelpBox(text);
                    break;
                }            
            // Re-buy: position then amount, passed to PokerPlayerReBuyIn.
            case 274:
                {
                    CommonVectorValue tempInfo3 = (CommonVectorValue)kEvent.dataObject;
                    List<long> vInfo3 = tempInfo3.lstIntValue;
                    long pos = vInfo3[0];
                    long buyin = vInfo3[1];
                    PokerPlayerReBuyIn(pos, buyin);
                    break;
                }
            case 273:
                {
                    // Set before MatchEndGame schedules its coroutines, so every later event
                    // except id 8 waits in eventsQueue until DoActionQueue.
                    onQueue = true;
                    ListSmallPotProto temp = (ListSmallPotProto)kEvent.dataObject;
                    List<long> aPotMoney = temp.aPotMoney;
                    List<long> aUserMoney = temp.aUserMoney;
                    List<SmallPotProto> aPots = temp.aPots;
                    List<int> aShowDown = temp.aShowDown;
                    List<int> comCard = temp.communityCard;

                    StopAllAvatarRunTime();
                    MatchEndGame(comCard, aShowDown, aPotMoney, aPots, aUserMoney);
                    break;
                }            
            // New street: cards and pot chips start at once, and the local hand highlight is
            // worked out one second later, once the deck holds the new cards.
            case 271:
                {
                    CommonPokerProto temp = (CommonPokerProto)kEvent.dataObject;
                    List<int> aCard = temp.aCard;
                    List<long> vMoney = temp.aMoney;
                    StartCoroutine(MatchDeallCommonCards(aCard, 0));
                    StartCoroutine(ChipToCommonPot(vMoney, 0.0f));
                    StartCoroutine(GetCardTypeOnDealCommon(1.0f));
                    break;
                }
            case 270:
                {
                    // Turn vector: next seat, stack value, last seat, last action code, an amount
                    // only after call, bet or raise, then the next-action list. [4, 1500, 2, 4,
                    // 200, 3, 5] gives next 4, last 2, last action [4, 200], next actions [3, 5].
                    CommonVectorValue tempInfo = (CommonVectorValue)kEvent.dataObject;
                    List<long> vInfo = tempInfo.lstIntValue;
                    long nextPlayer = vInfo[0];
                    long playerMoney = vInfo[1];
                    long lastPlayer = vInfo[2];


                    List<long> lastAction = new List<long>();
                    List<long> nextAction = new List<long>();

                    lastAction.Add(vInfo[3]);
                    int start = 4;
                    if (vInfo[3] == ACT_CALL || vInfo[3] == ACT_BET || vInfo[3] == ACT_RAISE)
                    {
                        lastAction.Add(vInfo[4]);                                                       // call/bet/raise
                        start = 5;
                    }

                    for (int i = start; i < vInfo.Count; i++)
                    {
                        nextAction.Add(vInfo[i]);
                    }
                    SetOnTurn(nextPlayer, lastPlayer, lastAction, nextAction, playerMoney);
                    break;
                }
            case 269:
                {
                    Debug.Log("EVENT_POKER_DEAL");
                    DealHoleCards temp2 = (DealHoleCards)kEvent.dataObject;
                    long smallBlind = temp2.smallBlind;
                    long bigBlind = temp2.bigBlind;
                    int dealerPos = temp2.dealerPosition;
                    int smallBlindPos = (int)temp2.smallBlindPos;
                    List<long> bigBlindPos = temp2.bigBlindPos;
                    List<long> turn = temp2.turn;
                    List<int> cards = temp2.cards;
                    List<int> aUsers = temp2.listUser;

                    // Order matters here. Dealer and cards come first, then the blinds, which set
                    // each seat's current bet before SetOnTurn subtracts it. iHaveCard is set
                    // before SetOnTurn so it can show the waiting buttons.
                    PokerDealer(dealerPos);
                    PokerDealCard(aUsers, cards);
                    PokerSmallBlind(smallBlindPos, smallBlind);
                    PokerBigBlind(bigBlindPos, bigBlind);
                    // Same layout as the event 270 vector, parsed from the deal's turn list.
                    int nextPlayer = (int)turn[0];
                    long playerMoney = turn[1];
                    int lastPlayer = (int)turn[2];

                    List<long> lastAction = new List<long>();
                    List<long> nextAction = new List<long>();

                    lastAction.Add(turn[3]);
                    int start = 4;
                    if (turn[3] == ACT_CALL || turn[3] == ACT_BET || turn[3] == ACT_RAISE)
                    {
                        lastAction.Add(turn[4]);                                                       // call/bet/raise
                        start = 5;
                    }

                    for (int i = start; i < turn.Count; i++)
                    {
                        nextAction.Add(turn[i]);
                    }

                    for (int i = 0; i < aUsers.Count; i++)
                    {
                        for (int j = 0; j < mArrPokerPlayer.Count; j++)
                        {
                            if (((PokerPlayer)mArrPokerPlayer[j]).serverPos == aUsers[i])
                            {
                                if (IsMe(((PokerPlayer)mArrPokerPlayer[j]).username))
                                {
                                    iHaveCard = true;
                                }
                            }
                        }
                    }
                    Debug.Log("poker deal = " + iHaveCard);
                    SetOnTurn(nextPlayer, lastPlayer, lastAction, nextAction, playerMoney);                    
                    break;
                }
            case 268:
                {
                    // Buy-in event: the payload is the player's protocol object.
                    PokerBuyIn((GambPlayer)kEvent.dataObject);
                    break;
                }
            case 267:
                {
                    Debug.Log("SERVICE_POKER_STAND_UP onscene 9");
                    CommonVectorValue tempStandUp = (CommonVectorValue)kEvent.dataObject;
                    List<string> vInfoPoker = tempStandUp.lstStringValue;
                    string userName = vInfoPoker[0];
                    // After the shared stand-up handling, the local user's hand flag and stand-up
                    // button are cleared.
                    PokerPlayerStandUp(userName); 
                    if (IsMe(userName))
                    {
                        iHaveCard = false;
                        goBtnStandUp.SetActive(false);
                    }
                    break;
                }
            case 16:
            {
                CommonVectorValue temp = (CommonVectorValue)kEvent.dataObject;
                List<string> vInfo = temp.lstStringValue;
                string userName = vInfo[0];
                string cMsg = vInfo[1];
                // A chat bubble appears only when the effect panel exists and the sender is
                // seated, since unseated users give -1.
                int posOfSender = GetServerPositionFromUsername(userName);
                Debug.Log("-------srv 6h pos = " + srv6hPos + "|" + posOfSender);
                if (mEffectPanel != null && posOfSender != -1)
                {
                    mEffectPanel.AddChatToPos(srv6hPos, posOfSender, cMsg); 
                }
                break;
            }
            case 7:
                {
                    // Join: only the first parsed player is added.
                    JoinTableResponse tempInfo1 = (JoinTableResponse)kEvent.dataObject;
                    System.Collections.ArrayList vInfo1 = TablesPokerScene.ParseListPlayer(tempInfo1);
                    if (vInfo1.Count > 0)
                    {
                        PokerPlayer bp = (PokerPlayer)vInfo1[0];
                        PlayerJoin(bp);
                    }
                    break;
                }
            case 8:
                {
                    CommonVectorValue tempLeave = (CommonVectorValue)kEvent.dataObject;
                    List<string> vInfoLeave = tempLeave.lstStringValue;
                    List<long> vPInfoLeave = tempLeave.lstIntValue;
                    string leaveName = vInfoLeave[0];
                    // The local user leaving goes straight to the table list scene. For another
                    // user, the first matching player is cleaned up and removed. The break is
                    // required because an ArrayList enumerator throws if the loop continues after
                    // the list changes.
                    if (IsMe(leaveName))
                    {
                        Application.LoadLevel("SceneTables");                 
                    }
                    else
                    {
                        foreach (PokerPlayer pp in mArrPokerPlayer)
                        {
                            if (pp.username == leaveName)
                            {
                                PlayerLeaveTable(pp.serverPos);
                                mDeck.ClearCard(pp.serverPos);
                                mArrPokerPlayer.Remove(pp);
                                break;
                            }
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Returns an avatar centre in a 640-high virtual space whose width follows the camera aspect,
    /// measured from screen centre. Nine seats run from bottom centre round the left, top and right
    /// edges; five seats use bottom, left, two top and right. Seat numbers with no matching branch
    /// return (0, 0).
    /// </summary>
    public Vector2 getPosOnScreenBySittingPos(int sittingPos)
    {
        float screenHeight = 640.0f; 
        float screenWidth = 640.0f*UICamera.mainCamera.aspect;
        float wAvatar = 160;
        float hAvatar = 120;
        // At a 16:9 aspect the width is about 1137.8, so widthUI is (1137.8 - 240 - 480) / 3,
        // about 139.3, the gap used between top-row avatars.
        float widthUI = (screenWidth - 240.0f - 4 * hAvatar) / 3;
        int hPaddingBottom = 70;
        

        Vector2 pos = new Vector2(0f, 0f);
		// Uses the nine-seat layout unless StaticData.maxPlayer is exactly 5.
		int size = 9;
		if(StaticData.maxPlayer == 5)
		{
			size = 5;
		}
		if(size == 9)
		{
            
	        if(sittingPos == POS_6H)
	        {	
	        	pos.x = 0;
	        	// Bottom-row y is -(640 - 70 - 320 - 80) = -170. The top-row formula below gives
	        	// 640 - 20 - 320 - 80 = 220.
	        	pos.y = - (screenHeight - hPaddingBottom - screenHeight/2 - wAvatar/2);
                Debug.Log("------------------------------POS 0 Y ="+pos.y+"|"+hPaddingBottom);
	        }
	        else if(sittingPos == 1)
	        {	
	        	pos.x = - 250;
	        	pos.y = - (screenHeight - hPaddingBottom - screenHeight/2 - wAvatar/2);
	        }
	        else if(sittingPos == 2)
	        {
	        	pos.x = - (screenWidth - PADDING_TOP - screenWidth/2 - hAvatar/2);
		        pos.y = 0;
	        }
	        else if (sittingPos == 3)
	        {
	        	pos.x = -(widthUI/2 + hAvatar + widthUI + hAvatar/2);
	        	pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }
	        else if (sittingPos == 4)
	        {
	        	pos.x = -(widthUI/2 + hAvatar/2);
	        	pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }
	        else if (sittingPos == 5)
	        {
	        	pos.x = widthUI/2 + hAvatar/2;
	        	pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }
	        else if (sittingPos == 6)
	        {
	        	pos.x = widthUI/2 + hAvatar + widthUI + hAvatar/2;
	        	pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }
	        else if (sittingPos == 7)
	        {
	        	pos.x = screenWidth - PADDING_TOP - screenWidth/2 - hAvatar/2 - 20;
	        	pos.y = 0;
	        }
	        else if (sittingPos == 8)
	        {
	        	pos.x = 250;
	        	pos.y = - (screenHeight - hPaddingBottom - screenHeight/2 - wAvatar/2);
	        }
		}else{
			 if(sittingPos == POS_6H)
	        {	
	        	pos.x = 0;
	        	pos.y = - (screenHeight - hPaddingBottom - screenHeight/2 - wAvatar/2);
	        }
	        else if(sittingPos == 1)
	        {	
	        	pos.x = - (screenWidth - PADDING_TOP - screenWidth/2 - hAvatar/2);
	        	pos.y = 0;	        		
	        }
	        else if(sittingPos == 2)
	        {
	        	pos.x = -(widthUI/2 + widthUI);
		        pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }
	        else if (sittingPos == 3)
	        {
	        	pos.x = (widthUI/2 + widthUI);
	        	pos.y = screenHeight - PADDING_TOP - screenHeight/2 - wAvatar/2;
	        }	       	        
	        else if (sittingPos == 4)
	        {
	        	pos.x = screenWidth - PADDING_TOP - screenWidth/2 - hAvatar/2 - 20;
	        	pos.y = 0;
	        }
		}
         
        return pos;
    }

    

    /// <summary>
    /// Maps server action codes to labels; ACT_CONTINUE and unknown codes give an empty string.
    /// </summary>
    public string GetActionName(int action)
    {
        switch (action)
        {
            case ACT_SMALL_BLIND:
                {
                    return TXT_SMALL_BLIND;
                }
            case ACT_BIG_BLIND:
                {
                    return TXT_BIG_BLIND;
                }
            case ACT_CHECK:
                {
                    return TXT_ACTION_CHECK;
                }
            case ACT_CALL:
                {
                    return TXT_ACTION_CALL;
                }
            case ACT_BET:
                {
                    return TXT_ACTION_BET;
                }
            case ACT_RAISE:
                {
                    return TXT_ACTION_RAISE;
                }
            case ACT_FOLD:
                {
                    return TXT_ACTION_FOLD;
                }
            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// After the delay, reads the local player's cards from the deck. When there are at least five,
    /// PokerData.findMaxType returns the hand type first and the cards to highlight after it. The
    /// highlight cards alone are passed to SetMyCardSelected.
    /// </summary>
    public IEnumerator GetCardTypeOnDealCommon(float delay)
    {
        yield return new WaitForSeconds(delay);
        List<int> myCards;
        if (srv6hPos != -1)
        {
            myCards = mDeck.GetLstMyCard(srv6hPos);

            foreach (int i in myCards)
            {
                Debug.Log("my card =" + i);
            }
            bool doCheck = true;
            if(myCards.Count >= 5 && doCheck)
            {
                List<int> rs = PokerData.findMaxType(myCards);
                List<int> result = rs.GetRange(1, rs.Count - 1);
                Debug.Log("resuld count ="+rs.Count + " - type= " + rs[0]);
                mDeck.SetMyCardSelected(srv6hPos, result);
            }
        }
        

    }

    /// <summary>
    /// Only sends the request; the seat cleanup and button changes happen when the stand-up event
    /// returns.
    /// </summary>
    public void ButtonStandUpClick()
    {
        
        BemContext.GetInstance().session.PokerStandUp();
    }

    /// <summary>
    /// Adds the poker help prefab under the popup's left anchor; it does nothing when the anchor is
    /// missing.
    /// </summary>
    public void ButtonHelpClick(GameObject go)
    {
        GameObject goAnchorLeft = GameObject.Find("PanelPopup/AnchorLeft");
        if (goAnchorLeft == null)
        {
            return;
        }
        UnityEngine.Object popupHelp = Resources.Load("PanelHelpPoker", typeof(UnityEngine.Object));

        GameObject goHelp = NGUITools.AddChild(goAnchorLeft, (GameObject)popupHelp);
    }

          /// <summary>
          /// Creates the player list on first use, adds the joining player and fills their avatar.
          /// </summary>
          private void PlayerJoin(PokerPlayer bp)
    {
        if (mArrPokerPlayer == null)
        {
            mArrPokerPlayer = new System.Collections.ArrayList();
        }
        mArrPokerPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
    }


}
