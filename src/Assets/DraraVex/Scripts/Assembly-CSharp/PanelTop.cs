/*
 * Shows a scrolling ranked list of users under a title taken from the current game code. SetData
 * may be called more than once. Each call adds one cell per user below the cells already placed.
 * Half a second later it asks the active cells to load their avatars. Clicking a cell opens a
 * player info panel under the UI Root, passing that cell's user and avatar texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class PanelTop : PopupBase
{
    /// <summary>
    /// Vertical spacing between cells; each new cell sits this far below the one before it.
    /// </summary>
    private const float H_CELL = 106;

    public GameObject goScrollLevelUser;
    UIScrollView uiScrollLevelView;

    private List<User> mListUserLevel = new List<User>();
    private List<GameObject> mLstGoUserLevel = new List<GameObject>();

	// Use this for initialization
	void Start ()
    {
        uiScrollLevelView = goScrollLevelUser.GetComponent<UIScrollView>();
        goTitle.GetComponent<UILabel>().text = BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);
	}
	
    public GameObject goTitle;

	// Update is called once per frame
	void Update ()
    {
	}

    public void SetData(GameTopUser gameTopUser)
    {
        UIPanel uipanel = goScrollLevelUser.GetComponent<UIPanel>();
        float heightSV = uipanel.GetViewSize().y;
        float yFix = -109;
        // Y position of the top cell: with a view height of 600, 600 / 2 - 53 - 109 gives 138.
        float yTop = heightSV / 2 - 53 + yFix;
        // New cells start below those from earlier calls: with 3 users already shown and yTop at
        // 138, the first new cell goes at 138 - 318 = -180.
        float y = yTop - mListUserLevel.Count * H_CELL;
        float x = 0; 

        foreach (User u in gameTopUser.lstUser)
        {
            Object prefab = Resources.Load("CellPlayerTopLevel", typeof(Object));
            GameObject go = null;
            go = NGUITools.AddChild(goScrollLevelUser, (GameObject)prefab);

            CellTopLevel script = go.GetComponent<CellTopLevel>();
            // The index keeps counting across calls, so cells added later keep a continuous rank.
            int index = mLstGoUserLevel.Count;
            script.SetUserGameInfo(u, index);
            script.SetPosition(new Vector2(x, y));

            y -= H_CELL;
            mLstGoUserLevel.Add(go);
        }
        mListUserLevel.AddRange(gameTopUser.lstUser);

        // Avatar loading waits half a second so the new cells are in place first;
        // ScrollPlayerLevelStop does the loading.
        StartCoroutine(DelayFirstLoadAvatarLevel());
    }

    public void TableCellPlayerLevelClick(GameObject go)
    {
        CellTopLevel script = go.GetComponent<CellTopLevel>();
        User user = script.protoUser;

        GameObject panel = GameObject.Find("UI Root");
        // Without a UI Root there is nothing to attach the info panel to, so the click does
        // nothing.
        if (panel == null)
            return;

        Object prefab = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject gopanel = NGUITools.AddChild(panel, (GameObject)prefab);

        PanelPlayerInfo playerinfo = gopanel.GetComponent<PanelPlayerInfo>();
        playerinfo.SetPlayerInfo(user, script.mTextureAvt);
    }

    IEnumerator DelayFirstLoadAvatarLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ScrollPlayerLevelStop();
    }

    public void ScrollPlayerLevelStop()
    {
        foreach (GameObject go in mLstGoUserLevel)
        {
            if (go.activeSelf)
            {
                CellTopLevel script = go.GetComponent<CellTopLevel>();
                // Inactive cells and cells already flagged as loaded are skipped, so repeated
                // calls do not load the same avatar twice.
                if (!script.mIsLoadAvtImage)
                {
                    script.LoadAvatarImage();
                }
            }
        }
    }

    public void ButtonCloseClick()
    {
        ClosePopup();
    }
}
