/*
 * Shared scene logic for four-seat card tables. It ties the avatar, invite and card-count widgets
 * to clock-face client positions: 6 is the local player at the bottom, 3 is right, 0 is top and 9
 * is left. It turns server seat numbers into those positions and drives turn timers, ready marks,
 * balances, chat bubbles and host menus through them. Start calls SetupLayout to fill the position
 * maps, and the other helpers read those maps, so they rely on it having run. Subclasses supply
 * player lookup by position and by username. Server events come in through OnDispatch, which
 * decodes each payload and either updates avatars or opens selection panels whose callbacks send
 * requests back through the session.
 */
using bem.proto;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tất cả các game có 4 người chơi thì extend từ lớp này
/// </summary>
public abstract class Gamb4Scene : GambCommon
{
	/// <summary>
	/// Set while a round is running; PlayerChangeReadyStatus ignores ready changes while it is
	/// true.
	/// </summary>
	protected bool mGamePlaying = false;
	/// <summary>
	/// Decides whether leaving the table first asks for confirmation in ProcessRequestLeaveTable.
	/// </summary>
	protected bool mMePlaying = false;
	/// <summary>
	/// Quick-play state, flipped by the host menu button and overwritten by EVENT_IDLE_TIME;
	/// ShowHostActionMenu passes it to the menu so its toggle shows the current mode.
	/// </summary>
	protected bool mQuickPlay = false;
	
	/// <summary>
	/// Chat bubble and chat action renderer used by Player6hChat and EVENT_CHAT_RECEIVE.
	/// </summary>
	protected EffectPanel mEffect;
	
	public GameObject goPhomCardLeft;
	
	/// <summary>
	/// Box id passed to ShowConfirmBox so ConfirmBoxClose can tell the leave-table confirmation
	/// apart from other boxes.
	/// </summary>
	private const int BOX_CONFIRM_QUIT = 1;
	
	/// <summary>
	/// Drawing depth given to the action button panel created in SetupLayout.
	/// </summary>
	private const int DEPTH_ACTION_PANEL = 20;
	
	protected ActionButtonGroup mActionBtnGroup;
	/// <summary>
	/// Server seat number to client clock position, rebuilt by CalculateGamePostionMapping. The
	/// other three maps are keyed by client position, and only the avatar map has an entry for the
	/// local seat 6. Hashtable returns null for a missing key, which the show and hide helpers
	/// check for.
	/// </summary>
	protected Hashtable mapServerPosToClientPos = new Hashtable();
	protected Hashtable mapClientPosToAvatar = new Hashtable();
	protected Hashtable mapClientPosToInvite = new Hashtable();
	protected Hashtable mapClientPosToCardLeft = new Hashtable();
	
	protected string mHostName = string.Empty;

	/// <summary>
	/// Returns the player seated at a client position, or null when the seat is empty;
	/// ClickOnAvatar relies on the null case.
	/// </summary>
	protected abstract BasePlayer GetPlayer(int clientPos);

	/// <summary>
	/// Maps a username to its client position; ready, chat and status updates all locate avatars
	/// through it.
	/// </summary>
	protected abstract int GetClientPositionFromUsername(string username);
	
	#region start
	public override void Start()
	{
		// Base setup runs first, then the layout that fills the position maps.
		base.Start();
		SetupLayout();	
		print("-------- start game 4 scene");
	}
	
	/// <summary>
	/// Builds the seat widgets once per scene. It finds the named avatar, invite and card-count
	/// objects, keys them by client position, registers ClickOnAvatar on every avatar and creates
	/// the action button panel. It then sets a turn time chosen by game code. Hashtable.Add throws
	/// on an existing key, so calling this a second time on the same instance would fail.
	/// </summary>
	protected void SetupLayout()
    {
        GameObject av_6h = GameObject.Find("Avatar6h");
        GameObject av_3h = GameObject.Find("Avatar3h");
        GameObject av_12h = GameObject.Find("Avatar12h");
        GameObject av_9h = GameObject.Find("Avatar9h");

        av_6h.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
        av_3h.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
        av_12h.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));
        av_9h.GetComponent<AvatarScript>().SetCallBack(new AvatarCallback(ClickOnAvatar));

        // The 12 o'clock avatar is stored under key 0, so positions read like a clock face with 12
        // written as 0.
        mapClientPosToAvatar.Add(6, av_6h);
        mapClientPosToAvatar.Add(3, av_3h);
        mapClientPosToAvatar.Add(0, av_12h);
        mapClientPosToAvatar.Add(9, av_9h);

        GameObject inv_3h = GameObject.Find("Invite3h");
        GameObject inv_12h = GameObject.Find("Invite12h");
        GameObject inv_9h = GameObject.Find("Invite9h");

        // There is no invite or card-count widget at 6 because the local player always occupies
        // the bottom seat.
        mapClientPosToInvite.Add(3, inv_3h);
        mapClientPosToInvite.Add(0, inv_12h);
        mapClientPosToInvite.Add(9, inv_9h);

        GameObject carLeft_3h = GameObject.Find("CardLeft3h");
        GameObject carLeft_12h = GameObject.Find("CardLeft12h");
        GameObject carLeft_9h = GameObject.Find("CardLeft9h");
        
        mapClientPosToCardLeft.Add(3, carLeft_3h);
        mapClientPosToCardLeft.Add(0, carLeft_12h);
        mapClientPosToCardLeft.Add(9, carLeft_9h);
        
        // Card counts start hidden; ShowCardLeft makes one visible when a count arrives.
        carLeft_3h.SetActive(false);
        carLeft_9h.SetActive(false);
        carLeft_12h.SetActive(false);
        
        // In the solo variants only the top seat can hold an opponent, so the side invite buttons
        // are hidden.
        if (BemContext.GetInstance().mInfo.currentGameCode.Equals("solophom")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solosam")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmndc")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmn"))
        {
            inv_3h.SetActive(false);
            inv_9h.SetActive(false);
        }
        
        GameObject uiRoot = GameObject.Find("UI Root");
        GameObject goActionPanel = NGUITools.AddChild(uiRoot);
        goActionPanel.name = "PanelGameAction";
        UIPanel panel = goActionPanel.AddComponent<UIPanel>();
        panel.depth = DEPTH_ACTION_PANEL;
        
        mActionBtnGroup = goActionPanel.AddComponent<ActionButtonGroup>();
        
        // Turn length in seconds, 15 unless the game code matches a case below. For example,
        // "bing" gets 60 and an unlisted code keeps 15.
        float timePass = 15;
        switch (BemContext.GetInstance().mInfo.currentGameCode)
        {
            case "solophom":
		    case "phom":  
            case "vipphom": 
                timePass = 30;
                break;
                
            case "solotienlenmn":
            case "solotienlenmndc":
            case "tienlenmnnhatantat":
            case "tienlenmn":
            case "tienlenmndc":
            case "viptienlenmn":
            case "viptienlenmndc":
                timePass = 30;
                break;
                
            case "lieng":
            case "viplieng":
                timePass = 20;
                break;
                
            case "solosam":
            case "sam":
            case "vipsam":
                timePass = 30;
                break;
                
            case "bacay":
            case "vipbacay":
                timePass = 15;
                break;
                
            case "bing":
            case "vipbing":
                timePass = 60;
                break;

            default:
                break;
        }
        Debug.Log("------ set time:" + timePass);
        SetAvatarRunTime(timePass);

        // Replays a stored event through OnDispatch after the default time has been applied, so
        // whatever that event's handler sets comes after the per-game default.
        if (StaticData.kEventTimePlay != null)
        {
            OnDispatch(StaticData.kEventTimePlay);
        }
    }
	
	#endregion
	
	/// <summary>
	/// Rotates the seat ring so that the given server seat lands at the bottom (6). The ring order
	/// is 6, 3, 0, 9, and each following server seat goes to the next client slot in that order.
	/// For serverPosOf6h = 3 the result is 3→6, 0→3, 9→0, 6→9. When the value is not in the ring,
	/// index stays 6 and find_index stays 0, which gives the identity mapping.
	/// </summary>
	protected void CalculateGamePostionMapping(int serverPosOf6h)
	{
		int[] mScreenServerPos = new int[] { 6, 3, 0, 9 };
		int SCREEN_NUMBER_MAX = mScreenServerPos.Length;
		
		int index = 6;
		int find_index = 0;
		for (int i = 0; i < SCREEN_NUMBER_MAX; i++)
        {
			int pos = mScreenServerPos[i];
			if (pos == serverPosOf6h)
            {
				index = pos;
				find_index = i;
			}
		}
		
		// Clearing first lets the mapping be rebuilt for each new game without Add hitting
		// duplicate keys.
		mapServerPosToClientPos.Clear();
		mapServerPosToClientPos.Add(index, 6);
		for (int i = 1; i <= SCREEN_NUMBER_MAX - 1; i++)
        {
			// Wraps past the end of the ring. With find_index 1 and i = 3, foundIndex is 4 and
			// becomes 0, which is server seat 6.
			int foundIndex = find_index + i;
			if (foundIndex > SCREEN_NUMBER_MAX - 1)
            {
				foundIndex = foundIndex - SCREEN_NUMBER_MAX;
			}
			
			int serverPos = mScreenServerPos[foundIndex];
			int clientPos = mScreenServerPos[i];
			mapServerPosToClientPos.Add(serverPos, clientPos);
		}
	}
	
	/// <summary>
	/// Opens the info panel for another player's avatar. Clicks on the local seat and on empty
	/// seats do nothing.
	/// </summary>
	protected void ClickOnAvatar(int clientPos)
    {
        if (clientPos == 6)
            return;

        BasePlayer bp = GetPlayer(clientPos);

        if (bp != null)
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            if (uiRoot == null)
                return;

            //Load panel player info
            UnityEngine.Object prefObj = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));
            GameObject go = NGUITools.AddChild(uiRoot, (GameObject)prefObj);

            GameObject goAvatar = (GameObject)mapClientPosToAvatar[clientPos];
            AvatarScript script = goAvatar.GetComponent<AvatarScript>();
            Texture2D texAvt = script.textureAvt;
            PanelPlayerInfo panel = go.GetComponent<PanelPlayerInfo>();
            // The panel is told whether the local user is host and reuses the texture already
            // loaded on the avatar. Chat sent from the panel goes through Player6hChat.
            panel.SetPlayerInfo(bp, AmIHost(), texAvt);
            panel.callback = new PanelPlayerInfo.PanelChatDelegate(Player6hChat);
        }
    }
	
	/// <summary>
	/// Iterates over all four avatar slots, and the null checks skip any slot whose object is
	/// missing.
	/// </summary>
	protected void HideAllAvatar()
    {
        foreach (GameObject go in mapClientPosToAvatar.Values)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }
	
	/// <summary>
	/// Applies the same turn length to every avatar's countdown circle; EVENT_IDLE_TIME calls this
	/// again with the server's value.
	/// </summary>
	protected void SetAvatarRunTime(float time)
    {
        foreach (GameObject go in mapClientPosToAvatar.Values)
        {
            if (go != null)
            {
                AvatarScript script = go.GetComponent<AvatarScript>();
                script.SetTotalTimeRun(time);
            }
        }
    }
	
	protected void StopAllAvatarRunTime()
    {
        foreach (GameObject go in mapClientPosToAvatar.Values)
        {
            if (go != null)
            {
                AvatarScript script = go.GetComponent<AvatarScript>();
                script.StopTimeCircle();
            }
        }
    }
	
	/// <summary>
	/// Matches on the gamePos stored in each AvatarScript rather than on the map key. Those agree
	/// once ShowInfoOnAvatar has passed the player's clientPos to SetAvatarInfo.
	/// </summary>
	protected void StartAvatarRunTime(int clientPos)
    {
        foreach (GameObject go in mapClientPosToAvatar.Values)
        {
            if (go != null)
            {
                AvatarScript script = go.GetComponent<AvatarScript>();
                if (script.gamePos == clientPos)
                {
                    script.RunTimeCicle();
                }
            }
        }
    }
	
	protected void StopAvatarRunTime(int clientPos)
    {
        foreach (GameObject go in mapClientPosToAvatar.Values)
        {
            if (go != null)
            {
                AvatarScript script = go.GetComponent<AvatarScript>();
                if (script.gamePos == clientPos)
                {
                    script.StopTimeCircle();
                }
            }
        }
    }
	
	/// <summary>
	/// A player in a running round is asked to confirm, because leaving now brings a penalty.
	/// Anyone else leaves at once by telling the server, showing the loading box and loading the
	/// table list scene.
	/// </summary>
	protected override void ProcessRequestLeaveTable()
	{
		if (mMePlaying)
		{
			//dialog confirm bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?
			ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), 
                "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
		}
		else
		{
			BemContext.GetInstance().session.LeaveTable();
            ShowLoadingBox();
			Application.LoadLevel("SceneTables");
		}
	}
	
	/// <summary>
	/// Callback from the leave confirmation: only a yes on BOX_CONFIRM_QUIT repeats the immediate
	/// leave sequence, and any other box id or a no leaves the player seated.
	/// </summary>
	public void ConfirmBoxClose(int boxId, bool yesClick)
	{
		if (boxId == BOX_CONFIRM_QUIT)
		{
			if (yesClick)
			{
                BemContext.GetInstance().session.LeaveTable();
                ShowLoadingBox();
                Application.LoadLevel("SceneTables");
			}
		}
	}
	
	/// <summary>
	/// Show player info on avatar
	/// </summary>
	/// <param name="bp">Player.</param>
	protected void ShowInfoOnAvatar(BasePlayer bp)
	{
		// The avatar is looked up by bp.clientPos, so that position must already be set on the
		// player.
		GameObject avt = (GameObject)mapClientPosToAvatar[bp.clientPos];
		if (avt != null)
        {
			avt.SetActive(true);
			AvatarScript control = avt.GetComponent<AvatarScript>();
			control.SetAvatarInfo(bp.clientPos, 
				bp.screenName, 
				bp.username, 
				bp.avatarName,
				bp.balance, 
                bp.vipLevel, 
				bp.gender);
		}
	}
	
	/// <summary>
	/// Gets the avatar screen position.
	/// </summary>
	/// <returns>The avatar screen position.</returns>
	/// <param name="clientPos">Client position.</param>
	public Vector2 GetAvatarScreenPosition(int clientPos)
	{
		// Returns an avatar's position in the avatar panel's space. The top avatar uses its own
		// local position. The right avatar adds the AnchorRight offset, and the left and local
		// avatars add the AnchorLeft offset, because those avatars are children of those anchors.
		// Unknown positions or missing avatars give (0, 0).
		if (clientPos == 0)
		{
			GameObject av_12h = (GameObject)mapClientPosToAvatar[clientPos];
			if (av_12h == null)
				return new Vector2(0, 0);
			return av_12h.transform.localPosition;
		}
		else if (clientPos == 3)
		{
			UIAnchor anchor = transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
			GameObject av_3h = (GameObject)mapClientPosToAvatar[clientPos];
			if (av_3h == null)
				return new Vector2(0, 0);
            
            // The Vector3 sum is implicitly converted to Vector2, so depth (z) is dropped.
            return av_3h.transform.localPosition + anchor.transform.localPosition;
		}
		else if (clientPos == 9 || clientPos == 6)
		{
			UIAnchor anchor = transform.Find("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();
			GameObject av_9h = (GameObject)mapClientPosToAvatar[clientPos];
			if (av_9h == null)
				return new Vector2(0, 0);
            
			return av_9h.transform.localPosition + anchor.transform.localPosition;
		}
        
		return new Vector2(0, 0);
	}
	
	
	/// <summary>
	/// Handles host menu buttons by id. 4 opens a choice of 2, 3 or 4 players, 3 opens the password
	/// input, and 5 toggles quick play. Other ids do nothing.
	/// </summary>
	protected virtual void ButtonActionHostClick(int btnId)
	{
		Debug.Log("----------- Button Action Host Gamb4 Click: "+btnId);
		switch (btnId)
		{
			case 4: //setPlayer
			{
			
				GameObject uiRoot = GameObject.Find("UI Root");
				if (uiRoot == null)
					return;
				
				List<ActionItem> list = new List<ActionItem>();
				for (int i = 2; i <= 4; i ++)
				{
					// The tag is the boxed player count, which SelectionSetPlayerClick unboxes
					// with an int cast and sends to the server.
					ActionItem item = new ActionItem(-1,(i+" người chơi"),i);
					list.Add(item);
				}
				
				UnityEngine.Object prefabObj = Resources.Load("PanelSelection",typeof(UnityEngine.Object));
				GameObject go = NGUITools.AddChild(uiRoot,(GameObject)prefabObj);
				PanelSelection script = go.GetComponent<PanelSelection>();
				script.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate(SelectionSetPlayerClick);
				script.SetListActionItem("Số người chơi",list);
                
	            break;
			}
			case 3: //password
			{
				GameObject uiRoot = GameObject.Find("UI Root");
				if (uiRoot == null)
					return;
				
				UnityEngine.Object prefabObj = Resources.Load("PanelPassword",typeof(UnityEngine.Object));
				GameObject goPanel = NGUITools.AddChild(uiRoot,(GameObject)prefabObj);
				PanelPassword panel = goPanel.GetComponent<PanelPassword>();
				panel.mPasswordInputDone = new PanelPassword.PasswordInputDoneDelegate(TablePasswordSet);
				panel.SetTitle("Đặt mật khẩu");
					
				break;
			}
			case 5: // quick play
			{
				// The local flag flips before the request is sent. A later EVENT_IDLE_TIME from
				// the server overwrites it with the mode actually in force.
				mQuickPlay = !mQuickPlay;
				BemContext.GetInstance().session.SetQuickPlayMode(mQuickPlay);

				break;
			}
	        default:
	            break;
		}
	}
	
	/// <summary>
	/// Picks the host menu prefab by game code. Any code containing "solo" gets the solo menu and
	/// exactly "bacay" gets the three-card menu, so "vipbacay" keeps the default menu.
	/// </summary>
	protected void ShowHostActionMenu()
	{
		GameObject r = GameObject.Find("PanelPopup/AnchorRight");
		if (r == null) return;

		string prefabResName = "PanelHostMenu";
		if (BemContext.GetInstance().mInfo.currentGameCode.Contains("solo"))
		{
			prefabResName = "PanelHostMenuForSolo";
		}
		if (BemContext.GetInstance().mInfo.currentGameCode.Equals("bacay"))
		{
			prefabResName = "PanelHostMenuFor3Cay";
		}

		UnityEngine.Object prefabObj = Resources.Load (prefabResName, typeof(UnityEngine.Object));
		GameObject go = NGUITools.AddChild (r, (GameObject)prefabObj);
		PanelHostMenu script = go.GetComponent<PanelHostMenu> ();
		script.ChangeQuickPlayState (mQuickPlay);
		script.callback = new PanelHostMenu.HostMenuClickDelegate (ButtonActionHostClick);
	}
	
	/// <summary>
	/// Clears and hides the avatar of a departing player and stops its timer. CheckShowInvite then
	/// runs so that the now empty seat shows its invite button again.
	/// </summary>
	protected void PlayerLeaveTable(int clientPos)
	{
		GameObject avt = (GameObject)mapClientPosToAvatar[clientPos];
		if (avt != null)
		{
			AvatarScript control = avt.GetComponent<AvatarScript>();
			control.ClearAvatar();
            StopAvatarRunTime(clientPos);
			avt.SetActive(false);
		}
		
		CheckShowInvite();
	}
	
	/// <summary>
	/// Position 6 has no card-count widget, so the lookup gives null and nothing happens.
	/// </summary>
	protected void HideCardLeft(int clientPos)
    {
		GameObject go = (GameObject)mapClientPosToCardLeft[clientPos];
		if (go != null)
		{
			go.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the number of cards a player holds in the child label named "Label"; for position 6
	/// there is no widget and the call returns early.
	/// </summary>
	protected void ShowCardLeft(int clientPos, int number)
    {
		GameObject go = (GameObject)mapClientPosToCardLeft[clientPos];
		if (go == null)
			return;

		go.SetActive(true);
		
		GameObject goGt = go.transform.Find("Label").gameObject;
		goGt.GetComponent<UILabel>().text = number + string.Empty;
	}
	
	/// <summary>
	/// Shows an invite button exactly where the matching avatar is inactive, that is, where the
	/// seat is empty. In solo games new int[1] holds a single 0, so only the top seat is checked,
	/// matching the side invites hidden in SetupLayout.
	/// </summary>
	protected void CheckShowInvite()
    {
		int[] posNeedInvite = new int[] {3,9,0};
		if (BemContext.GetInstance().mInfo.currentGameCode.Equals("solophom")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solosam")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmndc")
            || BemContext.GetInstance().mInfo.currentGameCode.Equals("solotienlenmn"))
		{
			posNeedInvite = new int[1];
		}
		
		for (int i = 0; i < posNeedInvite.Length; i ++)
		{
			int pos = posNeedInvite[i];

			GameObject avt = (GameObject)mapClientPosToAvatar[pos];
			GameObject invite = (GameObject)mapClientPosToInvite[pos];

			invite.SetActive(! avt.activeSelf);
		}
	}
	
	/// <summary>
	/// Hands the current host name to each avatar, which decides for itself whether to show the
	/// host icon; call it again whenever mHostName changes.
	/// </summary>
	protected void CheckShowHostIcon()
    {
		foreach (GameObject goAvatar in mapClientPosToAvatar.Values)
        {
			AvatarScript control = goAvatar.GetComponent<AvatarScript>();
			control.CheckShowHostIcon(mHostName);
		}
	}
	
	/// <summary>
	/// Hosting is decided by comparing the logged-in username with mHostName, which is empty until
	/// it is set elsewhere.
	/// </summary>
	protected bool AmIHost()
    {
		if (BemContext.GetInstance().mInfo.username == mHostName)
        {
			return true;
		}
        
        return false;
	}

    /// <summary>
    /// Ready marks only matter between rounds, so updates that arrive during play are dropped.
    /// </summary>
    protected virtual void PlayerChangeReadyStatus(string username, bool ready)
    {
        if (mGamePlaying)
        {
            return;
        }

        int clientPos = GetClientPositionFromUsername(username);

        GameObject goAvt = (GameObject)mapClientPosToAvatar[clientPos];
        AvatarScript control = goAvt.GetComponent<AvatarScript>();

        control.SetReady(ready);
    }

    protected void SetNameOnAvatar(string username)
    {
        int clientPos = GetClientPositionFromUsername(username);
        GameObject goAvt = (GameObject)mapClientPosToAvatar[clientPos];

        if (goAvt == null)
            return;

        AvatarScript control = goAvt.GetComponent<AvatarScript>();
        control.SetNameOnAvatar();
    }

    protected void SetStatusOnAvatar(string username, string strStt)
    {
        int clientPos = GetClientPositionFromUsername(username);
        GameObject goAvt = (GameObject)mapClientPosToAvatar[clientPos];

        if (goAvt == null)
            return;

        AvatarScript control = goAvt.GetComponent<AvatarScript>();
        control.SetStatus(strStt);
    }

    /// <summary>
    /// Keeps three copies of a balance in step: the avatar label, the BasePlayer object and, for
    /// the local seat 6, the account balance in the shared context.
    /// </summary>
    protected void UpdatePlayerBalance(int clientPos, long balance)
    {
        GameObject goAvt = (GameObject)mapClientPosToAvatar[clientPos];

        if (goAvt == null)
            return;

        AvatarScript control = goAvt.GetComponent<AvatarScript>();
        control.SetKoin(balance);

        //update player info
        BasePlayer bp = GetPlayer(clientPos);
        bp.balance = balance;

        if (clientPos == 6)
        {
            //update my balance
            BemContext.GetInstance().mInfo.SetBalance(balance);
        }
    }

    /// <summary>
    /// Selection of InviteClick
    /// </summary>
    /// <param name="tag"></param>
    protected void SelectionInviteClick(System.Object tag)
    {
        // The tag is the username placed in each invite entry by the EVENT_INVITE_PLAYER handler.
        string username = (string)tag;
        Debug.Log("------------ Invite : " + username);
        BemContext.GetInstance().session.InvitePlayer(username);
    }

    protected void TablePasswordSet(string pwd)
    {
        BemContext.GetInstance().session.SetTablePwd(pwd);
    }

    protected void SelectionSetPlayerClick(System.Object tag)
    {
        int number = (int)tag;
        BemContext.GetInstance().session.SetNumPlayer(number);
    }

    protected void SelectionKickPlayerClick(System.Object tag)
    {
        string username = (string)tag;
        BemContext.GetInstance().session.KickPlayer(username);
    }

    /// <summary>
    /// Offers the host a list of players to kick, labelled by screen name or by username when the
    /// screen name is empty. The local user is skipped, so a list that holds only the host opens
    /// nothing.
    /// </summary>
    protected void ShowKickDialog(ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0)
        {
            return;
        }

        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null)
            return;

        List<ActionItem> list = new List<ActionItem>();
        foreach (BasePlayer bp in lstPlayer)
        {
            string dname = bp.screenName;
            // không show cho thằng host
            if (bp.username == BemContext.GetInstance().mInfo.username)  // me la host
            {
                continue;
            }

            if (dname == null || dname == string.Empty)
            {
                dname = bp.username;
            }

            {
                // The display text is what the panel shows, while the username is the tag that
                // SelectionKickPlayerClick sends to the server.
                ActionItem item = new ActionItem(-1, dname, bp.username);
                list.Add(item);
            }
        }

        if (list.Count == 0)
        {
            return;
        }

        UnityEngine.Object prefabObj = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)prefabObj);
        PanelSelection script = go.GetComponent<PanelSelection>();
        script.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate(SelectionKickPlayerClick);
        script.SetListActionItem("Kick người chơi", list);
    }

    /// <summary>
    /// Handles a local chat after the base class has processed it. A message of the form
    /// "Action_&lt;name&gt;@&lt;username&gt;" becomes an action from seat 6 to that user's seat,
    /// and anything else becomes a bubble over seat 6.
    /// </summary>
    public override void Player6hChat(string msg)
    {
        base.Player6hChat(msg);
        if (msg.StartsWith("Action_") && msg.Contains("@"))
        {
            // Splits at the first '@'. For "Action_kiss@bob", pos is 11, so action is
            // "Action_kiss" and dname is "bob".
            int pos = msg.IndexOf("@");
            string action = msg.Substring(0, pos);
            string dname = msg.Substring(pos + 1, msg.Length - pos - 1);

            Debug.Log("chat action = " + action + " " + dname);

            int clientPos = GetClientPositionFromUsername(dname);
            mEffect.AddChatAction(6, clientPos, action);
        }
        else if (mEffect != null)
        {
            mEffect.AddChatToPos(6, msg);
        }
    }
    #region message process
    /// <summary>
    /// The base class handles each event first, then this switch decodes the payloads for four-seat
    /// tables; ids not listed fall through and are ignored.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case BemEvent.EVENT_GET_BALANCE: // update balance
                {
                    // The int vector carries the normal balance at index 0 and the VIP balance at
                    // index 1. Both are stored and then the local avatar is refreshed.
                    CommonVectorValue val = (CommonVectorValue)kEvent.dataObject;
                    //update balance
                    long balance = val.lstIntValue[0];
                    long balanceVip = val.lstIntValue[1];

                    Debug.Log("Balance = " + balance + "  " + balanceVip);
                    BemContext.GetInstance().mInfo.balance = balance;
                    BemContext.GetInstance().mInfo.balanceVip = balanceVip;
                    UpdatePlayerBalance(6, BemContext.GetInstance().mInfo.GetBalance());

                    break;
                }
            case BemEvent.EVENT_GAME_GET_HELP: // Show help
                {
                    CommonString cStr = (CommonString)kEvent.dataObject;
                    string help = cStr.value;
                    Debug.Log("Help=" + help);
                    ShowGameHelpBox(help);
                    break;
                }

            case BemEvent.EVENT_SWITCH_TABLE: //show toast
            case BemEvent.EVENT_CANT_PLAY_ANYMORE:
                {
                    CommonString cStr = (CommonString)kEvent.dataObject;
                    ShowToastMessage(cStr.value);
                    break;
                }


            case BemEvent.EVENT_PLAYER_READY: //thay doi trang thai ready
                {
                    // The two lists run in parallel: username i goes with status i, and status 1
                    // means ready. The loop runs over the int list's length, so the string list
                    // must be at least as long.
                    CommonVectorValue cVal = (CommonVectorValue)kEvent.dataObject;
                    List<long> listInt = cVal.lstIntValue;
                    List<string> listStr = cVal.lstStringValue;

                    long count = listInt.Count;
                    for (int i = 0; i < count; i ++)
                    {
                        string username = listStr[i];
                        int status = (int)listInt[i];
                        PlayerChangeReadyStatus(username, status == 1);
                    }
                    break;
                }

            case BemEvent.EVENT_IDLE_TIME: // chi chơi nhanh
                {
                    // Index 0 is the mode flag, where 1 means quick play, and index 1 is the
                    // seconds per turn. Both the toast and every avatar countdown use that time.
                    CommonVectorValue val = (CommonVectorValue)kEvent.dataObject;
                    List<long> listInt = val.lstIntValue;

                    long status = listInt[0]; // == 1 : chi choi nhanh
                    long time = listInt[1];

                    if (status == 1)
                    {
                        ShowToastMessage(string.Format("Chế độ chơi nhanh, {0}s/lượt", time));
                        mQuickPlay = true;
                    }
                    else
                    {
                        ShowToastMessage(string.Format("Chế độ chơi thường, {0}s/lượt", time));
                        mQuickPlay = false;
                    }
                    SetAvatarRunTime(time);
                    break;
                }

            case BemEvent.EVENT_CHAT_RECEIVE: // chat
                {
                    // Index 0 is the sender's username and index 1 is the text. Action messages
                    // are split in the same way as in Player6hChat but come from the sender's
                    // seat.
                    CommonVectorValue val = (CommonVectorValue)kEvent.dataObject;
                    List<string> listStr = val.lstStringValue;

                    string username = listStr[0];
                    string msg = listStr[1];
                    int clientPos = GetClientPositionFromUsername(username);

                    if (msg.StartsWith("Action_") && msg.Contains("@"))
                    {
                        int pos = msg.IndexOf("@");
                        string action = msg.Substring(0, pos);
                        string dname = msg.Substring(pos + 1, msg.Length - pos - 1);

                        Debug.Log("chat action = " + action + " " + dname);

                        int targetClientPos = GetClientPositionFromUsername(dname);
                        mEffect.AddChatAction(clientPos, targetClientPos, action);
                    }
                    else if (mEffect != null && clientPos != 6)
                    {
                        mEffect.AddChatToPos(clientPos, msg);
                    }

                    break;
                }
            case BemEvent.EVENT_INVITE_PLAYER: // show panel invite
                {
                    // Free players arrive as string pairs (username, display name) at indices 2i
                    // and 2i+1, with the balance at int index i. The loop stops when the string
                    // pairs run out.
                    CommonVectorValue val = (CommonVectorValue)kEvent.dataObject;
                    List<string> listStr = val.lstStringValue;
                    List<long> listInt = val.lstIntValue;

                    List<ActionItem> list = new List<ActionItem>();
                    int counter = 10;
                    for (int i = 0; i < listInt.Count; i++)
                    {
                        if ((i * 2) >= listStr.Count)
                        {
                            break;
                        }

                        string username = listStr[(i * 2)];
                        string dname = listStr[(i * 2) + 1];
                        if (dname == null || dname == string.Empty)
                        {
                            dname = username;
                        }

                        long balance = listInt[i];
                        string strUnit = "Xu";
                        // Any VIP game code shows balances in Chip, and other games show Xu.
                        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("vip"))
                        {
                            strUnit = "Chip";
                        }

                        string text = String.Format("{0} - {1} {2}", dname, BemUtil.FormatCurrencyAndRoundUp(balance), strUnit);
                        ActionItem item = new ActionItem(-1, text, username);
                        list.Add(item);

                        // Stops after the entry at i = 9 is added, so the list never holds more
                        // than 10 players.
                        if (i >= (counter - 1)) // chi show max 10 tai khoan 
                        {
                            break;
                        }
                    }
                    // An empty list means nobody is free to invite, so a toast is shown instead of
                    // an empty panel.
                    if (list.Count > 0)
                    {
                        GameObject uiRoot = GameObject.Find("UI Root");
                        if (uiRoot == null)
                            return;

                        UnityEngine.Object prefabObj = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
                        GameObject go = NGUITools.AddChild(uiRoot, (GameObject)prefabObj);
                        PanelSelection script = go.GetComponent<PanelSelection>();
                        script.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate(SelectionInviteClick);
                        script.SetListActionItem("Mời chơi", list);
                    }
                    else
                    {
                        ShowToastMessage("Không có người chơi rảnh");
                    }
                    break;
                }
        }
    }
    #endregion
}
