/*
 * Drives the table-list screen for the current game code. It asks the session for that game's
 * tables and builds one CellGambTable row per table in one of two scroll areas: one for codes
 * containing "vip", the other for the rest. It also lets the player filter by blind band, sort,
 * refresh, switch mode, and create, find or join tables. Table pages arrive through OnDispatch,
 * are drawn, and are appended to mLstGameNormalTable or mLstGameVipTable, while mCurrentGamecode
 * records which list the last page belonged to; filtering and sorting rebuild rows from those
 * lists. Joining ends in DoJoinTable, which turns the join reply into player objects via
 * ParseListPlayer, stores them in StaticData and loads the matching game scene.
 */
using bem.proto;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TablesScene : BaseScene
{
	/// <summary>
	/// Filter ids kept in mCurrentFilterType and passed to FilterTable; FILTER_ALL shows every
	/// table and each of the other four selects one blind band bounded by listTableType.
	/// </summary>
	private const int FILTER_ALL = 1;
	private const int FILTER_THUONG = 2;
	private const int FILTER_TRUNGCAP = 3;
	private const int FILTER_CAOCAP = 4;
	private const int FILTER_HOANGGIA = 5;
	/// <summary>
	/// Number of bounds listTableType must hold; with fewer, FilterTable shows every table for
	/// every band, and with any other count InitFilter leaves the band labels untouched.
	/// </summary>
	private const int TYPE_COUNT = 4;
	/// <summary>
	/// Vertical distance in UI units between consecutive table rows.
	/// </summary>
	private const float H_CELL = 70f;

	/// <summary>
	/// Scroll area for rows of non-vip codes; goScrollChip holds rows for codes containing "vip",
	/// and the code switches between them so only one is active.
	/// </summary>
	public GameObject goScrollXu;

	public GameObject goScrollChip;

	/// <summary>
	/// Activated by ShowKM when the context reports a sale; nothing in this scene hides it again.
	/// </summary>
	public GameObject goKmGold;

	public GameObject goBtnXu;

	public GameObject goBtnChip;

	/// <summary>
	/// Balance displays for each mode; the balance event writes into a child named "Label" of each.
	/// </summary>
	public GameObject goPaymentXu;

	public GameObject goPaymentChip;

	/// <summary>
	/// The five filter buttons, in band order from FILTER_ALL to FILTER_HOANGGIA; the selected one
	/// gets the blue sprite and the rest purple.
	/// </summary>
	public GameObject goBtnTatCa;

	public GameObject goBtnTapSu;

	public GameObject goBtnTaDien;

	public GameObject goBtnDaiGia;

	public GameObject goBtnTrieuPhu;

	/// <summary>
	/// Game code of the last table page received; null between ReloadListTable and the first reply,
	/// which makes FilterTable do nothing and ShownTables fall back to the normal list.
	/// </summary>
	private string mCurrentGamecode;

	private int mCurrentFilterType = FILTER_ALL;

	/// <summary>
	/// Tables received so far per mode, in arrival order until a sort reorders them in place; later
	/// pages are appended at the end.
	/// </summary>
	private List<GambTable> mLstGameVipTable = new List<GambTable>();

	private List<GambTable> mLstGameNormalTable = new List<GambTable>();

	/// <summary>
	/// Inclusive upper blind bound of each band in order: band one is up to 10000, band two above
	/// 10000 up to 100000, and so on. Blinds above 10000000 fall in no band and appear only under
	/// FILTER_ALL.
	/// </summary>
	private List<long> listTableType = new List<long>
	{
		10000L,
		100000L,
		1000000L,
		10000000L
	};

	/// <summary>
	/// Direction of the next sort of each kind; each sort flips its flag afterwards, so repeated
	/// taps alternate ascending and descending, starting ascending.
	/// </summary>
	private bool mSortByIdAscending = true;

	private bool mSortByBlindAscending = true;

	private bool mSortByStatusAscending = true;

	/// <summary>
	/// Lock taken while rows are built from a list, both in ShowListTable and when a table page
	/// arrives in OnDispatch.
	/// </summary>
	private object objLock = new UnityEngine.Object();

	private bool initFirst;

	/// <summary>
	/// Maps a table id (boxed int) from an invite to its password, or to an empty string when the
	/// invite carried none; read back when the invite box is answered.
	/// </summary>
	private Hashtable passForInvite = new Hashtable();

	/// <summary>
	/// Id of the last tapped table, kept so TablePasswordInput can join it once the password panel
	/// returns.
	/// </summary>
	private int mTableId = -1;

	public override void Start()
	{
		base.Start();
		// Issued first, so the request is already out while the buttons are styled; the rows
		// arrive later as table-page events.
		ReloadListTable();
		if (StaticData.isKicked)
		{
			// Cleared before the toast so the kick notice appears once, not on every later return
			// to this scene.
			StaticData.isKicked = false;
			ShowToastMessage("Bạn bị kick khỏi bàn");
		}
		StaticData.kEventTimePlay = null;
		BemContext.GetInstance().session.UpdateBalance();
		ShowKM();
		string text = BemContext.GetInstance().mInfo.currentGameCode;
		if (text.Contains("vip"))
		{
			goBtnChip.GetComponent<UISprite>().spriteName = "btn-vang-ngan";
			goBtnChip.GetComponent<UIButton>().normalSprite = "btn-vang-ngan";
			goBtnXu.GetComponent<UISprite>().spriteName = "btn-xam";
			goBtnXu.GetComponent<UIButton>().normalSprite = "btn-xam";
			// Only this branch switches the payment panels; in the non-vip branch they keep
			// whatever state the scene was built with.
			goPaymentChip.SetActive(true);
			goPaymentXu.SetActive(false);
		}
		else
		{
			goBtnChip.GetComponent<UISprite>().spriteName = "btn-xam";
			goBtnChip.GetComponent<UIButton>().normalSprite = "btn-xam";
			goBtnXu.GetComponent<UISprite>().spriteName = "btn-vang-ngan";
			goBtnXu.GetComponent<UIButton>().normalSprite = "btn-vang-ngan";
		}
		// Normalises to the vip form in either mode: "phom" and "vipphom" both become "vipphom",
		// so both mode buttons are hidden when the vip variant is in the disabled list.
		text = "vip" + text.Replace("vip", string.Empty);
		if (DisableGame(text))
		{
			goBtnXu.SetActive(false);
			goBtnChip.SetActive(false);
		}
		SetCurrentGameName();
		// Runs after the code-dependent styling above; it reads the same current code to set band
		// labels and icons.
		InitFilter();
	}

	public void SetCurrentGameName()
	{
		// Finds the title label by the object name "Label Game", so renaming that object in the
		// scene breaks this lookup.
		GameObject goLabel = GameObject.Find("Label Game");
		goLabel.GetComponent<UILabel>().text = BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);
	}

	/// <summary>
	/// Rebuilds the visible rows from the active mode's stored list, keeping only tables whose
	/// blind falls in the chosen band. It does not store type itself; the filter button handlers
	/// set mCurrentFilterType. It returns at once while mCurrentGamecode is null, that is, before
	/// the first page after a reload.
	/// </summary>
	public void FilterTable(int type)
	{
		UnityEngine.Debug.Log("game Code in filter =" + mCurrentGamecode);
		if (mCurrentGamecode == null)
		{
			return;
		}
		List<GambTable> list = new List<GambTable>();
		GameObject parent = goScrollXu;
		List<GambTable> list2 = mLstGameNormalTable;
		// The mode comes from the code of the last received page, not from BemContext, so the rows
		// match the list that page was stored in.
		if (mCurrentGamecode.Contains("vip"))
		{
			parent = goScrollChip;
			list2 = mLstGameVipTable;
		}
		switch (type)
		{
		case FILTER_ALL:
			list.AddRange(list2);
			break;
		case FILTER_THUONG:
			// With fewer than TYPE_COUNT bounds the bands cannot be formed, so every band falls
			// back to showing all tables.
			if (listTableType.Count < TYPE_COUNT)
			{
				list.AddRange(list2);
			}
			else
			{
				foreach (GambTable item in list2)
				{
					long blind = item.blind;
					// The lowest band has no lower bound: a blind of 0 or anything up to 10000 is
					// kept.
					if (blind <= listTableType[0])
					{
						list.Add(item);
					}
				}
			}
			break;
		case FILTER_TRUNGCAP:
			if (listTableType.Count < TYPE_COUNT)
			{
				list.AddRange(list2);
			}
			else
			{
				foreach (GambTable item2 in list2)
				{
					long blind = item2.blind;
					// The middle bands are half-open, with the lower bound excluded and the upper
					// included: a blind of 50000 lands here, while exactly 10000 belongs to the
					// band before.
					if (blind <= listTableType[1] && blind > listTableType[0])
					{
						list.Add(item2);
					}
				}
			}
			break;
		case FILTER_CAOCAP:
			if (listTableType.Count < TYPE_COUNT)
			{
				list.AddRange(list2);
			}
			else
			{
				foreach (GambTable item3 in list2)
				{
					long blind = item3.blind;
					if (blind <= listTableType[2] && blind > listTableType[1])
					{
						list.Add(item3);
					}
				}
			}
			break;
		case FILTER_HOANGGIA:
			if (listTableType.Count < TYPE_COUNT)
			{
				list.AddRange(list2);
			}
			else
			{
				foreach (GambTable item4 in list2)
				{
					long blind = item4.blind;
					// The top band stops at listTableType[3], so a blind of 20000000 matches no
					// band.
					if (blind <= listTableType[3] && blind > listTableType[2])
					{
						list.Add(item4);
					}
				}
			}
			break;
		}
		// Old rows are removed before the early return below, so an empty result leaves an empty
		// list on screen rather than stale rows. Object.Destroy takes effect later in the frame,
		// after the new rows are added.
		if (mCurrentGamecode != null && !mCurrentGamecode.Contains("vip"))
		{
			foreach (Transform item5 in goScrollXu.transform)
			{
				UnityEngine.Object.Destroy(item5.gameObject);
			}
		}
		if (mCurrentGamecode != null && mCurrentGamecode.Contains("vip"))
		{
			foreach (Transform item6 in goScrollChip.transform)
			{
				UnityEngine.Object.Destroy(item6.gameObject);
			}
		}
		if (list.Count <= 0)
		{
			return;
		}
		ButtonBaseCallback callback = new ButtonBaseCallback(TableCellClick);
		// Scrolls back to the top before placing rows so the first row lines up with the computed
		// start position.
		parent.GetComponent<UIScrollView>().ResetPosition();
		UIPanel component = parent.GetComponent<UIPanel>();
		float y = component.GetViewSize().y;
		float num = -56f;
		// Top row's y position is half the view height minus 35, then 56 lower. For a 400-unit
		// view that gives 200 - 35 - 56 = 109; later rows sit at 39, then -31, each H_CELL lower.
		float num2 = y / 2f - 35f + num;
		int num4 = 0;
		num2 -= (float)num4 * H_CELL;
		foreach (GambTable item7 in list)
		{
			// The prefab is loaded again for each row; each instance is parented to the scroll
			// area and given its index, table and mode flag.
			UnityEngine.Object original = Resources.Load("CellGambTable", typeof(UnityEngine.Object));
			GameObject gameObject = null;
			gameObject = NGUITools.AddChild(parent, (GameObject)original);
			gameObject.name = "CellGambTable";
			CellGambTable component2 = gameObject.GetComponent<CellGambTable>();
			component2.SetTableInfo(num4, item7, mCurrentGamecode.Contains("vip"));
			component2.SetPostion(new Vector2(0f, num2));
			gameObject.SetActive(true);
			ButtonBaseScript component3 = gameObject.GetComponent<ButtonBaseScript>();
			// All rows share one callback, so TableCellClick identifies the table from the tapped
			// row's CellGambTable.
			component3.callback = callback;
			num2 -= H_CELL;
			num4++;
		}
	}

	public void ShowKM()
	{
		if (BemContext.GetInstance().isKoinOnSale)
		{
			goKmGold.SetActive(true);
		}
	}

	/// <summary>
	/// Starts a fresh fetch for the current code. It removes the rows of the mode last shown,
	/// empties both stored lists and asks the session for the tables part by part; the pages then
	/// arrive as table-page events in OnDispatch.
	/// </summary>
	public void ReloadListTable()
	{
		if (mCurrentGamecode != null && !mCurrentGamecode.Contains("vip"))
		{
			foreach (Transform item in goScrollXu.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		if (mCurrentGamecode != null && mCurrentGamecode.Contains("vip"))
		{
			foreach (Transform item2 in goScrollChip.transform)
			{
				UnityEngine.Object.Destroy(item2.gameObject);
			}
		}
		// Reset before the request, so filters and sorts act on nothing until the first page sets
		// the code again.
		mCurrentGamecode = null;
		ShowLoadingBox();
		initFirst = false;
		mLstGameVipTable.Clear();
		mLstGameNormalTable.Clear();
		BemContext.GetInstance().session.RequestTablePartByPart(BemContext.GetInstance().mInfo.currentGameCode);
		// Scroll visibility follows BemContext's code, which is the code just requested, not
		// mCurrentGamecode.
		if (BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"))
		{
			goScrollXu.SetActive(false);
			goScrollChip.SetActive(true);
		}
		else
		{
			goScrollXu.SetActive(true);
			goScrollChip.SetActive(false);
		}
		InitFilter();
	}

	protected override void OnKeyBack()
	{
		ButtonBackClick();
	}

	public void ButtonBackClick()
	{
		ShowLoadingBox();
		BemContext.GetInstance().session.LeaveRoom();
		// Leaves the room on the session and then loads the game selection scene.
		Application.LoadLevel("SceneGames");
	}

	/// <summary>
	/// Sends the ranking request, then adds the ranking panel under "UI Root".
	/// </summary>
	public void ButtonTopClick()
	{
		ShowLoadingBox();
		BemContext.GetInstance().session.RequestTopLevel(BemContext.GetInstance().mInfo.currentGameCode);
		UnityEngine.Object original = Resources.Load("PanelTopGame", typeof(UnityEngine.Object));
		GameObject goUIRoot = GameObject.Find("UI Root");
		if (!(goUIRoot == null))
		{
			GameObject goPanel = NGUITools.AddChild(goUIRoot, (GameObject)original);
			// The panel is renamed because the ranking reply in OnDispatch finds it by this exact
			// name; if the panel does not exist when the reply arrives, the data is dropped.
			goPanel.name = "PanelTopGame";
			goPanel.transform.localPosition = new Vector2(0f, 0f);
		}
	}

	public void ButtonRefreshClick()
	{
		ReloadListTable();
	}

	public void ButtonQuickPlayClick()
	{
		ShowDelayLoadingBox();
		// Asks the session to seat the player at any table; any join reply is handled by the join
		// case in OnDispatch.
		BemContext.GetInstance().session.JoinRandomTable();
	}

	/// <summary>
	/// Switches to the non-vip mode. A request is sent only when the code contains "vip": every
	/// "vip" is removed from the shared code before the request, so later handlers see the new
	/// mode. When the code is already normal, only the visuals are reset and the stored rows stay.
	/// </summary>
	public void ButtonNormalClick()
	{
		string text = BemContext.GetInstance().mInfo.currentGameCode;
		if (text.Contains("vip"))
		{
			text = text.Replace("vip", string.Empty);
			ClearAllChild(goScrollChip);
			// The normal list is emptied before its pages are requested again, so they do not pile
			// onto tables from an earlier visit.
			mLstGameNormalTable.Clear();
			BemContext.GetInstance().mInfo.currentGameCode = text;
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.RequestTablePartByPart(BemContext.GetInstance().mInfo.currentGameCode);
		}
		SetCurrentGameName();
		goScrollXu.SetActive(true);
		goScrollChip.SetActive(false);
		goPaymentXu.SetActive(true);
		goPaymentChip.SetActive(false);
		goBtnXu.GetComponent<UISprite>().spriteName = "btn-vang-ngan";
		goBtnXu.GetComponent<UIButton>().normalSprite = "btn-vang-ngan";
		goBtnChip.GetComponent<UISprite>().spriteName = "btn-xam";
		goBtnChip.GetComponent<UIButton>().normalSprite = "btn-xam";
		InitFilter();
	}

	private void ClearAllChild(GameObject go)
	{
		foreach (Transform item in go.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Counterpart of ButtonNormalClick. When "vip" is missing, it prefixes it to the shared code,
	/// clears the normal rows and the vip list, and requests the vip tables. It then switches the
	/// scroll, payment panels and button sprites either way.
	/// </summary>
	public void ButtonVipClick()
	{
		string text = BemContext.GetInstance().mInfo.currentGameCode;
		if (!text.Contains("vip"))
		{
			text = "vip" + text;
			ClearAllChild(goScrollXu);
			mLstGameVipTable.Clear();
			BemContext.GetInstance().mInfo.currentGameCode = text;
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.RequestTablePartByPart(BemContext.GetInstance().mInfo.currentGameCode);
		}
		SetCurrentGameName();
		goScrollXu.SetActive(false);
		goScrollChip.SetActive(true);
		goPaymentXu.SetActive(false);
		goPaymentChip.SetActive(true);
		goBtnChip.GetComponent<UISprite>().spriteName = "btn-vang-ngan";
		goBtnChip.GetComponent<UIButton>().normalSprite = "btn-vang-ngan";
		goBtnXu.GetComponent<UISprite>().spriteName = "btn-xam";
		goBtnXu.GetComponent<UIButton>().normalSprite = "btn-xam";
		InitFilter();
	}

	public void ButtonGoToTableClick()
	{
		GameObject goUIRoot = GameObject.Find("UI Root");
		if (!(goUIRoot == null))
		{
			UnityEngine.Object original = Resources.Load("PanelGoTable", typeof(UnityEngine.Object));
			GameObject goPanel = NGUITools.AddChild(goUIRoot, (GameObject)original);
			PanelGoTable component = goPanel.GetComponent<PanelGoTable>();
			component.mScene = this;
		}
	}

	/// <summary>
	/// Opens a table-creation panel chosen by game code, then loads BemUtil's blind choices into
	/// its slider. Both prefabs must carry a PanelCreateTable component.
	/// </summary>
	public void ButtonCreateTableClick()
	{
		GameObject goUIRoot = GameObject.Find("UI Root");
		if (goUIRoot == null)
		{
			return;
		}
		GameObject goPanel;
		// Exact matches only: vip-prefixed codes such as "vipbaucua" are not listed, so they get
		// the "PanelCreateTable" prefab.
		if (BemContext.GetInstance().mInfo.currentGameCode.Equals("solosam") || BemContext.GetInstance().mInfo.currentGameCode.Equals("solophom") || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmn") || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmndc") || BemContext.GetInstance().mInfo.currentGameCode.Equals("lieng9p") || BemContext.GetInstance().mInfo.currentGameCode.Equals("sololieng") || BemContext.GetInstance().mInfo.currentGameCode.Equals("baucua") || BemContext.GetInstance().mInfo.currentGameCode.Equals("bacaychuong"))
		{
			UnityEngine.Object original = Resources.Load("PanelCreateTableNoNumberPlayer", typeof(UnityEngine.Object));
			goPanel = NGUITools.AddChild(goUIRoot, (GameObject)original);
		}
		else
		{
			UnityEngine.Object original2 = Resources.Load("PanelCreateTable", typeof(UnityEngine.Object));
			goPanel = NGUITools.AddChild(goUIRoot, (GameObject)original2);
		}
		PanelCreateTable component = goPanel.GetComponent<PanelCreateTable>();
		List<long> listBlind = BemUtil.GetListBlind();
		component.SetSliderFixedValue1(listBlind);
	}

	/// <summary>
	/// Picks the stored list that the sorts reorder, by the mode of the last received page; with no
	/// page yet (null code) it returns the normal list.
	/// </summary>
	private List<GambTable> ShownTables()
	{
		return (mCurrentGamecode != null && mCurrentGamecode.Contains("vip")) ? mLstGameVipTable : mLstGameNormalTable;
	}

	/// <summary>
	/// Sorts the shown list in place by id, flips the direction and redraws with the current
	/// filter. With the flag true the comparator returns x.id - y.id, so ids 5 and 3 give 2 and 5
	/// goes after 3.
	/// </summary>
	public void SortById()
	{
		ShownTables().Sort((GambTable x, GambTable y) => (!mSortByIdAscending) ? (y.id - x.id) : (x.id - y.id));
		mSortByIdAscending = !mSortByIdAscending;
		FilterTable(mCurrentFilterType);
	}

	/// <summary>
	/// Same scheme on blind; the long blinds are compared with &gt; and &lt;, and only -1, 0 or 1
	/// is returned. List.Sort is not stable, so tables with equal blinds may swap between taps.
	/// </summary>
	public void SortByBlind()
	{
		ShownTables().Sort(delegate(GambTable x, GambTable y)
		{
			if (x.blind > y.blind)
			{
				return (!mSortByBlindAscending) ? (-1) : 1;
			}
			if (x.blind < y.blind)
			{
				return (!mSortByBlindAscending) ? 1 : (-1);
			}
			return 0;
		});
		mSortByBlindAscending = !mSortByBlindAscending;
		FilterTable(mCurrentFilterType);
	}

	/// <summary>
	/// Ranks each table by a score: 100 if locked, 2 if playing, 10 if full, 50 if empty. A locked,
	/// playing table scores 102 and an open empty one 50, so ascending order puts the empty one
	/// first.
	/// </summary>
	public void SortByStatus()
	{
		int pointPwd = 100;
		int pointEmpty = 50;
		int pointFull = 10;
		int pointPlaying = 2;
		int pointIdx = 1;
		ShownTables().Sort(delegate(GambTable tblInfo1, GambTable tblInfo2)
		{
			int point1 = 0;
			if (tblInfo1.isLocked == 1)
			{
				point1 += pointPwd;
			}
			if (tblInfo1.isPlaying == 1)
			{
				point1 += pointPlaying;
			}
			if (tblInfo1.numPlayer >= tblInfo1.maxPlayer)
			{
				point1 += pointFull;
			}
			if (tblInfo1.numPlayer == 0)
			{
				point1 += pointEmpty;
			}
			int point2 = 0;
			if (tblInfo2.isLocked == 1)
			{
				point2 += pointPwd;
			}
			if (tblInfo2.isPlaying == 1)
			{
				point2 += pointPlaying;
			}
			if (tblInfo2.numPlayer >= tblInfo2.maxPlayer)
			{
				point2 += pointFull;
			}
			if (tblInfo2.numPlayer == 0)
			{
				point2 += pointEmpty;
			}
			// Tie-break: the table with the larger id gets one more point. Every status score is
			// even, so this odd point can only decide between tables with equal status scores,
			// ordering them by id.
			if (tblInfo1.id > tblInfo2.id)
			{
				point1 += pointIdx;
			}
			else if (tblInfo1.id < tblInfo2.id)
			{
				point2 += pointIdx;
			}
			if (point1 > point2)
			{
				return (!mSortByStatusAscending) ? (-1) : 1;
			}
			if (point1 < point2)
			{
				return (!mSortByStatusAscending) ? 1 : (-1);
			}
			return 0;
		});
		mSortByStatusAscending = !mSortByStatusAscending;
		FilterTable(mCurrentFilterType);
	}

	/// <summary>
	/// Draws every row of the active mode's stored list, with no filter and under objLock. It picks
	/// the list from BemContext's code but clears rows by mCurrentGamecode, calling Contains on it
	/// directly, so that field must be set.
	/// </summary>
	protected void ShowListTable()
	{
		lock (objLock)
		{
			if (!mCurrentGamecode.Contains("vip"))
			{
				foreach (Transform item in goScrollXu.transform)
				{
					UnityEngine.Object.Destroy(item.gameObject);
				}
			}
			if (mCurrentGamecode.Contains("vip"))
			{
				foreach (Transform item2 in goScrollChip.transform)
				{
					UnityEngine.Object.Destroy(item2.gameObject);
				}
			}
			GameObject parent = goScrollXu;
			List<GambTable> list = mLstGameNormalTable;
			if (BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"))
			{
				parent = goScrollChip;
				list = mLstGameVipTable;
			}
			ButtonBaseCallback callback = new ButtonBaseCallback(TableCellClick);
			UIPanel component = parent.GetComponent<UIPanel>();
			float y = component.GetViewSize().y;
			float num = -56f;
			// Same start position as FilterTable, 56 units below the offset used for streamed
			// pages.
			float num2 = y / 2f - 35f + num;
			int num4 = 0;
			num2 -= (float)num4 * H_CELL;
			foreach (GambTable item3 in list)
			{
				UnityEngine.Object original = Resources.Load("CellGambTable", typeof(UnityEngine.Object));
				GameObject gameObject = null;
				gameObject = NGUITools.AddChild(parent, (GameObject)original);
				gameObject.name = "CellGambTable";
				CellGambTable component2 = gameObject.GetComponent<CellGambTable>();
				component2.SetTableInfo(num4, item3, BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"));
				component2.SetPostion(new Vector2(0f, num2));
				gameObject.SetActive(true);
				ButtonBaseScript component3 = gameObject.GetComponent<ButtonBaseScript>();
				component3.callback = callback;
				num2 -= H_CELL;
				num4++;
			}
		}
	}

	/// <summary>
	/// Routes session events by eventId after the base scene has seen them; each case casts
	/// dataObject to the payload type that event carries.
	/// </summary>
	public override void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);
		switch (kEvent.eventId)
		{
		// Help text reply, as requested by ButtonHelpClick, shown in the help box.
		case 345:
		{
			CommonString commonString = (CommonString)kEvent.dataObject;
			string value = commonString.value;
			UnityEngine.Debug.Log("Help=" + value);
			ShowGameHelpBox(value);
			break;
		}
		// Ranking data, applied only if the panel opened by ButtonTopClick still exists under its
		// name.
		case 1321:
		{
			GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;
			GameObject gameObject2 = GameObject.Find("PanelTopGame");
			if (gameObject2 != null)
			{
				PanelTop component = gameObject2.GetComponent<PanelTop>();
				component.SetData(gameTopUser);
			}
			break;
		}
		// Balance update: the first value is the normal balance and the optional second the vip
		// balance, 0 when absent. Both are stored in the shared context before the two labels are
		// refreshed.
		case 32:
		{
			CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
			long balance = commonVectorValue.lstIntValue[0];
			long balanceVip = 0L;
			if (commonVectorValue.lstIntValue.Count > 1)
			{
				balanceVip = commonVectorValue.lstIntValue[1];
			}
			BemContext.GetInstance().mInfo.balance = balance;
			BemContext.GetInstance().mInfo.balanceVip = balanceVip;
			GameObject gameObject = goPaymentXu.transform.Find("Label").gameObject;
			if (gameObject != null)
			{
				UILabel component2 = gameObject.GetComponent<UILabel>();
				component2.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balance);
			}
			GameObject gameObject2 = goPaymentChip.transform.Find("Label").gameObject;
			if (gameObject2 != null)
			{
				UILabel component3 = gameObject2.GetComponent<UILabel>();
				component3.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balanceVip);
			}
			break;
		}
		// Play-mode notice: a first value of 1 picks one message and any other value the other;
		// the second value is the seconds per turn shown in it.
		case 29:
		{
			CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
			UnityEngine.Debug.Log("-------- QUICK PLAY FROM TABLES SCEE");
			List<long> lstIntValue = commonVectorValue.lstIntValue;
			long speedType = lstIntValue[0];
			long turnSeconds = lstIntValue[1];
			if (speedType == 1)
			{
				ShowToastMessage($"Chế độ chơi nhanh, {turnSeconds}s/lượt");
			}
			else
			{
				ShowToastMessage($"Chế độ chơi thường, {turnSeconds}s/lượt");
			}
			break;
		}
		// Invite: the first int is the table id, the second string the text shown in the box, and
		// the fourth string the password when at least four strings are present, otherwise empty.
		case 142:
		{
			CommonVectorValue commonVectorValue = (CommonVectorValue)kEvent.dataObject;
			List<long> lstIntValue = commonVectorValue.lstIntValue;
			List<string> lstStringValue = commonVectorValue.lstStringValue;
			string str = lstStringValue[1];
			string password = string.Empty;
			if (lstStringValue.Count >= 4)
			{
				password = lstStringValue[3];
			}
			int tableId = (int)lstIntValue[0];
			// Removed first because Hashtable.Add throws on an existing key, so a repeated invite
			// for the same table replaces the earlier password.
			if (passForInvite.ContainsKey(tableId))
			{
				passForInvite.Remove(tableId);
			}
			passForInvite.Add(tableId, password);
			UnityEngine.Debug.Log("-- Invite " + str + ":" + tableId);
			ConfirmBoxCallback callback = new ConfirmBoxCallback(ConfirmInviteCallback);
			// ConfirmInviteCallback's third choice turns this off; after that, invites are still
			// recorded but no box is shown.
			if (checkInvite)
			{
				ShowConfirmInviteBox(tableId, callback, str, "Mời chơi");
			}
			break;
		}
		// Carries a bare table id, which is joined right away without a password.
		case 138:
		{
			CommonInt commonInt = (CommonInt)kEvent.dataObject;
			int tableId = (int)commonInt.value;
			BemContext.GetInstance().session.JoinTable(tableId);
			break;
		}
		// Table page: one part of the list requested with RequestTablePartByPart. Rows are added
		// below those already drawn, then the tables are appended to the mode's list, so filters
		// and sorts see every page received so far.
		case 51:
		{
			lock (objLock)
			{
				ListGambTableResponse listGambTableResponse = (ListGambTableResponse)kEvent.dataObject;
				// Records the page's mode; this ends the null state set by ReloadListTable.
				mCurrentGamecode = listGambTableResponse.gameCode;
				GameObject parent = goScrollXu;
				List<GambTable> list = mLstGameNormalTable;
				if (listGambTableResponse.gameCode.Contains("vip"))
				{
					parent = goScrollChip;
					list = mLstGameVipTable;
				}
				ButtonBaseCallback callback2 = new ButtonBaseCallback(TableCellClick);
				UIPanel component4 = parent.GetComponent<UIPanel>();
				float y2 = component4.GetViewSize().y;
				// Streamed pages start at half the view height minus 35, without FilterTable's
				// extra 56, and skip one row per table already stored. With a 400-unit view and 3
				// stored tables, the first new row sits at 165 - 210 = -45.
				float num4 = y2 / 2f - 35f;
				UnityEngine.Debug.Log("game Code =" + listGambTableResponse.gameCode);
				// The row index continues from the stored count, read before AddRange below adds
				// this page.
				int num6 = list.Count;
				num4 -= (float)num6 * H_CELL;
				// No band filter is applied here: every table in the page is drawn, whatever
				// filter button is selected.
				foreach (GambTable item in listGambTableResponse.lstTable)
				{
					UnityEngine.Debug.Log("table =====" + item.id + "   " + item.blind + item.numPlayer + "   " + listGambTableResponse.gameCode);
					UnityEngine.Object original = Resources.Load("CellGambTable", typeof(UnityEngine.Object));
					GameObject gameObject = null;
					gameObject = NGUITools.AddChild(parent, (GameObject)original);
					gameObject.name = "CellGambTable";
					CellGambTable component = gameObject.GetComponent<CellGambTable>();
					component.SetTableInfo(num6, item, listGambTableResponse.gameCode.Contains("vip"));
					component.SetPostion(new Vector2(0f, num4));
					gameObject.SetActive(true);
					ButtonBaseScript component2 = gameObject.GetComponent<ButtonBaseScript>();
					component2.callback = callback2;
					num4 -= H_CELL;
					num6++;
				}
				list.AddRange(listGambTableResponse.lstTable);
			}
			break;
		}
		case 7:
		{
			// Join reply: opens the game scene as a fresh join, not a resumed one.
			JoinTableResponse cmd = (JoinTableResponse)kEvent.dataObject;
			DoJoinTable(cmd, isResume: false);
			break;
		}
		}
	}

	/// <summary>
	/// Joins the tapped table directly unless isLocked is 1; a locked table opens a password panel
	/// whose result goes to TablePasswordInput. The id is saved first so that callback knows which
	/// table to join.
	/// </summary>
	public void TableCellClick(GameObject goTableCell)
	{
		GambTable tableProto = goTableCell.GetComponent<CellGambTable>().tableProto;
		mTableId = tableProto.id;
		if (tableProto.isLocked != 1)
		{
			ShowDelayLoadingBox();
			BemContext.GetInstance().session.JoinTable(mTableId);
			return;
		}
		GameObject goUIRoot = GameObject.Find("UI Root");
		if (!(goUIRoot == null))
		{
			UnityEngine.Object original = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
			GameObject goPanel = NGUITools.AddChild(goUIRoot, (GameObject)original);
			PanelPassword component = goPanel.GetComponent<PanelPassword>();
			component.mPasswordInputDone = TablePasswordInput;
			component.SetTitle("Nhập mật khẩu");
		}
	}

	/// <summary>
	/// Called by the password panel with the typed text; joins the table saved in mTableId with it.
	/// </summary>
	protected void TablePasswordInput(string pwd)
	{
		ShowDelayLoadingBox();
		BemContext.GetInstance().session.JoinTable(mTableId, pwd);
	}

	/// <summary>
	/// Static, needing no scene instance. For the current code it builds the player list, copies
	/// the reply fields that game uses into StaticData and loads that game's scene. A code matching
	/// no branch loads nothing.
	/// </summary>
	public static void DoJoinTable(JoinTableResponse proto, bool isResume)
	{
		string currentGameCode = BemContext.GetInstance().mInfo.currentGameCode;
		UnityEngine.Debug.Log("---------- Join table for game: " + currentGameCode);
		// These codes share one scene and one set of stored fields.
		if (currentGameCode.Equals("tienlenmndc") || currentGameCode.Equals("tienlenmn") || currentGameCode.Equals("sam") || currentGameCode.Equals("solotienlenmndc") || currentGameCode.Equals("tienlenmnnhatantat") || currentGameCode.Equals("solotienlenmn") || currentGameCode.Equals("solosam") || currentGameCode.Equals("viptienlenmndc") || currentGameCode.Equals("viptienlenmn") || currentGameCode.Equals("vipsam"))
		{
			ArrayList arrayList = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList;
			Application.LoadLevel("SceneGame4");
		}
		else if (currentGameCode.Equals("bacay") || currentGameCode.Equals("vipbacay"))
		{
			ArrayList arrayList2 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			// For this game, blind and maxTo are stored as a minimum and maximum instead of a
			// single table blind.
			StaticData.minBlind = proto.blind;
			StaticData.maxBlind = proto.maxTo;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList2;
			Application.LoadLevel("SceneGame4");
		}
		else if (currentGameCode.Equals("bacaychuong") || currentGameCode.Equals("vipbacaychuong"))
		{
			UnityEngine.Debug.Log("===load game 3 CAY CHUONG ");
			ArrayList arrayList3 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.minChuong = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.maxChuong = proto.maxTo;
			StaticData.maxPrivateBet = proto.chickenKoin;
			StaticData.bacaychuongStatus = proto.olpTotalQuestion;
			// speedType packs two times: the hundreds and above give the bet time, the last two
			// digits the flip time. For 1520, flipTime is 20 and betTime is (1520 - 20) / 100 =
			// 15.
			int speedType = proto.speedType;
			int flipTime = speedType % 100;
			int betTime = (speedType - flipTime) / 100;
			StaticData.chuongBetTime = betTime;
			StaticData.chuongFlipTime = flipTime;
			StaticData.listPlayer = arrayList3;
			Application.LoadLevel("SceneGame3CayChuong");
		}
		else if (currentGameCode.Equals("lieng") || currentGameCode.Equals("viplieng") || currentGameCode.Equals("sololieng"))
		{
			ArrayList arrayList4 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			// Here the reply's speedType is stored as maxTo.
			StaticData.maxTo = proto.speedType;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList4;
			Application.LoadLevel("SceneGame4");
		}
		else if (currentGameCode.Equals("lieng9p") || currentGameCode.Equals("viplieng9p"))
		{
			ArrayList arrayList5 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.maxTo = proto.speedType;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList5;
			Application.LoadLevel("SceneGame9");
		}
		else if (currentGameCode.Equals("phom") || currentGameCode.Equals("vipphom") || currentGameCode.Equals("solophom"))
		{
			ArrayList arrayList6 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList6;
			Application.LoadLevel("SceneGame4");
			UnityEngine.Debug.Log("Load Game Phom");
		}
		else if (currentGameCode.Equals("bing") || currentGameCode.Equals("vipbing"))
		{
			UnityEngine.Debug.Log("===load game MAUBINH");
			ArrayList arrayList7 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList7;
			Application.LoadLevel("SceneGame4");
		}
		else if (currentGameCode.Equals("xocdia") || currentGameCode.Equals("vipxocdia"))
		{
			UnityEngine.Debug.Log("===load game XOCDIA");
			ArrayList arrayList8 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			// This scene reads several reply fields under other names: chickenKoin as the common
			// pot, maxTo as the player cap, speedType as the time and olpCurrentQuestionNumber as
			// the host.
			StaticData.commonPot = proto.chickenKoin;
			StaticData.maxPlayer = proto.maxTo;
			StaticData.time = proto.speedType;
			StaticData.host = proto.olpCurrentQuestionNumber;
			StaticData.listPlayer = arrayList8;
			Application.LoadLevel("SceneGameXocdia");
		}
		else if (currentGameCode.Equals("baucua") || currentGameCode.Equals("vipbaucua"))
		{
			UnityEngine.Debug.Log("===load game XOCDIA");
			ArrayList arrayList9 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.commonPot = proto.chickenKoin;
			StaticData.maxPlayer = proto.maxTo;
			StaticData.time = proto.speedType;
			StaticData.host = proto.olpCurrentQuestionNumber;
			StaticData.listPlayer = arrayList9;
			Application.LoadLevel("SceneGameBauCua");
		}
		else if (currentGameCode.Equals("poker") || currentGameCode.Equals("vippoker"))
		{
			ArrayList arrayList10 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList10;
			StaticData.turn = proto.turn;
			StaticData.commonPot = proto.chickenKoin;
			long maxTo = proto.maxTo;
			StaticData.maxPlayer = maxTo;
			UnityEngine.Debug.Log("LOAD GAME POKER");
			Application.LoadLevel("ScenePokerGame9");
		}
		// Xito codes load the same scene as poker and store the same fields.
		if (currentGameCode.Equals("xito") || currentGameCode.Equals("vipxito"))
		{
			ArrayList arrayList11 = ParseListPlayer(proto, isResume);
			StaticData.isResume = isResume;
			StaticData.tableBlind = proto.blind;
			StaticData.tableName = proto.tableName;
			StaticData.listPlayer = arrayList11;
			StaticData.turn = proto.turn;
			StaticData.commonPot = proto.chickenKoin;
			long maxTo2 = proto.maxTo;
			StaticData.maxPlayer = maxTo2;
			UnityEngine.Debug.Log("LOAD GAME XITO");
			Application.LoadLevel("ScenePokerGame9");
		}
	}

	/// <summary>
	/// Overload for a fresh join; it also sets StaticData.isResume to false through the call below.
	/// </summary>
	public static ArrayList ParseListPlayer(JoinTableResponse proto)
	{
		return ParseListPlayer(proto, isResume: false);
	}

	/// <summary>
	/// Turns the reply's players into the player class the current game uses and returns them in an
	/// ArrayList. The reply's speedType is read as the local player's seat. On a resume, the
	/// matching player's balance, names, avatar and gender are copied into the shared context.
	/// </summary>
	public static ArrayList ParseListPlayer(JoinTableResponse proto, bool isResume)
	{
		int myServerPos = proto.speedType;
		StaticData.isResume = isResume;
		UnityEngine.Debug.Log("------ Server pos player: " + myServerPos);
		string currentGameCode = BemContext.GetInstance().mInfo.currentGameCode;
		if (currentGameCode.Equals("tienlenmndc") || currentGameCode.Equals("tienlenmn") || currentGameCode.Equals("sam") || currentGameCode.Equals("viptienlenmndc") || currentGameCode.Equals("viptienlenmn") || currentGameCode.Equals("vipsam") || currentGameCode.Equals("solotienlenmndc") || currentGameCode.Equals("tienlenmnnhatantat") || currentGameCode.Equals("solotienlenmn") || currentGameCode.Equals("solosam"))
		{
			ArrayList arrayList = new ArrayList();
			foreach (GambPlayer item in proto.lstPlayer)
			{
				TienlenPlayer tienlenPlayer = new TienlenPlayer(item.username, item.screenName, item.seatPosition, item.balance, item.balanceVip, item.isPlaying == 1, item.isHost == 1, item.gender, item.imgAvatar, item.quiter);
				tienlenPlayer.numCardLeft = item.tlNumCardLeft;
				tienlenPlayer.desc = item.desc;
				UnityEngine.Debug.Log("--- Player :" + tienlenPlayer.username);
				if (tienlenPlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = tienlenPlayer.balance;
					BemContext.GetInstance().mInfo.username = tienlenPlayer.username;
					BemContext.GetInstance().mInfo.screenname = tienlenPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = tienlenPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = tienlenPlayer.gender;
				}
				arrayList.Add(tienlenPlayer);
			}
			return arrayList;
		}
		// The bacaychuong codes are parsed together with the plain bacay codes, so both scenes
		// receive BacayPlayer objects.
		if (currentGameCode == "bacay" || currentGameCode == "bacaychuong" || currentGameCode == "vipbacay" || currentGameCode == "vipbacaychuong")
		{
			ArrayList arrayList2 = new ArrayList();
			foreach (GambPlayer item2 in proto.lstPlayer)
			{
				BacayPlayer bacayPlayer = new BacayPlayer(item2.username, item2.screenName, item2.seatPosition, item2.balance, item2.balanceVip, item2.isPlaying == 1, item2.isHost == 1, item2.gender, item2.imgAvatar, item2.quiter);
				bacayPlayer.blind = item2.blind;
				bacayPlayer.lstShowCardId = item2.bacayLstShowCard;
				bacayPlayer.desc = item2.desc;
				if (bacayPlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = bacayPlayer.balance;
					BemContext.GetInstance().mInfo.username = bacayPlayer.username;
					BemContext.GetInstance().mInfo.screenname = bacayPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = bacayPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = bacayPlayer.gender;
				}
				arrayList2.Add(bacayPlayer);
			}
			return arrayList2;
		}
		// This branch matches the local player by the context's username instead of by seat, so
		// myServerPos plays no part for these codes.
		if (currentGameCode == "lieng" || currentGameCode == "viplieng" || currentGameCode == "viplieng9p" || currentGameCode == "sololieng" || currentGameCode == "lieng9p")
		{
			ArrayList arrayList3 = new ArrayList();
			foreach (GambPlayer item3 in proto.lstPlayer)
			{
				LiengPlayer liengPlayer = new LiengPlayer(item3.username, item3.screenName, item3.seatPosition, item3.balance, item3.balanceVip, item3.isPlaying == 1, item3.isHost == 1, item3.gender, item3.imgAvatar, item3.quiter);
				liengPlayer.mTo = item3.blind;
				liengPlayer.desc = item3.desc;
				UnityEngine.Debug.Log("------ Server pos tmp: " + liengPlayer.serverPos);
				string username = BemContext.GetInstance().mInfo.username;
				if (liengPlayer.username == username && isResume)
				{
					BemContext.GetInstance().mInfo.balance = liengPlayer.balance;
					BemContext.GetInstance().mInfo.username = liengPlayer.username;
					BemContext.GetInstance().mInfo.screenname = liengPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = liengPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = liengPlayer.gender;
				}
				arrayList3.Add(liengPlayer);
			}
			return arrayList3;
		}
		if (currentGameCode == "bing" || currentGameCode == "vipbing")
		{
			ArrayList arrayList4 = new ArrayList();
			foreach (GambPlayer item4 in proto.lstPlayer)
			{
				BasePlayer basePlayer = new BasePlayer(item4.username, item4.screenName, item4.seatPosition, item4.balance, item4.balanceVip, item4.isPlaying == 1, item4.isHost == 1, item4.gender, item4.imgAvatar, item4.quiter);
				basePlayer.desc = item4.desc;
				if (basePlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = basePlayer.balance;
					BemContext.GetInstance().mInfo.username = basePlayer.username;
					BemContext.GetInstance().mInfo.screenname = basePlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = basePlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = basePlayer.gender;
				}
				arrayList4.Add(basePlayer);
			}
			return arrayList4;
		}
		if (currentGameCode == "phom" || currentGameCode == "vipphom" || currentGameCode == "solophom")
		{
			ArrayList arrayList5 = new ArrayList();
			foreach (GambPlayer item5 in proto.lstPlayer)
			{
				PhomPlayer phomPlayer = new PhomPlayer(item5.username, item5.screenName, item5.seatPosition, item5.balance, item5.balanceVip, item5.isPlaying == 1, item5.isHost == 1, item5.gender, item5.imgAvatar, item5.quiter);
				phomPlayer.lstCardIdDrop = item5.phomLstPlayCard;
				phomPlayer.lstCardIdCatched = item5.phomLstStealCard;
				phomPlayer.lstCardIdOnHand = item5.phomLstShowCard;
				phomPlayer.desc = item5.desc;
				List<int> bacayLstShowCard = item5.bacayLstShowCard;
				List<List<int>> list = new List<List<int>>();
				List<int> list2 = new List<int>();
				// Splits the flat card list into groups at each -1: [3,4,5,-1,7,8,9] gives
				// [[3,4,5],[7,8,9]]. A trailing -1 adds no empty group, because the last group is
				// added only when it holds cards. Two adjacent -1 values do yield an empty group,
				// and an empty list gives no groups.
				for (int i = 0; i < bacayLstShowCard.Count; i++)
				{
					int item = bacayLstShowCard[i];
					if (item == -1)
					{
						list.Add(list2);
						list2 = new List<int>();
					}
					else
					{
						list2.Add(item);
					}
					if (i == bacayLstShowCard.Count - 1 && list2.Count > 0)
					{
						list.Add(list2);
					}
				}
				phomPlayer.lstPhom = list;
				if (phomPlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = phomPlayer.balance;
					BemContext.GetInstance().mInfo.username = phomPlayer.username;
					BemContext.GetInstance().mInfo.screenname = phomPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = phomPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = phomPlayer.gender;
				}
				arrayList5.Add(phomPlayer);
			}
			return arrayList5;
		}
		if (currentGameCode == "xocdia" || currentGameCode == "vipxocdia")
		{
			ArrayList arrayList6 = new ArrayList();
			foreach (GambPlayer item6 in proto.lstPlayer)
			{
				XocdiaPlayer xocdiaPlayer = new XocdiaPlayer(item6.username, item6.screenName, item6.seatPosition, item6.balance, item6.balanceVip, item6.isPlaying == 1, item6.isHost == 1, item6.gender, item6.imgAvatar, item6.quiter);
				xocdiaPlayer.desc = item6.desc;
				if (xocdiaPlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = xocdiaPlayer.balance;
					BemContext.GetInstance().mInfo.username = xocdiaPlayer.username;
					BemContext.GetInstance().mInfo.screenname = xocdiaPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = xocdiaPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = xocdiaPlayer.gender;
				}
				arrayList6.Add(xocdiaPlayer);
			}
			return arrayList6;
		}
		if (currentGameCode == "baucua" || currentGameCode == "vipbaucua")
		{
			ArrayList arrayList7 = new ArrayList();
			foreach (GambPlayer item7 in proto.lstPlayer)
			{
				// Bau cua players reuse the XocdiaPlayer class.
				XocdiaPlayer xocdiaPlayer2 = new XocdiaPlayer(item7.username, item7.screenName, item7.seatPosition, item7.balance, item7.balanceVip, item7.isPlaying == 1, item7.isHost == 1, item7.gender, item7.imgAvatar, item7.quiter);
				xocdiaPlayer2.desc = item7.desc;
				if (xocdiaPlayer2.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = xocdiaPlayer2.balance;
					BemContext.GetInstance().mInfo.username = xocdiaPlayer2.username;
					BemContext.GetInstance().mInfo.screenname = xocdiaPlayer2.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = xocdiaPlayer2.avatarName;
					BemContext.GetInstance().mInfo.gender = xocdiaPlayer2.gender;
				}
				arrayList7.Add(xocdiaPlayer2);
			}
			return arrayList7;
		}
		if (currentGameCode.Equals("xito") || currentGameCode.Equals("vipxito") || currentGameCode.Equals("poker") || currentGameCode.Equals("vippoker"))
		{
			StaticData.isResume = isResume;
			UnityEngine.Debug.Log("------ Server pos player: " + myServerPos);
			ArrayList arrayList8 = new ArrayList();
			foreach (GambPlayer item8 in proto.lstPlayer)
			{
				PokerPlayer pokerPlayer = new PokerPlayer(item8.username, item8.screenName, item8.seatPosition, item8.balance, item8.balanceVip, item8.isPlaying == 1, item8.isHost == 1, item8.gender, item8.imgAvatar, item8.quiter);
				pokerPlayer.serverPos = item8.seatPosition;
				pokerPlayer.pokerMoney = item8.pokerMoney;
				pokerPlayer.currentBlind = item8.pokerPotMoney;
				pokerPlayer.pokerStatus = item8.pokerStatus;
				pokerPlayer.desc = item8.desc;
				UnityEngine.Debug.Log("--- Player :" + pokerPlayer.username);
				if (pokerPlayer.serverPos == myServerPos && isResume)
				{
					BemContext.GetInstance().mInfo.balance = pokerPlayer.balance;
					BemContext.GetInstance().mInfo.username = pokerPlayer.username;
					BemContext.GetInstance().mInfo.screenname = pokerPlayer.screenName;
					BemContext.GetInstance().mInfo.imageAvatarName = pokerPlayer.avatarName;
					BemContext.GetInstance().mInfo.gender = pokerPlayer.gender;
				}
				arrayList8.Add(pokerPlayer);
			}
			return arrayList8;
		}
		// Null is returned only for codes outside the lists above; every code DoJoinTable handles
		// is listed.
		return null;
	}

	/// <summary>
	/// Yes/no form of the invite answer. On yes it joins boxId as a table id, with the password the
	/// invite event stored, or without a password when that stored value is empty.
	/// </summary>
	public void ConfirmCallback(int boxId, bool yesClick)
	{
		if (yesClick)
		{
			UnityEngine.Debug.Log("Confirm " + boxId);
			string text = (string)passForInvite[boxId];
			if (text.Equals(string.Empty))
			{
				BemContext.GetInstance().session.JoinTable(boxId);
			}
			else
			{
				BemContext.GetInstance().session.JoinTable(boxId, text);
			}
		}
	}

	/// <summary>
	/// Three-way invite answer: 2 joins as ConfirmCallback does, 1 just declines, and any other
	/// value declines and clears checkInvite, so later invites show no box.
	/// </summary>
	public void ConfirmInviteCallback(int boxId, int index)
	{
		if (index == 2)
		{
			UnityEngine.Debug.Log("Confirm " + boxId);
			string text = (string)passForInvite[boxId];
			if (text.Equals(string.Empty))
			{
				BemContext.GetInstance().session.JoinTable(boxId);
			}
			else
			{
				BemContext.GetInstance().session.JoinTable(boxId, text);
			}
		}
		else if (index == 1)
		{
			UnityEngine.Debug.Log("Confirm no");
		}
		else
		{
			checkInvite = false;
			UnityEngine.Debug.Log("Confirm no all");
		}
	}

	/// <summary>
	/// Each filter button handler does nothing when its band is already selected. Otherwise it
	/// stores the band, redraws, resets every button to purple and then marks its own button blue;
	/// the reset must come before the mark.
	/// </summary>
	public void FilterAll()
	{
		if (mCurrentFilterType != FILTER_ALL)
		{
			mCurrentFilterType = FILTER_ALL;
			FilterTable(FILTER_ALL);
			SetAllFilterDisible();
			goBtnTatCa.GetComponent<UISprite>().spriteName = "bt_all_blue";
			goBtnTatCa.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		}
	}

	public void FilterThuong()
	{
		if (mCurrentFilterType != FILTER_THUONG)
		{
			mCurrentFilterType = FILTER_THUONG;
			FilterTable(FILTER_THUONG);
			SetAllFilterDisible();
			goBtnTapSu.GetComponent<UISprite>().spriteName = "bt_all_blue";
			goBtnTapSu.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		}
	}

	public void FilterTrungCap()
	{
		if (mCurrentFilterType != FILTER_TRUNGCAP)
		{
			mCurrentFilterType = FILTER_TRUNGCAP;
			FilterTable(FILTER_TRUNGCAP);
			SetAllFilterDisible();
			goBtnTaDien.GetComponent<UISprite>().spriteName = "bt_all_blue";
			goBtnTaDien.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		}
	}

	public void FilterCapCap()
	{
		if (mCurrentFilterType != FILTER_CAOCAP)
		{
			mCurrentFilterType = FILTER_CAOCAP;
			FilterTable(FILTER_CAOCAP);
			SetAllFilterDisible();
			goBtnDaiGia.GetComponent<UISprite>().spriteName = "bt_all_blue";
			goBtnDaiGia.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		}
	}

	public void FilterHoangGia()
	{
		if (mCurrentFilterType != FILTER_HOANGGIA)
		{
			mCurrentFilterType = FILTER_HOANGGIA;
			FilterTable(FILTER_HOANGGIA);
			SetAllFilterDisible();
			goBtnTrieuPhu.GetComponent<UISprite>().spriteName = "bt_all_blue";
			goBtnTrieuPhu.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		}
	}

	/// <summary>
	/// Sets all five filter buttons to the unselected purple sprite.
	/// </summary>
	private void SetAllFilterDisible()
	{
		goBtnTatCa.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTatCa.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTapSu.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTapSu.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTaDien.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTaDien.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnDaiGia.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnDaiGia.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTrieuPhu.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTrieuPhu.GetComponent<UIButton>().normalSprite = "bt_all_purple";
	}

	/// <summary>
	/// Resets the selection to FILTER_ALL. When listTableType holds exactly TYPE_COUNT bounds, it
	/// writes each band's range label and coin or chip icon and marks only the all button as
	/// selected. It does not call FilterTable, so rows on screen are left as they are.
	/// </summary>
	private void InitFilter()
	{
		mCurrentFilterType = FILTER_ALL;
		if (listTableType.Count != TYPE_COUNT)
		{
			return;
		}
		string currentGameCode = BemContext.GetInstance().mInfo.currentGameCode;
		// The lowest band's label starts at 100 in vip mode and 1000 otherwise; the other labels
		// run from one bound to the next, and the top one shows its lower bound followed by "++".
		if (currentGameCode.Contains("vip"))
		{
			goBtnTapSu.transform.Find("Label Range").gameObject.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(100L, 1000L) + " ~ " + BemUtil.FormatCurrencyAndRoundUp(listTableType[0], 1000L);
		}
		else
		{
			goBtnTapSu.transform.Find("Label Range").gameObject.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(1000L, 1000L) + " ~ " + BemUtil.FormatCurrencyAndRoundUp(listTableType[0], 1000L);
		}
		goBtnTaDien.transform.Find("Label Range").gameObject.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(listTableType[0], 1000L) + " ~ " + BemUtil.FormatCurrencyAndRoundUp(listTableType[1], 1000L);
		goBtnDaiGia.transform.Find("Label Range").gameObject.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(listTableType[1], 1000L) + " ~ " + BemUtil.FormatCurrencyAndRoundUp(listTableType[2], 1000L);
		goBtnTrieuPhu.transform.Find("Label Range").gameObject.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(listTableType[2], 1000L) + " ++ ";
		if (currentGameCode.Contains("vip"))
		{
			goBtnTapSu.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_chip";
			goBtnTaDien.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_chip";
			goBtnDaiGia.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_chip";
			goBtnTrieuPhu.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_chip";
		}
		else
		{
			goBtnTapSu.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_coin";
			goBtnTaDien.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_coin";
			goBtnDaiGia.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_coin";
			goBtnTrieuPhu.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "home_icon_coin";
		}
		goBtnTatCa.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnTatCa.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		goBtnTapSu.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTapSu.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTapSu.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTapSu.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTaDien.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTaDien.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnDaiGia.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnDaiGia.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		goBtnTrieuPhu.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTrieuPhu.GetComponent<UIButton>().normalSprite = "bt_all_purple";
	}

	/// <summary>
	/// Returns true when game equals an entry of the context's disabled-game list, comparing with
	/// Equals and logging each comparison; a null list disables nothing.
	/// </summary>
	protected bool DisableGame(string game)
	{
		if (BemContext.GetInstance().lstDisableGame == null)
		{
			return false;
		}
		for (int i = 0; i < BemContext.GetInstance().lstDisableGame.Count; i++)
		{
			UnityEngine.Debug.Log("DisableGame " + game + "  " + BemContext.GetInstance().lstDisableGame[i] + " " + BemContext.GetInstance().lstDisableGame[i].Equals(game));
			if (BemContext.GetInstance().lstDisableGame[i].Equals(game))
			{
				return true;
			}
		}
		return false;
	}

	public void ButtonHelpClick()
	{
		// Requests help for the code with "vip" removed, so both modes of a game share one help
		// text; the reply is shown by the help case in OnDispatch.
		string value = BemContext.GetInstance().mInfo.currentGameCode.Replace("vip", string.Empty);
		BemContext.GetInstance().session.RequestHelp(value);
	}
}
