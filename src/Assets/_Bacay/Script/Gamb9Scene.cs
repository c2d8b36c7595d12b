/*
 * Base class for a nine-seat table scene. It keeps hashtables that map server seats to client
 * seats, and client seats to avatar and invite objects. It builds the action panel and turns
 * server events, chat and host-menu choices into avatar updates, popups and session requests.
 * Start must run SetupLayout before any seat lookup, because nearly every method indexes these
 * maps by client position. Client position 0 (POS_6H) is the seat whose balance is written back
 * into the session's own balance. Subclasses supply the player lookup and the username-to-seat
 * lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using bem.com;
using bem.proto;
using UnityEngine;

public abstract class Gamb9Scene : GambCommon {
    /// <summary>
    /// Id given to the leave-table confirm box; ConfirmBoxClose compares the returned id against
    /// it.
    /// </summary>
    private const int BOX_CONFIRM_QUIT = 1;
    public const int DEPTH_ACTION_PANEL = 20;
    /// <summary>
    /// Client seat of the local player. Clicking it opens nothing, and balance updates for it are
    /// copied into the session info.
    /// </summary>
    public const int POS_6H = 0;
    /// <summary>
    /// Set by subclasses; while true, ready-status changes are ignored.
    /// </summary>
    protected bool mGamePlaying;
    /// <summary>
    /// mMePlaying decides whether leaving the table needs confirmation. mQuickPlay mirrors the
    /// server's fast-mode flag and is flipped by host button 5.
    /// </summary>
    protected bool mMePlaying = false, mQuickPlay  = false;
    protected EffectPanel mEffect;
    protected ActionButtonGroup mActionBtnGroup = null;
    protected abstract BasePlayer GetPlayer(int clientPos);
    protected abstract int GetClientPositionFromUsername(String username);
    /// <summary>
    /// Filled by CalculateGamePostionMapping and rebuilt from scratch on each call.
    /// </summary>
    protected Hashtable mapServerPosToClientPos = new Hashtable();
    /// <summary>
    /// Keys are client seats 0 to 8 (boxed ints) and values are avatar GameObjects. A missing key
    /// reads back as null through the Hashtable indexer.
    /// </summary>
    protected Hashtable mapClientPosToAvatar = new Hashtable();
    /// <summary>
    /// Keys are client seats 1 to 8 only. Seat 0 has no invite button, so callers must not look it
    /// up.
    /// </summary>
    protected Hashtable mapClientPosToInvite = new Hashtable();
    protected String mHostName = string.Empty;

    public override void Start () {
        base.Start ();
        SetupLayout ();
    }

    protected virtual void SetupLayout () {
        // Binds scene objects Avatar1..Avatar9 to seats 0..8; each must exist or GetComponent
        // fails. Hashtable.Add throws on a repeated key, so this layout can only be built once per
        // instance.
        for (int i = 0; i <= 8; i++) {
            GameObject goAvatar = GameObject.Find ("Avatar" + (i + 1));
            goAvatar.GetComponent<AvatarScript> ().SetCallBack(new AvatarCallback(ClickOnAvatar));
            mapClientPosToAvatar.Add(i, goAvatar);
        }
        // Seat i uses the object named Invite(i+1), so seat 1 is Invite2 and seat 8 is Invite9.
        for (int i = 1; i <= 8; i++) {
            GameObject goInvite = GameObject.Find ("Invite" + (i + 1));
            mapClientPosToInvite.Add(i, goInvite);
        }
        GameObject uiRoot = GameObject.Find ("UI Root");
        // Creates a dedicated child panel under UI Root at depth 20 to host the ActionButtonGroup.
        GameObject panelActionHost = NGUITools.AddChild (uiRoot);
        panelActionHost.name = "PanelGameAction";
        UIPanel up = panelActionHost.AddComponent<UIPanel> ();
        up.depth = DEPTH_ACTION_PANEL;
        //Add action button group
        mActionBtnGroup = panelActionHost.AddComponent<ActionButtonGroup> ();
        // Default turn timer of 15 seconds, raised to 20 for the lieng9p game code. Event 29 can
        // later replace it.
        float timePlay = 15f;
        if(BemContext.GetInstance().mInfo.currentGameCode.Equals("lieng9p"))
        {
            timePlay = 20f;
        }
        Debug.Log("------ set time:" + timePlay);
        SetAvatarRunTime (timePlay);
        // A stored time-play event is fed back through OnDispatch, so its turn time reaches the
        // avatars now that they exist.
        if (StaticData.kEventTimePlay != null) {
            OnDispatch (StaticData.kEventTimePlay);
        }
    }

    /// <summary>
    /// Rotates the nine server seats so the local player's server seat becomes client seat 0 and
    /// the others follow in order. Server seat (s + k) mod 9 maps to client seat k. Example with
    /// serverPosOf6h = 3: 3→0, 4→1 … 8→5, 0→6, 1→7, 2→8.
    /// </summary>
    protected void CalculateGamePostionMapping(int serverPosOf6h)
    {
        int[] listPosServer = new int[]{0,1,2,3,4,5,6,7,8};
        int nLength = listPosServer.Length;
        int posServer6h = 0;
        int indexOf6h = 0;
        // Finds where the local seat sits in the list. If serverPosOf6h is outside 0..8, both
        // values stay 0 and the mapping becomes identity.
        for (int i = 0; i < nLength; i++) {
            int posServer = listPosServer[i];
            if(posServer == serverPosOf6h)
            {
                posServer6h = posServer;
                indexOf6h = i;
            }
        }
        mapServerPosToClientPos.Clear();
        mapServerPosToClientPos.Add(posServer6h, POS_6H);
        for (int i = 1; i <= nLength - 1; i++) {
            int index = indexOf6h + i;
            // Wraps past the end of the list: index 9 becomes 0, index 10 becomes 1.
            if(index > nLength - 1)
            {
                index -= nLength;
            }
            int posServer = listPosServer[index];
            int posClient = listPosServer[i];
            mapServerPosToClientPos.Add(posServer, posClient);
        }
    }

    /// <summary>
    /// Opens a player-info popup for another seat, passing that avatar's texture and whether the
    /// local user is host. Chat typed in the popup goes through Player6hChat.
    /// </summary>
    protected void ClickOnAvatar(int clientPos)
    {
        if (clientPos == POS_6H) {
            return;
        }
        BasePlayer bp = GetPlayer (clientPos);
        if(bp != null)
        {
            GameObject uiRoot = GameObject.Find ("UI Root");
            if (uiRoot == null) {
                return;
            }
            UnityEngine.Object res2 = Resources.Load("PanelPlayerInfo", typeof(UnityEngine.Object));
            GameObject player = NGUITools.AddChild(uiRoot, (GameObject)res2);
            GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
            AvatarScript avtScript = go.GetComponent<AvatarScript> ();
            Texture2D tt = avtScript.textureAvt;
            PanelPlayerInfo p = player.GetComponent<PanelPlayerInfo>();
            p.SetPlayerInfo(bp, AmIHost(), tt);
            p.callback = new PanelPlayerInfo.PanelChatDelegate(Player6hChat);
        }
    }

    protected virtual void HideAllAvatar()
    {
        Debug.Log ("--------hide all avatar");
        // Deactivates every avatar but keeps its data and its hashtable entry.
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            if(go != null)
            {
                go.SetActive(false);      
            }
        }
    }

    protected void SetAvatarRunTime(float time)
    {
        // Sets the turn-timer length on every avatar. It is called at setup and whenever event 29
        // changes the play mode.
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            if(go != null)
            {
                AvatarScript avatar = go.GetComponent<AvatarScript >();
                avatar.SetTotalTimeRun(time);
            }
        }
    }
    protected void StopAllAvatarRunTime()
    {
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            if(go != null)
            {
                AvatarScript avatar = go.GetComponent<AvatarScript >();
                avatar.StopTimeCircle();
            }
        }
    }
    
    protected void StartAvatarRunTime(int clientPos)
    {
        // Matches on the avatar's own gamePos field rather than the hashtable key, so it relies on
        // SetAvatarInfo having stored the seat.
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            if(go != null)
            {
                AvatarScript avatar = go.GetComponent<AvatarScript >();
                if(avatar.gamePos == clientPos)
                {
                    avatar.RunTimeCicle();
                }
            }
        }
    }
    
    protected void StopAvatarRunTime(int clientPos)
    {
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            if(go != null)
            {
                AvatarScript avatar = go.GetComponent<AvatarScript >();
                if(avatar.gamePos == clientPos)
                {
                    avatar.StopTimeCircle();
                }
            }
        }
    }

    /// <summary>
    /// During a hand, the user must confirm through a penalty warning before leaving. Otherwise the
    /// session leaves at once and the table list scene loads.
    /// </summary>
    protected override void ProcessRequestLeaveTable()
    {
        if (mMePlaying) {
            ShowConfirmBox(BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?", "Rời bàn");
        }
        else  {
            BemContext.GetInstance ().session.LeaveTable ();
            ShowLoadingBox ();
            Application.LoadLevel ("SceneTables");
        }
    }

    public void ConfirmBoxClose(int boxId, Boolean yesClick)
    {
        // Other box ids and a "no" answer do nothing, so the player stays at the table.
        if (boxId == BOX_CONFIRM_QUIT) {
            if (yesClick) {
                BemContext.GetInstance ().session.LeaveTable ();
                ShowLoadingBox ();
                Application.LoadLevel ("SceneTables");
            }
        }
    }

    /// <summary>
    /// Shows a player's data on the avatar at bp.clientPos and activates it. The host icon is reset
    /// here; the parameterless CheckShowHostIcon reapplies it with mHostName.
    /// </summary>
    protected void ShowInfoOnAvatar(BasePlayer bp)
    {
        GameObject go = (GameObject)mapClientPosToAvatar[bp.clientPos];
        if (go != null) {
            go.SetActive (true);      
            AvatarScript avatarScript = go.GetComponent<AvatarScript>();
            avatarScript.SetAvatarInfo(bp.clientPos, bp.screenName, bp.username, bp.avatarName, bp.balance, bp.vipLevel, bp.gender);
            avatarScript.CheckShowHostIcon(string.Empty);
            // In the baucua game the local seat's avatar is filled in but then hidden again.
            if(bp.clientPos == POS_6H && BemContext.GetInstance().mInfo.currentGameCode.Equals("baucua"))
            {
                go.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Also activates the avatar, so setting money can reveal a hidden seat.
    /// </summary>
    protected void setMoneyAvatar(int clientPos, long money)
    {
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        if (go != null) {
            go.SetActive (true);      
            AvatarScript avatarScript = go.GetComponent<AvatarScript> ();
            avatarScript.SetKoin (money);
            Debug.Log("---------> "+ money + " | " + clientPos);
        }
    }

    /// <summary>
    /// Returns a seat's position for placing effects. Seats 0, 1, 4, 5 and 8 use the avatar's local
    /// position as is. Seats 2 and 3 add the right anchor's offset, and seats 6 and 7 add the left
    /// anchor's offset. An unknown seat or a missing avatar gives (0,0). The Vector3 is converted
    /// to Vector2, so z is dropped.
    /// </summary>
    public Vector2 GetAvatarScreenPosition(int clientPos)
    {
        if (clientPos == 0 || clientPos == 1 || clientPos == 4 || clientPos == 5 || clientPos == 8) {
            GameObject avatar = (GameObject)mapClientPosToAvatar [clientPos];
            if (avatar == null) {
                return new Vector2 (0, 0);
            }
            return avatar.transform.localPosition;
        }
        else if(clientPos == 2 || clientPos == 3)
        {
            UIAnchor ua = transform.Find ("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();
            GameObject avatar = (GameObject)mapClientPosToAvatar [clientPos];
            if (avatar == null) {
                return new Vector2 (0, 0);
            }
            return avatar.transform.localPosition + ua.transform.localPosition;
        }
        else if(clientPos == 6 || clientPos == 7)
        {
            UIAnchor ua = transform.Find ("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();
            GameObject avatar = (GameObject)mapClientPosToAvatar [clientPos];
            if (avatar == null) {
                return new Vector2 (0, 0);
            }
            return avatar.transform.localPosition + ua.transform.localPosition;
        }
        return new Vector2 (0, 0);
    }

    /// <summary>
    /// Handles host menu buttons: 4 picks a player count, 3 sets a password and 5 toggles quick
    /// play. Any other id is only logged.
    /// </summary>
    protected virtual void ButtonActionHostClick(int btnId)
    {
        Debug.Log ("----------- Button Action Host Gamb4 Click: " + btnId);
        if (btnId == 4) {
            GameObject uiRoot = GameObject.Find ("UI Root");
            if (uiRoot == null) {
                return;
            }
            List<ActionItem> listNumPlayer = new List<ActionItem>();
            // Offers 2, 3 and 4 players. Each item's tag is the int count that
            // SelectionSetPlayerClick casts back.
            for(int i = 2;i <= 4;i++)
            {
                listNumPlayer.Add(new ActionItem(-1, i + " người chơi", i));
            }
            UnityEngine.Object resInviteMenu = Resources.Load("PanelSelection", typeof(UnityEngine.Object));
            GameObject inviteMenu = NGUITools.AddChild(uiRoot, (GameObject)resInviteMenu);
            PanelSelection s = inviteMenu.GetComponent<PanelSelection>();
            s.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate(SelectionSetPlayerClick);
            s.SetListActionItem ("Số người chơi", listNumPlayer);
        }
        else if (btnId == 3) {
            GameObject uiRoot = GameObject.Find ("UI Root");
            if (uiRoot == null) {
                return;
            }
            UnityEngine.Object resPass = Resources.Load("PanelPassword", typeof(UnityEngine.Object));
            GameObject panelPass = NGUITools.AddChild(uiRoot, (GameObject)resPass);
            PanelPassword p = panelPass.GetComponent<PanelPassword>();
            p.mPasswordInputDone = new PanelPassword.PasswordInputDoneDelegate(TablePasswordSet);
            p.SetTitle("Mật khẩu");
        }
        else if(btnId == 5)
        {
            // Flips the local flag first, then sends the new value to the server.
            mQuickPlay = !mQuickPlay;
            BemContext.GetInstance().session.SetQuickPlayMode(mQuickPlay);
        }
    }

    protected void ShowHostActionMenu()
    {
        // The host menu is parented to PanelPopup/AnchorRight. Without that object no menu is
        // shown.
        GameObject popupAnchor = GameObject.Find ("PanelPopup/AnchorRight");
        if (popupAnchor == null) {
            return;
        }
        UnityEngine.Object resHostMenu = Resources.Load("PanelHostMenu", typeof(UnityEngine.Object));
        GameObject hostMenu = NGUITools.AddChild(popupAnchor, (GameObject)resHostMenu);
        PanelHostMenu s = hostMenu.GetComponent<PanelHostMenu>();
        s.callback = new PanelHostMenu.HostMenuClickDelegate (ButtonActionHostClick);
    }

    /// <summary>
    /// Stops the seat's timer, clears and hides its avatar, then updates the invite buttons so the
    /// emptied seat shows an invite.
    /// </summary>
    protected void PlayerLeaveTable(int clientPos)
    {
        StopAvatarRunTime (clientPos);
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        if (go != null) {
            go.GetComponent<AvatarScript>().ClearAvatar();
            go.SetActive (false);      
        }
        CheckShowInvite ();
    }

    protected virtual void CheckShowInvite()
    {
        // For seats 1 to 8, an invite button is visible exactly when that seat's avatar is
        // inactive.
        List<int> listAvatar = new List<int>{1,2,3,4,5,6,7,8};
        foreach (int i in listAvatar) {
            GameObject goAvatar = (GameObject)mapClientPosToAvatar[i];
            GameObject go = (GameObject)mapClientPosToInvite[i];
            go.SetActive(!goAvatar.activeSelf);
        }
    }

    protected virtual void CheckShowHostIcon()
    {
        // Passes the current host name to every avatar; each AvatarScript decides whether to show
        // the icon.
        foreach (GameObject go in mapClientPosToAvatar.Values) {
            AvatarScript avatar = go.GetComponent<AvatarScript >();
            avatar.CheckShowHostIcon(mHostName);
        }
    }

    protected Boolean AmIHost()
    {
        if (BemContext.GetInstance().mInfo.username == mHostName) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ready flags only change between hands; while mGamePlaying is true the call returns at once.
    /// </summary>
    protected virtual void PlayerChangeReadyStatus(String username, Boolean ready)
    {
        if (mGamePlaying) {
            return;
        }
        int clientPos = GetClientPositionFromUsername (username);
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        AvatarScript avtScript = go.GetComponent<AvatarScript> ();
        avtScript.SetReady(ready);
    }

    protected void SetNameOnAvatar(String username)
    {
        int clientPos = GetClientPositionFromUsername (username);
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        if (go == null) {
            return;
        }
        AvatarScript avtScript = go.GetComponent<AvatarScript> ();
        avtScript.SetNameOnAvatar();
    }
    
    protected void SetStatusOnAvatar(String username, String strStt)
    {
        int clientPos = GetClientPositionFromUsername (username);
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        if (go == null) {
            return;
        }
        AvatarScript avtScript = go.GetComponent<AvatarScript> ();
        avtScript.SetStatus(strStt);
    }
    
    /// <summary>
    /// Updates the avatar label and the cached BasePlayer balance. For seat 0 it also updates the
    /// session's own balance.
    /// </summary>
    public virtual void UpdatePlayerBalance(int clientPos, long balance)
    {
        GameObject go = (GameObject)mapClientPosToAvatar[clientPos];
        if (go == null) {
            return;
        }
        AvatarScript avtScript = go.GetComponent<AvatarScript> ();
        avtScript.SetKoin (balance);
        BasePlayer bp = GetPlayer (clientPos);
        if(bp != null)
        {
            bp.balance = balance;
        }
        if (clientPos == POS_6H) {
            BemContext.GetInstance().mInfo.balance = balance;
        }
    }

    protected void SelectionInviteClick(object tag)
    {
        // The tag is the username that event 141 stored on each invite item.
        String uname = (String)tag;
        Debug.Log ("------------ Invite : " + uname);
        BemContext.GetInstance().session.InvitePlayer (uname);
    }

    protected void TablePasswordSet(String pwd)
    {
        BemContext.GetInstance ().session.SetTablePwd (pwd);
    }
    
    protected void SelectionSetPlayerClick(object tag)
    {
        // The tag is the int player count set in ButtonActionHostClick; the cast fails for any
        // other type.
        int numPlayer = (int)tag;
        BemContext.GetInstance().session.SetNumPlayer (numPlayer);
    }

    protected void SelectionKickPlayerClick(object tag)
    {
        // The tag is the username that ShowKickDialog stored on each item.
        String uname = (String)tag;
        BemContext.GetInstance().session.KickPlayer (uname);
    }

    /// <summary>
    /// Builds a kick list from the given players. It leaves out the local user and shows the
    /// username when the screen name is null or empty. No popup opens when the list ends up empty.
    /// </summary>
    protected void ShowKickDialog(ArrayList lstPlayer)
    {
        if (lstPlayer == null || lstPlayer.Count == 0) {
            return;
        }
        GameObject uiRoot = GameObject.Find ("UI Root");
        if (uiRoot == null) {
            return;
        }
        List<ActionItem> items = new List<ActionItem> ();
        foreach (BasePlayer bp in lstPlayer) {
            String screenName = bp.screenName;
            if(bp.username == BemContext.GetInstance().mInfo.username)
            {
                continue;
            }
            if(screenName == null || screenName == string.Empty)
            {
                screenName = bp.username;
            }
            items.Add(new ActionItem(-1, screenName, bp.username));
        }
        if (items.Count == 0) {
            return;
        }
        UnityEngine.Object resInviteMenu = Resources.Load ("PanelSelection", typeof(UnityEngine.Object));
        GameObject inviteMenu = NGUITools.AddChild (uiRoot, (GameObject)resInviteMenu);
        PanelSelection s = inviteMenu.GetComponent<PanelSelection> ();
        s.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate (SelectionKickPlayerClick);
        s.SetListActionItem ("Mời chơi", items);
    }


    /// <summary>
    /// Local chat from the player-info popup. A message like "Action_kiss@bob" is split at the
    /// first '@' into action "Action_kiss" and target "bob", then animated from seat 0 to bob's
    /// seat. Other text is shown as a bubble at seat 0.
    /// </summary>
    public override void Player6hChat (String msg)
    {
        base.Player6hChat (msg);
        if (msg.StartsWith ("Action_") && msg.Contains ("@")) {
            int ix = msg.IndexOf ("@");
            string action = msg.Substring (0, ix);
            string uname = msg.Substring (ix + 1, msg.Length - ix - 1);
            Debug.Log ("chat action = " + action + " " + uname);
            int clientPos = GetClientPositionFromUsername (uname);
            //Show effect
            mEffect.AddChatAction (0, clientPos, action);
        } else if (mEffect != null) {
            mEffect.AddChatToPos (0, msg);
        }
    }
    
    /// <summary>
    /// Lets the base class handle the event first, then reacts to the table-specific event ids
    /// below.
    /// </summary>
    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch (kEvent);
        switch (kEvent.eventId) {
            case 32:
            {
                // Value 0 is the normal balance and value 1 is the VIP balance. Both are stored in
                // the session before seat 0's label is refreshed.
                CommonVectorValue bean = (CommonVectorValue)kEvent.dataObject;
                long balance = bean.lstIntValue[0];
                long balanceVip = bean.lstIntValue[1];
                Debug.Log("Balance = " + balance + "  " + balanceVip);
                BemContext.GetInstance().mInfo.balance = balance;
                BemContext.GetInstance().mInfo.balanceVip = balanceVip;
                UpdatePlayerBalance(POS_6H, BemContext.GetInstance().mInfo.GetBalance());
                break;
            }
            case 345:
            {
                CommonString help = (CommonString)kEvent.dataObject;
                string str = help.value;
                Debug.Log("Help="+str);
                ShowGameHelpBox(str);
                break;
            }
            case 9:
            case 10:
            {
                // Events 9 and 10 both carry a single string that is shown as a toast.
                CommonString help = (CommonString)kEvent.dataObject;
                ShowToastMessage(help.value);
                break;
            }
            case 11: {
                // Parallel lists: string i is a username and int i its ready flag, where 1 means
                // ready. The loop count comes from the int list.
                CommonVectorValue commonbean = (CommonVectorValue)kEvent.dataObject;
                List<long> llIntVal = commonbean.lstIntValue;
                List<string> lstStrVal = commonbean.lstStringValue;
                long nPlayer = llIntVal.Count;
                for (int i = 0; i < nPlayer; i++) {
                    string uname = lstStrVal[i];
                    int ready = (int) llIntVal[i];
                    PlayerChangeReadyStatus (uname, ready == 1);
                }
                break;
            }
            case 29: 
            {
                // Value 0 is the fast-mode flag (1 means fast) and value 1 is the seconds per
                // turn. The toast and mQuickPlay follow the flag, and every avatar timer gets the
                // new length.
                CommonVectorValue commonbean = (CommonVectorValue)kEvent.dataObject;
                List<long> llIntVal = commonbean.lstIntValue;
                long fastMode = llIntVal[0];
                long timePlay = llIntVal[1];
                if(fastMode == 1)
                {
                    ShowToastMessage(string.Format("Chế độ chơi nhanh, {0}s/lượt", timePlay));
                    mQuickPlay = true;
                }   
                else
                {
                    ShowToastMessage(string.Format("Chế độ chơi thường, {0}s/lượt", timePlay));
                    mQuickPlay = false;
                }
                SetAvatarRunTime(timePlay);
                break;
            }
            case 16: {
                // String 0 is the sender's username and string 1 the message. Action messages
                // animate from the sender to the target named after '@'.
                CommonVectorValue commonbean = (CommonVectorValue)kEvent.dataObject;
                List<string> lstStrVal = commonbean.lstStringValue;
                string uname = lstStrVal [0];
                string msg = lstStrVal [1];
                int clientPos = GetClientPositionFromUsername (uname);
                if (msg.StartsWith ("Action_") && msg.Contains ("@")) {
                    int ix = msg.IndexOf ("@");
                    string action = msg.Substring (0, ix);
                    string uname2 = msg.Substring (ix + 1, msg.Length - ix - 1);
                    Debug.Log ("chat action = " + action + " " + uname2);
                    int clientPos2 = GetClientPositionFromUsername (uname2);
                    //Show effect
                    mEffect.AddChatAction (clientPos, clientPos2, action);
                } else if (mEffect != null && clientPos != POS_6H) {
                    mEffect.AddChatToPos (clientPos, msg);
                }
                break;
            }
                
            case 141 : {
                // Free-player list for invites. Strings come in pairs (username, display name) and
                // int i is that player's balance. An empty display name falls back to the
                // username.
                CommonVectorValue commonbean = (CommonVectorValue)kEvent.dataObject;
                List<string> lstStrVal = commonbean.lstStringValue;
                List<long> llIntVal = commonbean.lstIntValue;

                List<ActionItem> items = new List<ActionItem> ();
                // Caps the menu at 10 entries.
                int playerCount = 10;
                for (int i = 0; i < llIntVal.Count; i++) {
                    // Stops when the string pairs run out. Example: 3 balances with 4 strings
                    // gives 2 items, because i = 2 needs string index 4.
                    if(i*2 >= lstStrVal.Count)
                    {
                        break;
                    }
                    string uname = lstStrVal [i*2];
                    string dname = lstStrVal [i*2+1];
                    if(dname == null || dname == string.Empty)
                    {
                        dname = uname;
                    }
                    long bl = llIntVal[i];
                    string ss = string.Format("{0} - {1} Xu", dname, BemUtil.FormatCurrency(bl));
                    ActionItem ai = new ActionItem (-1,ss, uname);
                    items.Add (ai);
                    if(i >= playerCount -1)
                    {
                        break;
                    }
                }
                if (items.Count > 0) {
                    GameObject uiRoot = GameObject.Find ("UI Root");
                    if (uiRoot == null) {
                        // This return leaves OnDispatch entirely, not just the switch.
                        return;
                    }
                    UnityEngine.Object resInviteMenu = Resources.Load ("PanelSelection", typeof(UnityEngine.Object));
                    GameObject inviteMenu = NGUITools.AddChild (uiRoot, (GameObject)resInviteMenu);
                    PanelSelection s = inviteMenu.GetComponent<PanelSelection> ();
                    s.mSelectionItemClick = new PanelSelection.SelectionItemClickDelegate (SelectionInviteClick);
                    s.SetListActionItem ("Mời chơi", items);
                } else {
                    ShowToastMessage ("Không có người chơi rảnh");
                }
                break;
            }
        }
    }
}
