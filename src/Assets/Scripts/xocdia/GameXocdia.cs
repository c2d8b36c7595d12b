/*
 * Runs the client side of a six-slot betting table in a Unity scene built with NGUI. Server events
 * come in through OnDispatch, which updates the slot labels, seats, host avatar and result
 * history. The slot buttons send deposits, and the action buttons send cancel, rebet, double and
 * host requests through the session. Every chip on screen is a Koin prefab made by FlyKoin, which
 * flies it from a player or the host to a slot and records it in per-slot lists indexed by client
 * seat 0 to 8. Bet, CancelBet, DoubleBet and the host-choice case move or spawn chips during a
 * round. At round end, XocdiaTinhdiem chains coroutines that pay winners, return chips to their
 * owners and destroy them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class GameXocdia : Gamb9Scene
{
    /// <summary>
    /// Pairs a position with the chip objects placed for it. AddKoin appends without checking for
    /// duplicates, so the same chip added twice appears twice in money.
    /// </summary>
    public class KoinBet
    {
        public int  pos;
        public List<GameObject> money = new List<GameObject>();
        public KoinBet(int pos)
        {
            this.pos = pos;
        }
        public void AddKoin(GameObject go)
        {
            money.Add(go);
        }
    }
	
    // depth
    private const int DEPTH_CARD_6h = 10;
    /// <summary>
    /// Sorting depth of the effect panel created in SetupLayoutXocdia. SetupLayout gives the action
    /// panel depth 20, so NGUI draws the action buttons above round effects.
    /// </summary>
    private const int DEPTH_EFFECT = 11;
    private const int DEPTH_DECK = 14;
    // group
    private const int GROUP_PLAY = 0;
    /// <summary>
    /// Group ids registered in CreateActionGroup. OnDispatch activates GROUP_HOST when the local
    /// player becomes host and GROUP_PLAY when the table loses its host.
    /// </summary>
    private const int GROUP_HOST = 1;
    // button
    private const int ACTION_NONE       = 0;
    /// <summary>
    /// Button ids compared in ButtonActionClick. ACTION_BAN_LE (12) and ACTION_CAI_CAN (13) are
    /// also used elsewhere as plain list indexes into server payloads, so changing their values
    /// moves those reads as well.
    /// </summary>
    private const int ACTION_CANCEL_BET = 1;
    private const int ACTION_RETRY_BET  = 2;
    private const int ACTION_DOUBLE_BET = 3;
    private const int ACTION_BAN_CHAN = 11;
    private const int ACTION_BAN_LE = 12;
    private const int ACTION_CAI_CAN = 13;
    // defaut koin value
    private const int DEFAULT_X1 = 1;
    /// <summary>
    /// Chip denominations as multiples of mTableBlind. They double as KoinFly.mKoinType values and
    /// as case labels in FlyKoin and Bet. A new denomination therefore needs a case in both
    /// switches, a pot object and a sprite.
    /// </summary>
    private const int DEFAULT_X5 = 5;
    private const int DEFAULT_X10 = 10;
    private const int DEFAULT_X50 = 50;
    /// <summary>
    /// Slot codes for the six bet areas. They are sent to setXocdiaDeposit, index the per-slot
    /// totals at positions 0 to 5 of server payloads, and are stored in KoinFly.mXocdia. The code
    /// maps them to UI objects as betChan 0, betLe 1, bet4Chan 2, bet4Le 3, bet1Le3Chan 4 and
    /// bet3Le1Chan 5. Note that TYPE_4DO is 3 and TYPE_3TRANG is 4.
    /// </summary>
    public const int TYPE_CHAN_SRV = 0;
    public const int TYPE_LE_SRV = 1;
    public const int TYPE_4TRANG = 2;
    public const int TYPE_3TRANG = 4;
    public const int TYPE_3DO = 5;
    public const int TYPE_4DO = 3;
   // type chan le
    private const int TYPE_4RED = 0;
    /// <summary>
    /// Result codes read from GambPlayerResult.point and switched on in KetQuaChanLe and
    /// XocdiaKetquaMoney. They share the numbers 0 to 6 with the slot codes above, so a switch on a
    /// result must use these names. TYPE_CHAN (5) also serves in Bet as the upper bound of valid
    /// slot codes, and no result switch has a case for 5 or 6.
    /// </summary>
    private const int TYPE_3RED = 1;
    private const int TYPE_0RED = 2;
    private const int TYPE_1RED = 3;
    private const int TYPE_2RED = 4;
    private const int TYPE_CHAN = 5;
    private const int TYPE_LE = 6;
    
    private List<KoinBet> PlayerBetKoin = new List<KoinBet>();
    /// <summary>
    /// Tag that FindGameObjectsWithTag uses to find every chip on screen. Bet, DoubleBet and the
    /// result code only see chips that carry it, so the Koin prefab loaded in FlyKoin must keep
    /// this tag.
    /// </summary>
    private const string FLY_KOIN = "flykoin";

    public GameObject lblCoundChan, lblCountLe;
    public GameObject imgHist;
    /// <summary>
    /// Result history. Entries 0 and 1 are the counters shown in lblCoundChan and lblCountLe, and
    /// entries from index 2 on are per-round results drawn by updateHistory. Event 209 replaces the
    /// whole list with the server's list.
    /// </summary>
    private List<long> arrHistory = new List<long>();
    protected ArrayList mArrXdPlayer;

    protected bool mEndRound = true;


    // vi tri dong xu da cuoc cua 
	private List<GameObject>[] arrBoardBlind = new List<GameObject>[(9)]; // bang da cuoc
	/// <summary>
	/// Per-slot chip lists. Each is an array of nine lists indexed by client seat 0 to 8 and filled
	/// by FlyKoin. arrBoardBlind above holds every player chip whatever its slot, and the
	/// round-start case destroys chips through it, so a chip dropped from a slot list is still
	/// found there.
	/// </summary>
	private List<GameObject>[] arrChan = new List<GameObject>[(9)]; 
	private List<GameObject>[] arrLe = new List<GameObject>[(9)]; 
	private List<GameObject>[] arr4Trang = new List<GameObject>[(9)]; 
	private List<GameObject>[] arr4Do = new List<GameObject>[(9)];
	private List<GameObject>[] arr3Trang = new List<GameObject>[(9)];
	private List<GameObject>[] arr3Do = new List<GameObject>[(9)];
	
	
    /// <summary>
    /// These starting values are replaced in SetupLayoutXocdia by two-digit fields taken from
    /// StaticData.time. RunTime and the host-choice case pass the replaced values to the plate
    /// timer.
    /// </summary>
    private int TIME_BET = 28 * 1000;
    private int TIME_PLAY = 15 * 1000;
    private int TIME_CAIHO = 8 * 1000;

    // xac_dinh_chu_nha_cai
    public GameObject betChan, betLe, bet4Chan, bet4Le, bet1Le3Chan, bet3Le1Chan;
    /// <summary>
    /// Separate avatar for the table host. Losing chips fly to its local position, and host-sourced
    /// chips start from it.
    /// </summary>
    private GameObject avatarHost;
    /// <summary>
    /// Panel holding the local player's balance label. Its local position, with SCREEN_WIDTH / 2
    /// added to x, is where the local player's chips start and return.
    /// </summary>
    private GameObject mBoardKoin;
    public GameObject gameplay, bat, batdia;
    public GameObject btnLamCai;
    /// <summary>
    /// Sentinel server position meaning the host. FlyKoin starts these chips at avatarHost and
    /// keeps them out of every seat list, because getClientPosFromSvPos returns -1 for a position
    /// no player holds.
    /// </summary>
    private int POS_NHACAI = -1;
    /// <summary>
    /// Selected denomination multiplier. Every slot button sends mTableBlind times this value; for
    /// example, blind 1000 with X10 selected deposits 10000.
    /// </summary>
    private int mCurrentDefaultKoin = DEFAULT_X1;
    /// <summary>
    /// Denomination buttons. The ButtonKoin handlers swap their sprites to mark the current choice.
    /// </summary>
    public GameObject mPotX1, mPotX5, mPotX10, mPotX50;
	// backgroud
    private string focus_bet = "bg_game_xocdia_slot_border_img";
    private string normal_bet = "bg_game_xocdia_bet_slot_img";
    // screen size
    private float SCREEN_WIDTH;
    /// <summary>
    /// Size of the scatter box around a slot centre. With these values, FlyKoin offsets a chip by
    /// up to 60 on x and 30 on y.
    /// </summary>
    private float BOX_WIDTH;
    private float BOX_HEIGHT;

    
    /// <summary>
    /// Table stake read from StaticData. Every chip amount is a multiple of it, and Bet divides by
    /// it, so it must be nonzero before any bet arrives.
    /// </summary>
    protected long mTableBlind;
    protected bool mTestGame = false;
    private bool imHost;
    
    public GameObject imgNhaCai;
    /// <summary>
    /// Time.time of the last accepted rebet and cancel presses. Zero means no press yet, so the
    /// first press always goes through.
    /// </summary>
    private float mLastRetryTime = 0f;
    private float mLastCancelTime = 0f;

    /// <summary>
    /// Calls the base Start, sizes the canvas and builds the table from StaticData through
    /// SetupLayoutXocdia. It then gives each of the nine seats an empty list in every chip array.
    /// FlyKoin, CancelBet and the round handlers index these lists directly and fail on null
    /// entries until the loop has run.
    /// </summary>
    public override void Start()
    {
        base.Start();
        GameObject buttonMenu = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
        
        // 640 is the fixed virtual height this code uses. AddKoinEffectToPos repeats the same
        // width formula for its clamping.
        SCREEN_WIDTH = 640f * UICamera.mainCamera.aspect;
        BOX_WIDTH = 120f;
        BOX_HEIGHT = 100f;
        SetupLayoutXocdia();
        // Nine seats: seat 0 is the local player and seats 1 to 8 match the avatars that
        // SetupLayout registers.
        for (int i = 0; i < 9; i++)
        {
			arrBoardBlind[i] = new List<GameObject>();
			arrChan[i] = new List<GameObject>();
			arrLe[i] = new List<GameObject>();
			arr4Do[i] = new List<GameObject>();
			arr4Trang[i] = new List<GameObject>();
			arr3Do[i] = new List<GameObject>();
			arr3Trang[i] = new List<GameObject>();
            
        }
    }

    /// <summary>
    /// Adds the help panel prefab under the popup anchor, or does nothing if that anchor is absent.
    /// Each click creates another instance.
    /// </summary>
    public void ButtonHelpClick(GameObject go)
    {
        GameObject AnchorCenter = GameObject.Find("PanelPopup/AnchorCenter");
        if (AnchorCenter == null)
        {
            return;
        }
        UnityEngine.Object prefab = Resources.Load("PanelGameHelpXocdia", typeof(UnityEngine.Object));
        NGUITools.AddChild(AnchorCenter, (GameObject)prefab);
    }

    // Tao avatar cho tung player
    private void SetupLayoutXocdia()
    {
        // Finds the host avatar and board panel, reads timing and the player list from StaticData,
        // maps server positions to seats and places every player. It then builds the button groups
        // and effect panel, labels the denomination buttons and, on a resume, asks the server to
        // resume. Seat placement must finish before chips are drawn, because FlyKoin reads each
        // player's clientPos.
        avatarHost = GameObject.Find("Avatar0");
        mBoardKoin = GameObject.Find("BoardMyKoin");

		avatarHost.SetActive(false);

        mArrXdPlayer = StaticData.listPlayer;

        long matchtime = StaticData.time;
        // StaticData.time packs three two-digit fields. For 152808: TIME_CAIHO = 152808 % 100 = 8,
        // TIME_BET = (152808 / 100) % 100 = 28, and TIME_PLAY = 152808 / 10000 = 15. TIME_PLAY
        // keeps every digit above the fourth.
        TIME_CAIHO = (int)(matchtime % 100);
        TIME_PLAY = (int)(matchtime / 10000);
        TIME_BET = (int)((matchtime / 100) % 100);

        mTestGame = false;

        // Without a player list, the method returns before the seat mapping, avatars, button
        // groups and effect panel are set up.
        if (mArrXdPlayer == null && (mTestGame == false)) {
            return;
        }

        mGamePlaying = false;

        HideAllAvatar();

        int myServerPos = 0;

        if (mArrXdPlayer != null)
        {
            // Finds the local player's server position. It stays 0 if the username is missing from
            // the list.
            foreach (BasePlayer bp in mArrXdPlayer)
            {
                if (bp.username == BemContext.GetInstance().mInfo.username)
                {
                    myServerPos = bp.serverPos;
                }
            }
        }

        // setup mapping mapServerPosToClientPos
        if (mArrXdPlayer != null)
        {
            foreach (XocdiaPlayer bp in mArrXdPlayer)
            {
                if (bp.username == BemContext.GetInstance().mInfo.username)
                {
                    myServerPos = bp.serverPos;
                }
            }
        }

        // Fills mapServerPosToClientPos relative to the local player's server position. The loop
        // below, PlayerJoin, CancelBet and FlyKoin all read this map.
        CalculateGamePostionMapping(myServerPos);

        mGamePlaying = false;
        HideAllAvatar();
        if (mArrXdPlayer != null)
        {
            foreach (XocdiaPlayer bp in mArrXdPlayer)
            {
                if (bp.isPlaying)
                {
                    mGamePlaying = true;
                }

                // Each player's clientPos is set here. Later seat lookups such as GetPlayer(int),
                // getClientPosFromSvPos and GetAvatarScreenPosition depend on it.
                int clientPos = (int) this.mapServerPosToClientPos[bp.serverPos];
                bp.clientPos = clientPos;
                // The server-designated host position sets mHostName before the comparison below,
                // so that player is drawn on avatarHost instead of a seat.
                if (bp.serverPos == StaticData.host)
                {
                    mHostName = bp.username;
                }
                if (!(bp.username.Equals(mHostName)))
                {
                    this.ShowInfoOnAvatar(bp);
                } 
                else
                {
                    avatarHost.GetComponent<AvatarScript>().SetAvatarInfo(
                              bp.clientPos,
                              bp.screenName,
                              bp.username,
                              bp.avatarName,
                              bp.balance,
                              bp.vipLevel,
                              bp.gender

                      );    
                }

                if (this.IsMe(bp.username))
                {
                    this.SetMoneyForPlayer(bp.serverPos, bp.balance);
                }
                // A player recognised only by isHost is recorded as host after this iteration's
                // placement, so it was already drawn on a seat through ShowInfoOnAvatar above.
                if (bp.isHost)
                {
                    mHostName = bp.username;
                }
            }
        } 
        
        
        // With no host, the host avatar is hidden and the imgNhaCai placeholder is shown.
        // mHostName must be non-null for Equals to run.
        if (mHostName.Equals(string.Empty))
        {
            avatarHost.SetActive(false);
            imgNhaCai.SetActive(true);
             
        } else
        {
            avatarHost.SetActive(true);
            imgNhaCai.SetActive(false);
        }
       
        
        
       
        // CreateActionGroup writes into mActionBtnGroup, which SetupLayout creates.
        this.CreateActionGroup();
        this.CheckShowInvite();

        GameObject uiRoot = GameObject.Find("UI Root");
        // Creates a separate UIPanel at DEPTH_EFFECT for round effects. EffectPanel receives
        // GetAvatarScreenPosition so it can place effects at seats.
        GameObject goEffect = NGUITools.AddChild(uiRoot);
        goEffect.name = "PanelEffect";
        UIPanel pnEffect = goEffect.AddComponent<UIPanel>();
        pnEffect.depth = DEPTH_EFFECT;
        mEffect = goEffect.AddComponent<EffectPanel>();

        mEffect.getAvatarScreenPos = GetAvatarScreenPosition;

        mTableBlind = StaticData.tableBlind;
        // The labels show chip values. For example, blind 500 gives 500, 2500, 5000 and 25000
        // before currency formatting.
        GameObject.Find("BtnX1/Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTableBlind);
        GameObject.Find("BtnX5/Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTableBlind * DEFAULT_X5);
        GameObject.Find("BtnX10/Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTableBlind * DEFAULT_X10);
        GameObject.Find("BtnX50/Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTableBlind * DEFAULT_X50);

        UpdateTableInfo();

		// A table already in play gets a wait message unless this is a resume. An idle table plays
		// the xd_chovanmoi effect.
		if (mGamePlaying) {
            if (!StaticData.isResume)
            {
                AddTopMessage("Bàn đang chơi. Bạn hãy đợi ít phút");
            }
		} else {
            mEffect.AddOnEffectState("xd_chovanmoi");
		}
        
        // The resume flag is cleared before ResumeGame, so a later load of the scene does not
        // resume a second time.
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            BemContext.GetInstance().session.ResumeGame(); 
        }
    }

    // test game
    private void TestGame()
    {
        
    }

    /// <summary>
    /// Writes the table name and the formatted stake into the shared table info label. The Debug
    /// line only logs the game code.
    /// </summary>
    private void UpdateTableInfo()
    {
        string tableInfo = string.Format("Bàn:{0}\nCược:{1}", StaticData.tableName, BemUtil.FormatCurrency(mTableBlind));
        Debug.Log("------- Game code:" + BemUtil.GetShortGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode));
        this.SetTableInfo(tableInfo);
    }

    /// <summary>
    /// Registers two button groups that share one callback, ButtonActionClick, which tells the
    /// buttons apart by id. One group holds the player's cancel, rebet and double actions, and the
    /// other holds the three host choices. The player group starts active, and OnDispatch switches
    /// groups as hosting changes.
    /// </summary>
    public virtual void CreateActionGroup()
    {
        ButtonBaseCallback actionCallback = new ButtonBaseCallback(ButtonActionClick);

        List<ActionItem> arrMainAction = new List<ActionItem>();
        arrMainAction.Add(new ActionItem(ACTION_CANCEL_BET, "Hủy cược"));
        arrMainAction.Add(new ActionItem(ACTION_RETRY_BET, "Đặt lại"));
        arrMainAction.Add(new ActionItem(ACTION_DOUBLE_BET, "Đặt gấp đôi"));

        this.mActionBtnGroup.AddActionGroup(GROUP_PLAY, arrMainAction, actionCallback);

        List<ActionItem> arrHostAction = new List<ActionItem>();
        arrHostAction.Add(new ActionItem(ACTION_BAN_CHAN, "Bán chẵn"));
        arrHostAction.Add(new ActionItem(ACTION_BAN_LE, "Bán lẻ"));
        arrHostAction.Add(new ActionItem(ACTION_CAI_CAN, "Cân hết"));
        this.mActionBtnGroup.AddActionGroup(GROUP_HOST, arrHostAction, actionCallback);

        this.mActionBtnGroup.SetActiveGroup(GROUP_PLAY);
    }

    /// <summary>
    /// Linear search of the player list that returns -1 when the name is absent. mArrXdPlayer must
    /// be non-null.
    /// </summary>
    protected override int GetClientPositionFromUsername(string username)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (username == bp.username)
            {
                return bp.clientPos;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same search, but returns the player object or null.
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (username == bp.username)
            {
                return bp;
            }
        }
        return null;
    }
    /// <summary>
    /// Finds the player seated at clientPos, or null for an empty seat. Case 357 checks for null
    /// before using the result.
    /// </summary>
    protected override BasePlayer GetPlayer(int clientPos)
    {
        foreach (BasePlayer bp in mArrXdPlayer)
        {
            if (clientPos == bp.clientPos)
            {
                return bp;
            }
        }
        return null;
    }
    /// <summary>
    /// Seats a newcomer. Its server position is mapped to a seat before it is added and shown,
    /// because seat lookups read clientPos. Invite slots are then refreshed so that seat's invite
    /// hides behind the new avatar.
    /// </summary>
    private void PlayerJoin(XocdiaPlayer bp)
    {
        int clientPos = (int)this.mapServerPosToClientPos[bp.serverPos];
        bp.clientPos = clientPos;
        Debug.Log("join =" + bp.serverPos + "  client pos =" + clientPos);
        mArrXdPlayer.Add(bp);
        this.ShowInfoOnAvatar(bp);
        this.CheckShowInvite();
    }

    //Xử lý sự kiện click vào nút action cược xx
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        // Sends the clicked button's id to the matching session request. Cancel and rebet are each
        // limited to one request per 5 seconds of Time.time. For example, a press at 10.0 passes
        // and stores 10.0, a press at 13.2 is refused with a toast and leaves the stamp unchanged,
        // and a press at 15.1 passes. Double bet and the host choices have no limit.
        ButtonBaseScript buttonScript = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + buttonScript.buttonId);

        switch (buttonScript.buttonId)
        {
            case ACTION_CANCEL_BET:
                float requiredTime1 = 5f;
                if (mLastCancelTime != 0 && (Time.time - mLastCancelTime < requiredTime1))
				{
					if (BemContext.GetInstance().mCurrentScence != null)
					{
						BemContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 5s để thực hiện tiếp thao tác này");
					}
					return;
				}
                mLastCancelTime = Time.time;
                BemContext.GetInstance().session.huycuoc();
                break;
            case ACTION_RETRY_BET:
                float requiredTime = 5f;
                if (mLastRetryTime != 0 && (Time.time - mLastRetryTime < requiredTime))
				{
					if (BemContext.GetInstance().mCurrentScence != null)
					{
						BemContext.GetInstance().mCurrentScence.ShowToastMessage("Bạn phải đợi 5s để thực hiện tiếp thao tác này");
					}
					return;
				}
                mLastRetryTime = Time.time;
                BemContext.GetInstance().session.datlai();
                break;
            case ACTION_DOUBLE_BET:
                BemContext.GetInstance().session.gapdoi();
                break;
            case ACTION_BAN_CHAN:
                // Case 357 of OnDispatch reacts to a caiHoType of 1, 2 or 3, the same numbers
                // these three buttons send.
                BemContext.GetInstance().session.setCaiHo(2);
                break;
            case ACTION_BAN_LE:
                BemContext.GetInstance().session.setCaiHo(3);
                break;
            case ACTION_CAI_CAN:
                BemContext.GetInstance().session.setCaiHo(1);
                break;
        }
    }

    private void KoinBlindSet(long koin)
    {
        BemContext.GetInstance().session.SetBlind(koin);
    }


    /// <summary>
    /// Starts the plate's countdown ring for TIME_BET. The Dia object is looked up by name on each
    /// call.
    /// </summary>
    private void RunTime()
    {
        Debug.Log("RunTime = " + TIME_BET);
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();
        dv.SetTotalTimeRun(TIME_BET);
        dv.RunTimeCicle();
    }


    private void StopRunTime()
    {
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();
        dv.StopTimeCircle();
    }

    // Lac bat
    private void ShakeBat()
    {
        // ShakeBat, CloseBat and CloseDia each find their scene object by name on every call, so
        // renaming Dia or Bat breaks them.
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();

        dv.mOnMove = false;
        dv.Shake();
    }

    // Mo bat
    private void OpenBat()
    {
        GameObject bat = GameObject.Find("Bat");
        XocdiaVIew xd = bat.GetComponent<XocdiaVIew>();
        xd.Open();
    }

    // Hien bat
    private void CloseBat()
    {
        GameObject bat = GameObject.Find("Bat");
        XocdiaVIew xd = bat.GetComponent<XocdiaVIew>();
        xd.Close();
    }

    // An dia
    private void CloseDia()
    {
        GameObject dia = GameObject.Find("Dia");
        DiaView dv = dia.GetComponent<DiaView>();
        dv.Close();
    }

    // huy cuoc
    protected void CancelBet(CommonVectorValue cvv)
    {
        // tra ve tong xu da cuoc moi cua nguoi choi
        List<long> arrKoinBet = cvv.lstIntValue;

        

        // Payload layout: indexes 0 to 5 are table totals per slot code, and 6 to 11 are the local
        // player's totals in the same slot order. Index 12 is the server position of the player
        // who cancelled, and 13 is that player's new balance. The list must hold at least 14
        // entries.
        betChan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_CHAN_SRV]);
        betLe.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_LE_SRV]);
        bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_4TRANG]);
        bet4Le.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_4DO]);
        bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_3TRANG]);
        bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_3DO]);
        betChan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[6]);
        betLe.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[7]);
        bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[8]);
        bet4Le.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[9]);
        bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[10]);
        bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[11]);

        // The two ACTION constants supply only the numbers 12 and 13 here.
        long srvPos = arrKoinBet[ACTION_BAN_LE];  // vi tri nguoi huy
        long balance = arrKoinBet[ACTION_CAI_CAN]; // so xu huy
        // cap nhat avata
        if (IsMe((int)srvPos))
        {
            // Only the canceller's own client updates the board label and the cached balance.
            // Other seats keep the avatar balance shown until a later update.
            mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrency(balance);
            BemContext.GetInstance().mInfo.balance = balance;
        }

        GameObject[] mLstKoin = GameObject.FindGameObjectsWithTag(FLY_KOIN);
        
        // vi tri tra ve so xu
        Vector2 to = Vector2.zero;
        // The target is where FlyKoin started these chips: the board panel for the local player,
        // or the seat avatar for anyone else.
        int clientPos = (int)this.mapServerPosToClientPos[(int)srvPos];
        if (IsMe((int)srvPos))
        {
            to = new Vector2(mBoardKoin.transform.localPosition.x + SCREEN_WIDTH / 2, mBoardKoin.transform.localPosition.y);
        }
        else
        {
            to = GetAvatarScreenPosition(clientPos);            
        }
        // Each chip this seat holds in the six slot lists flies back. Other seats' chips stay on
        // the table.
        foreach (GameObject go in arrChan[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }
        foreach (GameObject go in arrLe[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }
        foreach (GameObject go in arr4Trang[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }
        foreach (GameObject go in arr4Do[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }
        foreach (GameObject go in arr3Trang[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }
        foreach (GameObject go in arr3Do[clientPos])
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            kf.Move(to, 0.5f, true);
        }

        // clear all board koin
        arrChan[clientPos] = new List<GameObject>();
        // Fresh lists drop the references only from the slot lists. arrBoardBlind still holds
        // these chips, so the round-start case can still destroy them.
        arrLe[clientPos] = new List<GameObject>();
        arr4Trang[clientPos] = new List<GameObject>();
        arr4Do[clientPos] = new List<GameObject>();
        arr3Trang[clientPos] = new List<GameObject>();
        arr3Do[clientPos] = new List<GameObject>();

    }
    
    //Cuoi lai.
    protected void DoubleBet(CommonVectorValue cvv)
    {
        // tra ve tong xu da cuoc moi cua nguoi choi
        List<long> arrKoinBet = cvv.lstIntValue;
        // Same label and index layout as CancelBet, with 12 the player's server position and 13
        // the balance. Here only the board label is refreshed; mInfo.balance is left as it was.
        betChan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_CHAN_SRV]);
        betLe.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_LE_SRV]);
        bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_4TRANG]);
        bet4Le.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_4DO]);
        bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_3TRANG]);
        bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[TYPE_3DO]);
        betChan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[6]);
        betLe.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[7]);
        bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[8]);
        bet4Le.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[9]);
        bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[10]);
        bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBet[11]);

        long srvPos = arrKoinBet[ACTION_BAN_LE];  // vi tri nguoi huy
        long balance = arrKoinBet[ACTION_CAI_CAN]; // so xu huy
        // cap nhat avata
        if (IsMe((int)srvPos))
        {
            mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrency(balance);
        }

        // The chip array is captured before any spawning, so newly made copies are not revisited.
        // Each chip already on the table from srvPos gets exactly one copy with the same slot and
        // denomination, which doubles that player's stack. For example, two X5 chips on slot 0
        // become four.
        GameObject[] mLstKoin = GameObject.FindGameObjectsWithTag(FLY_KOIN);
        foreach (GameObject go in mLstKoin)
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            if (kf.mFromPlayerIndex == (int)srvPos)
            {
                this.FlyKoin(kf.mXocdia, kf.mKoinType, kf.mFromPlayerIndex);
            }
        }
    }

    // Hiển thị lịch sử kết quả
    public void updateHistory()
    {
        // clear last history
        foreach (GameObject go in FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
            // Redraws the history grid from scratch. Every active object named imgHist is
            // destroyed first, then one clone of the imgHist template is made per result entry.
            if (go.name == "imgHist")
            {
                GameObject.Destroy(go);
            }
        }

        // Entries 0 and 1 are the two counters, so the list must hold at least two values. The
        // round-start case adds two zeros when the list is empty.
        int countChan = (int)arrHistory[0];
        int countLe = (int)arrHistory[1];
        UILabel lbChan = lblCoundChan.GetComponent<UILabel>();
        UILabel lbLe = lblCountLe.GetComponent<UILabel>();
        lbChan.text = "" + countChan;
        lbLe.text = "" + countLe;

        // show history
        int row = 0;
        int col = 0;
        // Results start at index 2. A value of 0 shows xd_white and 1 shows xd_red, both at 0.6
        // scale. Any other value, including the -1 added at round start, shows xd_history at the
        // template's scale.
        for (int i = 2; i < arrHistory.Count; i++)
        {
            int result = (int) arrHistory[i];

            GameObject go = GameObject.Find("UI Root/GamePlay/AnchorLeft/TblThongke");
            GameObject goHist = NGUITools.AddChild(go, imgHist);
            goHist.name = "imgHist";


            if (result == 0)
            {
                #region Le trang
                UISprite mUIResult = goHist.GetComponent<UISprite>();
                mUIResult.spriteName = "xd_white";
                mUIResult.transform.localScale = new Vector3(0.6f, 0.6f);
                #endregion
            }
            else if (result == 1)
            {
                #region Le do
                UISprite mUIResult = goHist.GetComponent<UISprite>();
                mUIResult.spriteName = "xd_red";
                mUIResult.transform.localScale = new Vector3(0.6f, 0.6f);
                #endregion
            }
            else
            {
                UISprite mUIResult = goHist.GetComponent<UISprite>();
                mUIResult.spriteName = "xd_history";
            }

            // Cells step 29 right and 28 down from the template position, with 8 per row. For
            // example, the ninth result (index 10) lands at column 0, row 1.
            Vector2 pos = (Vector2)imgHist.transform.localPosition;
            pos.x += 29 * col;
            pos.y -= 28 * row;
            goHist.transform.localPosition = pos;
            col++;
            // col is reset as soon as it reaches 8, so this condition holds exactly when col
            // equals 8.
            if (col >= 8 && (col % 8) == 0)
            {
                col = 0;
                row ++;
            }
            goHist.SetActive(true);
        }
    }

    /// <summary>
    /// Lets the base class handle each event first, then reacts to the event ids below. Each case
    /// casts dataObject to the type its handler expects, so a payload of another type throws
    /// InvalidCastException.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case 32:
            {
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                // Index 0 is the normal balance and index 1 the VIP balance. The board label shows
                // whatever GetBalance derives from the two.
                long balance = cvv.lstIntValue[0];
                long balanceVip = cvv.lstIntValue[1];
                Debug.Log("Balance = " + balance + "  " + balanceVip);
                BemContext.GetInstance().mInfo.balance = balance;
                BemContext.GetInstance().mInfo.balanceVip = balanceVip;
                if (mBoardKoin != null)
                {
                    mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrency(BemContext.GetInstance().mInfo.GetBalance());
                }
                break;
            }
            case 197:
            {
                DoubleBet((CommonVectorValue)kEvent.dataObject);
                break;
            }
            case 199:
            {
                CancelBet((CommonVectorValue)kEvent.dataObject);
                break;
            }
            case 201:
            {
                // Starts a betting round. It clears slot labels and highlights, closes and shakes
                // the bowl, and starts the TIME_BET countdown. It also appends a -1 placeholder to
                // the history, so the pending round shows as a blank cell.
                gameLieng9IsPlaying = true;
                btnLamCai.SetActive(false);
                Reset();
                CloseBat();
                ShakeBat();
                RunTime();
                PlayerBetKoin = new List<KoinBet>();
                // A history list with no counters first gets two zero counters, so updateHistory
                // can read indexes 0 and 1.
                if (arrHistory.Count == 0)
                {
                    arrHistory.Add(0);
                    arrHistory.Add(0);
                }
                arrHistory.Add(-1);
                updateHistory();
                mMePlaying = true;
                mGamePlaying = true;
                // All chips of the previous round are destroyed through arrBoardBlind. It holds
                // every player chip even after CancelBet replaced a slot list or the result code
                // cleared one. Every list is then replaced with an empty one.
                for (int i = 0; i < 9; i++)
                {
                    foreach (GameObject go in arrBoardBlind[i])
                    {
                        Destroy(go);
                    }
                    arrBoardBlind[i] = new List<GameObject>();
                    arrChan[i] = new List<GameObject>();
                    arrLe[i] = new List<GameObject>();
                    arr4Do[i] = new List<GameObject>();
                    arr4Trang[i] = new List<GameObject>();
                    arr3Do[i] = new List<GameObject>();
                    arr3Trang[i] = new List<GameObject>();
                }
                // TIME_BET / 3 is integer division done before the cast, so with TIME_BET 28 the
                // effect gets 9.
                mEffect.AddOnEffectState("xd_choncua", (float)(TIME_BET / 3));
                break;
            }
            case 202:
            {
                Bet((CommonVectorValue)kEvent.dataObject);
                break;
            }
            case 209:
            {
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                // The server's list replaces the history by reference, and then the grid is
                // redrawn.
                arrHistory = cvv.lstIntValue;
                updateHistory();
                break;
            }
            case 7:
            {
                Debug.Log("EVENT_JOIN_TABLE_DONE");
                JoinTableResponse joinResponse = (JoinTableResponse)kEvent.dataObject;
                // Only the first parsed player is taken as the newcomer.
                ArrayList arrPlayer = TablesScene.ParseListPlayer(joinResponse);
                if (arrPlayer.Count > 0)
                {
                    XocdiaPlayer newPlayer = (XocdiaPlayer)arrPlayer[0];
                    PlayerJoin(newPlayer);
                }
                break;
            }
            case 8:
            {
                // nguoi choi roi ban
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                // Index 0 is the kick flag, where 1 means kicked. Index 1 is the leaver's server
                // position. Index 2 is the host's server position after the leave, or -1 when
                // there is no host.
                List<long> arrValue = cvv.lstIntValue;
                long kickFlag = arrValue[0];
                int leaveSvPos = (int)arrValue[1];
                int hostSvPos = (int)arrValue[2];
                // With a host, its details move to avatarHost and its seat shows an invite
                // instead, or the host buttons appear if the host is the local player. GetPlayer
                // must find the host here, otherwise host.username throws NullReferenceException.
                if (hostSvPos != -1)
                {
                    BasePlayer host = GetPlayer(getClientPosFromSvPos(hostSvPos));
                    mHostName = host.username;
                    avatarHost.SetActive(true);
                    imgNhaCai.SetActive(false);
                    btnLamCai.SetActive(false);
                    AvatarScript hostAvatar = avatarHost.GetComponent<AvatarScript>();
                    hostAvatar.SetAvatarInfo(host.clientPos, host.screenName, host.username, host.avatarName, host.balance, host.vipLevel, host.gender);
                    hostAvatar.CheckShowHostIcon(host.username);
                    if (!IsMe(host.username))
                    {
                        GameObject goAvatar = (GameObject)mapClientPosToAvatar[host.clientPos];
                        if (goAvatar != null)
                        {
                            goAvatar.SetActive(false);
                        }
                        GameObject goInvite = (GameObject)mapClientPosToInvite[host.clientPos];
                        if (goInvite != null)
                        {
                            goInvite.SetActive(true);
                        }
                    }
                    else
                    {
                        mActionBtnGroup.SetActiveGroup(GROUP_HOST);
                    }
                }
                else
                {
                    // With no host, the placeholder returns, the player buttons come back, and the
                    // make-host button appears only between rounds.
                    mHostName = string.Empty;
                    avatarHost.SetActive(false);
                    imgNhaCai.SetActive(true);
                    if (!mGamePlaying)
                    {
                        btnLamCai.SetActive(true);
                    }
                    mActionBtnGroup.SetActiveGroup(GROUP_PLAY);
                }

                bool isKicked = kickFlag == 1;
                // The leaver's chips in all six slots are destroyed and its lists cleared.
                // leavePlayer must be in the list for clientPos to be read.
                BasePlayer leavePlayer = GetPlayer(getClientPosFromSvPos(leaveSvPos));
                string leaveUsername = leavePlayer.username;
                foreach (GameObject go in arrChan[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                foreach (GameObject go in arrLe[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                foreach (GameObject go in arr4Trang[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                foreach (GameObject go in arr4Do[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                foreach (GameObject go in arr3Trang[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                foreach (GameObject go in arr3Do[leavePlayer.clientPos])
                {
                    Destroy(go);
                }
                arrChan[leavePlayer.clientPos].Clear();
                arrLe[leavePlayer.clientPos].Clear();
                arr4Trang[leavePlayer.clientPos].Clear();
                arr4Do[leavePlayer.clientPos].Clear();
                arr3Trang[leavePlayer.clientPos].Clear();
                arr3Do[leavePlayer.clientPos].Clear();

                // If the local player is the one leaving, the scene switches to the tables list
                // with StaticData.isKicked set, whatever the kick flag says.
                if (IsMe(leaveUsername))
                {
                    StaticData.isKicked = true;
                    Application.LoadLevel("SceneTables");
                }
                else if (isKicked)
                {
                    string message = string.Format("{0} đã bị kick", leavePlayer.screenName);
                    ShowToastMessage(message);
                }

                // The break right after Remove is required: continuing a foreach over the
                // ArrayList after changing it throws InvalidOperationException.
                foreach (BasePlayer bp in mArrXdPlayer)
                {
                    if (bp.username == leaveUsername)
                    {
                        PlayerLeaveTable(bp.clientPos);
                        mArrXdPlayer.Remove(bp);
                        break;
                    }
                }
                CheckShowInvite();
                break;
            }
            case 14:
            {
                // Ends the round. It hides the plate, clears the playing flags and offers the
                // make-host button when nobody hosts, then hands the result to XocdiaTinhdiem.
                CloseDia();
                gameLieng9IsPlaying = false;
                mMePlaying = false;
                mGamePlaying = false;
                if (mHostName == string.Empty)
                {
                    btnLamCai.SetActive(true);
                }
                XocdiaTinhdiem((GambResultResponse)kEvent.dataObject);
                break;
            }
            case 356:
            {
                // Plays the xd_caiho effect for TIME_CAIHO. Only the host's client switches to the
                // host buttons and runs the plate timer for that duration.
                mEffect.AddOnEffectState("xd_caiho", (float)TIME_CAIHO);
                if (IsMe(mHostName))
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_HOST);
                    GameObject dia = GameObject.Find("Dia");
                    DiaView dv = dia.GetComponent<DiaView>();
                    dv.SetTotalTimeRun(TIME_CAIHO);
                    dv.RunTimeCicle();
                }
                break;
            }
            case 357:
            {
                // ket qua nha cai ban chan / le
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                // Payload layout: 0 to 5 are table totals and 6 to 11 the local player's totals.
                // Indexes 13 to 21 are read as balances for seats 0 to 8 in order, and 22 is the
                // host's choice. The list needs at least 23 entries.
                List<long> arrValue = cvv.lstIntValue;
                List<long> arrKoinBetPlayer = new List<long>();
                List<long> arrKoinBetAll = new List<long>();
                for (int i = 0; i <= 5; i++)
                {
                    arrKoinBetAll.Add(arrValue[i]);
                }
                for (int i = 6; i <= 11; i++)
                {
                    arrKoinBetPlayer.Add(arrValue[i]);
                }

                betChan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_CHAN_SRV]);
                betLe.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_LE_SRV]);
                bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_4TRANG]);
                bet4Le.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_4DO]);
                bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_3TRANG]);
                bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_3DO]);
                betChan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_CHAN_SRV]);
                betLe.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_LE_SRV]);
                bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_4TRANG]);
                bet4Le.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_4DO]);
                bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_3TRANG]);
                bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_3DO]);

                int caiHoType = (int)arrValue[22];
                for (int i = 0; i < 9; i++)
                {
                    // Seat i reads index 13 + i; for example, seat 4 reads 17. UpdatePlayerBalance
                    // runs for every seat, but only the local player's seat updates the board
                    // label and the cached balance.
                    int balanceIndex = ACTION_CAI_CAN + i;
                    BasePlayer player = GetPlayer(i);
                    long balance = arrValue[balanceIndex];
                    UpdatePlayerBalance(i, balance);
                    if (player != null && IsMe(player.username))
                    {
                        mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrency(balance);
                        BemContext.GetInstance().mInfo.balance = balance;
                    }
                }

                // Choice 1 only plays an effect. Choice 2 returns every chip on slot 0, and choice
                // 3 every chip on slot 1, to its seat position, then empties that slot's lists.
                if (caiHoType == 1)
                {
                    mEffect.AddOnEffectState("xd_caican");
                }
                else if (caiHoType == 2)
                {
                    mEffect.AddOnEffectState("xd_banchan");
                    for (int i = 0; i < 9; i++)
                    {
                        foreach (GameObject go in arrChan[i])
                        {
                            Vector2 to = GetAvatarScreenPosition(i);
                            KoinFly kf = go.GetComponent<KoinFly>();
                            kf.Move(to, 0.5f, true);
                        }
                        arrChan[i].Clear();
                    }
                }
                else if (caiHoType == 3)
                {
                    mEffect.AddOnEffectState("xd_le");
                    for (int i = 0; i < 9; i++)
                    {
                        foreach (GameObject go in arrLe[i])
                        {
                            Vector2 to = GetAvatarScreenPosition(i);
                            KoinFly kf = go.GetComponent<KoinFly>();
                            kf.Move(to, 0.5f, true);
                        }
                        arrLe[i].Clear();
                    }
                }
                break;
            }
            case 354:
            {
                // co nguoi lam cai
                CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                // Index 0 is the new host's server position, and that player must be in the list.
                // The toast uses Bạn for the local player and the screen name for anyone else. A
                // remote host's seat avatar is hidden in favour of avatarHost, and its seat shows
                // an invite.
                List<long> arrValue = cvv.lstIntValue;
                int hostSvPos = (int)arrValue[0];
                int hostClientPos = getClientPosFromSvPos(hostSvPos);
                BasePlayer host = GetPlayer(hostClientPos);
                string hostName = string.Empty;
                if (IsMe(host.username))
                {
                    hostName = "Bạn";
                }
                else
                {
                    hostName = host.screenName;
                }
                ShowToastMessage(hostName + " đã cầm cái");
                avatarHost.SetActive(true);
                imgNhaCai.SetActive(false);
                btnLamCai.SetActive(false);
                AvatarScript hostAvatar = avatarHost.GetComponent<AvatarScript>();
                hostAvatar.SetAvatarInfo(host.clientPos, host.screenName, host.username, host.avatarName, host.balance, host.vipLevel, host.gender);
                hostAvatar.CheckShowHostIcon(host.username);
                Debug.Log("client pos = " + hostClientPos);
                if (!IsMe(host.username))
                {
                    GameObject goAvatar = (GameObject)mapClientPosToAvatar[hostClientPos];
                    Debug.Log("client pos lam cai= " + (goAvatar == null ? " null " : "not null " + goAvatar.name));
                    if (goAvatar != null)
                    {
                        goAvatar.SetActive(false);
                        Debug.Log(goAvatar.name + " hide ");
                    }
                    GameObject goInvite = (GameObject)mapClientPosToInvite[hostClientPos];
                    if (goInvite != null)
                    {
                        goInvite.SetActive(true);
                    }
                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_HOST);
                }
                mHostName = host.username;
                break;
            }
        }
    }

    /// <summary>
    /// Coroutine started by XocdiaTinhdiem. After 3 seconds it plays the win sound. For each
    /// result, it updates a non-host player's balance and floats the money change at their seat.
    /// The host's change floats at avatarHost through code 1000 of GetAvatarScreenPosition. Names
    /// missing from the list get no label.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(3f);
        SoundMng.GetInstance().PlaySoundWin();
        foreach (GambPlayerResult result in arrResult)
        {
            string usn = result.username;
            long diff = result.money;
            if (!mHostName.Equals(usn))
            {
                int serverPos = GetServerPosByUsername(usn);
                SetMoneyForPlayer(serverPos, result.balance);
                int clientPos = GetClientPosByUsername(usn);
                if (clientPos != -1)
                {
                    AddKoinEffectToPos(clientPos, diff, 0f);
                }
            }
            else
            {
                AddKoinEffectToPos(1000, diff, 0f);
            }
        }
    }

    /// <summary>
    /// Linear lookup that returns -1 when the name is absent. The foreach casts each entry to
    /// XocdiaPlayer.
    /// </summary>
    protected int GetServerPosByUsername(string username)
    {
        foreach (XocdiaPlayer p in mArrXdPlayer)
        {
            if (p.username.Equals(username))
            {
                return p.serverPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same lookup, returning the seat instead of the server position.
    /// </summary>
    protected int GetClientPosByUsername(string username)
    {
        foreach (XocdiaPlayer p in mArrXdPlayer)
        {
            if (p.username.Equals(username))
            {
                return p.clientPos;
            }
        }
        return -1;
    }

    /// <summary>
    /// Registers seat avatars 1 to 8 and avatar 0 with the click callback and the seat map, and
    /// invite slots 1 to 8 with the invite map. It then creates the action panel at depth 20 with
    /// its ActionButtonGroup. A stored time-play event is replayed through OnDispatch last, so its
    /// handler runs with these maps and the button group already in place.
    /// </summary>
    protected override void SetupLayout()
    {
        for (int i = 1; i <= 8; i++)
        {
            GameObject goAvatar = GameObject.Find("Avatar" + i);
            goAvatar.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
            mapClientPosToAvatar.Add(i, goAvatar);
        }
        GameObject goMyAvatar = GameObject.Find("Avatar" + 0);
        goMyAvatar.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
        mapClientPosToAvatar.Add(0, goMyAvatar);

        for (int i = 1; i <= 8; i++)
        {
            GameObject goInvite = GameObject.Find("Invite" + i);
            mapClientPosToInvite.Add(i, goInvite);
        }

        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject goAction = NGUITools.AddChild(uiRoot);
        goAction.name = "PanelGameAction";
        UIPanel pnAction = goAction.AddComponent<UIPanel>();
        pnAction.depth = 20;
        mActionBtnGroup = goAction.AddComponent<ActionButtonGroup>();

        float timePlay = 15f;
        Debug.Log("------ set time:" + timePlay);
        if (StaticData.kEventTimePlay != null)
        {
            OnDispatch(StaticData.kEventTimePlay);
        }
    }

    /// <summary>
    /// For seats 1 to 8, the invite shows exactly when the seat avatar is inactive. Seat 0 has no
    /// invite slot.
    /// </summary>
    protected override void CheckShowInvite()
    {
        foreach (int clientPos in new int[] { 1, 2, 3, 4, 5, 6, 7, 8 })
        {
            GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
            GameObject goInvite = (GameObject)mapClientPosToInvite[clientPos];
            goInvite.SetActive(!goAvatar.activeSelf);
        }
    }

    /// <summary>
    /// Hides the base avatars and the host avatar. Because it is declared with new, a call through
    /// a Gamb9Scene reference runs only the base version.
    /// </summary>
    protected new virtual void HideAllAvatar()
    {
        base.HideAllAvatar();
        avatarHost.SetActive(false);
    }

    // Đặt xu trên bàn cược.
    public void ButtonChanClick()
    {
        // Each slot button does nothing while no round is playing; otherwise it sends its slot
        // code and mTableBlind times the selected denomination. The click draws nothing itself.
        // Chips appear when the server's bet event reaches Bet.
        Debug.Log("Chan Click");
        if (!mGamePlaying)
        {
            return;
        }
        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_CHAN_SRV, mTableBlind * mCurrentDefaultKoin);
    }

    public void ButtonLeClick()
    {
        Debug.Log("Le Click");
        if (!mGamePlaying)
        {
            return;
        }
        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_LE_SRV, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button4ChanClick()
    {
        Debug.Log("4 Chan Click");
        if (!mGamePlaying)
        {
            return;
        }

        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_4TRANG, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button4LeClick()
    {
        Debug.Log("4 Le Click");
        if (!mGamePlaying)
        {
            return;
        }

        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_4DO, mTableBlind * mCurrentDefaultKoin);
    }

    public void Button1Le3ChanClick()
    {
        Debug.Log("1Le3Chan Click");
        if (!mGamePlaying)
        {
            return;
        }

        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_3TRANG, mTableBlind * mCurrentDefaultKoin);
    }

    /// <summary>
    /// Requests hosting without checking the round state. OnDispatch hides this button while a
    /// round runs or a host exists.
    /// </summary>
    public void ButtonLamCaiClick()
    {
        BemContext.GetInstance().session.lamcai();
    }

    public void Button3Le1ChanClick()
    {
        Debug.Log("3Le1Chan Click");
        if (!mGamePlaying)
        {
            return;
        }

        BemContext.GetInstance().session.setXocdiaDeposit(TYPE_3DO, mTableBlind * mCurrentDefaultKoin);
    }

    //Show ket qua chan le da lac duoc.
    protected void XocdiaKetqua(CommonVectorValue proto)
    {
        List<int> arrResult = new List<int>();
        List<long> arrHistory = proto.lstIntValue;
        int countChan = 0;
        int countLe = 0;
        for (int i = 2; i < arrHistory.Count; i++)
        {
            long value1 = arrHistory[0];
            long value2 = arrHistory[1];
            countChan = (int) value1;
            countLe = (int) value2;
            arrResult.Add((int)arrHistory[i]);
        }
    }

    //thông báo ai thắng ai thua (tạm thời để save code).
    protected void XocdiaTinhdiem(GambResultResponse proto)
    {
        // Takes the result point from the first entry only, so the list must be non-empty.
        // Timeline after this call: at 0 s the winning slots light up, and at 0.5 s
        // XocdiaKetquaMoney settles the slots. At 2.0 s flyKoinToWinner sends chips to seats, and
        // at 3.0 s ShowGameResult shows money changes while clearBoard destroys the chips.
        List<GambPlayerResult> arrResult = proto.lstResult;
        int point = arrResult[0].point;
        int tlThoi = arrResult[0].tlThoi;

        KetQuaChanLe(point);
        StartCoroutine(XocdiaKetquaMoney(point));
        StartCoroutine(ShowGameResult(proto.lstResult));
    }


    

    // Đợi 2.5 giây sẽ bay chip của người thắng về cho chủ nhà (hiệu ứng).
    protected IEnumerator XocdiaKetquaFinalMoney(int point)
    {
        yield return new WaitForSeconds(2.5f);
        Reset();
        GameObject[] mLstKoin = GameObject.FindGameObjectsWithTag(FLY_KOIN);
        List<int> win = new List<int>();
        switch (point)
        {
            case TYPE_4RED:
                win.Add(TYPE_3DO);
                win.Add(TYPE_CHAN_SRV);
                break;
            case TYPE_3RED:
                win.Add(TYPE_LE_SRV);
                win.Add(TYPE_3DO);
                break;
            case TYPE_0RED:
                win.Add(TYPE_CHAN_SRV);
                win.Add(TYPE_4TRANG);
                break;
            case TYPE_1RED:
                win.Add(TYPE_LE_SRV);
                win.Add(TYPE_3TRANG);
                break;
            case TYPE_2RED:
                win.Add(TYPE_CHAN_SRV);
                break;
        }
        foreach (GameObject go in mLstKoin)
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            bool hasWin = false;
            foreach (int w in win)
            {
                if (w == kf.mXocdia)
                {
                    hasWin = true;
                }
            }
            if (hasWin)
            {
                Vector2 to = Vector2.zero;
                if (!IsMe(kf.mFromPlayerIndex))
                {
                    int posAtClient = (int)mapServerPosToClientPos[kf.mFromPlayerIndex];
                    to = GetAvatarScreenPosition(posAtClient);
                    Debug.Log("client pos = " + posAtClient);
                }
                else
                {
                    to = new Vector2(mBoardKoin.transform.localPosition.x + SCREEN_WIDTH / 2, mBoardKoin.transform.localPosition.y);
                }
                kf.Move(to, 0.5f, true);
            }
            else
            {
                Vector2 to = new Vector2(avatarHost.transform.localPosition.x, avatarHost.transform.localPosition.y);
                kf.Move(to, 0.5f, true);
            }
        }
    }

    // fly koin den avatar nha cai
    public void flyKoinFromHost(int type, int koinType, int svPos)
    {
        // Passing POS_NHACAI as svPos starts the chip at avatarHost and keeps it out of every seat
        // list.
        FlyKoin(type, koinType, svPos);
    }

    // Đợi 0.5 giây sẽ bay chip của người cược về cho chủ nhà (hiệu ứng).
    protected IEnumerator XocdiaKetquaMoney(int point)
    {
        // Settles every slot for the result point after 0.5 s. Chips on losing slots fly to
        // avatarHost. For each chip on a winning slot, a host-sourced chip of the same
        // denomination lands on that slot and joins the same seat's list, giving stake plus an
        // equal payout. For example, with TYPE_2RED, a seat holding two X10 chips on slot 0 and
        // one X5 on slot 1 loses the X5 and ends with four X10 chips.
        Debug.Log("------ XocdiaKetquaMoney "+ point);

        yield return new WaitForSeconds(0.5f);
        GameObject[] mLstKoin = GameObject.FindGameObjectsWithTag(FLY_KOIN);
        List<int> win = new List<int>();

        // One target, the host avatar's position, is shared by every losing chip.
        Vector2 to = (Vector2)avatarHost.transform.localPosition;
        List<GameObject>[] arrChan_Temp = new List<GameObject>[(9)];
        List<GameObject>[] arrLe_Temp = new List<GameObject>[(9)];
        List<GameObject>[] arr4Trang_Temp = new List<GameObject>[(9)];
        List<GameObject>[] arr4Do_Temp = new List<GameObject>[(9)];
        List<GameObject>[] arr3Trang_Temp = new List<GameObject>[(9)];
        List<GameObject>[] arr3Do_Temp = new List<GameObject>[(9)];
        switch (point)
        {
            // Result TYPE_4RED pays slots 0 and 3, that is betChan and bet4Le.
            case TYPE_4RED:

                win.Add(TYPE_CHAN_SRV);
                win.Add(TYPE_4DO);

                for (int i = 0; i < 9; i++)
                {
                    arrChan_Temp[i] = new List<GameObject>();
                    arrLe_Temp[i] = new List<GameObject>();
                    arr4Trang_Temp[i] = new List<GameObject>();
                    arr4Do_Temp[i] = new List<GameObject>();
                    arr3Trang_Temp[i] = new List<GameObject>();
                    arr3Do_Temp[i] = new List<GameObject>();
                    // Copies come from FlyKoin with POS_NHACAI, so FlyKoin does not list them.
                    // They are gathered in the temp list and appended after the loops, because
                    // adding to arrChan[i] while iterating it would throw
                    // InvalidOperationException.
                    foreach (GameObject go in arrChan[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_CHAN_SRV, kf.mKoinType, -1);
                        arrChan_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arrLe[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_4DO, kf.mKoinType, -1);
                        arr4Do_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arr3Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }

                    // AddRange keeps the winners' stake plus payout in the seat list. Clear drops
                    // the losing chips, which are already flying to the host.
                    arrChan[i].AddRange(arrChan_Temp[i]);
                    arrLe[i].Clear();
                    arr4Trang[i].Clear();
                    arr4Do[i].AddRange(arr4Do_Temp[i]);
                    arr3Do[i].Clear();
                    arr3Trang[i].Clear();
                }
                        
                break;
            // Result TYPE_3RED pays slots 1 and 5, that is betLe and bet3Le1Chan.
            case TYPE_3RED:
                win.Add(TYPE_LE_SRV);
                win.Add(TYPE_3DO);
                for (int i = 0; i < 9; i++)
                {
                    arrChan_Temp[i] = new List<GameObject>();
                    arrLe_Temp[i] = new List<GameObject>();
                    arr4Trang_Temp[i] = new List<GameObject>();
                    arr4Do_Temp[i] = new List<GameObject>();
                    arr3Trang_Temp[i] = new List<GameObject>();
                    arr3Do_Temp[i] = new List<GameObject>();
                    foreach (GameObject go in arrChan[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arrLe[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_LE_SRV, kf.mKoinType, -1);
                        arrLe_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arr4Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_3DO, kf.mKoinType, -1);
                        arr3Do_Temp[i].Add(goTemp);
                    }
                    arrChan[i].Clear();
                    arrLe[i].AddRange(arrLe_Temp[i]);
                    arr4Trang[i].Clear();
                    arr4Do[i].Clear();
                    arr3Do[i].AddRange(arr3Do_Temp[i]);
                    arr3Trang[i].Clear();
                }
                break;
            // Result TYPE_0RED pays slots 0 and 2, that is betChan and bet4Chan.
            case TYPE_0RED:
                win.Add(TYPE_CHAN_SRV);
                win.Add(TYPE_4TRANG);
                for (int i = 0; i < 9; i++)
                {
                    arrChan_Temp[i] = new List<GameObject>();
                    arrLe_Temp[i] = new List<GameObject>();
                    arr4Trang_Temp[i] = new List<GameObject>();
                    arr4Do_Temp[i] = new List<GameObject>();
                    arr3Trang_Temp[i] = new List<GameObject>();
                    arr3Do_Temp[i] = new List<GameObject>();
                    foreach (GameObject go in arrChan[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_CHAN_SRV, kf.mKoinType, -1);
                        arrChan_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arrLe[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_4TRANG, kf.mKoinType, -1);
                        arr4Trang_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arr4Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }

                    arrChan[i].AddRange(arrChan_Temp[i]);
                    arr4Trang[i].AddRange(arr4Trang_Temp[i]);
                    arrLe[i].Clear();
                    arr3Do[i].Clear();
                    arr4Do[i].Clear();
                    arr3Trang[i].Clear();
                }
                break;
            // Result TYPE_1RED pays slots 1 and 4, that is betLe and bet1Le3Chan.
            case TYPE_1RED:
                win.Add(TYPE_LE_SRV);
                win.Add(TYPE_3TRANG);
                for (int i = 0; i < 9; i++)
                {
                    arrChan_Temp[i] = new List<GameObject>();
                    arrLe_Temp[i] = new List<GameObject>();
                    arr4Trang_Temp[i] = new List<GameObject>();
                    arr4Do_Temp[i] = new List<GameObject>();
                    arr3Trang_Temp[i] = new List<GameObject>();
                    arr3Do_Temp[i] = new List<GameObject>();
                    foreach (GameObject go in arrChan[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arrLe[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_LE_SRV, kf.mKoinType, -1);
                        arrLe_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arr4Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_3TRANG, kf.mKoinType, -1);
                        arr3Trang_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arr3Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }

                    arrChan[i].Clear();
                    arrLe[i].AddRange(arrLe_Temp[i]);
                    arr3Do[i].Clear();
                    arr4Do[i].Clear();
                    arr4Trang[i].Clear();
                    arr3Trang[i].AddRange(arr3Trang_Temp[i]);
                }
                break;
            // Result TYPE_2RED pays slot 0 only; every other slot loses.
            case TYPE_2RED:
                win.Add(TYPE_CHAN_SRV);
                for (int i = 0; i < 9; i++)
                {
                    arrChan_Temp[i] = new List<GameObject>();
                    arrLe_Temp[i] = new List<GameObject>();
                    arr4Trang_Temp[i] = new List<GameObject>();
                    arr4Do_Temp[i] = new List<GameObject>();
                    arr3Trang_Temp[i] = new List<GameObject>();
                    arr3Do_Temp[i] = new List<GameObject>();
                    foreach (GameObject go in arrChan[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        GameObject goTemp = FlyKoin(TYPE_CHAN_SRV, kf.mKoinType, -1);
                        arrChan_Temp[i].Add(goTemp);
                    }
                    foreach (GameObject go in arrLe[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr4Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Trang[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    foreach (GameObject go in arr3Do[i])
                    {
                        KoinFly kf = go.GetComponent<KoinFly>();
                        kf.Move(to, 0.5f);
                    }
                    arrChan[i].AddRange(arrChan_Temp[i]);
                    arrLe[i].Clear();
                    arr4Trang[i].Clear();
                    arr4Do[i].Clear();
                    arr3Trang[i].Clear();
                    arr3Do[i].Clear();
                }
                break;
        }

        // This runs even when the point matched no case. In that case every list is untouched, and
        // all chips, stakes included, fly back to their seats.
        StartCoroutine(flyKoinToWinner());

        foreach (GameObject go in mLstKoin)
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            bool hasWin = false;
            foreach (int w in win)
            {
                if (w == kf.mXocdia)
                {
                    hasWin = true;
                }
            }
           
        }
    }

    protected IEnumerator flyKoinToWinner()
    {
        // After 1.5 s, moves every chip still in the slot lists to its seat's position, where seat
        // 0 is the board panel through GetAvatarScreenPosition. It then schedules clearBoard.
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 9; i++)
        {
            Vector2 to = GetAvatarScreenPosition(i);
            foreach (GameObject go in arrChan[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
            foreach (GameObject go in arrLe[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
            foreach (GameObject go in arr4Trang[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
            foreach (GameObject go in arr4Do[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
            foreach (GameObject go in arr3Trang[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
            foreach (GameObject go in arr3Do[i])
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                kf.Move(to, 0.5f);
            }
        }

        StartCoroutine(clearBoard());
    }

    protected IEnumerator clearBoard()
    {
        // After 1 s, destroys every chip still in the slot lists and empties them. Chips already
        // dropped from the lists, such as those sent to the host, are not touched here. They stay
        // in arrBoardBlind until the next round start destroys them.
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 9; i++)
        {
            foreach (GameObject go in arrChan[i])
            {
                Destroy(go);
               
            }
            foreach (GameObject go in arrLe[i])
            {
                Destroy(go);
                
            }
            foreach (GameObject go in arr4Trang[i])
            {
                Destroy(go);
                
            }
            foreach (GameObject go in arr4Do[i])
            {
                Destroy(go);
               
            }
            foreach (GameObject go in arr3Trang[i])
            {
                Destroy(go);
                
            }
            foreach (GameObject go in arr3Do[i])
            {
                Destroy(go);
                
            }
            arrLe[i].Clear();
            arrChan[i].Clear();
            arr3Do[i].Clear();
            arr4Do[i].Clear();
            arr4Trang[i].Clear();
            arr3Trang[i].Clear();
        }
    }

    protected void KetQuaChanLe(int point)
    {
        // Shows the result on the bowl, plays the matching effect 100 units up and highlights the
        // winning slots with focus_bet. The highlighted slots match the slots XocdiaKetquaMoney
        // pays. A point of 5 or 6 gives no effect or highlight.
        Debug.Log("-------- point " + point);
        bat.GetComponent<XocdiaVIew>().ShowChanle(point);
        switch (point)
        {
            case TYPE_4RED:
                mEffect.AddOnEffectStateWithY("xd_tutudenchan", 100f);
                bet4Le.GetComponent<UISprite>().spriteName = focus_bet;
                betChan.GetComponent<UISprite>().spriteName = focus_bet;
                break;
            case TYPE_3RED:
                mEffect.AddOnEffectStateWithY("xd_batham_le", 100f);
                bet3Le1Chan.GetComponent<UISprite>().spriteName = focus_bet;
                betLe.GetComponent<UISprite>().spriteName = focus_bet;
                break;
            case TYPE_0RED:
                mEffect.AddOnEffectStateWithY("xd_tututrangchan", 100f);
                bet4Chan.GetComponent<UISprite>().spriteName = focus_bet;
                betChan.GetComponent<UISprite>().spriteName = focus_bet;
                break;
            case TYPE_1RED:
                mEffect.AddOnEffectStateWithY("xd_batrang_le", 100f);
                bet1Le3Chan.GetComponent<UISprite>().spriteName = focus_bet;
                betLe.GetComponent<UISprite>().spriteName = focus_bet;
                break;
            case TYPE_2RED:
                mEffect.AddOnEffectStateWithY("xd_xapdoi_chan", 100f);
                betChan.GetComponent<UISprite>().spriteName = focus_bet;
                break;
        }
    }

    // Reset lại vị trí của các vị trí cược.
    protected void Reset()
    {
        // Sets all six slots' total and own-stake labels to 0 and removes any highlight. The
        // round-start case calls it before the bowl is shaken.
        betChan.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betLe.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        bet4Le.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = "0";
        betChan.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        betLe.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        bet4Le.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";
        bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = "0";

        bet4Le.GetComponent<UISprite>().spriteName = normal_bet;
        betChan.GetComponent<UISprite>().spriteName = normal_bet;
        bet3Le1Chan.GetComponent<UISprite>().spriteName = normal_bet;
        betLe.GetComponent<UISprite>().spriteName = normal_bet;
        bet4Chan.GetComponent<UISprite>().spriteName = normal_bet;
        bet1Le3Chan.GetComponent<UISprite>().spriteName = normal_bet;
    }

    protected void Bet(CommonVectorValue proto)
    {
        // Payload layout: 0 to 5 are table totals per slot code, and 6 to 11 the local player's
        // totals. Index 12 is the bettor's server position, 13 the slot code, 14 the amount bet
        // and 15 the bettor's balance. The list needs 16 entries.
        List<long> arrKoinBet = proto.lstIntValue;
        List<long> arrKoinBetPlayer = new List<long>();
        List<long> arrKoinBetAll = new List<long>();

        for (int i = 0; i <= 5; i++)
        {
            arrKoinBetAll.Add(arrKoinBet[i]);
        }

        for (int i = 6; i <= 11; i++)
        {
            arrKoinBetPlayer.Add(arrKoinBet[i]);
        }

        betChan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_CHAN_SRV]);
        betLe.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_LE_SRV]);
        bet4Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_4TRANG]);
        bet4Le.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_4DO]);
        bet1Le3Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_3TRANG]);
        bet3Le1Chan.transform.Find("SumMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetAll[TYPE_3DO]);
        betChan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_CHAN_SRV]);
        betLe.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_LE_SRV]);
        bet4Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_4TRANG]);
        bet4Le.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_4DO]);
        bet1Le3Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_3TRANG]);
        bet3Le1Chan.transform.Find("MyMoney").GetComponent<UILabel>().text = BemUtil.FormatCurrency(arrKoinBetPlayer[TYPE_3DO]);

        long srvPos = arrKoinBet[ACTION_BAN_LE];  // vi tri nguoi dat
        long chanle = arrKoinBet[ACTION_CAI_CAN]; // cuoc chan hay le
        long number = arrKoinBet[14]; // so xu cuoc
        long balance = arrKoinBet[15];

        SetMoneyForPlayer((int)srvPos, balance);

		// du bao avatar
        long totalKoinBet = 0;
        // Only slot codes 0 to 5 pick a server total. Any other code leaves totalKoinBet at 0.
        if (chanle >= TYPE_CHAN_SRV && chanle <= TYPE_CHAN)
        {
            switch ((int)chanle)
            {
                case TYPE_CHAN_SRV:
                    totalKoinBet = arrKoinBetAll[0];
                    break;
                case TYPE_LE_SRV:
                    totalKoinBet = arrKoinBetAll[1];
                    break;
                case TYPE_4TRANG:
                    totalKoinBet = arrKoinBetAll[2];
                    break;
                case TYPE_4DO:
                    totalKoinBet = arrKoinBetAll[3];
                    break;
                case TYPE_3TRANG:
                    totalKoinBet = arrKoinBetAll[4];
                    break;
                case TYPE_3DO:
                    totalKoinBet = arrKoinBetAll[5];
                    break;
            }
        }

        // Adds up the value of chips already on screen for this slot from every player, by
        // denomination. For example, blind 100 with one X10 chip and two X1 chips gives 1200.
        GameObject[] mLstKoin = GameObject.FindGameObjectsWithTag(FLY_KOIN);
        long totalKoinBetFly = 0;
        foreach (GameObject go in mLstKoin)
        {
            KoinFly kf = go.GetComponent<KoinFly>();
            if (kf.mXocdia == chanle)
            {
                switch (kf.mKoinType)
                {
                    case DEFAULT_X1:
                        totalKoinBetFly += this.mTableBlind * DEFAULT_X1;
                        break;
                    case DEFAULT_X5:
                        totalKoinBetFly += this.mTableBlind * DEFAULT_X5;
                        break;
                    case DEFAULT_X10:
                        totalKoinBetFly += this.mTableBlind * DEFAULT_X10;
                        break;
                    case DEFAULT_X50:
                        totalKoinBetFly += this.mTableBlind * DEFAULT_X50;
                        break;
                }
            }
        }

        // When the on-screen value plus this bet differs from the server's slot total, every chip
        // of this bettor, on any slot, flies back to the bettor before the new chips are drawn.
        // For example, a server total of 1300 with 1200 on screen and a bet of 100 matches, so
        // nothing returns.
        if ((totalKoinBetFly + number) != totalKoinBet)
        {
            foreach (GameObject go in mLstKoin)
            {
                KoinFly kf = go.GetComponent<KoinFly>();
                if (kf.mFromPlayerIndex == srvPos)
                {
                    Vector2 to = Vector2.zero;
                    if (!IsMe((int)srvPos))
                    {
                        int clientPos = (int)mapServerPosToClientPos[(int)srvPos];
                        to = GetAvatarScreenPosition(clientPos);
                    }
                    else
                    {
                        to = new Vector2(mBoardKoin.transform.localPosition.x + SCREEN_WIDTH / 2, mBoardKoin.transform.localPosition.y); 
                    }
                    kf.Move(to, 0.5f, true);
                }
            }
        }
        // ghep so koin duoc cuoc
        long count50 = 0;
        long count10 = 0;
        long count5 = 0;
        long count1 = 0;

        // Splits the amount greedily into the fewest chips. With blind 100 and a bet of 6700: 6700
        // / 5000 gives 1 X50; the 1700 left gives 1 X10; the 700 left gives 1 X5; the 200 left
        // gives 2 X1. Any part below one blind is dropped, and a zero blind throws
        // DivideByZeroException.
        count50 = number / (DEFAULT_X50 * mTableBlind);
        count10 = (number - (count50 * DEFAULT_X50 * mTableBlind)) / (DEFAULT_X10 * mTableBlind);
        count5 = (number - (count50 * DEFAULT_X50 * mTableBlind) - (count10 * DEFAULT_X10 * mTableBlind)) / (DEFAULT_X5 * mTableBlind);
        count1 = (number - (count50 * DEFAULT_X50 * mTableBlind) - (count10 * DEFAULT_X10 * mTableBlind) - (count5 * DEFAULT_X5 * mTableBlind)) / mTableBlind;

        for (int i = 0; i < count50; i++)
        {
            this.FlyKoin((int)chanle, DEFAULT_X50, (int)srvPos);
        }
        for (int i = 0; i < count10; i++)
        {
            this.FlyKoin((int)chanle, DEFAULT_X10, (int)srvPos);
        }
        for (int i = 0; i < count5; i++)
        {
            this.FlyKoin((int)chanle, DEFAULT_X5, (int)srvPos);
        }
        for (int i = 0; i < count1; i++)
        {
            this.FlyKoin((int)chanle, DEFAULT_X1, (int)srvPos);
        }
    }

    // Đặt xu trên bàn cược (hiệu ứng).
    protected GameObject FlyKoin(int type, int koinType, int svPos)
    {
        // Creates one chip under gameplay and sets its sprite by denomination. It starts at the
        // host avatar for POS_NHACAI, the board panel for the local player, or the seat avatar
        // otherwise, and moves to the slot centre plus a random offset. Slot, denomination and
        // server position are stored on KoinFly for Bet, DoubleBet and the result code, and the
        // chip is returned.
        UnityEngine.Object go = Resources.Load("Koin", typeof(UnityEngine.Object));
        GameObject mKoin = NGUITools.AddChild(gameplay, (GameObject)go);
        Vector2 v1 = Vector2.zero; // vi tri dat
        Vector2 v2 = Vector2.zero; // vi tri class avatar
        // For POS_NHACAI this is normally -1. That is why each list add below is skipped for the
        // host, since indexing the arrays with -1 would throw.
        int clientPos = getClientPosFromSvPos(svPos);
        string koinSprite = string.Empty;

        switch (type)
        {
            case TYPE_CHAN_SRV:
                v1 = (Vector2)betChan.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arrChan[clientPos].Add(mKoin);
                break;
            case TYPE_LE_SRV:
                v1 = (Vector2)betLe.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arrLe[clientPos].Add(mKoin);
                break;
            case TYPE_4TRANG:
                v1 = (Vector2)bet4Chan.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arr4Trang[clientPos].Add(mKoin);
                break;
            case TYPE_4DO:
                v1 = (Vector2)bet4Le.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arr4Do[clientPos].Add(mKoin);
                break;
            case TYPE_3TRANG:
                v1 = (Vector2)bet1Le3Chan.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arr3Trang[clientPos].Add(mKoin);
                break;
            case TYPE_3DO:
                v1 = (Vector2)bet3Le1Chan.transform.localPosition;
                if (svPos != POS_NHACAI)
                    arr3Do[clientPos].Add(mKoin);
                break;
        }
        // Picks the sprite for the denomination. An unknown koinType leaves the sprite name empty.
        switch (koinType)
        {
            case DEFAULT_X1:
                v2 = (Vector2)mPotX1.transform.localPosition;
                koinSprite = "chip_5";
                break;
            case DEFAULT_X5:
                v2 = (Vector2)mPotX5.transform.localPosition;
                koinSprite = "chip_25";
                break;
            case DEFAULT_X10:
                v2 = (Vector2)mPotX10.transform.localPosition;
                koinSprite = "chip_50";
                break;
            case DEFAULT_X50:
                v2 = (Vector2)mPotX50.transform.localPosition;
                koinSprite = "chip_100";
                break;
        }
        if (svPos == POS_NHACAI) // vi tri nha cai
        {
            v2 = (Vector2)avatarHost.transform.localPosition;
            Debug.Log("POS NHA CAI = " + v2);
        } 
        else
        {
            if (!IsMe(svPos))
            {
                int posAtClient = (int)mapServerPosToClientPos[svPos];
                v2 = GetAvatarScreenPosition(posAtClient);
            } 
            else
            {
                v2 = new Vector2(mBoardKoin.transform.localPosition.x + SCREEN_WIDTH / 2, mBoardKoin.transform.localPosition.y);
            }
        }

        // arrBoardBlind keeps every player chip, so the round-start case can destroy them even
        // after their slot lists were replaced or cleared.
        if (svPos != POS_NHACAI)
        {
            arrBoardBlind[clientPos].Add(mKoin);
        }


        // tinh vi tri random atlas quang
        Vector2 rotatePosKoin = new Vector2(UnityEngine.Random.Range(-BOX_WIDTH / 2, BOX_WIDTH / 2),
                                   UnityEngine.Random.Range(-BOX_HEIGHT / 2 + 20, BOX_HEIGHT / 2 - 20));
        mKoin.GetComponent<UISprite>().spriteName = koinSprite;
        mKoin.transform.localPosition = v2;
        KoinFly kf = mKoin.GetComponent<KoinFly>();
        kf.mFromPlayerIndex = svPos;
        kf.mXocdia = type;
        kf.mKoinType = koinType;
        // Unity's float Random.Range includes both ends, so with the current box size the landing
        // point lies within ±60 on x and ±30 on y of the slot centre.
        kf.Move(v1 + rotatePosKoin, 0.5f);

        return mKoin;
    }
    
    // Chon loai tien dat cuoc
    public void ButtonKoinX1Click()
    {
        // Denomination selectors: a repeat click does nothing. Otherwise the chosen pot gets its
        // _hv sprite and the other three get their normal sprites. The choice only affects later
        // slot clicks, not chips already placed.
        if (mCurrentDefaultKoin == DEFAULT_X1)
        {
            return;
        }
        this.mCurrentDefaultKoin = DEFAULT_X1;
        this.mPotX1.GetComponent<UISprite>().spriteName = "chip_5_hv";
        this.mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
        this.mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
        this.mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
    }

    public void ButtonKoinX5Click()
    {
        if (mCurrentDefaultKoin == DEFAULT_X5)
        {
            return;
        }
        this.mCurrentDefaultKoin = DEFAULT_X5;
        this.mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
        this.mPotX5.GetComponent<UISprite>().spriteName = "chip_25_hv";
        this.mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
        this.mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
    }

    public void ButtonKoinX10Click()
    {
        if (mCurrentDefaultKoin == DEFAULT_X10)
        {
            return;
        }
        this.mCurrentDefaultKoin = DEFAULT_X10;
        this.mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
        this.mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
        this.mPotX10.GetComponent<UISprite>().spriteName = "chip_50_hv";
        this.mPotX50.GetComponent<UISprite>().spriteName = "chip_100";
    }

    public void ButtonKoinX50Click()
    {
        Debug.Log("ButtonKoinX50Click");
        if (mCurrentDefaultKoin == DEFAULT_X50)
        { 
            return;
        }
        this.mCurrentDefaultKoin = DEFAULT_X50;
        this.mPotX1.GetComponent<UISprite>().spriteName = "chip_5";
        this.mPotX5.GetComponent<UISprite>().spriteName = "chip_25";
        this.mPotX10.GetComponent<UISprite>().spriteName = "chip_50";
        this.mPotX50.GetComponent<UISprite>().spriteName = "chip_100_hv";
    }

    // Thoi gian testcode dat cuoc
    public void TestTime()
    {
        // Starts the betting countdown on demand with the current TIME_BET.
        this.RunTime();
    }

    protected bool IsMe(int pos)
    {
        // True only when the list entry with this server position belongs to the logged-in
        // username. -1 or an unknown position gives false.
        foreach (XocdiaPlayer p in mArrXdPlayer)
        {
            if (p.username == BemContext.GetInstance().mInfo.username && p.serverPos == pos)
            {
                return true;
            }
                
        }
        return false;
    }

    public Vector2 GetAvatarScreenPosition(int clientPos)
    {
        // Turns a seat into a position in the space that chips and labels use. Seats 3 to 6 use
        // the avatar's local position directly, seats 1 and 2 add the AnchorRight offset, and
        // seats 7 and 8 add the AnchorLeft offset. Seat 0 is the board panel plus AnchorRight, and
        // 1000 is the host avatar. Any other value, or a missing avatar, gives (0, 0).
        if (clientPos == 4 || clientPos == 5 || clientPos == 6 || clientPos == 3)
        {
            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition;
            }
        }
        else if (clientPos == 1 || clientPos == 2)
        {
            UIAnchor panelAnchor = transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            Debug.Log(" go null ---------- "+(avatar == null ? "null": "not null"));
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition + panelAnchor.transform.localPosition;
            }
        }
        else if (clientPos == 8 || clientPos == 7)
        {
            UIAnchor panelAnchor = transform.Find("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();
            GameObject avatar = (GameObject)mapClientPosToAvatar[clientPos];
            if (avatar == null)
            {
                return new Vector2(0, 0);
            }
            else
            {
                return avatar.transform.localPosition + panelAnchor.transform.localPosition;
            }
        }
        else if (clientPos == 0) // me
        {
            UIAnchor panelAnchor = transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
            return mBoardKoin.transform.localPosition + panelAnchor.transform.localPosition;
        } 
        else if (clientPos == 1000)
        {
            return (Vector2)avatarHost.transform.localPosition;
        }
        return new Vector2(0, 0);
    }

    public int getClientPosFromSvPos(int svPos)
    {
        // Reads the seat from the player list rather than from the mapping, so it returns -1 for a
        // position nobody holds, including POS_NHACAI.
        foreach (XocdiaPlayer p in mArrXdPlayer)
        {
            if (p.serverPos == svPos)
            {
                return p.clientPos;
            }
        }
        return -1;
    }

    public void SetMoneyForPlayer(int svPos, long money)
    {
        // Shows the balance on the board panel for the local player, or on the seat avatar for
        // anyone else. It then stores the balance on every list entry with that server position.
        if (IsMe(svPos))
        {
            mBoardKoin.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrency(money);
        } 
        else
        {
            int clientPos = getClientPosFromSvPos(svPos);
            GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
            if (go != null)
            {
                AvatarScript uiAvatar = go.GetComponent<AvatarScript>();
                uiAvatar.SetKoin(money);
            }
        }

        foreach (XocdiaPlayer p in mArrXdPlayer)
        {
            if (p.serverPos == svPos)
            {
                p.balance = money;
            }
        }
    }

    public void AddKoinEffectToPos(int clientPos, long koin, float yOffset)
    {
        // A zero change shows nothing. Positive amounts use the yellow prefab and negative amounts
        // the grey one.
        if (koin == 0)
        {
            return;
        }

        string prefabName = koin >= 0 ? "LabelKoinYellow" : "LabelKoinGrey";
        UnityEngine.Object prefab = Resources.Load(prefabName, typeof(UnityEngine.Object));
        GameObject mLabel = NGUITools.AddChild(this.gameObject, (GameObject)prefab);
        LabelKoinScript koinLabelScript = mLabel.GetComponent<LabelKoinScript>();
        koinLabelScript.SetKoin(koin);
        Vector2 pos = GetAvatarScreenPosition(clientPos);

        // The label floats from 80 below to 80 above the target. It is clamped to a canvas 640
        // high and 640 times the aspect wide, with a 10 margin.
        float destX = pos.x;
        float startX = destX;

        float startY = pos.y - 80;
        float destY = pos.y + 80;

        float canvasMargin = 10;
        Vector2 LabelSize = koinLabelScript.GetLabelSize();

        float originX = LabelSize.x;
        float originY = LabelSize.y;
        float canvasHeight = 640f;
        float canvasWidth = 640f * UICamera.mainCamera.aspect;

        // check left right
        if (destX - originX/2 - canvasMargin < -canvasWidth/2)
        {
            destX = -canvasWidth / 2 + originX/2 + canvasMargin;
            startX = destX;
        }
        // Example on 16:9, where half the width is about 568.9, with a label 100 wide at x 540:
        // 540 + 50 + 10 = 600 exceeds 568.9, so x becomes 568.9 - 50 - 10 = 508.9.
        if (destX + originX/2 + canvasMargin > canvasWidth / 2)
        {
            destX = canvasWidth / 2 - originX/2 - canvasMargin;
            startX = destX;
        }

        // check top bot
        if (startY - originY/2 - canvasMargin < -canvasHeight/2)
        {
            // Start and end heights are clamped separately, so when both pass the same edge they
            // end equal and the label does not move.
            startY = -canvasHeight / 2 + originY/2 + canvasMargin;
        }
        if (startY + originY/2 + canvasMargin > canvasHeight / 2)
        {
            startY = canvasHeight / 2 - originY/2 - canvasMargin;
        }       
        if (destY - originY/2 - canvasMargin < -canvasHeight / 2)
        {
            destY = - canvasHeight/2 + originY/2 +  canvasMargin;
        }
        if (destY + originY/2 + canvasMargin > canvasHeight / 2)
        {
            destY = canvasHeight / 2 - originY/2 - canvasMargin;
        }

        // yOffset is added after clamping, so a nonzero offset can push the label past the margin.
        startY += yOffset;
        destY += yOffset;
        // Start and end share the same x, so the label moves only vertically.
        koinLabelScript.Move(new Vector2(destX, startY), new Vector2(startX, destY));
    }
}
