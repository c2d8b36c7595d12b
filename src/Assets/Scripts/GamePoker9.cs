/*
 * Drives the poker table scene on top of GambPokerBase. On Start it creates one avatar per seat:
 * nine, or five on five-seat tables. It then reads the table and player list from StaticData to
 * find the local player's seat, picks seat or stand-up controls, and builds the action buttons,
 * card deck panel and effect panel. The deck and effect panels get seat screen positions by
 * calling back GetAvatarPokerScreenPosition, which rotates seats so the local player's server seat
 * lands on sitting index 0. Clicks from every action group arrive in ButtonActionClick, which
 * sends fold, check, call or raise requests through the session and runs the two-step raise flow
 * and the pre-action toggles.
 */
using bem.proto;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePoker9 : GambPokerBase
{
    private const int DEPTH_CARD_6h = 10;
    /// <summary>
    /// Sort depth for the effect panel's UIPanel; the deck panel is given depth 1, so effects draw
    /// above cards and pots.
    /// </summary>
    private const int DEPTH_EFFECT = 11;

    private const int ACTION_SETTING = 5;
    private const int ACTION_TO = 7;
    private const int ACTION_UP_BO = 8;
    private const int ACTION_THEO = 9;

    private bool mTestGame;

    private long mMaxTo;
    private long minNextTo;
    private List<int> mLstCardIdToFlip;
    protected Hashtable startPosOfAvatar = new Hashtable();
    
    public override void Start()
    {
        base.Start();
        mCurrentTurnUser = string.Empty;
        // Avatar objects are built first; SetupLayoutPoker then fills and arranges them from the
        // player list.
        initLayouAvatar();
        SetupLayoutPoker();
        GameObject goMenu = GameObject.Find("AnchorTopLeft/ButtonMenu");
        GameObject go = GameObject.Find("AnchorTopLeft");
        Debug.Log("START GAME POKER ");
    }

    public void initStartPosOfAvatar()
    {

    }

    public override void OnConnectSuccess()
    {
        base.OnConnectSuccess();
    }

    /// <summary>
    /// Instantiates the AvatarPoker prefab under PanelAvatar once per seat index, names it
    /// PREFIX_AVATAR plus the index, routes its clicks to ClickOnAvatar and moves it to the fixed
    /// spot for that sitting index.
    /// </summary>
    private void initLayouAvatar()
    {
        //640 * screen ratio,
        float screenHeight = 640;
        // Width of a 640-high virtual screen at the camera's aspect; at 16:9 this is about 1137.8.
        float screenWidth = screenHeight * UICamera.mainCamera.aspect;
        float avatarWidth = 160;
        float avatarHeight = 120;
        // Gap between four avatars of width avatarHeight beside a 240-wide margin: with width
        // 1137.8, (1137.8 - 240 - 480) / 3 ≈ 139.3.
        float avatarSpaceX = (screenWidth - 240 - 4 * avatarHeight) / (3);
        Debug.Log("------aspect=" + UICamera.mainCamera.aspect);

        // Seat count is 9 unless the table is exactly 5-seat; any other maxPlayer still gets 9
        // avatars.
        int playerMax = 9;
        if (StaticData.maxPlayer == 5) {
            playerMax = 5;
        }
        for (int i = 0; i < playerMax; i++) {
            GameObject ngAvatar = GameObject.Find("PanelAvatar");
            Object avatarObj = Resources.Load("AvatarPoker", typeof(Object));
            GameObject gooj = null;
            gooj = NGUITools.AddChild(ngAvatar, (GameObject)avatarObj);
            gooj.name = PREFIX_AVATAR + i;
            Vector2 p = getPosOnScreenBySittingPos(i);
            AvatarPokerScript ai = gooj.GetComponent<AvatarPokerScript>();
            ai.SetCallBack(new AvatarPokerCallback(ClickOnAvatar));
            ai.MoveTo(p);
		}
    }

    /// <summary>
    /// Reads table state from StaticData and builds the scene around it; mDeck is created partway
    /// through, so SetupBlindPot and MatchInitCommonPot can only run after that point.
    /// </summary>
    private void SetupLayoutPoker()
    {
        mArrPokerPlayer = StaticData.listPlayer;
        mBlind = StaticData.tableBlind;
        // A zero or negative blind falls back to 1000, which then also feeds the table caption
        // through UpdateTableInfo.
        if (mBlind <= 0) mBlind = 1000;
        mMaxTo = StaticData.maxTo;
        Debug.Log("---- mArrPokerPlayer " + (mArrPokerPlayer == null ? "null" : "not null"));
        // With no player list outside test mode the method stops here, so no action groups, deck
        // or effect panel are created.
        if (mArrPokerPlayer == null && !mTestGame)
        {
            return;
        }

        // srv6hPos is the local user's server seat, or -1 when the user is not in the list; if the
        // username matched more than once, the last match wins.
        srv6hPos = -1;
		if (mArrPokerPlayer != null) {
			foreach (BasePlayer pi in mArrPokerPlayer) {
				if (pi.username == BemContext.GetInstance ().mInfo.username) {
					srv6hPos = pi.serverPos;
				}
			}
		}

        Debug.Log("----srv6hPos =" + srv6hPos);
        if (srv6hPos == -1) //Tù mờ, chưa ngồi
        {
            SetAllAvatarOnSit();
            goBtnStandUp.SetActive(false);

        } else
        {
            HideAllAvatar();
            goBtnStandUp.SetActive(true);
        }
        isGamePlaying = false;
		if (mArrPokerPlayer != null) {
			// isGamePlaying becomes true when any player is playing, and every player's info is
			// pushed to its avatar either way.
			foreach (PokerPlayer pPlayer in mArrPokerPlayer) {
				if (pPlayer.isPlaying) {
					isGamePlaying = true;
				}

				ShowInfoOnAvatar (pPlayer);
			}
		}

		CreateActionGroup();
        GameObject goUIRoot = GameObject.Find("UI Root");
        GameObject goPanelDeck = NGUITools.AddChild(goUIRoot);
        goPanelDeck.name = "PanelDeck";
        goPanelDeck.AddComponent<UIPanel>();
        mDeck = goPanelDeck.AddComponent<PokerDeck>();
        mDeck.GetAvatarPokerScreenPos = new PokerDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        goPanelDeck.GetComponent<UIPanel>().depth = 1;
        mDeck.MatchInitCommonPot();

        //Panel effect
        GameObject goPanelEffect = NGUITools.AddChild(goUIRoot);
        goPanelEffect.name = "PanelEffect";
        UIPanel upa = goPanelEffect.AddComponent<UIPanel>();
        upa.depth = DEPTH_EFFECT;
        mEffectPoker = goPanelEffect.AddComponent<EffectPokerPanel>();
        mEffectPoker.getAvatarPokerScreenPos =
                new EffectPokerPanel.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);

        mDeck.SetupBlindPot();
        layoutAvatar(srv6hPos);
        UpdateTableInfo();
        Debug.Log("------- Call update table info");
        if (isGamePlaying)
        {

            mActionBtnGroup.SetActiveGroup(GROUP_NONE);
        }
        // Top message choice: seated and idle with more than one player gets the
        // wait-for-next-game text; seated and alone gets the wait-for-players text; seated during
        // a hand gets the second wait text; not seated gets the wait-and-sit text. mArrPokerPlayer
        // is non-null in the seated branches because srv6hPos only leaves -1 inside the loop over
        // that list.
        if(srv6hPos != -1 && !isGamePlaying)
        {
            if(mArrPokerPlayer.Count>1)
            {
                AddTopMessage(poker_wait_next_game);
            }
            else if(mArrPokerPlayer.Count == 1)
            {
                AddTopMessage(poker_wait_player_to_play_next_game);
            }
        } else if (srv6hPos != -1 && isGamePlaying)
        {
            AddTopMessage(poker_wait_next_game_2);
        } else if(srv6hPos == -1)
        {
            AddTopMessage(poker_wait_and_sit);
        }
    }

    /// <summary>
    /// Test path: builds a deck panel as SetupLayoutPoker does but without the effect panel. It
    /// deals cards and pots for each seat index below StaticData.maxPlayer, starts the common-card
    /// coroutine and logs what PokerData.findMaxType returns for a fixed five-card list.
    /// </summary>
    void TestGame()
    {
        GameObject goUIRoot = GameObject.Find("UI Root");
        GameObject goPanelDeck = NGUITools.AddChild(goUIRoot);
        goPanelDeck.name = "PanelDeck";
        goPanelDeck.AddComponent<UIPanel>();
        mDeck = goPanelDeck.AddComponent<PokerDeck>();
        mDeck.GetAvatarPokerScreenPos = new PokerDeck.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        goPanelDeck.GetComponent<UIPanel>().depth = 1;
        mDeck.SetupBlindPot();
        mDeck.MatchInitCommonPot();
        for (int i = 0; i < StaticData.maxPlayer; i++)
        {
            mDeck.PlayerInitCards(srv6hPos, i, false);
            mDeck.PlayerInitPot(srv6hPos, i);
        }

        StartCoroutine(mDeck.MatchInitCommonCards());

        List<int> cards = new List<int> { 50, 51, 49, 2, 1 };
        List<int> maxType = PokerData.findMaxType(cards);
        foreach (int value in maxType)
        {
            Debug.Log("value = " + value);
        }
    }

    private void UpdateTableInfo()
    {
        // Caption shows the table name and the stakes mBlind and 2 * mBlind, each passed through
        // FormatCurrencyAndRoundUp with 1000.
        string tableInfo = string.Format("Bàn:{0} \n Cược: {1}/{2}", StaticData.tableName,
            BemUtil.FormatCurrencyAndRoundUp(mBlind, 1000), BemUtil.FormatCurrencyAndRoundUp(2 * mBlind, 1000));
        SetTableInfo(tableInfo);
    }

    /// <summary>
    /// Registers three button groups that all report to ButtonActionClick: the test buttons, the
    /// in-turn fold/call/raise row, and the waiting row, whose two items are built with the extra
    /// true flag and are used as checkboxes.
    /// </summary>
    public void CreateActionGroup()
    {
        ButtonBaseCallback btnCallback = new ButtonBaseCallback(ButtonActionClick);
		List<ActionItem> lstAct_all_other = new List<ActionItem> ();
		lstAct_all_other.Add(new ActionItem(ACTION_TEST,"Xoay"));
		lstAct_all_other.Add(new ActionItem(ACTION_TEST_CHIA_BAI,"Chia bai"));
		mActionBtnGroup.AddActionGroup (GROUP_TEST, lstAct_all_other, btnCallback);

        List<ActionItem> lstAct2 = new List<ActionItem>();
        lstAct2.Add(new ActionItem(ACTION_FOLD, TXT_ACTION_FOLD));
        lstAct2.Add(new ActionItem(ACTION_CHECK_OR_CALL, TXT_ACTION_CALL));
        lstAct2.Add(new ActionItem(ACTION_RAISE_OR_BET, TXT_ACTION_RAISE));
        mActionBtnGroup.AddActionGroup(GROUP_PLAY, lstAct2, btnCallback);


        List<ActionItem> lstAction3 = new List<ActionItem>();
        lstAction3.Add(new ActionItem(ACTION_CHECK_OR_FOLD, TXT_CHECK_OR_FOLD, true));
        lstAction3.Add(new ActionItem(ACTION_CALL_ANY, TXT_CALL_ANY, true));
        mActionBtnGroup.AddActionGroup(GROUP_WAITING, lstAction3, btnCallback);

    }

    protected override void PlayerChangeReadyStatus(string username, bool ready)
    {
        // After the base handling, the local player record's isReady is set to match.
        base.PlayerChangeReadyStatus(username, ready);
        BasePlayer pi = GetPlayer(username);
        pi.isReady = ready;
    }

    void CheckShowBlindPot()
    {
        // Every blind pot is hidden first, so when no game is running all stay hidden; otherwise
        // each playing player's pot is shown at its client position.
        mDeck.HideAllBindPot();
        if (!isGamePlaying) return;
        foreach (BasePlayer pi in mArrPokerPlayer)
        {
            if (pi.isPlaying) mDeck.ShowBlindPot(pi.clientPos);
        }
    }

    void LiengToSelected(long koin)
    {
        // Sends the chosen amount straight to the session's LiengTo request.
        BemContext.GetInstance().session.LiengTo(koin);
    }

    protected virtual void  ButtonActionClick(GameObject goBtn)
    {
        ButtonBaseScript btnBase = goBtn.GetComponent<ButtonBaseScript>();
        Debug.Log("------ button action click :" + btnBase.buttonId);
        switch (btnBase.buttonId)
        {
			case ACTION_TEST_CHIA_BAI:
			// Button id 1111 runs the same test as ACTION_TEST_CHIA_BAI.
			case 1111:// Test game
				TestGame();
				break;
			case ACTION_TEST:
				// Integer Random.Range excludes its upper bound, so the test rotation uses sitting
				// positions 0 to 7.
				int d = UnityEngine.Random.Range (0, 8);
				layoutAvatar (d);
				break;
            case ACTION_CHECK_OR_CALL://Call button
                // actionCallIsCheck picks which request the shared check/call button sends.
                if (actionCallIsCheck)
                {
                    BemContext.GetInstance().session.PokerCheck();
                } else
                {

                    BemContext.GetInstance().session.PokerCall();
                }
                HidePanelRaise();
                break;
            case ACTION_RAISE_OR_BET: //Raise button
                // Raise is two-step: the first press sets actionRaiseOrBetIsOk and either goes
                // all-in or opens the amount panel; the second press sends through BetOrRaise.
                if (actionRaiseOrBetIsOk)
                {
                    BetOrRaise();
                    HidePanelRaise();
                }
                else
                {
                actionRaiseOrBetIsOk = true;
                    PokerPlayer myPokerPlayer = GetPlayer(BemContext.GetInstance().mInfo.username);
                    // All-in skips the panel and raises at once by the stack minus what is already
                    // committed; with pokerMoney 5000 and currentBlind 1000 the raise is 4000.
                    if (onRaiseIsAllIn)
                    {
                        PokerPlayer pp = GetPlayer(BemContext.GetInstance().mInfo.username);
                        if (pp != null)
                        {
                            long allInKoin = pp.pokerMoney - pp.currentBlind;
                            BemContext.GetInstance().session.PokerRaise(allInKoin);
                        }
                    }
                    else if (actionRaiseIsBet)
                    {
                        //Moving raise bet panel to be come visible
                        ShowPanelRaise(bigBlind, myPokerPlayer.pokerMoney,HidePanelRaise );
                    }
                    else
                    {
                        // A plain raise opens the panel from minRaise, the bet branch above starts
                        // from bigBlind, and both cap at the player's pokerMoney.
                        ShowPanelRaise(minRaise, myPokerPlayer.pokerMoney, HidePanelRaise);
                    }
                }
                break;
            case ACTION_FOLD: //Fold
                BemContext.GetInstance().session.PokerFold();
                HidePanelRaise();
                break; 
            case ACTION_CALL_ANY:
                // Call-any and check-or-fold are exclusive pre-action toggles: flipping either one
                // also clears the other if it was checked, and each change swaps the button
                // background between btn_checked and btn_uncheck.
                actionCallAnyChecked = !actionCallAnyChecked;
                if (actionCallAnyChecked)
                {
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CALL_ANY, "btn_checked");
                } else
                {
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
                }
                if (actionCheckOrFoldChecked)
                {
                    actionCheckOrFoldChecked = false;
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
                }
                break;
            case ACTION_CHECK_OR_FOLD:
                actionCheckOrFoldChecked = !actionCheckOrFoldChecked;
                if (actionCheckOrFoldChecked)
                {
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_checked");
                } else
                {
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CHECK_OR_FOLD, "btn_uncheck");
                }
                if (actionCallAnyChecked)
                {
                    actionCallAnyChecked = false;
                    mActionBtnGroup.ChangeBgrButton(GROUP_WAITING, ACTION_CALL_ANY, "btn_uncheck");
                }
                break;
        }
    }

    /// <summary>
    /// Same two-step raise flow as the raise button in ButtonActionClick, except the first press
    /// also relabels that button to TXT_ACTION_OK.
    /// </summary>
    public void ButtonBetCallback()
    {
        if (actionRaiseOrBetIsOk)
        {
            BetOrRaise();
            HidePanelRaise();
        }
        else
        {
            actionRaiseOrBetIsOk = true;
            PokerPlayer myPokerPlayer = GetPlayer(BemContext.GetInstance().mInfo.username);
            mActionBtnGroup.ChangeActionLabel(GROUP_PLAY, ACTION_RAISE_OR_BET, TXT_ACTION_OK);
            if (onRaiseIsAllIn)
            {
                PokerPlayer pp = GetPlayer(BemContext.GetInstance().mInfo.username);
                if (pp != null)
                {
                    long allInKoin = pp.pokerMoney - pp.currentBlind;
                    BemContext.GetInstance().session.PokerRaise(allInKoin);
                }
            }
            else if (actionRaiseIsBet)
            {
                //Moving raise bet panel to be come visible
                ShowPanelRaise(bigBlind, myPokerPlayer.pokerMoney,HidePanelRaise);
            }
            else
            {
                ShowPanelRaise(minRaise, myPokerPlayer.pokerMoney, HidePanelRaise);
            }
        }
    }

    /// <summary>
    /// Coroutine: after a two-second pause it plays the win sound and redraws the blind pots from
    /// the current isGamePlaying state.
    /// </summary>
    public IEnumerator ShowGameResult(List<GambPlayerResult> arrResult)
    {
        yield return new WaitForSeconds(2);
        SoundMng.GetInstance().PlaySoundWin();

        CheckShowBlindPot();
    }

    IEnumerator FlipCard(List<int> lstCardId, int point)
    {

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Maps -1 and the TK point constants to fixed labels; any other value is shown as the number
    /// followed by "điểm", so 7 gives "7 điểm".
    /// </summary>
    string GetLiengPointTitle(int point)
    {
        string t = string.Empty;
        switch (point)
        {
            case -1:
                t = "Úp bỏ";
                break;
            case TK.P_ANH:
                t = "Ảnh";
                break;
            case TK.P_LIENG:
                t = "Liêng";
                break;
            case TK.P_SAP:
                t = "Sáp";
                break;
            default:
                t = point + " điểm";
                break;
        }
        return t;
    }

    /// <summary>
    /// Turns a server seat into a sitting index relative to the local seat. With 9 seats, srv6hPos
    /// 7 and srvPos 2 give 2 - 7 = -5, wrapped to 4. The local seat maps to 0, and with srv6hPos -1
    /// the result is srvPos + 1. Wrapping is applied only when maxPlayer is 9 or 5.
    /// </summary>
    public Vector2 GetAvatarPokerScreenPosition(int srv6hPos, int srvPos)
    {
        int d = 0;
		d = srvPos - srv6hPos;
		if (d < 0) {
			if (StaticData.maxPlayer == 9) {
				d += 9;
			}
			if (StaticData.maxPlayer == 5) {
				d += 5;
			}

		}
        return getPosOnScreenBySittingPos(d);
    }

    /// <summary>
    /// Shows the local user's chat bubble. It loads the player list from StaticData if needed,
    /// finds the local player, and rebinds mEffectPoker to an EffectPokerPanel added to PanelEffect
    /// on each call. It returns early with no list or no PanelEffect, and shows nothing when the
    /// user is not in the list.
    /// </summary>
    public override void Player6hChat(string msg)
    {
        base.Player6hChat(msg);
        PokerPlayer pPlayer = null;
        if (mArrPokerPlayer == null)
        {
            mArrPokerPlayer = StaticData.listPlayer;
        }
        if (mArrPokerPlayer == null) return;
        Debug.Log("-------- mArrPokerPlayer count " + mArrPokerPlayer.Count);
        foreach (PokerPlayer pi in mArrPokerPlayer)
        {
            if (IsMe(pi.username))
            {
                pPlayer = pi;
            }
        }
        GameObject goPanelEffect = GameObject.Find("PanelEffect");
        if (goPanelEffect == null) return;
        mEffectPoker = goPanelEffect.AddComponent<EffectPokerPanel>();
        mEffectPoker.getAvatarPokerScreenPos =
                new EffectPokerPanel.GetAvatarPokerScreenPositionDelegate(GetAvatarPokerScreenPosition);
        
        Debug.Log("------- srv6hPos " + srv6hPos + " --------------- pPlayer.serverPos" + (pPlayer != null ? pPlayer.serverPos.ToString() : "null"));
		// srv6hPos is refreshed from the local player's seat, so both arguments to AddChatToPos
		// are equal and the bubble lands on sitting index 0.
		if (pPlayer != null && IsMe (pPlayer.username)) {
			srv6hPos = pPlayer.serverPos;
		}
        if (mEffectPoker != null && pPlayer != null)
        {
			mEffectPoker.AddChatToPos(srv6hPos, pPlayer.serverPos,msg);
        }
    }

    /// <summary>
    /// Opens chat input only when the local user appears in the player list.
    /// </summary>
    public void ButtonChatClick()
    {
        foreach (PokerPlayer pi in mArrPokerPlayer)
        {
            if (IsMe(pi.username))
            {
                ShowChatInput();
                return;
            }
        }
    }
}
