/*
 * Shows the richest-users ranking as a scrolling list of ranked users, plus a detail area for one
 * selected user. After 0.3 seconds Start requests the rich ranking. Results come back through
 * Dispatch as TOP_LEVEL events, and only those named "rich" are kept. Each accepted result appends
 * one cell per user and fills the detail area with its first user when the list is fresh. Half a
 * second later it loads the avatars of active cells. Clicking a cell shows that user's details.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class PanelTopRichScript : PopupBase
{
    private const float H_CELL = 106;

    public GameObject goScrollTopLevel;
    public GameObject goName;
    public GameObject goId;
    public GameObject goXu;
    public GameObject goGold;
    public GameObject goTextuteAvt;
    public GameObject goAvatar;
    

    private List<User> mListUserLevel = new List<User>();
    /// <summary>
    /// Kept in the same order as mListUserLevel and cleared with it.
    /// </summary>
    private List<GameObject> mLstGoUserLevel = new List<GameObject>();

    private List<string> mLstGame = new List<string>();
    private List<GameObject> mLstBtnGame = new List<GameObject>();
    /// <summary>
    /// Stays true until a non-empty result after a request has filled the detail area.
    /// </summary>
    private bool onFirst = true;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(GetData());
	}

    IEnumerator GetData()
    {
        yield return new WaitForSeconds(0.3f);
        BemContext.GetInstance().session.RequestTopRich();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}


    public void Dispatch(KEvent kEvent)
    {
        switch (kEvent.eventId)
        {
            // Rich results arrive on the same event id as per-game rankings; SetDataForTopLevel
            // filters them.
            case SysEvent.TOP_LEVEL:
                GameTopUser result = (GameTopUser)kEvent.dataObject;
                SetDataForTopLevel(result);
                break;
        }
    }

    protected void ShowPlayerInfo(User user)
    {
        goId.GetComponent<UILabel>().text = user.screenName;

        // Cleared first so the old avatar is not shown while the new one loads.
        goTextuteAvt.GetComponent<UITexture>().mainTexture = null;
        StartCoroutine(BemUtil.LoadImage(goTextuteAvt, user.imgAvatar));

        if (goAvatar != null)
        {
            // Gender 0, 1 and 2 each choose a sprite; other values keep the current one.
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
        // Per-game and vip rankings use the same event, so any result not named rich is dropped.
        if (!gameTopUser.gameName.Equals("rich"))
        {
            return;
        }

        if (onFirst && gameTopUser.lstUser.Count > 0 )
        {
            ShowPlayerInfo(gameTopUser.lstUser[0]);
            onFirst = false;
        }

        UIPanel uipanel = goScrollTopLevel.GetComponent<UIPanel>();
        float heightSV = uipanel.GetViewSize().y;
        float yTop = heightSV / 2 - 53;
        // Each result is appended below earlier rows: with a view height of 400, yTop is 147, and
        // with 1 row shown the next goes at 147 - 106 = 41.
        float y = yTop - mListUserLevel.Count * H_CELL;
        float x = 0; 

        foreach (User u in gameTopUser.lstUser)
        {
            // Rich rows use their own prefab and the CellTopRich script rather than the level
            // cell.
            Object prefab = Resources.Load("CellPlayerTopRich", typeof(Object));
            GameObject go = null;
            go = NGUITools.AddChild(goScrollTopLevel, (GameObject)prefab);

            CellTopRich script = go.GetComponent<CellTopRich>();
            int index = mLstGoUserLevel.Count;
            script.SetUserGameInfo(u, index);
            script.SetPosition(new Vector2(x, y));
            ButtonBaseScript button = go.GetComponent<ButtonBaseScript>();
            // Clicking a row shows its user in the detail area.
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
        // Covers rows from every batch; rows that are inactive or already flagged as loaded are
        // skipped.
        foreach (GameObject go in mLstGoUserLevel)
        {
            if (go.activeSelf)
            {
                CellTopRich script = go.GetComponent<CellTopRich>();
                if (!script.mIsLoadAvtImage)
                {
                    script.LoadAvatarImage();
                }
            }
        }
    }

    public void TableCellPlayerLevelClick(GameObject go)
    {
        CellTopRich script = go.GetComponent<CellTopRich>();
        User user = script.protoUser;
        Debug.Log("------- Click on player " + user.username);

        ShowPlayerInfo(user);
    }

    private void ButtonGameClick(object tag)
    {
        string gameCode = (string)tag;
        Debug.Log("---- Click on: " + gameCode);

        // Turns on buttons whose tag equals the clicked code and turns off the rest, then requests
        // that game's list.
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

    public void RequestListTopLevel(string gameCode)
    {
        // Destroys the current rows and empties both lists so the next result is laid out from the
        // top.
        foreach (Transform t in goScrollTopLevel.transform)
        {
            Destroy(t.gameObject);
        }
        mListUserLevel.Clear();
        mLstGoUserLevel.Clear();
        BemContext.GetInstance().session.RequestTopLevel(gameCode);
        // The first non-empty result of the new request will fill the detail area again.
        onFirst = true;
    }
}
