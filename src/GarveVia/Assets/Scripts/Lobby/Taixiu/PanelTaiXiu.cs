/*
 * Drives a Tai Xiu round panel from server events. Dispatch and SetState read CommonVectorValue
 * and GambPlayerResult messages, store the values in paired Xu and Chip fields, and redraw
 * whichever set mOnXu selects. mState moves through betting, shaking, result and a pre-bet wait.
 * Event 320 starts a betting round, 249 starts a shake and 247 a result, after which the OpenDelay
 * and OpenAddMoneyDelay coroutines reveal the outcome and balances after timed waits. Button
 * handlers build a pending stake in the mBetting* fields and send it through the session, while
 * mHistory and gosHistory keep recent results and their row items in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;
using System.Collections;
using Object = UnityEngine.Object;

/// <summary>
/// Most label updates look objects up with GameObject.Find on the absolute path GameTaiXiu/Box/...,
/// so that hierarchy must exist and be active while this component runs. Find returns null for a
/// missing or inactive object, and the chained GetComponent call then throws.
/// </summary>
public class PanelTaiXiu : MonoBehaviour {
         /// <summary>
         /// mState takes the values betting 1, shake 2, result 3, and 4, which OpenAddMoneyDelay
         /// sets after showing payouts. ButtonBetTaiClick and ButtonBetXiuClick reject only 2 and
         /// 3, so bets can be entered in states 1 and 4.
         /// </summary>
         private const int STATE_BET = 1;
         private const int STATE_PRE_BET = 4;
         private const int STATE_SHAKE = 2;
         private const int STATE_RESULT = 3;

         /// <summary>
         /// These are the local side selection kept in mSelectBet, where 0 means none. They are not
         /// the codes sent to the server, which are TYPE_BET_TAI and TYPE_BET_XIU. Tai is 1 in both
         /// sets, but Xiu is 2 locally and 0 in the TaixiuBet call.
         /// </summary>
         private const int BET_TAI = 1;
         private const int BET_XIU = 2;

         /// <summary>
         /// Currency codes passed as the last TaixiuBet argument and read back from the first value
         /// of event 246.
         /// </summary>
         private const int TYPE_BET_XU = 0;
         private const int TYPE_BET_CHIP = 1;

         private const int TYPE_BET_TAI = 1;
         private const int TYPE_BET_XIU = 0;

         /// <summary>
         /// mBetTime, mQuyviTime and mWaitTime are phase lengths in seconds, unpacked by SetState
         /// from one packed value. Dispatch multiplies them by 1000 when it loads mDeltaTime or
         /// mDeltaSmallTime.
         /// </summary>
         private long mBetTime;
         private long mQuyviTime;
         private long mWaitTime;
         private long mNanTime;
         /// <summary>
         /// Round number, shown as "#n" on LabelSession and stamped on each entry that AddHistory
         /// appends.
         /// </summary>
         private long mCountVan;
         /// <summary>
         /// Per-round figures are kept twice, once per currency: player counts, the mMoney* amounts
         /// shown in LabelMyMoneyTai/Xiu, and the side totals shown in LabelTotalMoney*. Only the
         /// set chosen by mOnXu is drawn. SetState fills both sets, and events 247 and 320 zero
         /// both.
         /// </summary>
         private long mCountUserTaiXu;
         private long mCountUserXiuXu;
         private long mMoneyTaiXu;
         private long mMoneyXiuXu;
         private long mTotalMoneyTaiXu;
         private long mTotalMoneyXiuXu;
         private long mCountUserTaiChip;
         private long mCountUserXiuChip;
         private long mMoneyTaiChip;
         private long mMoneyXiuChip;
         private long mTotalMoneyTaiChip;
         private long mTotalMoneyXiuChip;
         /// <summary>
         /// Last server event id reported by SetState. The values 320, 247 and 249 each map to a
         /// state; any other value leaves mState unchanged.
         /// </summary>
         private long mLastAction;
         /// <summary>
         /// mDeltaTime holds the milliseconds left on the betting countdown in mLabelTime, and
         /// mDeltaSmallTime the milliseconds left on the shorter countdown in mLabelTimeNextGame.
         /// Update lowers both every frame and lets them go below zero.
         /// </summary>
         private long mDeltaTime;
         private long mDeltaSmallTime;
         /// <summary>
         /// Balance per currency. SetState, event 247 and events 3551/3552 set these, and the
         /// buy-in and cash-out panels read them.
         /// </summary>
         private long mMiniBalanceXu;
         private long mMiniBalanceChip;
         /// <summary>
         /// Pending stake per side and currency, still being entered and not yet sent. These are
         /// kept apart from the mMoney* figures. Event 246 resets the matching one to zero once the
         /// server answers a bet.
         /// </summary>
         private long mBettingTaiXu;
         private long mBettingXiuXu;
         private long mBettingTaiChip;
         private long mBettingXiuChip;
         private float mCountTime;
         /// <summary>
         /// Defaults used by BetXX and InitQuick until SetState overwrites them with values 18 and
         /// 19 of the state list.
         /// </summary>
         private long mMinBetXu = 1000;
         private long mMinBetChip = 100;

         /// <summary>
         /// True until the first SetState call finishes. Only that first call builds the shake or
         /// result view for a round already in progress.
         /// </summary>
         private bool mOnFirstOpen = true;
         public GameObject goBtnX1;
         public GameObject goBtnX5;
         public GameObject goBtnX10;
         public GameObject goBtnX50;
         public GameObject goBtnX100;
         public GameObject goBtnX500;
         public GameObject goBtnX1K;
         public GameObject goBtnX10K;
         public GameObject goBtnNan;

         public GameObject goBtnN1;
         public GameObject goBtnN2;
         public GameObject goBtnN3;
         public GameObject goBtnN4;
         public GameObject goBtnN5;
         public GameObject goBtnN6;
         public GameObject goBtnN7;
         public GameObject goBtnN8;
         public GameObject goBtnN9;
         public GameObject goBtnN0;
         public GameObject goBtnN000;
         public GameObject goBtnND;

         public GameObject mGroupAction;
         public GameObject mGroupQuick;
         public GameObject mGroupNumber;

         public GameObject mLabelBetTai;
         public GameObject mLabelBetXiu;

         public GameObject mGroupResult;
         public GameObject mLabelTime;

         public GameObject mBat;

         public GameObject mLabelTimeNextGame;
         public GameObject goMoneyType;
         /// <summary>
         /// Selects which currency set is drawn and used for bets. ButtonMoneyTypeClick toggles it,
         /// and it starts on Xu.
         /// </summary>
         private bool mOnXu = true;

         public GameObject taixiu;

         public GameObject mBoxSmallTime;

         public GameObject mTx1;
         public GameObject mTx2;
         public GameObject mTx3;

         public GameObject mBoxResult;

         public GameObject goProgress;
         public GameObject mTxBat;
         /// <summary>
         /// 0 when no side is chosen, otherwise BET_TAI or BET_XIU. The cancel handlers reset it to
         /// 0.
         /// </summary>
         private int mSelectBet = 0;

        /// <summary>
        /// Entries run oldest first. Event 319 replaces the whole list and AddHistory appends to
        /// it; both paths trim it back to MAX_HISTORY.
        /// </summary>
        List<TaixiuHistory> mHistory = new List<TaixiuHistory>();

        float TIME_REFRESH = 5.0f;
        private int mState = STATE_BET;

         /// <summary>
         /// When set, OpenDelay enables dragging on BatTaixiuView and waits 10 s instead of 1 s
         /// before opening it. The value is stored in StaticData.mTaixiuOnNan so it survives
         /// closing and reopening the panel.
         /// </summary>
         private bool mOnNan = false;
         private float mCountTimeToRefresh;
        /// <summary>
        /// Largest number of entries kept. With the spacing used in SetHistory, index 16 sits at x
        /// = 25 + 16*20 + 6.7*16/2 = 398.6.
        /// </summary>
        int MAX_HISTORY = 17;
        /// <summary>
        /// Packed result of the last round, set by event 247. OpenDelay uses it to pick the label
        /// to animate, and SetHistory sends its digit sum to the PanelTaixiuThongke panel.
        /// </summary>
        private long mLastPoint = 0;
        /// <summary>
        /// Row items under BoxHistory, one per displayed entry and in the same order as mHistory.
        /// SetHistory relies on the two lists matching in length when it reuses items.
        /// </summary>
        List<GameObject> gosHistory = new List<GameObject>();
        private int count;

        /// <summary>
        /// Clipping panel whose right anchor OnProgressChange moves with the progress bar value.
        /// </summary>
        public UIPanel panelClip;

        void Start() {
                 // Requests the result list; the reply arrives as event 319 in Dispatch, which
                 // fills mHistory and builds the row.
                 BemContext.GetInstance().session.TaixiuHistory();
                
                 // Restores the toggle and its button text from the value ButtonNanClick last
                 // saved.
                 mOnNan = StaticData.mTaixiuOnNan;
                 if (mOnNan) {
                          goBtnNan.transform.Find("Label").GetComponent<UILabel>().text = "Mở luôn";
                 } else {
                          goBtnNan.transform.Find("Label").GetComponent<UILabel>().text = "Nặn";
                 }
        }

        /// <summary>
        /// Counts both timers down in milliseconds. A label updates only while its timer is
        /// positive, so it freezes at its last value once the timer runs out. Example: mDeltaTime
        /// 12400 shows "00:12". At 4999 it shows "00:4" in yellow, because the seconds are not
        /// zero-padded and yellow applies from below 6000 ms.
        /// </summary>
        void Update() {
                 float dt = Time.deltaTime;
                 // The cast truncates, so a 16.6 ms frame subtracts 16, and a frame shorter than 1
                 // ms subtracts nothing.
                 mDeltaTime -= (long)(dt * 1000);
                 if (mDeltaTime > 0) {
                          mLabelTime.GetComponent<UILabel>().text = "00:" + (mDeltaTime / 1000);
                          if (mDeltaTime / 1000 <= 5) {
                                   mLabelTime.GetComponent<UILabel>().color = Color.yellow;
                          } else {
                                   mLabelTime.GetComponent<UILabel>().color = Color.white;
                          }
                 }

                 mDeltaSmallTime -= (long)(dt * 1000);
                 if (mDeltaSmallTime > 0) {
                          mLabelTimeNextGame.GetComponent<UILabel>().text = "" + (mDeltaSmallTime / 1000);
                 }
                 // Set again on every frame while the panel exists; ButtonCloseClick clears it on
                 // leaving.
                 BemContext.GetInstance().isOnTaixiu = true;
        }

        /// <summary>
        /// Event 247 starts this coroutine with a 10 s delay. Event 247 also zeroes every per-round
        /// figure right after starting it. When the wait ends, the labels show whatever the fields
        /// hold by then, which is zero unless another event refilled them. Both coin effects play
        /// whatever currency is selected, the second one 2 s after the first.
        /// </summary>
        IEnumerator OpenAddMoneyDelay(float time, long diffMoney, long diffChip) {
                 yield return new WaitForSeconds(time);
                 if (mOnXu) {
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuXu);
                 } else {
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuChip);
                 }

                 // Once the totals are zeroed, SetPercent falls into its empty branch and shows
                 // 50% each.
                 SetPercent();
                 // The Xu change goes first; the Chip change follows after the 2 s wait below.
                 AddKoinEffectToPos(diffMoney);
                 if (mOnXu) {
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Xu: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.white;
                 }

                 yield return new WaitForSeconds(2.0f);
                 AddKoinEffectToPos(diffChip);
                 if (!mOnXu) {
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Chip: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.yellow;
                 }
                 // Ends the result phase locally. From here the bet buttons accept clicks again,
                 // even before event 320 opens the next round.
                 mState = STATE_PRE_BET;
        }

        /// <summary>
        /// Event 247 starts this with 10 s when mOnNan is set and 1 s otherwise. Drag is enabled
        /// before the wait so the view can be dragged during it, then turned off before Open.
        /// SetHistory runs only after the wait; by then event 247 has already appended the new
        /// entry through AddHistory, so the new row item appears together with the reveal.
        /// </summary>
        IEnumerator OpenDelay(float time) {
                 BatTaixiuView batscript = mTxBat.GetComponent<BatTaixiuView>();
                 if (mOnNan) {
                          batscript.TurnOnDrag();
                 }
                 yield return new WaitForSeconds(time);
                 batscript.TurnOffDrag();
                 batscript.Open();
                 SetHistory();

                 // Event 247 assigns mLastPoint after StartCoroutine returns. Because this
                 // coroutine's first yield comes before this line, the new value is already in
                 // place here.
                 bool tai = IsTai(mLastPoint);
                 if (tai) {
                          GameObject.Find("GameTaiXiu/Box/LabelTai").GetComponent<ZoomAnimation>().StartAnim();
                 } else {
                          GameObject.Find("GameTaiXiu/Box/LabelXiu").GetComponent<ZoomAnimation>().StartAnim();
                 }

                 // Scales up all three result sprites that SetTaixiuResult filled in before the
                 // wait.
                 mTx1.GetComponent<ScaleAnimationScript>().ScaleUp15();
                 mTx2.GetComponent<ScaleAnimationScript>().ScaleUp15();
                 mTx3.GetComponent<ScaleAnimationScript>().ScaleUp15();
        }

        /// <summary>
        /// Only forwards the join state to SetState, which also builds the view on the first call.
        /// </summary>
        public void TaixiuJoin(CommonVectorValue proto) {
                 SetState(proto);
        }

        /// <summary>
        /// Splits the progress bar between the two side totals of the selected currency. The
        /// percent comes from long integer division, so it is a whole number before it becomes a
        /// float. Example: totals 1 and 2 give 100/3 = 33, so the bar is 0.33 and the labels read
        /// 33% and 67%. The second label is 100 minus the first, so the two always add to 100. A
        /// zero total returns early with 50% each instead of dividing by zero.
        /// </summary>
        public void SetPercent() {
                 if (mOnXu) {
                          long total = mTotalMoneyTaiXu + mTotalMoneyXiuXu;
                          if (total == 0) {
                                   goProgress.GetComponent<UIProgressBar>().value = 0.5f;
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentTai").GetComponent<UILabel>().text = 50 + "%";
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentXiu").GetComponent<UILabel>().text = 50 + "%";
                                   return;
                          }
                          else {
                                   float percentTai = mTotalMoneyTaiXu * 100 / total;
                                   goProgress.GetComponent<UIProgressBar>().value = percentTai / 100.0f;
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentTai").GetComponent<UILabel>().text = (int)percentTai + "%";
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentXiu").GetComponent<UILabel>().text = (100 - (int)percentTai) + "%";
                          }
                 } else {
                          long total = mTotalMoneyTaiChip + mTotalMoneyXiuChip;
                          if (total == 0) {
                                   goProgress.GetComponent<UIProgressBar>().value = 0.5f;
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentTai").GetComponent<UILabel>().text = 50 + "%";
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentXiu").GetComponent<UILabel>().text = 50 + "%";
                                   return;
                          }
                          else {
                                   float percentTai = mTotalMoneyTaiChip * 100 / total;
                                   goProgress.GetComponent<UIProgressBar>().value = percentTai / 100.0f;
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentTai").GetComponent<UILabel>().text = (int)percentTai + "%";
                                   GameObject.Find("GameTaiXiu/Box/LabelPercentXiu").GetComponent<UILabel>().text = (100 - (int)percentTai) + "%";
                          }
                 }
        }

        /// <summary>
        /// Routes server events by eventId. Each case casts dataObject to the type it expects, and
        /// a different type throws InvalidCastException. Ids 323 and 248 are accepted and ignored,
        /// and any id without a case does nothing.
        /// </summary>
        public void Dispatch(KEvent kEvent) {
                 switch (kEvent.eventId) {
                          // Instantiates PanelTaixiuMyHistory under UI Root and hands it both
                          // value lists. Each event adds a new instance. If UI Root is not found,
                          // the method returns without creating anything.
                          case 23802: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           string lii = string.Empty;
                                           string lis = string.Empty;
                                           foreach (long e in proto.lstIntValue) {
                                                    lii = lii + e + " ";
                                           }
                                           foreach (string s in proto.lstStringValue) {
                                                    lis = lis + s + " ";
                                           }
                                           GameObject uiRoot = GameObject.Find("UI Root");
                                           if (uiRoot == null) return;
                                           Object loadObj = Resources.Load("PanelTaixiuMyHistory", typeof(Object));
                                           GameObject panelLoad = NGUITools.AddChild(uiRoot, (GameObject)loadObj);
                                           PanelTaixiuMyHistoryScript script = panelLoad.GetComponent<PanelTaixiuMyHistoryScript>();
                                           script.SetData(proto.lstIntValue, proto.lstStringValue);
                                  }
                                  break;
                          // The instance is renamed because SetHistory finds this panel by the
                          // exact name "PanelTaixiuThongke" and pushes each new result into it
                          // while it is open.
                          case 325: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           GameObject uiRoot = GameObject.Find("UI Root");
                                           if (uiRoot == null) return;
                                           Object loadObj = Resources.Load("PanelTaixiuThongke", typeof(Object));
                                           GameObject panelLoad = NGUITools.AddChild(uiRoot, (GameObject)loadObj);
                                           panelLoad.name = "PanelTaixiuThongke";
                                           PanelTaixiuThongkeScript script = panelLoad.GetComponent<PanelTaixiuThongkeScript>();
                                           script.SetData(proto.lstIntValue);
                                  }
                                  break;
                          // Same pattern as event 23802: a new PanelTaixiuTop instance under UI
                          // Root receives both lists.
                          case 3524: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           string lii = string.Empty;
                                           string lis = string.Empty;
                                           foreach (long e in proto.lstIntValue) {
                                                    lii = lii + e + " ";
                                           }
                                           foreach (string s in proto.lstStringValue) {
                                                    lis = lis + s + " ";
                                           }
                                           GameObject uiRoot = GameObject.Find("UI Root");
                                           if (uiRoot == null) return;
                                           Object loadObj = Resources.Load("PanelTaixiuTop", typeof(Object));
                                           GameObject panelLoad = NGUITools.AddChild(uiRoot, (GameObject)loadObj);
                                           PanelTaixiuTopScript script = panelLoad.GetComponent<PanelTaixiuTopScript>();
                                           script.SetData(proto.lstIntValue, proto.lstStringValue);
                                  }
                                  break;
                          case 323:
                                  break;
                          // Bet answer. Value 0 is the currency code and value 1 the side. The
                          // side is compared with BET_TAI (1, equal to TYPE_BET_TAI), and any
                          // other value is treated as Xiu. The matching pending stake and its
                          // label are cleared, and the panel returns to the action group, closing
                          // whichever input group was open. A currency code other than 0 or 1
                          // clears nothing but still resets the groups. The list needs at least
                          // two values.
                          case 246: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           string lii = string.Empty;
                                           foreach (long e in proto.lstIntValue) {
                                                    lii = lii + e + "   ";
                                           }
                                           Debug.Log("TAIXIU_DAT_CUA " + lii);
                                           long moneyType = proto.lstIntValue[0];
                                           long type = proto.lstIntValue[1];
                                           if (moneyType == TYPE_BET_XU) {
                                                    if (type == BET_TAI) {
                                                             mBettingTaiXu = 0;
                                                             mLabelBetTai.GetComponent<UILabel>().text = "0";
                                                    } else {
                                                             mBettingXiuXu = 0;
                                                             mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                                    }
                                           } else if (moneyType == TYPE_BET_CHIP) {
                                                    if (type == BET_TAI) {
                                                             mBettingTaiChip = 0;
                                                             mLabelBetTai.GetComponent<UILabel>().text = "0";
                                                    } else {
                                                             mBettingXiuChip = 0;
                                                             mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                                    }
                                           }
                                           mGroupAction.SetActive(true);
                                           mGroupQuick.SetActive(false);
                                           mGroupNumber.SetActive(false);
                                  }
                                  break;
                          // Result of the round. The digit sprites are set before the reveal
                          // coroutine waits, mLastPoint is assigned before the coroutine reaches
                          // IsTai, and AddHistory appends before SetHistory runs after the wait.
                          // The balances are stored at once, but their labels change only in
                          // OpenAddMoneyDelay. The per-round figures are zeroed here, after that
                          // coroutine was started.
                          case 247: {
                                           mState = STATE_RESULT;
                                           bem.proto.GambPlayerResult proto = (bem.proto.GambPlayerResult)kEvent.dataObject;
                                           TaixiuView otaixiuView = taixiu.GetComponent<TaixiuView>();
                                           otaixiuView.Close();

                                           if (mOnNan) {
                                                    StartCoroutine(OpenDelay(10.0f));
                                           } else { 
                                                    StartCoroutine(OpenDelay(1.0f));
                                           }
                                           // mWaitTime is in seconds: 15 becomes 15000 ms, which
                                           // Update counts down in mLabelTimeNextGame.
                                           mDeltaSmallTime = mWaitTime * 1000;
                                           SetTaixiuResult(proto.point);
                                           mLastPoint = proto.point;

                                           // bigWinner is read as the Xu change and position as
                                           // the Chip change for the two coin effects.
                                           long _diff = proto.bigWinner;
                                           long _diffChip = proto.position;

                                           // The long converts to the float parameter. The payout
                                           // display therefore waits 10 s whether or not mOnNan is
                                           // set, so with mOnNan off the result opens at 1 s and
                                           // the amounts appear at 10 s.
                                           long timeDelay = 10L;
                                           Debug.Log("diff cxu = " + _diff);
                                           StartCoroutine(OpenAddMoneyDelay(timeDelay, _diff, _diffChip));
                                           mMiniBalanceXu = proto.balance;
                                           mMiniBalanceChip = proto.money;
                                           mCountUserTaiXu = 0;
                                           mCountUserXiuXu = 0;
                                           mTotalMoneyTaiXu = 0;
                                           mTotalMoneyXiuXu = 0;
                                           mMoneyTaiXu = 0;
                                           mMoneyXiuXu = 0;
                                           mCountUserTaiChip = 0;
                                           mCountUserXiuChip = 0;
                                           mTotalMoneyTaiChip = 0;
                                           mTotalMoneyXiuChip = 0;
                                           mMoneyTaiChip = 0;
                                           mMoneyXiuChip = 0;
                                           mBoxResult.SetActive(true);
                                           AddHistory(proto.point);
                                  }
                                  break;
                          // Starts the shake phase. The main countdown label is hidden and the
                          // small timer shows mQuyviTime seconds, for example 15 becomes 15000 ms.
                          case 249: {
                                           mState = STATE_SHAKE;
                                           mDeltaSmallTime = mQuyviTime * 1000;
                                           mLabelTime.SetActive(false);
                                           mBat.SetActive(true);
                                           mBoxSmallTime.SetActive(true);
                                           TaixiuView otaixiuView = taixiu.GetComponent<TaixiuView>();
                                           otaixiuView.Shake();
                                  }
                                  break;
                          // Values come in pairs of round number and result. Only Count/2 pairs
                          // are read, so a trailing odd value is dropped; 7 values give 3 entries.
                          // mHistory is rebuilt while gosHistory is kept, so SetHistory creates
                          // items only for indices past the ones already shown.
                          case 319: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           mHistory = new List<TaixiuHistory>();
                                           string lii2 = string.Empty;
                                           for (int i = 0; i < proto.lstIntValue.Count / 2; i++) {
                                                    TaixiuHistory taixiuHistory = new TaixiuHistory();
                                                    taixiuHistory.countvan = proto.lstIntValue[i * 2];
                                                    taixiuHistory.result = proto.lstIntValue[i * 2 + 1];
                                                    mHistory.Add(taixiuHistory);
                                                    lii2 = lii2 + proto.lstIntValue[i * 2] + "  " + proto.lstIntValue[i * 2 + 1] + " ";
                                           }

                                           Debug.Log("TAIXIU_HISTORY " + lii2);
                                           // Drops from the front so the newest 17 remain; 20
                                           // pairs lose their first 3.
                                           while (mHistory.Count > MAX_HISTORY) {
                                                    mHistory.RemoveAt(0);
                                           }
                                           SetHistory();
                                  }
                                  break;
                          // The first value is the new Xu balance. The label changes only if Xu is
                          // displayed; otherwise the next ButtonMoneyTypeClick redraws it.
                          case 3551: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           mMiniBalanceXu = proto.lstIntValue[0];
                                           if (mOnXu) {
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Xu: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceXu);
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.white;
                                           }
                                  }
                                  break;
                          // Same as 3551 for the Chip balance, drawn in yellow when Chip is
                          // displayed.
                          case 3552: {
                                           CommonVectorValue proto = (CommonVectorValue)kEvent.dataObject;
                                           mMiniBalanceChip = proto.lstIntValue[0];
                                           if (!mOnXu) {
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Chip: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceChip);
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.yellow;
                                           }
                                  }
                                  break;
                          case 248:
                                  break;
                          // Opens a new betting round. It closes BatTaixiuView, shows the main
                          // countdown loaded with mBetTime seconds (50 becomes 50000 ms), hides
                          // the result box, zeroes both currencies' round figures and redraws the
                          // selected set. The pending mBetting* stakes are not cleared here.
                          case 320: {
                                           mState = STATE_BET;
                                           BatTaixiuView obay = mTxBat.GetComponent<BatTaixiuView>();
                                           obay.Close();
                                           mLabelTime.SetActive(true);
                                           mBoxSmallTime.SetActive(false);

                                           mDeltaTime = mBetTime * 1000;
                                           mBoxResult.SetActive(false);

                                           mCountUserTaiXu = 0;
                                           mCountUserXiuXu = 0;
                                           mTotalMoneyTaiXu = 0;
                                           mTotalMoneyXiuXu = 0;
                                           mMoneyTaiXu = 0;
                                           mMoneyXiuXu = 0;
                                           mCountUserTaiChip = 0;
                                           mCountUserXiuChip = 0;
                                           mTotalMoneyTaiChip = 0;
                                           mTotalMoneyXiuChip = 0;
                                           mMoneyTaiChip = 0;
                                           mMoneyXiuChip = 0;

                                           if (mOnXu) {
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiXu);
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuXu);
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiXu + ")";
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuXu + ")";
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiXu);
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuXu);
                                           } else {
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiChip);
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuChip);
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiChip + ")";
                                                    GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuChip + ")";
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiChip);
                                                    GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuChip);
                                           }
                                  }
                                  break;
                 }
        }

        /// <summary>
        /// Appends one entry for the current round, with result 1 when IsTai holds for point and 0
        /// otherwise. It leaves gosHistory alone; the next SetHistory call creates or reskins the
        /// row items.
        /// </summary>
        protected void AddHistory(long point) {
                 long num = point;
                 long part3 = num % 10;
                 num /= 10;
                 long part2 = num % 10;
                 long part1 = num / 10;

                 TaixiuHistory history = new TaixiuHistory();
                 history.countvan = mCountVan;
                 history.result = IsTai(point) ? 1 : 0; 
                 Debug.Log("add point = " + point);
                 mHistory.Add(history);
        }

        /// <summary>
        /// Syncs the row of history items with mHistory. It reuses existing items once the list is
        /// over the limit and creates the missing ones otherwise. Either way, the newest item ends
        /// focused when any exist.
        /// </summary>
        protected void SetHistory() {
                 Debug.Log("History count = " + mHistory.Count);
                 // Removes only one entry per call. This holds the list at 17 because each result
                 // adds one entry and then calls this once. The existing items are reskinned in
                 // place through SetTai, so the row appears to shift left by one. If the item
                 // count differs from the trimmed list, nothing is redrawn.
                 if (mHistory.Count > MAX_HISTORY) {
                          mHistory.RemoveAt(0);
                          if (gosHistory.Count == mHistory.Count) {
                                   for (int i = 0; i < gosHistory.Count; i++) {
                                            GameObject ogo = gosHistory[i];
                                            TaiuxiuHistoryScript oscript = ogo.GetComponent<TaiuxiuHistoryScript>();
                                            Debug.Log("add history =" + (mHistory[i].result == 1) + " " + mHistory[i].result);
                                            oscript.SetTai(mHistory[i].result == 1);
                                            oscript.UnFocus();
                                   }

                                   if (gosHistory.Count > 0) {
                                            GameObject ogo = gosHistory[gosHistory.Count - 1];
                                            TaiuxiuHistoryScript oscript = ogo.GetComponent<TaiuxiuHistoryScript>();
                                            oscript.Focus();
                                   }
                          }
                 } else {
                          // Creates items for indices gosHistory.Count through mHistory.Count - 1,
                          // spaced 23.35 units apart: i = 0 sits at 25 and i = 1 at 25 + 20 + 3.35
                          // = 48.35. Only new Xiu entries get the tx_xiu sprite; other entries
                          // keep the prefab's sprite, and items already present are not reskinned.
                          GameObject bgo = GameObject.Find("GameTaiXiu/Box/BoxHistory");
                          float start = 25.0f;
                          float posX = 0.0f;
                          float widthitem = 20.0f;
                          float margin = 6.7f;
                          for (int i = gosHistory.Count; i < mHistory.Count; i++) {
                                   Object oloader = Resources.Load("TaixiuHistory", typeof(Object));
                                   GameObject ogo = NGUITools.AddChild(bgo, (GameObject)oloader);
                                   ogo.name = "ItemTaixiuHistory";
                                   posX = start + i * widthitem + margin * i / 2;
                                   ogo.transform.localPosition = new Vector2(posX, 0);
                                   gosHistory.Add(ogo);
                                   if (mHistory[i].result == 0) {
                                            ogo.GetComponent<UISprite>().spriteName = "tx_xiu";
                                   }
                          }
                          // Unfocuses every item and then focuses the last, so exactly one item
                          // stays focused.
                          foreach (GameObject item in gosHistory) {
                                   TaiuxiuHistoryScript script = item.GetComponent<TaiuxiuHistoryScript>();
                                   script.UnFocus();
                          }
                          if (gosHistory.Count > 0) {
                                   GameObject ogo = gosHistory[gosHistory.Count - 1];
                                   TaiuxiuHistoryScript oscript = ogo.GetComponent<TaiuxiuHistoryScript>();
                                   oscript.Focus();
                          }
                 }

                 // Runs on every call, including the one from event 319, and passes the digit sum
                 // of whatever mLastPoint holds at that time, which is 0 before any result.
                 GameObject gothongke = GameObject.Find("PanelTaixiuThongke");
                 if (gothongke != null) {
                           PanelTaixiuThongkeScript thongke = gothongke.GetComponent<PanelTaixiuThongkeScript>();
                           thongke.AddResult(GetPoint(mLastPoint));
                 }
        }

        /// <summary>
        /// Reads point as three decimal digits and sums them: 365 gives 5 + 6 + 3 = 14. Everything
        /// above the tens digit stays in part1, so 1234 gives 4 + 3 + 12 = 19.
        /// </summary>
        protected long GetPoint(long point) {
                 long num = point;
                 long part3 = num % 10;
                 num /= 10;
                 long part2 = num % 10;
                 long part1 = num / 10;

                 return part1 + part2 + part3;
        }

        /// <summary>
        /// Uses the same digit sum as GetPoint and counts 11 or more as Tai. Examples: 456 gives 15
        /// (true), 124 gives 7 (false), and at the boundary 155 gives 11 (true) while 145 gives 10
        /// (false).
        /// </summary>
        protected bool IsTai(long point) {
                 long num = point;
                 long part3 = num % 10;
                 num /= 10;
                 long part2 = num % 10;
                 long part1 = num / 10;

                 return part1 + part2 + part3 >= 11;
        }

        /// <summary>
        /// Maps the units digit to mTx1, the tens digit to mTx2 and the hundreds digit to mTx3,
        /// each as the sprite name "taixiu_" plus the digit. So 365 sets taixiu_5, taixiu_6 and
        /// taixiu_3.
        /// </summary>
        protected void SetTaixiuResult(long point) {
                 long num = point;
                 long part3 = num % 10;
                 num /= 10;
                 long part2 = num % 10;
                 long part1 = num / 10;

                 Debug.Log("Result = " + part3 + " " + part2 + " " + part1);

                 mTx1.GetComponent<UISprite>().spriteName = "taixiu_" + part3;
                 mTx2.GetComponent<UISprite>().spriteName = "taixiu_" + part2;
                 mTx3.GetComponent<UISprite>().spriteName = "taixiu_" + part1;
        }

        /// <summary>
        /// Notifies the session, clears the flag that Update keeps setting, and destroys the panel
        /// object. Coroutines running on this component stop with it.
        /// </summary>
        public void ButtonCloseClick() {
                 BemContext.GetInstance().session.TaixiuLeave();
                 BemContext.GetInstance().isOnTaixiu = false;
                 Destroy(this.gameObject);
        }

        /// <summary>
        /// Needs at least 21 values. Index 0 packs the phase times; 1 is the round number; 2 to 13
        /// are counts, player amounts and totals, first for Xu and then for Chip; 14 is the last
        /// event id; 15 is the milliseconds left; 16 and 17 are the balances; 18 and 19 are the
        /// minimum bets; 20 is the packed result. Index 15 is used directly in milliseconds,
        /// without the *1000 the phase times get.
        /// </summary>
        public void SetState(CommonVectorValue proto) {
                 long times = proto.lstIntValue[0];
                 // Example: 50015010 splits into mBetTime 50, then remainder 15010 gives
                 // mQuyviTime 15 and mWaitTime 10.
                 mBetTime = times / 1000000;
                 times = times % 1000000;
                 mQuyviTime = times / 1000;
                 mWaitTime = times % 1000;

                 mCountVan = proto.lstIntValue[1];
                 mCountUserTaiXu = proto.lstIntValue[2];
                 mCountUserXiuXu = proto.lstIntValue[3];
                 mMoneyTaiXu = proto.lstIntValue[4];
                 mTotalMoneyTaiXu = proto.lstIntValue[5];
                 mMoneyXiuXu = proto.lstIntValue[6];
                 mTotalMoneyXiuXu = proto.lstIntValue[7];
                 mCountUserTaiChip = proto.lstIntValue[8];
                 mCountUserXiuChip = proto.lstIntValue[9];
                 mMoneyTaiChip = proto.lstIntValue[10];
                 mTotalMoneyTaiChip = proto.lstIntValue[11];
                 mMoneyXiuChip = proto.lstIntValue[12];
                 mTotalMoneyXiuChip = proto.lstIntValue[13];
                 mLastAction = proto.lstIntValue[14];
                 mDeltaTime = proto.lstIntValue[15];
                 mMiniBalanceXu = proto.lstIntValue[16];
                 mMiniBalanceChip = proto.lstIntValue[17];
                 mMinBetXu = proto.lstIntValue[18];
                 mMinBetChip = proto.lstIntValue[19];
                 // Called after the minimum bets are read, so the quick-bet labels use the server
                 // values rather than the field defaults.
                 InitQuick();
                 long resultPoint = proto.lstIntValue[20];
                 string lii = string.Empty;
                 foreach (long l in proto.lstIntValue) {
                          lii = lii + l + " ";
                 }
                 Debug.Log("state =" + lii);
                 Debug.Log("Set state = " + mBetTime + " " + mQuyviTime + " " + mWaitTime + " " + mDeltaTime + " " + mLastAction + "   " + mMiniBalanceXu);
                 // Maps the last event id to a state. Any id other than 320, 247 or 249 keeps the
                 // previous mState, which is STATE_BET on a fresh panel.
                 if (mLastAction == 320) {
                          mState = STATE_BET;
                 } else if (mLastAction == 247) {
                          mState = STATE_RESULT;
                 }
                 if (mLastAction == 249) {
                          mState = STATE_SHAKE;
                 }
                 // During a result, the figures just received are discarded so the panel shows the
                 // cleared round, as event 247 would have left it.
                 if (mState == STATE_RESULT) {
                          mCountUserTaiXu = 0;
                          mCountUserXiuXu = 0;
                          mMoneyTaiXu = 0;
                          mTotalMoneyTaiXu = 0;
                          mMoneyXiuXu = 0;
                          mTotalMoneyXiuXu = 0;
                          mCountUserTaiChip = 0;
                          mCountUserXiuChip = 0;
                          mMoneyTaiChip = 0;
                          mTotalMoneyTaiChip = 0;
                          mMoneyXiuChip = 0;
                          mTotalMoneyXiuChip = 0;
                 }
                 if (mOnXu) {
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Xu: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.white;
                 } else {
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Chip: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.yellow;
                 }
                 // Redrawn on every call, together with the currency labels above.
                 GameObject.Find("GameTaiXiu/Box/LabelSession").GetComponent<UILabel>().text = "#" + mCountVan;

                 // Only on the first call, this builds the view for a round already underway. The
                 // remaining mDeltaTime moves into the small countdown because the main countdown
                 // label is hidden in those states. In STATE_BET nothing changes, and Update shows
                 // mDeltaTime directly.
                 if (mOnFirstOpen) {
                          switch (mState) {
                                    case STATE_BET:
                                            break;
                                    case STATE_SHAKE: {
                                                     mDeltaSmallTime = mDeltaTime;
                                                     mLabelTime.SetActive(false);
                                                     mBat.SetActive(true);
                                                     mBoxSmallTime.SetActive(true);
                                                     TaixiuView otaixiuView = taixiu.GetComponent<TaixiuView>();
                                                     otaixiuView.Shake();
                                            }
                                            break;
                                    case STATE_RESULT: {
                                                     mDeltaSmallTime = mDeltaTime;
                                                     mLabelTime.SetActive(false);
                                                     mBoxSmallTime.SetActive(true);
                                                     mBoxResult.SetActive(true);
                                                     // resultPoint is used only here. On this path,
                                                     // mLastPoint and the history row are not updated.
                                                     SetTaixiuResult(resultPoint);
                                            }
                                            break;
                          }
                 }
                 // Cleared after any call, so a later TaixiuJoin only refreshes figures and leaves
                 // the visible phase as it is.
                 mOnFirstOpen = false;
                 SetPercent();
        }

        /// <summary>
        /// Toggles mOnNan and its button text. During a result it also enables drag at once,
        /// because OpenDelay only enables drag when it starts; turning it off disables drag in any
        /// state. A wait that OpenDelay already started keeps its length. The value is saved so
        /// Start restores it next time.
        /// </summary>
        public void ButtonNanClick() {
                 mOnNan = !mOnNan;
                 BatTaixiuView obat = mTxBat.GetComponent<BatTaixiuView>();
                 if (mOnNan) {
                          if (mState == STATE_RESULT) {
                                   obat.TurnOnDrag();
                          }
                          goBtnNan.transform.Find("Label").GetComponent<UILabel>().text = "Mở luôn";
                 } else {
                          obat.TurnOffDrag();
                          goBtnNan.transform.Find("Label").GetComponent<UILabel>().text = "Nặn";
                 }
                 StaticData.mTaixiuOnNan = mOnNan;
        }

        /// <summary>
        /// Ignored while shaking or showing a result. The quick group opens only when neither input
        /// group is visible. If one is already open, the click only redirects later amounts to Tai,
        /// and the Xiu pending stake keeps what was entered.
        /// </summary>
        public void ButtonBetTaiClick() {
                 if (mState == STATE_RESULT || mState == STATE_SHAKE) return;
                 mSelectBet = BET_TAI;
                 if (!mGroupNumber.activeSelf && !mGroupQuick.activeSelf) {
                          mGroupQuick.SetActive(true);
                          mGroupAction.SetActive(false);
                 }
        }

        /// <summary>
        /// Mirror of ButtonBetTaiClick that selects Xiu.
        /// </summary>
        public void ButtonBetXiuClick() {
                 if (mState == STATE_RESULT || mState == STATE_SHAKE) return;
                 mSelectBet = BET_XIU;
                 if (!mGroupNumber.activeSelf && !mGroupQuick.activeSelf) {
                          mGroupQuick.SetActive(true);
                          mGroupAction.SetActive(false);
                 }
        }

        /// <summary>
        /// Switches to the quick-amount buttons and clears the selected side's pending stake in the
        /// current currency. With no side selected, nothing is cleared.
        /// </summary>
        public void ButtonGroupQuickClick() {
                 mGroupQuick.SetActive(true);
                 mGroupNumber.SetActive(false);

                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiXu = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuXu = 0;
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiChip = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuChip = 0;
                                            break;
                          }
                 }
        }

        /// <summary>
        /// Switches to the number pad. Clearing first matters because BetNX builds on the existing
        /// value, so leftover digits would be kept.
        /// </summary>
        public void ButtonGroupNumberClick() {
                 mGroupQuick.SetActive(false);
                 mGroupNumber.SetActive(true);

                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiXu = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuXu = 0;
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiChip = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuChip = 0;
                                            break;
                          }
                 }
        }

        /// <summary>
        /// Clears the stake before resetting mSelectBet, because the switch needs the selected side
        /// to know which amount to clear. It then returns to the action group.
        /// </summary>
        public void ButtonGroupQuickCancelClick() {
                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiXu = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuXu = 0;
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiChip = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuChip = 0;
                                            break;
                          }
                 }
                 mSelectBet = 0;
                 mGroupAction.SetActive(true);
                 mGroupQuick.SetActive(false);
        }

        /// <summary>
        /// Same as ButtonGroupQuickCancelClick but closes the number pad.
        /// </summary>
        public void ButtonGroupNumberCancelClick() {
                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiXu = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuXu = 0;
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mLabelBetTai.GetComponent<UILabel>().text = "0";
                                            mBettingTaiChip = 0;
                                            break;
                                    case BET_XIU:
                                            mLabelBetXiu.GetComponent<UILabel>().text = "0";
                                            mBettingXiuChip = 0;
                                            break;
                          }
                 }
                 mSelectBet = 0;
                 mGroupAction.SetActive(true);
                 mGroupNumber.SetActive(false);
        }

        /// <summary>
        /// Sends the side code (BET_TAI becomes 1, and any other selection, including none, becomes
        /// the Xiu code 0), the matching pending amount and the currency code. Nothing is cleared
        /// or closed here; event 246 does that when the server answers. No check against zero or
        /// the minimum bet is made at this point.
        /// </summary>
        public void ButtonGroupQuickAcceptClick() {
                 if (mOnXu) {
                          BemContext.GetInstance().session.TaixiuBet(mSelectBet == BET_TAI ? TYPE_BET_TAI : TYPE_BET_XIU, mSelectBet == BET_TAI ? mBettingTaiXu : mBettingXiuXu, TYPE_BET_XU);
                 } else {
                          BemContext.GetInstance().session.TaixiuBet(mSelectBet == BET_TAI ? TYPE_BET_TAI : TYPE_BET_XIU, mSelectBet == BET_TAI ? mBettingTaiChip : mBettingXiuChip, TYPE_BET_CHIP);
                 }
        }

        /// <summary>
        /// Same call as ButtonGroupQuickAcceptClick, used from the number pad.
        /// </summary>
        public void ButtonGroupNumverAcceptClick() {
                 if (mOnXu) {
                          BemContext.GetInstance().session.TaixiuBet(mSelectBet == BET_TAI ? TYPE_BET_TAI : TYPE_BET_XIU, mSelectBet == BET_TAI ? mBettingTaiXu : mBettingXiuXu, TYPE_BET_XU);
                 } else {
                          BemContext.GetInstance().session.TaixiuBet(mSelectBet == BET_TAI ? TYPE_BET_TAI : TYPE_BET_XIU, mSelectBet == BET_TAI ? mBettingTaiChip : mBettingXiuChip, TYPE_BET_CHIP);
                 }
        }

        /// <summary>
        /// The quick buttons pass multipliers 1 to 10000 to BetXX; InitQuick labels them with the
        /// same multipliers.
        /// </summary>
        public void ButtonX1Click() {
                 BetXX(1);
        }

        public void ButtonX5Click() {
                 BetXX(5);
        }

        public void ButtonX10Click() {
                 BetXX(10);
        }

        public void ButtonX50Click() {
                 BetXX(50);
        }

        public void ButtonX100Click() {
                 BetXX(100);
        }

        public void ButtonX500Click() {
                 BetXX(500);
        }

        public void ButtonX1000Click() {
                 BetXX(1000);
        }

        public void ButtonX10KClick() {
                 BetXX(10000);
        }

        /// <summary>
        /// The digit keys call BetNX with factor 10, which appends the digit to the pending amount.
        /// </summary>
        public void ButtonN1Click() {
                 BetNX(10, 1);
        }

        public void ButtonN2Click() {
                 BetNX(10, 2);
        }

        public void ButtonN3Click() {
                 BetNX(10, 3);
        }

        public void ButtonN4Click() {
                 BetNX(10, 4);
        }

        public void ButtonN5Click() {
                 BetNX(10, 5);
        }

        public void ButtonN6Click() {
                 BetNX(10, 6);
        }

        public void ButtonN7Click() {
                 BetNX(10, 7);
        }

        public void ButtonN8Click() {
                 BetNX(10, 8);
        }

        public void ButtonN9Click() {
                 BetNX(10, 9);
        }

        public void ButtonN0Click() {
                 BetNX(10, 0);
        }

        /// <summary>
        /// Factor 1000 with digit 0 appends three zeros: 45 becomes 45000.
        /// </summary>
        public void ButtonN000Click() {
                 BetNX(1000, 0);
        }

        /// <summary>
        /// A negative part selects the delete branch in BetNX.
        /// </summary>
        public void ButtonNDClick() {
                 BetNX(10, -1);
        }

        /// <summary>
        /// Edits the selected side's pending stake as a typed number. The first case label,
        /// TYPE_BET_TAI, has value 1, the same as BET_TAI. Appending 3 to 12 gives 10*12 + 3 = 123.
        /// Deleting turns 123 into 12 and 7 into 0. With no side selected, neither case matches and
        /// nothing changes.
        /// </summary>
        protected void BetNX(long bet, long part) {
                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case TYPE_BET_TAI:
                                            if (part >= 0) {
                                                     mBettingTaiXu = bet * mBettingTaiXu + part;
                                            } else {
                                                     mBettingTaiXu = mBettingTaiXu / 10;
                                            }
                                            mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiXu);
                                            break;

                                    case BET_XIU:
                                            if (part >= 0) {
                                                     mBettingXiuXu = bet * mBettingXiuXu + part;
                                            } else {
                                                     mBettingXiuXu = mBettingXiuXu / 10;
                                            }
                                            mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuXu);
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case TYPE_BET_TAI:
                                            if (part >= 0) {
                                                     mBettingTaiChip = bet * mBettingTaiChip + part;
                                            } else {
                                                     mBettingTaiChip = mBettingTaiChip / 10;
                                            }
                                            mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiChip);
                                            break;

                                    case BET_XIU:
                                            if (part >= 0) {
                                                     mBettingXiuChip = bet * mBettingXiuChip + part;
                                            } else {
                                                     mBettingXiuChip = mBettingXiuChip / 10;
                                            }
                                            mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuChip);
                                            break;
                          }

                 }
        }

        /// <summary>
        /// Replaces the pending stake with the multiplier times the current minimum bet rather than
        /// adding to it. With mMinBetXu 1000, X50 sets 50000. With no side selected, nothing
        /// changes.
        /// </summary>
        protected void BetXX(long bet) {
                 if (mOnXu) {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mBettingTaiXu = bet * mMinBetXu;
                                            mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiXu);
                                            break;

                                    case BET_XIU:
                                            mBettingXiuXu = bet * mMinBetXu;
                                            mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuXu);
                                            break;
                          }
                 } else {
                          switch (mSelectBet) {
                                    case BET_TAI:
                                            mBettingTaiChip = bet * mMinBetChip;
                                            mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiChip);
                                            break;

                                    case BET_XIU:
                                            mBettingXiuChip = bet * mMinBetChip;
                                            mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuChip);
                                            break;
                          }
                 }

        }


        /// <summary>
        /// Opens a new PanelTaixiuBuyIn with true as the third SetInfo argument. The slider tops
        /// out at the account balance for the currency: mInfo.balance for Xu and mInfo.balanceVip
        /// for Chip.
        /// </summary>
        public void ButtonBuyInClick() {
                 GameObject uiRoot = GameObject.Find("UI Root");
                 if (uiRoot == null) return;
                 Object loadObj = Resources.Load("PanelTaixiuBuyIn", typeof(Object));
                 GameObject panelLoad = NGUITools.AddChild(uiRoot, (GameObject)loadObj);
                 panelLoad.name = "PanelTaixiuBuyIn";
                 PanelTaixiuBuyin script = panelLoad.GetComponent<PanelTaixiuBuyin>();
                 script.SetInfo(mOnXu ? mMiniBalanceXu : mMiniBalanceChip, mOnXu, true);
                 script.SetSliderMinMax("Mua", 0, mOnXu ? BemContext.GetInstance().mInfo.balance : BemContext.GetInstance().mInfo.balanceVip);
        }

        /// <summary>
        /// Uses the same prefab and name as buy-in, with false. Here the slider tops out at the
        /// panel's own balance for the selected currency.
        /// </summary>
        public void ButtonCashOutClick() {
                 GameObject uiRoot = GameObject.Find("UI Root");
                 if (uiRoot == null) return;
                 Object loadObj = Resources.Load("PanelTaixiuBuyIn", typeof(Object));
                 GameObject panelLoad = NGUITools.AddChild(uiRoot, (GameObject)loadObj);
                 panelLoad.name = "PanelTaixiuBuyIn";
                 PanelTaixiuBuyin script = panelLoad.GetComponent<PanelTaixiuBuyin>();
                 script.SetInfo(mOnXu ? mMiniBalanceXu : mMiniBalanceChip, mOnXu, false);
                 script.SetSliderMinMax("Rút", 0, mOnXu ? mMiniBalanceXu : mMiniBalanceChip);
        }

        /// <summary>
        /// Redraws every figure from the other currency's set. Pending stakes are kept per
        /// currency, so switching back shows them again. InitQuick relabels the quick buttons with
        /// the new minimum, and SetPercent rebalances the bar.
        /// </summary>
        public void ButtonMoneyTypeClick() {
                 mOnXu = !mOnXu;
                 if (mOnXu) {
                          goMoneyType.GetComponent<UISprite>().spriteName = "home_icon_coin";
                          goMoneyType.GetComponent<UIButton>().normalSprite = "home_icon_coin";
                          mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiXu);
                          mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuXu + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Xu: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceXu);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.white;
                 } else {
                          goMoneyType.GetComponent<UISprite>().spriteName = "home_icon_chip";
                          goMoneyType.GetComponent<UIButton>().normalSprite = "home_icon_chip";
                          mLabelBetTai.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingTaiChip);
                          mLabelBetXiu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mBettingXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mTotalMoneyXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleTai").GetComponent<UILabel>().text = "(" + mCountUserTaiChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelTotalPeopleXiu").GetComponent<UILabel>().text = "(" + mCountUserXiuChip + ")";
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyTai").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyTaiChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoneyXiu").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(mMoneyXiuChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().text = "Chip: " + BemUtil.FormatCurrencyAndRoundUp(mMiniBalanceChip);
                          GameObject.Find("GameTaiXiu/Box/LabelMyMoney").GetComponent<UILabel>().color = Color.yellow;
                 }

                 InitQuick();
                 SetPercent();
        }

        /// <summary>
        /// Uses the same multipliers as the ButtonX* handlers, so each label matches the amount
        /// BetXX will set. With mMinBetChip 100, the 10K button shows 1000000 formatted by BemUtil.
        /// </summary>
        protected void InitQuick() {
                 long val = 1;
                 if (mOnXu) {
                          val = mMinBetXu;
                 } else {
                          val = mMinBetChip;
                 }

                 goBtnX1.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 1);
                 goBtnX5.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 5);
                 goBtnX10.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 10);
                 goBtnX50.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 50);
                 goBtnX100.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 100);
                 goBtnX500.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 500);
                 goBtnX1K.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 1000);
                 goBtnX10K.transform.Find("Label").GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(val * 10000);
        }

        public void ButtonHelpClick() {
                 BemContext.GetInstance().session.RequestHelp("taixiusv");
        }

        public void ButtonInfoClick() {
                 BemContext.GetInstance().session.TaixiuMyHistory();
        }

        public void ButtonThongkeClick() {
                 BemContext.GetInstance().session.TaixiuThongke();
        }

        public void ButtonTopClick() {
                 BemContext.GetInstance().session.TaixiuTop();
        }

        /// <summary>
        /// Zero counts as a gain and uses the yellow prefab; only negative values use the grey one.
        /// Each call adds a new effect child under PanelMoney, moving from local (0, -30) to (0,
        /// 60). OpenAddMoneyDelay calls this twice per result.
        /// </summary>
        public void AddKoinEffectToPos(long koin) {
                 string prefabName = (koin >= 0) ? "LabelKoinYellow" : "LabelKoinGrey";

                 GameObject self = GameObject.Find("GameTaiXiu/Box/PanelMoney").gameObject;
                 Object loader = Resources.Load(prefabName, typeof(Object));
                 GameObject ogoEffect = NGUITools.AddChild(self, (GameObject)loader);
                 LabelKoinScript effectScript = ogoEffect.GetComponent<LabelKoinScript>();
                 effectScript.SetKoin(koin);

                 float fromX = 0;
                 float toX = 0;
                 float fromY = -30;
                 float toY = 60;

                 effectScript.Move(new Vector2(fromX, fromY), new Vector2(toX, toY));
        }

        /// <summary>
        /// Moves the clip panel's right edge left by (1 - value) * 387 units. A value of 0.5 gives
        /// -193.5, which the int cast truncates to -193; 1 gives 0 and 0 gives -387.
        /// </summary>
        public void OnProgressChange() {
                 int widthPanel = 387;
                 float value = goProgress.GetComponent<UIProgressBar>().value;
                 panelClip.rightAnchor.absolute = (int)(value * widthPanel - widthPanel);
        }
}
