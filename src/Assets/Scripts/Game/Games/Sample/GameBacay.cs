/*
 * Runs the client side of one Ba cây table: it builds the table from StaticData, turns server
 * events into UI changes, and turns button clicks into session requests. SetupLayoutBacay runs
 * once from Start; it maps server seats to client seats, creates the deck, own-card and effect
 * panels, and restores any game already in progress. OnDispatch then handles each server event. It
 * keeps mArrBcPlayer, mGamePlaying and the action button group in step with the table. Client seat
 * 6 is the local player: their cards live in mCard6h, and every other seat's cards live in mDeck.
 * The ids of your own unturned cards sit in mLstCardIdToFlip until they are flipped by drag, by
 * "flip all" or by the game result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class quản lý Logic của scene Ba cây (lúc vào bàn chơi)
/// </summary>
public class GameBacay : Gamb4Scene
{

    private const int DEPTH_CARD_6h = 10;
    private const int DEPTH_EFFECT = 11;

    /// <summary>
    /// Group ids registered with mActionBtnGroup in CreateActionGroup. GROUP_NONE matches no
    /// registered group and is passed wherever all action buttons should be hidden.
    /// </summary>
    private const int GROUP_START = 0;
    private const int GROUP_READY = 1;
    private const int GROUP_NOT_READY = 2;
    private const int GROUP_END_GAME = 4;
    private const int GROUP_NONE = -1;
    private const int GROUP_FLIP_ALL = 5;

    /// <summary>
    /// Action ids become the buttonId of each button, and ButtonActionClick switches on them, so
    /// each value must stay unique.
    /// </summary>
    private const int ACTION_START = 1;
    private const int ACTION_READY = 2;
    private const int ACTION_NOT_READY = 3;
    private const int ACTION_DONE_GAME = 4;
    private const int ACTION_FLIP_ALL = 7;
    private const int ACTION_SETTING = 5;
    private const int ACTION_BLIND = 6;

    //Danh sách player đang ở bàn
    protected ArrayList mArrBcPlayer;

    /// <summary>
    /// bộ bài lớn ở giữa
    /// </summary>
    protected BacayDeck mDeck;
    /// <summary>
    /// 6h các lá đã bật
    /// </summary>
    protected CardDragDropScript mCard6h;

    /// <summary>
    /// Min giá trị cược (0 là ko giới hạn)
    /// </summary>
    private long mMinBlind;
    /// <summary>
    /// Max giá trị cược
    /// </summary>
    private long mMaxBlind;

    /// <summary>
    /// SetupLayoutBacay sets this back to false, so the test branches run only if that assignment
    /// is changed too.
    /// </summary>
    private bool mTestGame = false;

    /// <summary>
    /// List id của lá bài sẽ bật ra (càng về cuối càng bật trước)
    /// </summary>
    List<int> mLstCardIdToFlip;

    public override void Start()
    {
        base.Start();
        // base.Start runs first, so the base scene setup is done before the Ba cây layout uses it.
        SetupLayoutBacay();
    }

    private void SetupLayoutBacay()
    {
        // Reads the table state from StaticData, finds your own seat, maps seats, creates the
        // panels and restores the visible game state. Most later handlers depend on the fields set
        // here.
        mArrBcPlayer = StaticData.listPlayer;
        mMinBlind = StaticData.minBlind;
        // A non-positive minimum from StaticData is replaced with 1000, so the blind dialog always
        // has a positive lower bound.
        if (mMinBlind <= 0) mMinBlind = 1000;
        mMaxBlind = StaticData.maxBlind;

        mTestGame = false;

        // With no player list, none of the panels are created and mDeck, mCard6h and mEffect stay
        // unset.
        if (mArrBcPlayer == null && !mTestGame)
        {
            return;
        }
        // Stays 6 if your username is not in the list. The server position found here is the
        // anchor for the whole seat mapping.
        int mePos = 6;
        if (mArrBcPlayer != null)
        {
            foreach (BacayPlayer item in mArrBcPlayer)
            {
                if (item.username == BemContext.GetInstance().mInfo.username)
                {
                    mePos = item.serverPos;
                }
            }
        }
        CalculateGamePostionMapping(mePos);
        mGamePlaying = false;

        // Every avatar is hidden first, so that only seats occupied in the list are shown again.
        HideAllAvatar();
        if (mArrBcPlayer != null)
        {
            foreach (BacayPlayer bp in mArrBcPlayer)
            {
                if (bp.isPlaying)
                {
                    mGamePlaying = true;
                }
                bp.clientPos = (int)mapServerPosToClientPos[bp.serverPos];
                ShowInfoOnAvatar(bp);
                if (bp.isHost) //host
                {
                    mHostName = bp.username;
                }
            }
        }
        CheckShowInvite(); //check xem ghế nào chưa có ngườ thì hiện ghế đó ra
        CheckShowHostIcon();//Cập nhật icon host cho player (Vòng tròn đỏ bên phải tên)
        CreateActionGroup();

        //Tạo Deck ở giữa
        GameObject parent = GameObject.Find("UI Root");
        // Three panels are added under "UI Root": the deck in the middle, your own cards (depth 0)
        // and effects (depth DEPTH_EFFECT, which is 11).
        GameObject goDeck = NGUITools.AddChild(parent);
        goDeck.name = "PanelDeck";
        goDeck.AddComponent<UIPanel>();
        mDeck = goDeck.AddComponent<BacayDeck>();
        // Both the deck and the effect panel get the avatar-position delegate, so their animations
        // can aim at a seat's avatar.
        mDeck.GetAvatarScreenPos = GetAvatarScreenPosition;

        GameObject goCard6h = NGUITools.AddChild(parent);
        goCard6h.name = "PanelCard6h";
        UIPanel panelCard6h = goCard6h.AddComponent<UIPanel>();
        panelCard6h.depth = 0;
        mCard6h = goCard6h.AddComponent<CardDragDropScript>();
        mCard6h.SetModeBacay();
        // Wiring this callback makes each manual flip on your own cards consume the next id
        // through GetCardToFlip, which also reports that flip to the server.
        mCard6h.GetCardToFlipCallback = GetCardToFlip;


        GameObject goEffect = NGUITools.AddChild(parent);
        goEffect.name = "PanelEffect";
        UIPanel panelEffect = goEffect.AddComponent<UIPanel>();
        panelEffect.depth = DEPTH_EFFECT;
        mEffect = goEffect.AddComponent<EffectPanel>();
        mEffect.getAvatarScreenPos = new EffectPanel.GetAvatarScreenPositionDelegate(GetAvatarScreenPosition);
        UpdateTableInfo();
        //Setup lại blind pot
        mDeck.SetupBlindPot();

        // When you join a game already running, each playing seat gets face-down cards and then
        // has its already revealed cards (lstShowCardId) turned up.
        if (mGamePlaying) //nếu game đang chơi thì ẩn hết các group và thông báo chở ván mới
        {
            mActionBtnGroup.SetActiveGroup(GROUP_NONE);
            foreach (BacayPlayer bp in mArrBcPlayer)
            {
                if (bp.isPlaying) //nếu người chơi đang chơi
                {
                    mDeck.PlayerInitCards(bp.clientPos); //chia bài cho người chơi
                    mDeck.PlayerFlipCards(bp.clientPos, bp.lstShowCardId); //lật bài người chơi đã bật
                }
            }
            if (!StaticData.isResume)
            {
                ShowToastMessage("Bàn đang chơi. Bạn hãy đợi ít phút"); //nếu mình ko phải là người chơi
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
        CheckShowBlindPot(); //hiện tiền cược giữa bàn
        // Blinds are set for every seat, including seats whose pot CheckShowBlindPot just left
        // hidden.
        foreach (BacayPlayer bp in mArrBcPlayer)
        {
            mDeck.PlayerSetBlind(bp.clientPos, bp.blind); //Set tiền cược của người chơi
            Debug.Log("------- Player blind : " + bp.clientPos + ":" + bp.blind);
        }
        if (StaticData.isResume)
        {
            StaticData.isResume = false;
            BemContext.GetInstance().session.ResumeGame();
        }

        if (mTestGame)
        {
            TestGame();
        }
    }

    private void TestGame()
    {
        // Test mode only: three face-down placeholders (-1) for your own cards, and dealt backs
        // for seats 0, 9 and 3. No server is involved.
        mCard6h.InitCard(
            new List<int>(new int[3] { -1, -1, -1 })
            );

        mActionBtnGroup.SetActiveGroup(GROUP_START);
        mDeck.PlayerInitCards(0);
        mDeck.PlayerInitCards(9);
        mDeck.PlayerInitCards(3);
    }

    private void UpdateTableInfo()
    {
        // Produces "<short game title>. Bàn:<table name>".
        string text = string.Format("{0}. Bàn:{1}", BemUtil.GetShortGameTitleFromCode(
            BemContext.GetInstance().mInfo.currentGameCode), StaticData.tableName);
        SetTableInfo(text);
    }

    /// <summary>
    /// Tạo group hiển thị các nhóm nút bấm
    /// </summary>
    public void CreateActionGroup()
    {
        // All groups share one click callback. Each group is named for the player's state, not for
        // its button, so GROUP_READY holds the "not ready" button and GROUP_NOT_READY holds
        // "ready" plus "set blind".
        ButtonBaseCallback btn_cb = new ButtonBaseCallback(ButtonActionClick);

        //Tạo button cho start game
        List<ActionItem> list = new List<ActionItem>();
        list.Add(new ActionItem(ACTION_START, "Bắt đầu"));
        mActionBtnGroup.AddActionGroup(GROUP_START, list, btn_cb);

        //Group READY (đã sẵn sàng, hiện nút bỏ sẵn sàng)
        List<ActionItem> lstNotReady = new List<ActionItem>();
        lstNotReady.Add(new ActionItem(ACTION_NOT_READY, "Bỏ sẵn sàng"));
        mActionBtnGroup.AddActionGroup(GROUP_READY, lstNotReady, btn_cb);

        //Group NOT READY (chưa sẵn sàng, hiện nút sẵn sàng và đặt cược)
        List<ActionItem> lstReady = new List<ActionItem>();
        lstReady.Add(new ActionItem(ACTION_READY, "Sẵn sàng"));
        lstReady.Add(new ActionItem(ACTION_BLIND, "Đặt cược"));
        mActionBtnGroup.AddActionGroup(GROUP_NOT_READY, lstReady, btn_cb);

        //Group end game
        List<ActionItem> lstEndgame = new List<ActionItem>();
        lstEndgame.Add(new ActionItem(ACTION_DONE_GAME, "Ván mới"));
        mActionBtnGroup.AddActionGroup(GROUP_END_GAME, lstEndgame, btn_cb);


        //Group lật tất
        List<ActionItem> lstFlipAll = new List<ActionItem>();
        lstFlipAll.Add(new ActionItem(ACTION_FLIP_ALL, "Lật tất"));
        mActionBtnGroup.AddActionGroup(GROUP_FLIP_ALL, lstFlipAll, btn_cb);
    }

    protected override int GetClientPositionFromUsername(string username)
    {
        // A linear search of mArrBcPlayer. It returns -1 when the username is not seated.
        foreach (BasePlayer item in mArrBcPlayer)
        {
            if (username == item.username)
            {
                return item.clientPos;
            }
        }
        return -1;
    }

    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        // Updates the model's ready flag, then swaps the buttons only for the local non-host
        // player. The host keeps the start group.
        base.PlayerChangeReadyStatus(username, ready);
        BasePlayer bp = GetPlayer(username);
        bp.isReady = ready;
        if (IsMe(username) && !AmIHost())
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
    /// Lấy player theo usn
    /// </summary>
    protected BasePlayer GetPlayer(string username)
    {
        // Returns null when the username is not in mArrBcPlayer.
        foreach (BasePlayer item in mArrBcPlayer)
        {
            if (username == item.username)
            {
                return item;
            }
        }
        return null;
    }

    protected override BasePlayer GetPlayer(int clientPos)
    {
        // Same linear search as above, keyed by client seat. Returns null for an empty seat.
        foreach (BasePlayer item in mArrBcPlayer)
        {
            if (clientPos == item.clientPos)
            {
                return item;
            }
        }
        return null;
    }

    private void CheckShowBlindPot()
    {
        // Pots are hidden at the four seats 0, 3, 6 and 9, then shown again only for players who
        // can bet: every non-host, except those sitting out while a game runs. Example: mid-game,
        // a non-host with isPlaying false keeps a hidden pot.
        mDeck.HideBlindPot(6);
        mDeck.HideBlindPot(0);
        mDeck.HideBlindPot(3);
        mDeck.HideBlindPot(9);
        foreach (BacayPlayer bp in mArrBcPlayer)
        {
            if (bp.isHost || (!bp.isPlaying && mGamePlaying))
            {
            }
            else {
                mDeck.ShowBlindPot(bp.clientPos);
            }
        }
    }

    private void PlayerJoin(BacayPlayer bp)
    {
        // The clientPos comes from the mapping built in SetupLayoutBacay. The player is added to
        // the list before CheckShowInvite and CheckShowBlindPot, so both of them see the new seat.
        bp.clientPos = (int)mapServerPosToClientPos[bp.serverPos];
        mArrBcPlayer.Add(bp);
        ShowInfoOnAvatar(bp);
        CheckShowInvite();
        CheckShowBlindPot();
        mDeck.PlayerSetBlind(bp.clientPos, bp.blind);
    }

    /// <summary>
    /// Click xử lý khi click nút action
    /// </summary>
    /// <param name="goBtn"></param>
    protected virtual void ButtonActionClick(GameObject goBtn)
    {
        // The buttonId matches one of the ACTION_ constants given in CreateActionGroup.
        ButtonBaseScript btn_sc = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btn_sc.buttonId);

        switch (btn_sc.buttonId)
        {
            case ACTION_READY:
            case ACTION_NOT_READY:
                // Both buttons send the same toggle request. The switch between the ready and
                // not-ready groups is done in PlayerChangeReadyStatus, not here.
                ShowDelayLoadingBox();
                BemContext.GetInstance().session.ToggleReady();
                break;
            case ACTION_START:
                //Nếu test game => ko cần đợi server phản hồi ==>tung bài luôn
                if (mTestGame)
                {
                    mDeck.PlayerFlipCards(9, new List<int>() { 1, 2, 3 });
                    mDeck.PlayerFlipCards(3, new List<int>() { 11 });
                    mDeck.PlayerFlipCards(0, new List<int>() { 23, 29 });
                }
                else
                {
                    ShowDelayLoadingBox();
                    BemContext.GetInstance().session.StartGame();
                }
                break;
            case ACTION_SETTING:
                ShowHostActionMenu();
                break;

            case ACTION_BLIND:
                // The maximum is capped by your balance. Example: max 50000 with a balance of
                // 20000 offers up to 20000.
                long max_blind = mMaxBlind;
                long mine = BemContext.GetInstance().mInfo.GetBalance();
                if (mine < max_blind)
                {
                    max_blind = mine;
                }
                ShowPanelSetBlind("Đặt cược", mMinBlind, max_blind, NewBlindSet);
                break;
            case ACTION_DONE_GAME:
                // Local reset for a new round: clear both card areas, then re-apply each
                // non-host's stored ready flag, which also restores the local non-host's button
                // group.
                mGamePlaying = false;
                mDeck.ClearCard();
                mCard6h.ClearCard();

                //Chuyển trạng thái user về sẵn sàng
                foreach (BasePlayer item in mArrBcPlayer)
                {
                    if (item.isHost)
                    {
                        SetNameOnAvatar(item.username);
                    }
                    else
                    {
                        PlayerChangeReadyStatus(item.username, item.isReady);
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
                break;
            case ACTION_FLIP_ALL:
                ShowDelayLoadingBox();
                // Flips every remaining id locally and sends the whole list in one request. The
                // list itself is not emptied here.
                mCard6h.FlipCards(mLstCardIdToFlip);
                BemContext.GetInstance().session.BacayFlipCard(mLstCardIdToFlip);
                break;
        }
    }
    private void NewBlindSet(long koin)
    {
        // Only the request is sent here. The shown blind changes when event 12 arrives.
        BemContext.GetInstance().session.SetBlind(koin);
    }

    /// <summary>
    /// Xử lý khi click nút trong menu quản lý bàn
    /// </summary>
    /// <param name="btnId"></param>
    protected override void ButtonActionHostClick(int btnId)
    {
        // Menu id 1 opens the blind dialog, with the same balance cap as ACTION_BLIND, but the
        // host is refused because the host has no pot. Id 2 opens the kick dialog.
        base.ButtonActionHostClick(btnId);
        Debug.Log("------- Button Host Click:" + btnId);
        switch (btnId)
        {
            case 1: //Đặt cược
                long max_blind = mMaxBlind;
                long mine = BemContext.GetInstance().mInfo.GetBalance();
                if (mine < max_blind)
                {
                    max_blind = mine;
                }
                if (!AmIHost()) //nếu ko phải là host
                {
                    ShowPanelSetBlind(
                        mMinBlind, max_blind, NewBlindSet
                        );
                }
                else
                {
                    ShowToastMessage("Bạn đang là chủ bàn");
                }
                break;
            case 2: //Kick
                ShowKickDialog(mArrBcPlayer);
                break;
        }
    }

    /// <summary>
    /// Lấy 1 lá bài để lật
    /// </summary>
    /// <returns></returns>
    public int GetCardToFlip()
    {
        // Takes ids from the front of the list and returns -1 when none remain. Example: [a, b, c]
        // returns a and leaves [b, c]. Each call sends one flip to the server.
        if (mLstCardIdToFlip == null || mLstCardIdToFlip.Count == 0) return -1;
        int card_id = mLstCardIdToFlip[0];
        mLstCardIdToFlip.RemoveAt(0);
        BemContext.GetInstance().session.BacayFlipCard(card_id);
        return card_id;
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // The base class handles each event first. Ids not in this switch are left to the base
        // only.
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case 33: //Ván mới ba cây
                bem.proto.CommonVectorValue data = (bem.proto.CommonVectorValue)kEvent.dataObject;
                // Reads arr[1] as the number of your cards already flipped and arr[2..4] as your
                // three card ids. arr[0] is not read here.
                List<long> arr = data.lstIntValue;

                mLstCardIdToFlip = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    mLstCardIdToFlip.Add((int)arr[i + 2]);
                }
                mGamePlaying = true;
                int card_num = (int)arr[1];
                mCard6h.InitCard(
                    new List<int>(new int[3] { -1, -1, -1 }), false
                    );
                // With fewer than 3 cards flipped, your timer runs and "flip all" is offered;
                // otherwise your buttons are hidden.
                if (card_num < 3) //Nếu đã bật hết 3 lá thì ko chạy
                {
                    StartAvatarRunTime(6);
                    mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL);

                }
                else
                {
                    mActionBtnGroup.SetActiveGroup(GROUP_NONE); //hide

                }

                // Turns up the cards already flipped, taking them from the front. Example:
                // card_num 2 flips the ids from arr[2] and arr[3] and leaves arr[4] for later
                // flips.
                if (card_num <= mLstCardIdToFlip.Count)
                {
                    List<int> ll = new List<int>();
                    for (int i = 0; i < card_num; i++)
                    {
                        int card_id = mLstCardIdToFlip[0];
                        ll.Add(card_id);
                        mLstCardIdToFlip.RemoveAt(0);
                    }
                    mCard6h.FlipCards(ll);
                }


                break;
            case 7: //Người chơi vào bàn
                bem.proto.JoinTableResponse join_table_resp = (bem.proto.JoinTableResponse)kEvent.dataObject;
                ArrayList arrp = TablesScene.ParseListPlayer(join_table_resp);
                // Only the first parsed player is added.
                if (arrp.Count > 0)
                {
                    BacayPlayer wp = arrp[0] as BacayPlayer;
                    PlayerJoin(wp);
                }
                break;
            case 8: //Kick / rời bàn
                bem.proto.CommonVectorValue kick_data = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<string> string_data = kick_data.lstStringValue;
                List<long> int_data = kick_data.lstIntValue;
                // Strings hold the leaving user and then the new host. The int 1 marks a kick; any
                // other value is treated as a plain leave.
                string kicked_usn = string_data[0];
                string new_host_usn = string_data[1];
                int is_bad_reason;
                is_bad_reason = (int)int_data[0];
                bool is_kick = (is_bad_reason == 1);
                //Đổi host trước, vì hàm PlayerLeaveTable sẽ ko đổi host
                if (IsMe(new_host_usn) && !IsMe(mHostName))
                {
                    ShowToastMessage("Bạn đã thành chủ bàn", 2f);
                }
                mHostName = new_host_usn;
                CheckShowHostIcon();
                if (IsMe(kicked_usn)) //Bị kick là mình
                {
                    // When you left on your own, nothing is done here besides the host and invite
                    // updates.
                    if (is_kick)
                    {
                        StaticData.isKicked = true;
                        Application.LoadLevel("SceneTables");
                    }
                }
                else
                {
                    if (is_kick)
                    {
                        string mess = string.Format("{0} đã bị kick", GetPlayer(kicked_usn).screenName);
                        ShowToastMessage(mess);
                    }
                    foreach (BasePlayer item in mArrBcPlayer)
                    {
                        if (item.username == kicked_usn)
                        {
                            // The break is required: the ArrayList is changed during its own
                            // foreach, and continuing the enumeration would fail.
                            PlayerLeaveTable(item.clientPos);
                            mArrBcPlayer.Remove(item);
                            break;
                        }
                    }
                    foreach (BasePlayer item in mArrBcPlayer)
                    {
                        // Host flags are rebuilt for everyone from new_host_usn, and the host's
                        // avatar name is refreshed.
                        item.isHost = (item.username == new_host_usn);
                        if (item.isHost)
                        {
                            SetNameOnAvatar(item.username);
                        }

                    }
                    CheckShowBlindPot();
                    // The new host gets the start button, unless the end-game group is still
                    // showing or a game is running.
                    if (AmIHost() && mActionBtnGroup.mCurrentGroup != GROUP_END_GAME && !mGamePlaying)
                    {
                        mActionBtnGroup.SetActiveGroup(GROUP_START);
                    }
                }
                CheckShowInvite();
                break;
            case 12: //Đặt cược
                bem.proto.CommonVectorValue blind_data = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<string> st = blind_data.lstStringValue;
                List<long> lon = blind_data.lstIntValue;
                // The first string is the user and the first int is the new blind.
                string change_blind_usn = st[0];
                long blind = lon[0];
                SoundMng.GetInstance().PlaySoundBlindChange();

                int change_blind_pos = GetPlayer(change_blind_usn).clientPos;
                mDeck.PlayerSetBlind(change_blind_pos, blind);
                break;
            case 13: //Chia bài
                mGamePlaying = true;
                mMePlaying = true;
                bem.proto.CommonVectorValue arr_data = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<long> arr_int = arr_data.lstIntValue;
                // Every seated player is dealt in, marked playing and set back to not ready.
                foreach (BasePlayer bp in mArrBcPlayer)
                {
                    int pos = bp.clientPos;
                    StartAvatarRunTime(pos); //chạy icon đồng hồ ở avatar
                    mDeck.PlayerInitCards(pos); //chia bài cho người chơi
                    bp.isPlaying = true;
                    bp.isReady = false;
                    SetNameOnAvatar(bp.username);
                }
                // The whole int list of the event becomes your own pending card ids, replacing any
                // earlier list.
                mLstCardIdToFlip = BemUtil.ConvertListLongToInt(arr_int);
                SoundMng.GetInstance().PlaySoundDeal3();

                mCard6h.InitCard(
                    new List<int>(new int[3] { -1, -1, -1 })
                    );
                mActionBtnGroup.SetActiveGroup(GROUP_FLIP_ALL);

                break;
            case 15: //Lật bài
                bem.proto.CommonVectorValue flipData = (bem.proto.CommonVectorValue)kEvent.dataObject;
                List<string> strt = flipData.lstStringValue;
                List<long> lstFlipCardId = flipData.lstIntValue;
                string username = strt[0];
                // This is -1 for a username that is not seated.
                int pos_put = GetClientPositionFromUsername(username);
                // Your own cards are flipped by mCard6h and by the click handlers, so only other
                // seats are mirrored here.
                if (pos_put != 6) //Ko phải là mình
                {
                    mDeck.PlayerFlipCards(pos_put, BemUtil.ConvertListLongToInt(lstFlipCardId));
                }
                SoundMng.GetInstance().PlaySoundFlipCard();

                bool isFlipAll3Cards = false;
                // Once the flipping seat shows all 3 cards, its timer stops. If that seat is
                // yours, the flip-all button is hidden too.
                if (pos_put == 6)
                {
                    isFlipAll3Cards = mCard6h.IsPlayerFlipAll3Cards();
                }
                else
                {
                    isFlipAll3Cards = mDeck.IsPlayerFlipAll3Cards(pos_put);
                }

                if (isFlipAll3Cards) //nếu đã bật hết 3 lá
                {
                    StopAvatarRunTime(pos_put);//hide thời gian
                    if (pos_put == 6)
                    {
                        mActionBtnGroup.SetActiveGroup(GROUP_NONE);//hide
                    }
                }

                break;
            case 14: //Kết quả
                mMePlaying = false;
                // Timers stop at once, but the result itself is shown by the coroutine after its
                // delay.
                StopAllAvatarRunTime();
                bem.proto.GambResultResponse resp = (bem.proto.GambResultResponse)
                    kEvent.dataObject;
                List<bem.proto.GambPlayerResult> arr_result = resp.lstResult;
                StartCoroutine(ShowGameResult(arr_result));
                break;
        }
    }

    /// <summary>
    /// Hiện kết quả game,
    /// </summary>
    public IEnumerator ShowGameResult(List<bem.proto.GambPlayerResult> arrResult)
    {
        // Waits 2 seconds before showing any result.
        yield return new WaitForSeconds(2f);
        SoundMng.GetInstance().PlaySoundWin();

        foreach (bem.proto.GambPlayerResult result in arrResult)
        {
            int point = result.point;
            string usn = result.username;
            long blc = result.balance;
            long diff = result.money;
            List<int> arrCardId = result.lstCardId;
            int pos = GetClientPositionFromUsername(usn);

            // For each result: a money effect with the change, a "<point> điểm" popup and status,
            // the new balance and every card revealed, using mCard6h for seat 6 and mDeck for the
            // rest.
            mEffect.AddKoinEffectToPos(pos, diff);
            string strPoint = string.Format("{0} điểm", point);
            mEffect.AddPopStatusToPos(pos, strPoint);
            SetStatusOnAvatar(usn, strPoint);
            UpdatePlayerBalance(pos, blc);
            if (pos != 6)
            {
                mDeck.PlayerFlipCards(pos, arrCardId);
            }
            else
            {
                mCard6h.FlipCards(arrCardId);
            }
        }
        // After all results, pots are refreshed and the new-round button group is shown.
        CheckShowBlindPot();
        mActionBtnGroup.SetActiveGroup(GROUP_END_GAME);
    }
}
