/*
 * Shows per-game top level rankings: a vertical tab list of game buttons, a scrolling list of
 * ranked users, and a detail area for one selected user. Start builds the tabs and, after 0.3
 * seconds, requests the ranking for "tienlenmn", whose tab starts highlighted. Results arrive
 * through Dispatch as TOP_LEVEL events. SetDataForTopLevel drops rich and vip results, appends a
 * cell per user, and fills the detail area with the first user of a fresh list. Clicking a tab
 * clears the list and requests that game's ranking; clicking a cell shows that user's details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class PanelTopLevelScript : PopupBase
{
    private const float H_CELL = 106;

    public GameObject goScrollGame;
    public GameObject goScrollTopLevel;
    public GameObject goName;
    public GameObject goId;
    public GameObject goXu;
    public GameObject goGold;
    public GameObject goTextuteAvt;
    public GameObject goAvatar;

    private List<User> mListUserLevel = new List<User>();
    /// <summary>
    /// Cell objects in the same order as mListUserLevel; RequestListTopLevel clears both lists
    /// together.
    /// </summary>
    private List<GameObject> mLstGoUserLevel = new List<GameObject>();

    private List<string> mLstGame = new List<string>();
    private List<GameObject> mLstBtnGame = new List<GameObject>();
    /// <summary>
    /// Stays true until the first non-empty result after a request has filled the detail area.
    /// </summary>
    private bool onFirst = true;

    // Use this for initialization
    void Start ()
    {
        InitScrollTab();
        StartCoroutine(GetData());
    }

    IEnumerator GetData()
    {
        // Waits 0.3 seconds after Start, then requests the game whose tab InitScrollTab
        // highlights.
        yield return new WaitForSeconds(0.3f);
        RequestListTopLevel("tienlenmn");
    }

	// Update is called once per frame
	void Update ()
    {
	}

    public void Dispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            // Other event ids are ignored.
            case SysEvent.TOP_LEVEL:
                GameTopUser result = (GameTopUser)kEvent.dataObject;
                SetDataForTopLevel(result);
                break;
        }
    }

    protected void ShowPlayerInfo(User user)
    {
        goId.GetComponent<UILabel>().text = user.screenName;

        // Cleared first so the previous user's avatar does not stay on screen while the new one
        // loads.
        goTextuteAvt.GetComponent<UITexture>().mainTexture = null;
        StartCoroutine(BemUtil.LoadImage(goTextuteAvt, user.imgAvatar));

        // Gender 0, 1 and 2 each pick a sprite; any other value leaves the previous sprite in
        // place.
        if (goAvatar != null)
        {
            if (user.gender == 0)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
            }
            else if (user.gender == 1)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
            }
            else if (user.gender == 2)
            {
                goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
            }
        }

        goName.GetComponent<UILabel>().text = user.screenName;
        goId.GetComponent<UILabel>().text = "ID: " + user.username;
        goXu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balance);
        goGold.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balancevip);
    }

    protected void SetDataForTopLevel(GameTopUser gameTopUser)
    {
        // Rich and vip rankings come through the same TOP_LEVEL event but are not shown in this
        // panel.
        if (gameTopUser.gameName.Equals("rich") || gameTopUser.gameName.Equals("vip"))
        {
            return;
        }

        // Only the first non-empty result after a request picks the detail user; later appends
        // leave the selection alone.
        if (onFirst && gameTopUser.lstUser.Count > 0)
        {
            ShowPlayerInfo(gameTopUser.lstUser[0]);
            onFirst = false;
        }

        UIPanel uipanel = goScrollTopLevel.GetComponent<UIPanel>();
        float heightSV = uipanel.GetViewSize().y;
        float yTop = heightSV / 2 - 53;
        // Offset by the rows already shown: with a view height of 600, yTop is 247, and with 2
        // users shown the next cell goes at 247 - 212 = 35.
        float y = yTop - mListUserLevel.Count * H_CELL;
        float x = 0; 

        foreach (User u in gameTopUser.lstUser)
        {
            Object prefab = Resources.Load("CellPlayerTopLevel", typeof(Object));
            GameObject go = null;
            go = NGUITools.AddChild(goScrollTopLevel, (GameObject)prefab);

            CellTopLevel script = go.GetComponent<CellTopLevel>();
            int index = mLstGoUserLevel.Count;
            script.SetUserGameInfo(u, index);
            script.SetPosition(new Vector2(x, y));
            ButtonBaseScript button = go.GetComponent<ButtonBaseScript>();
            // Clicking the cell shows its user in the detail area.
            button.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);

            y -= H_CELL;
            mLstGoUserLevel.Add(go);
        }
        mListUserLevel.AddRange(gameTopUser.lstUser);

        // load avatar
        StartCoroutine(DelayFirstLoadAvatarLevel());
    }

    IEnumerator DelayFirstLoadAvatarLevel()
    {
        yield return new WaitForSeconds(0.5f);
        // Walks every cell, including those from earlier batches, and loads only the active ones
        // not yet flagged as loaded.
        foreach (GameObject go in mLstGoUserLevel)
        {
            if (go.activeSelf)
            {
                CellTopLevel script = go.GetComponent<CellTopLevel>();
                if (!script.mIsLoadAvtImage)
                {
                    script.LoadAvatarImage();
                }
            }
        }
    }

    public void TableCellPlayerLevelClick(GameObject go)
    {
        CellTopLevel script = go.GetComponent<CellTopLevel>();
        User user = script.protoUser;
        ShowPlayerInfo(user);
    }

    #region tab control and dispatch game button event
    public void InitScrollTab()
    {
        mLstGame = new List<string>();
        mLstBtnGame.Clear();

        UIScrollView sv = goScrollGame.GetComponent<UIScrollView>();
        UIPanel panelTab = sv.GetComponent<UIPanel>();
        float panelTabHeight = panelTab.height;

        float xBtn = 0;
        // Buttons start 32 below the top edge and step 74 down: with a tab panel 500 high, the
        // first is at 218 and the second at 144.
        float yBtn = panelTabHeight / 2 - 32;

        // Only this button starts on, matching the "tienlenmn" request made from Start.
        AddGameButton("game_tlmn", "game_tlmn", xBtn, yBtn, "tienlenmn", true); yBtn -= 74;
        AddGameButton("game_baucua", "game_baucua", xBtn, yBtn, "baucua"); yBtn -= 74;
        AddGameButton("game_tlmn_dl", "game_tlmn_dl", xBtn, yBtn, "tienlenmndc"); yBtn -= 74;
        AddGameButton("game_phom", "game_phom", xBtn, yBtn, "phom"); yBtn -= 74;
        AddGameButton("game_sam", "game_sam", xBtn, yBtn, "sam"); yBtn -= 74;
        AddGameButton("game_lieng", "game_lieng", xBtn, yBtn, "lieng"); yBtn -= 74;
        AddGameButton("game_3cay", "game_3cay", xBtn, yBtn, "bacay"); yBtn -= 74;
        AddGameButton("game_3cay_chuong", "game_3cay_chuong", xBtn, yBtn, "bacaychuong"); yBtn -= 74;
        AddGameButton("game_maubinh", "game_maubinh", xBtn, yBtn, "bing"); yBtn -= 74;
        AddGameButton("game_poker", "game_poker", xBtn, yBtn, "poker"); yBtn -= 74;
        AddGameButton("game_xito", "game_xito", xBtn, yBtn, "xito"); yBtn -= 74;
        AddGameButton("game_xocdia", "game_xocdia", xBtn, yBtn, "xocdia");
    }

    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode)
    {
        AddGameButton(spriteOn, spriteOff, xBtn, yBtn, gameCode, false);
    }

    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode, bool focus)
    {
        Object prefab = Resources.Load("ButtonToggle", typeof(Object));
        GameObject go = null;
        ButtonToggle script = null;
        go = NGUITools.AddChild(goScrollGame, (GameObject)prefab);
        script = go.GetComponent<ButtonToggle>();
        // The game code becomes the button's tag and comes back as the argument of
        // ButtonGameClick.
        script.SetSprite(ButtonGameClick, gameCode);
        string title = BemUtil.GetGameTitleFromCode(gameCode);
        script.SetName(title);
        script.SetPostion(new Vector2(xBtn, yBtn));
        if (focus)
        {
            script.SetOn();
        }
        mLstBtnGame.Add(go);
    }

    private void ButtonGameClick(object tag)
    {
        string gameCode = (string)tag;
        Debug.Log("---- Click on: " + gameCode);

        // Buttons whose tag equals the clicked code are set on; all others are set off before the
        // new ranking is requested.
        foreach (GameObject go in mLstBtnGame)
        {
            ButtonToggle script = go.GetComponent<ButtonToggle>();
            string gameCodetmp = (string)script.mTag;
            Debug.Log("gamecode = " + gameCode + " tmp =" + gameCodetmp);
            if (gameCode.Equals(gameCodetmp))
            {
                script.SetOn();
            }
            else
            {
                script.SetOff();
            }
        }

        RequestListTopLevel(gameCode);
    }
    #endregion

    public void RequestListTopLevel(string gameCode)
    {
        // Removes all cells under the list; Unity destroys them at the end of the frame.
        foreach (Transform t in goScrollTopLevel.transform)
        {
            Destroy(t.gameObject);
        }
        mListUserLevel.Clear();
        // Emptying both lists resets the y offset, so the next result is laid out from the top.
        mLstGoUserLevel.Clear();
        BemContext.GetInstance().session.RequestTopLevel(gameCode);
        // Lets the first non-empty result of the new request fill the detail area again.
        onFirst = true;
    }
}
