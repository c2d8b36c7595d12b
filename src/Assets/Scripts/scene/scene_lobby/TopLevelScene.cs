/*
 * Runs a leaderboard screen with three tabs, by level, wealth and VIP. Each tab has its own scroll
 * view, anchor, cell list and data list. Start selects the wealth tab and requests its list. Tab
 * buttons set mType, show one anchor and recolour the buttons, requesting data only when that
 * tab's list is empty. Every reply arrives as a GET_TOP_LEVEL event, which OnDispatch routes to
 * the current tab's builder; the builder also checks the reply's gameName. The level tab has a
 * strip of game buttons, and picking one rebuilds the level list for that game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem;
using bem.proto;
using LitJson;

public class TopLevelScene : BaseScene {
	
	/// <summary>
	/// Row spacing shared by all three tabs; each new batch is offset down by the number of
	/// existing cells times this.
	/// </summary>
	private const float H_CELL = 106;
    
    /// <summary>
    /// Tab ids held in mType; they decide which builder receives a GET_TOP_LEVEL reply.
    /// </summary>
    private const int TYPE_TOP_LEVEL = 0;
    private const int TYPE_TOP_RICH = 1;
    private const int TYPE_TOP_VIP = 2;

    public GameObject goScrollLevelUser;
	public GameObject goScrollGame;
	public GameObject goScrollRichUser;
	public GameObject goScrollVipUser;

	private UIScrollView uiScrollLevelView;
	private UIScrollView uiScrollRichView;
	private UIScrollView uiScrollVipView;
    
	public GameObject goBtnTopVip;
	public GameObject goBtnTopLevel;
	public GameObject goBtnTopRich;
    public GameObject goAnchorTopVip;
    public GameObject goAnchorTopLevel;
    public GameObject goAnchorTopRich;

	/// <summary>
	/// Each tab keeps its users and cells in parallel order. An empty data list is what makes a tab
	/// button send a new request.
	/// </summary>
	private List<User> mListUserLevel = new List<User>();
	private List<GameObject> mLstGoUserLevel = new List<GameObject>();

	private List<User> mListUserRich = new List<User>();
	private List<GameObject> mLstGoUserRich = new List<GameObject>();

	private List<User> mListUserVip = new List<User>();
	private List<GameObject> mLstGoUserVip = new List<GameObject>();
    
    /// <summary>
    /// Start resets this to the wealth tab whatever value was set in the inspector.
    /// </summary>
    public int mType = TYPE_TOP_RICH;
    private List<GameObject> mLstBtnGame = new List<GameObject>();

    public override void Start() {
        base.Start();

		uiScrollLevelView = goScrollLevelUser.GetComponent<UIScrollView>();
		uiScrollRichView = goScrollRichUser.GetComponent<UIScrollView>();
		uiScrollVipView = goScrollVipUser.GetComponent<UIScrollView>();

		mType = TYPE_TOP_RICH;
		BemContext.GetInstance().session.RequestTopRich();

		// Builds the game button strip that belongs to the level tab.
		InitScrollTab();

		//--- load new rich
		goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";

		goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }
    public override void AddButtonMiniGame() {
    }
    /// <summary>
    /// Loads avatars for level cells that are active and have not loaded one yet.
    /// </summary>
    public void ScrollPlayerLevelStop() {
        foreach (GameObject go in mLstGoUserLevel) {
            if(go.activeSelf) {
                CellTopLevel cellTopLevel = go.GetComponent<CellTopLevel>();
                if(!cellTopLevel.mIsLoadAvtImage) {
                    cellTopLevel.LoadAvatarImage();
                }
            }
        }
    }
    /// <summary>
    /// Destroys every child of the level scroll view and clears both level lists before requesting.
    /// That way the reply is laid out from the top again; Unity's Destroy takes effect at the end
    /// of the frame.
    /// </summary>
    public void RequestListTopLevel(string gameCode) {
        foreach (Transform child in goScrollLevelUser.transform) {
            Destroy(child.gameObject);
        }
        mListUserLevel.Clear();
        mLstGoUserLevel.Clear();
        BemContext.GetInstance().session.RequestTopLevel(gameCode);
    }
    protected override void OnKeyBack() {
        ButtonBackClick();
    }
    public void ButtonBackClick() {
		ShowLoadingBox();
		Application.LoadLevel("SceneGames");
    }
    public override void OnDispatch(KEvent kEvent) {
        base.OnDispatch(kEvent);
        switch ( kEvent.eventId)
        {
        case CommandConstant.GET_TOP_LEVEL:{
            GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;

            Debug.Log("gamename = " + gameTopUser.gameName + " " + mType);
            // The reply goes to the builder of the tab selected now, not the tab that sent the
            // request. Each builder then drops replies whose gameName does not belong to it.
            if(mType == TYPE_TOP_LEVEL) {
				SetDataForTopLevel(gameTopUser);
            } else if(mType == TYPE_TOP_RICH) {
                SetDataForTopRich(gameTopUser);
            } else if(mType == TYPE_TOP_VIP) {
                SetDataForTopVip(gameTopUser);
            }
            break;
        }
        default:
            break;
        }
    }
    protected void SetDataForTopVip(GameTopUser gameTopUser) {
        // Only a reply tagged vip is accepted here.
        if(!gameTopUser.gameName.Equals("vip")) {
            return;
        }
        Debug.Log("VIP " + gameTopUser.lstUser.Count);
        UIPanel clipPanel = goScrollVipUser.GetComponent<UIPanel>();
        float heightPanel = clipPanel.GetViewSize().y;
        float extraYScroll = -50;
        const float firstCy = - 90 + 143;
        // firstCy is -90 + 143 = 53. With a 600-high panel and no cells, the first row sits at 300
        // - 53 - 50 = 197, and each later batch starts 106 lower per existing cell.
        float firstY = heightPanel / 2 - firstCy + extraYScroll - mListUserVip.Count * H_CELL;
        const float firstX = 0;
        
        foreach (User user in gameTopUser.lstUser) {
            const string CELL_PREFAB = "CellPlayerTopLevel";
            Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));
            
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollVipUser, (GameObject)cellPrefab);
            
            CellTopLevel cell = goCell.GetComponent<CellTopLevel>();
            // Index is the number of VIP cells already present, so numbering continues across
            // batches.
            int index = mLstGoUserVip.Count;
            Debug.Log("VIP " + user.name);
            cell.SetUserGameInfo(user, index);
            cell.SetPosition(new Vector2(firstX, firstY));
            
            ButtonBaseScript buttonScript = goCell.GetComponent<ButtonBaseScript>();
            buttonScript.callback = new ButtonBaseCallback(TableCellPlayerVipClick);
            
            firstY -= H_CELL;
            mLstGoUserVip.Add(goCell);
        }
        
        mListUserVip.AddRange(gameTopUser.lstUser);
        
        //--- delay first load avatar
        StartCoroutine(DelayFirstLoadAvatarVip());
    }
    /// <summary>
    /// Opens a PanelPlayerInfo popup under UI Root for the tapped VIP cell; if UI Root is missing,
    /// nothing happens.
    /// </summary>
    public void TableCellPlayerVipClick(GameObject go) {
        CellTopLevel playerScript = go.GetComponent<CellTopLevel>();
        User protoUser = playerScript.protoUser;

		GameObject UI_Root = GameObject.Find("UI Root");
		if(UI_Root == null) {
			return;
		}
		Object panelPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));
		GameObject tablePanel = NGUITools.AddChild(UI_Root, (GameObject)panelPrefab);
		
		PanelPlayerInfo playerInfoScript = tablePanel.GetComponent<PanelPlayerInfo>();

        playerInfoScript.SetPlayerInfo(protoUser, playerScript.mTextureAvt);
    }
    /// <summary>
    /// Half a second after a VIP batch is placed, runs the avatar pass for its active cells.
    /// </summary>
    IEnumerator DelayFirstLoadAvatarVip() {
        yield return new WaitForSeconds(0.5f);
        ScrollStopVip();
    }
    /// <summary>
    /// The avatar pass for the VIP list skips cells that already loaded an image.
    /// </summary>
    public void ScrollStopVip() {
        foreach (GameObject go in mLstGoUserVip) {
            if(go.activeSelf) {
                CellTopLevel cellTopLevel = go.GetComponent<CellTopLevel>();
                if(!cellTopLevel.mIsLoadAvtImage) {
                    cellTopLevel.LoadAvatarImage();
                }
            }
        }	
    }
    protected void SetDataForTopRich(GameTopUser gameTopUser) {
        // Only a reply tagged rich is accepted here.
        if(!gameTopUser.gameName.Equals("rich")) {
            return;
        }
        UIPanel clipPanel = goScrollRichUser.GetComponent<UIPanel>();
        float heightPanel = clipPanel.GetViewSize().y;
        float extraYScroll = -50;
        const float firstCy = - 90 + 143;
        // Same layout numbers as the VIP tab, but rows are built from the CellPlayerTopRich prefab
        // with its CellTopRich script.
        float firstY = heightPanel / 2 - firstCy + extraYScroll - mListUserRich.Count * H_CELL;
        const float firstX = 0;
        
        foreach (User user in gameTopUser.lstUser) {
            const string CELL_PREFAB = "CellPlayerTopRich";
            Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));
            
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollRichUser, (GameObject)cellPrefab);
            
            CellTopRich cell = goCell.GetComponent<CellTopRich>();
            int index = mLstGoUserRich.Count;
            cell.SetUserGameInfo(user, index);
            cell.SetPosition(new Vector2(firstX, firstY));
            
            ButtonBaseScript buttonScript = goCell.GetComponent<ButtonBaseScript>();
            buttonScript.callback = new ButtonBaseCallback(TableCellPlayerRichClick);
            
            firstY -= H_CELL;
            mLstGoUserRich.Add(goCell);
        }
        
        mListUserRich.AddRange(gameTopUser.lstUser);
        
        //--- delay first load avatar
        StartCoroutine(DelayFirstLoadAvatarRich());
    }
    /// <summary>
    /// Same popup as the VIP tap, reading the user and texture from a CellTopRich cell.
    /// </summary>
    public void TableCellPlayerRichClick(GameObject go) {
        CellTopRich playerScript = go.GetComponent<CellTopRich>();
        User protoUser = playerScript.protoUser;
        //action show popup view
		GameObject UI_Root = GameObject.Find("UI Root");
		if(UI_Root == null) {
			return;
		}
		Object panelPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));
		GameObject tablePanel = NGUITools.AddChild(UI_Root, (GameObject)panelPrefab);
		
		PanelPlayerInfo playerInfoScript = tablePanel.GetComponent<PanelPlayerInfo>();
		playerInfoScript.SetPlayerInfo(protoUser, playerScript.mTextureAvt);
    }	
    IEnumerator DelayFirstLoadAvatarRich() {
        yield return new WaitForSeconds(0.5f);
        ScrollStopRich();
    }
    public void ScrollStopRich() {
        foreach (GameObject go in mLstGoUserRich) {
            if(go.activeSelf) {
                CellTopRich cellTopRich = go.GetComponent<CellTopRich>();
                if(!cellTopRich.mIsLoadAvtImage) {
                    cellTopRich.LoadAvatarImage();
                }
            }
        }	
    }

    protected void SetDataForTopLevel(GameTopUser gameTopUser) {
		// The level builder takes every reply not tagged rich or vip, one for each game code
		// requested.
		if(gameTopUser.gameName.Equals("rich") || gameTopUser.gameName.Equals("vip")) {
			return;
		}
        UIPanel clipPanel = goScrollLevelUser.GetComponent<UIPanel>();
        float heightPanel = clipPanel.GetViewSize().y;
        float extraYScroll = -109;
        const float firstCy = - 90 + 143;
        // The extra offset here is -109 rather than -50. With a 600-high panel the first level row
        // is at 300 - 53 - 109 = 138.
        float firstY = heightPanel / 2 - firstCy + extraYScroll - mListUserLevel.Count * H_CELL;
        const float firstX = 0;
        
        foreach (User user in gameTopUser.lstUser) {
            const string CELL_PREFAB = "CellPlayerTopLevel";
            Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));
            
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollLevelUser, (GameObject)cellPrefab);
            
            CellTopLevel cell = goCell.GetComponent<CellTopLevel>();
            int index = mLstGoUserLevel.Count;
            cell.SetUserGameInfo(user, index);
            cell.SetPosition(new Vector2(firstX, firstY));
            
            ButtonBaseScript buttonScript = goCell.GetComponent<ButtonBaseScript>();
            buttonScript.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
            
            firstY -= H_CELL;
            mLstGoUserLevel.Add(goCell);
        }
        
        mListUserLevel.AddRange(gameTopUser.lstUser);
        
        //--- delay first load avatar
        StartCoroutine(DelayFirstLoadAvatarLevel());
    }
    IEnumerator DelayFirstLoadAvatarLevel() {
        yield return new WaitForSeconds(0.5f);
        ScrollPlayerLevelStop();
    }
    /// <summary>
    /// Popup for a tapped level cell; the tap is ignored when no UI Root exists.
    /// </summary>
    public void TableCellPlayerLevelClick(GameObject go) {
        CellTopLevel playerScript = go.GetComponent<CellTopLevel>();
        User protoUser = playerScript.protoUser;
        //action show popup view
		GameObject UI_Root = GameObject.Find("UI Root");
		if(UI_Root == null) {
			return;
		}
		Object panelPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));
		GameObject tablePanel = NGUITools.AddChild(UI_Root, (GameObject)panelPrefab);
		
		PanelPlayerInfo playerInfoScript = tablePanel.GetComponent<PanelPlayerInfo>();

		playerInfoScript.SetPlayerInfo(protoUser, playerScript.mTextureAvt);
    }		

	/// <summary>
	/// mType changes first so the coming reply is routed to the VIP builder. A request goes out
	/// only while the VIP list is empty, so returning to the tab reuses the cells already built.
	/// </summary>
	public void ButtonTopVipClick() {
		mType = TYPE_TOP_VIP;
		if(mListUserVip.Count == 0) {
			ShowLoadingBox();
			BemContext.GetInstance().session.RequestTopVip();
		}

        goAnchorTopVip.SetActive(true);
        goAnchorTopLevel.SetActive(false);
        goAnchorTopRich.SetActive(false);

		goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		
		goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";

		goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }	
	public void ButtonTopLevelClick() {
		mType = TYPE_TOP_LEVEL;
		// When the level list is empty, selects the tienlenmn game button, which clears the level
		// list and requests that game's ranking.
		if(mListUserLevel.Count == 0) {
			ShowLoadingBox();
			ButtonGameClick("tienlenmn");
		}

        goAnchorTopVip.SetActive(false);
        goAnchorTopLevel.SetActive(true);
        goAnchorTopRich.SetActive(false);

		goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		
		goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_blue";

		goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_purple";
    }
	public void ButtonTopRichClick() {
		mType = TYPE_TOP_RICH;
		// The rich list is requested in Start, so a second request is sent here only if no rows
		// have been added by then.
		if(mListUserRich.Count == 0) {
			ShowLoadingBox();
			BemContext.GetInstance().session.RequestTopRich();
		}

        goAnchorTopVip.SetActive(false);
        goAnchorTopLevel.SetActive(false);
        goAnchorTopRich.SetActive(true);

		goBtnTopVip.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopVip.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		
		goBtnTopLevel.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnTopLevel.GetComponent<UIButton>().normalSprite = "bt_all_purple";

		goBtnTopRich.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnTopRich.GetComponent<UIButton>().normalSprite = "bt_all_blue";
    }
	/// <summary>
	/// Places twelve game buttons in one horizontal row of the game scroll view, at y 157.
	/// </summary>
	public void InitScrollTab() {
		mLstBtnGame.Clear();

		UIScrollView scrollView = goScrollGame.GetComponent<UIScrollView>();
		float wScroll = scrollView.GetComponent<UIPanel>().width;

		float yBtn = 157;

		float yScroll = yBtn;
		
		Debug.Log("--- width scroll :" + wScroll);
		Debug.Log("--- y scroll :" + yBtn);
		
		// The first button centre is 52 in from the left edge and each next one 92 further right.
		// With a 640-wide panel, x runs -268, -176, ... up to -268 + 11 * 92 = 744, past the
		// panel's right edge.
		float xBtn = - wScroll / 2 + 40 + 12;
		
		//--- tien len
		AddGameButton("game_tlmn", "game_tlmn", xBtn, yScroll, "tienlenmn", true);
		xBtn += 92;

		AddGameButton("game_baucua", "game_baucua", xBtn, yScroll, "baucua");
		xBtn += 92;

		AddGameButton("game_tlmn_dl", "game_tlmn_dl", xBtn, yScroll, "tienlenmndc");
		xBtn += 92;

		AddGameButton("game_phom", "game_phom", xBtn, yScroll, "phom");
		xBtn += 92;
        
        AddGameButton("game_sam", "game_sam", xBtn, yScroll, "sam");
        xBtn += 92;

        AddGameButton("game_lieng", "game_lieng", xBtn, yScroll, "lieng");
        xBtn += 92;

        AddGameButton("game_3cay", "game_3cay", xBtn, yScroll, "bacay");
        xBtn += 92;

        AddGameButton("game_3cay_chuong", "game_3cay_chuong", xBtn, yScroll, "bacaychuong");
        xBtn += 92;

        AddGameButton("game_maubinh", "game_maubinh", xBtn, yScroll, "bing");
        xBtn += 92;

		AddGameButton("game_poker", "game_poker", xBtn, yScroll, "poker");
        xBtn += 92;

        AddGameButton("game_xito", "game_xito", xBtn, yScroll, "xito");
        xBtn += 92;
        
        AddGameButton("game_xocdia", "game_xocdia", xBtn, yScroll, "xocdia");
    }
    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode) {
        AddGameButton(spriteOn, spriteOff, xBtn, yBtn, gameCode, false);
    }
    /// <summary>
    /// Each button is a ButtonToggle prefab whose tag is the game code; ButtonGameClick receives
    /// that tag.
    /// </summary>
    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode, bool focus) {
        const string CELL_PREFAB = "ButtonToggle";
        Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));

        GameObject table_cell = null;
        table_cell = NGUITools.AddChild(goScrollGame, (GameObject)cellPrefab);

        ButtonToggle btnToggle = table_cell.GetComponent<ButtonToggle>();

        btnToggle.SetSprite(spriteOn, spriteOff, ButtonGameClick, gameCode);
        btnToggle.SetPostion(new Vector2(xBtn, yBtn));
        if(focus) {
            btnToggle.SetOn();
        }

        mLstBtnGame.Add(table_cell);
    }
    /// <summary>
    /// Turns on the button whose tag equals the chosen code and turns off every other one, then
    /// rebuilds the level list for that code. Both casts assume the tag is a string.
    /// </summary>
    private void ButtonGameClick(object tag) {
        string gameCode = (string)tag;
        Debug.Log("---- Click on: " + gameCode);
        foreach (GameObject go in mLstBtnGame) {
            ButtonToggle btnToggle = go.GetComponent<ButtonToggle>();
            string tmp = (string)btnToggle.mTag;
            Debug.Log("gamecode = " + gameCode + " tmp =" + tmp);
            if(gameCode.Equals(tmp)) {
                btnToggle.SetOn();
            } else {
                btnToggle.SetOff();
            }            
        }
		RequestListTopLevel(gameCode);
    }
	

}
