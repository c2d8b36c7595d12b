/*
 * Abstract base for nine-seat table game scenes on top of GambPokerBase. Start runs SetupLayout,
 * which caches nine avatar objects and eight invite buttons by client seat, adds an action panel
 * and sets the turn timer. Every other method reads those Hashtables, so they assume SetupLayout
 * has already run. CalculateGamePostionMapping rotates server seats so the local player lands at
 * client seat 0. OnDispatch turns server events into toasts, ready marks, turn-time changes, chat
 * bubbles and the invite list. Host menu buttons and popups send their requests through the
 * session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

/// <summary>
/// Subclasses provide the game rules. This class owns seat layout, avatars, host actions and the
/// shared event handling.
/// </summary>
public abstract class GamePoker5 : GambPokerBase {
	// ------ config layout
	// vi tri cua minh voi server
	public const int POS_6H = 0;

	// ------ config dialog
	const int BOX_CONFIRM_QUIT = 1;
	
	// ------ dialog event
	const int DEPTH_ACTION_PANEL = 20;

	// ------ cac lop con set vao
	protected bool mGamePlaying = false;
	/// <summary>
	/// Read by ProcessRequestLeaveTable: when true, leaving the table asks for confirmation first.
	/// </summary>
	protected bool mMePlaying = false;
	/// <summary>
	/// Flipped locally by host button 5 and overwritten by event 29 with the mode the server
	/// reports.
	/// </summary>
	protected bool mQuickPlay = false;

	protected EffectPanel mEffect = null;
	protected ActionButtonGroup mActionBtnGroup = null;

	// cac lop con set vao
	protected string mHostName = string.Empty;

	/// <summary>
	/// Keys are server seats 0-8 and values are client seats 0-8. It is rebuilt from scratch on
	/// each CalculateGamePostionMapping call.
	/// </summary>
	protected Hashtable mapServerPosToClientPos = new Hashtable();
	/// <summary>
	/// Keyed by client seat 0-8 through the SetupLayout loop index. Lookups of a missing key return
	/// null, and the cast passes that null through.
	/// </summary>
	protected Hashtable mapClientPosToAvatar = new Hashtable(); // map client position to avatar and invite
	/// <summary>
	/// Holds only seats 1-8, because seat 0 is the local player and never gets an invite button.
	/// </summary>
	protected Hashtable mapClientPosToInvite = new Hashtable(); // map client position to avatar and invite

	public override void Start() {
		base.Start();
		SetupLayout();
	}
	
	protected void SetupLayout() {
		// create avatar cachse
		for(int i = 0; i <= 8; i++) {
			// Seat i uses the object named Avatar(i+1). If the object is missing, Find returns
			// null and the next line throws.
			GameObject g_avatar = GameObject.Find("Avatar" + (i + 1).ToString()); // path to Avatar1 -> Avatar9 game obx
			AvatarScript s_avatar = g_avatar.GetComponent<AvatarScript>();
			s_avatar.SetCallBack(new AvatarCallback(this.ClickOnAvatar));
			this.mapClientPosToAvatar.Add(i, g_avatar);	// lay game ob Avatar1 ->Avatar9 Client Position = 0->8
		}

		// create invite cachse
		for(int i = 1; i <= 8; i++) {
			// Seat i uses Invite(i+1), so seats 1-8 map to Invite2-Invite9. A missing object is
			// stored as null.
			GameObject g_btn_invite = GameObject.Find("Invite" + (i + 1).ToString());
			this.mapClientPosToInvite.Add(i, g_btn_invite);
		}

		GameObject gob = GameObject.Find("UI Root");
		// The new child of UI Root gets its own UIPanel at depth DEPTH_ACTION_PANEL, and the
		// ActionButtonGroup is attached to it.
		GameObject gAction = NGUITools.AddChild(gob);
		gAction.name = "PanelGameAction";
		UIPanel uPanel = gAction.AddComponent<UIPanel>();
		uPanel.depth = DEPTH_ACTION_PANEL;


		this.mActionBtnGroup = gAction.AddComponent<ActionButtonGroup>();

		// Default turn length in seconds. Game code lieng9p gets 20, and bacaychuong or any other
		// code keeps 15.
		float time_play = 15f;
		switch (BemContext.GetInstance ().mInfo.currentGameCode) {
		case "bacaychuong":
			time_play = 15f;
			break;
		case "lieng9p":
			time_play = 20f;
			break;
		}
		Debug.Log ("------ set time:" + time_play);
		this.SetAvatarRunTime (time_play);
		// Replays a stored time-play event after the default is set, so a turn time received
		// earlier overrides the 15 or 20 seconds.
		if(StaticData.kEventTimePlay != null)
		{
			this.OnDispatch(StaticData.kEventTimePlay);
		}
	}

	/// <summary>
	/// Rotates the nine seats so serverPosOf6h becomes client seat 0 and the rest follow in
	/// clockwise order. For serverPosOf6h = 7 the map is 7→0, 8→1, 0→2, 1→3 and so on up to 6→8.
	/// </summary>
	protected void CalculateGamePostionMapping(int serverPosOf6h)
	{
		// server position
		int[] arrServerPos = new int[]{
			0,
			1,
			2,
			3,
			4,
			5,
			6,
			7,
			8,
		};

		int tableSize = arrServerPos.Length;
		
		// index position
		int posOf6h = 0;
		// If serverPosOf6h is outside 0-8, the search never matches, both values stay 0 and the
		// result is the identity map.
		int indexPosOf6h = 0;
		for (int i = 0; i < tableSize; i++)
		{
			int item = arrServerPos[i];
			if(item == serverPosOf6h)
			{
				posOf6h = item;
				indexPosOf6h = i;
				break;
			}
		}

		// Clear is needed because Hashtable.Add throws on a key that is already present.
		this.mapServerPosToClientPos.Clear();
		this.mapServerPosToClientPos.Add(posOf6h, GamePoker5.POS_6H);
		
		// Loop i runs over client seats 1-8. The server index wraps past 8, for example 7+2=9
		// becomes 0.
		for(int i = 1; i <= tableSize - 1; i++)
		{
			int index = indexPosOf6h + i;
			if(index > tableSize - 1)
			{
				index = index - tableSize;
			}
			int serverPos = arrServerPos[index];
			int clientPos = arrServerPos[i];
			
			this.mapServerPosToClientPos.Add(serverPos, clientPos);
		}
	}
	
	/// <summary>
	/// Seat 0 is the local player, so clicking it does nothing. Other seats open PanelPlayerInfo
	/// with that player, the avatar texture and whether the local user is host.
	/// </summary>
	protected void ClickOnAvatar( int clientPos)
	{
		//show player info oncall
		if (clientPos == POS_6H) {
			return;
		}

//		show player info
		BasePlayer bp = this.GetPlayer(clientPos);
		if(bp != null)
		{
			GameObject goPanel = GameObject.Find ("UI Root");
			if(goPanel == null)
			{
				return;
				}
			Object obRes = Resources.Load ("PanelPlayerInfo", typeof(Object));
			GameObject goPanelPlayerInfo = NGUITools.AddChild (goPanel, (GameObject)obRes);


			// lay texture cua avatar
			GameObject g_avatar = (GameObject)this.mapClientPosToAvatar[clientPos];
			AvatarScript s_avatar = g_avatar.GetComponent<AvatarScript>();
			Texture2D avatarTexture2D = s_avatar.textureAvt;
			
			PanelPlayerInfo scriptAction = goPanelPlayerInfo.GetComponent<PanelPlayerInfo>();
			scriptAction.SetPlayerInfo(bp, this.AmIHost(), avatarTexture2D);
		}
		else
		{
			return;
		}
	}

	protected void HideAllAvatar()
	{
		Debug.Log ("--------hide all avatar");
		foreach(GameObject gameOb in this.mapClientPosToAvatar.Values)
		{
			if(gameOb != null)
			{
				gameOb.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies the turn length to every cached avatar, including hidden ones. Event 29 also calls
	/// it with the server's seconds, converted from long to float.
	/// </summary>
	protected void SetAvatarRunTime(float time)
	{
		foreach(GameObject gameOb in this.mapClientPosToAvatar.Values)
		{
			if(gameOb != null)
			{
				AvatarScript avatarScr = gameOb.GetComponent<AvatarScript>();
				avatarScr.SetTotalTimeRun(time);
			}
		}
	}

	protected void StopAllAvatarRunTime()
	{
		foreach(GameObject gameOb in this.mapClientPosToAvatar.Values)
		{
			if(gameOb != null)
			{
				AvatarScript avatarScr = gameOb.GetComponent<AvatarScript>();
				avatarScr.StopTimeCircle();
			}
		}
	}

	/// <summary>
	/// Matches on each script's gamePos field rather than on the map key, so it starts the timer on
	/// every avatar whose gamePos equals clientPos.
	/// </summary>
	protected void StartAvatarRunTime(int clientPos)
	{
		foreach(GameObject gameOb in this.mapClientPosToAvatar.Values)
		{
			if(gameOb != null)
			{
				AvatarScript avatarScr = gameOb.GetComponent<AvatarScript>();
				if(avatarScr.gamePos == clientPos)
				{
					avatarScr.RunTimeCicle();
				}
			}
		}
	}

	/// <summary>
	/// Uses the same gamePos match as StartAvatarRunTime, but stops the timer instead.
	/// </summary>
	protected void StopAvatarRunTime(int clientPos)
	{
		foreach(GameObject gameOb in this.mapClientPosToAvatar.Values)
		{
			if(gameOb != null)
			{
				AvatarScript avatarScr = gameOb.GetComponent<AvatarScript>();
				if(avatarScr.gamePos == clientPos)
				{
					avatarScr.StopTimeCircle();
				}
			}
		}
	}
	
	/// <summary>
	/// During a hand the player must confirm through BOX_CONFIRM_QUIT. Otherwise the client leaves
	/// at once, shows loading and loads SceneTables.
	/// </summary>
	protected override void ProcessRequestLeaveTable ()
	{
		if(this.mMePlaying)
		{
			ShowConfirmBox (BOX_CONFIRM_QUIT, new ConfirmBoxCallback(ConfirmBoxClose), "Bạn sẽ bị phạt nếu rời bàn lúc ván chơi chưa kết thúc?");
		}
		else
		{
			BemContext.GetInstance().session.LeaveTable();
			ShowLoadingBox();
			Application.LoadLevel("SceneTables");
		}
	}
		
	/// <summary>
	/// Only a yes on the quit box leaves the table. Any other box id, or a no, does nothing.
	/// </summary>
	public void ConfirmBoxClose (int boxId, bool yesClick)
	{
		if (boxId == BOX_CONFIRM_QUIT && yesClick) {
			BemContext.GetInstance().session.LeaveTable();
			ShowLoadingBox();
			Application.LoadLevel("SceneTables");
		}
	}

	protected void ShowInfoOnAvatar(BasePlayer bp)
	{
		// The avatar is found by bp.clientPos, so the player's clientPos must already be a client
		// seat 0-8.
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[bp.clientPos];
		if(go_Avatar != null)
		{
			go_Avatar.SetActive(true);
			AvatarScript avatarCtrl = go_Avatar.GetComponent<AvatarScript>();
			avatarCtrl.SetAvatarInfo(bp.clientPos, bp.screenName, bp.username, bp.avatarName, bp.balance, bp.vipLevel, bp.gender);
		}
	}
	/// <summary>
	/// Seats 0, 1, 4, 5 and 8 return the avatar's local position as is. Seats 2-3 add the
	/// AnchorRight offset and seats 6-7 add AnchorLeft. Any other seat, or a missing avatar, gives
	/// (0,0). The Vector3 result drops z when it converts to Vector2.
	/// </summary>
	public Vector2 GetAvatarScreenPosition(int clientPos)
	{
		if(clientPos == 0 || clientPos == 1 || clientPos == 4 || clientPos == 5 || clientPos == 8)
		{
			GameObject goAvatar = this.mapClientPosToAvatar[clientPos] as GameObject;
			if(goAvatar == null)
			{
				return new Vector2(0, 0);
			}
			return goAvatar.transform.localPosition;
		}
		else if(clientPos == 2 || clientPos == 3)	// neu la avatar otro
		{
			// Find returns null when PanelAvatar/AnchorRight is absent, and GetComponent would
			// then throw.
			UIAnchor anchorRight = this.transform.Find("PanelAvatar/AnchorRight").GetComponent<UIAnchor>();

			GameObject goAvatar = this.mapClientPosToAvatar[clientPos] as GameObject;
			if(goAvatar == null)
			{
				return new Vector2(0, 0);
			}
			return goAvatar.transform.localPosition + anchorRight.transform.localPosition;
		}
		else if(clientPos == 6 || clientPos == 7)	// neu la avatar otro
		{
			UIAnchor anchorLeft = this.transform.Find("PanelAvatar/AnchorLeft").GetComponent<UIAnchor>();

			GameObject goAvatar = this.mapClientPosToAvatar[clientPos] as GameObject;
			if(goAvatar == null)
			{
				return new Vector2(0, 0);
			}
			return goAvatar.transform.localPosition + anchorLeft.transform.localPosition;
		}
		return new Vector2(0, 0);
	}

	// -- host
	protected virtual void ButtonActionHostClick(int btnId)
	{
		Debug.Log("----------- Button Action Host Gamb4 Click: " + btnId);
		// Handles button ids 3 (password), 4 (player count) and 5 (quick play). Any other id only
		// logs.
		switch (btnId)
		{
		// Number player
		case 4:
		{
			GameObject goPanel = GameObject.Find ("UI Root");
			if(goPanel == null)
			{
				return;
			}
			
			List<ActionItem> lstActionItem = new List<ActionItem>();
			
			// Offers 2, 3 and 4 players. The tag is the boxed int that SelectionSetPlayerClick
			// unboxes and sends.
			for(int i = 2; i <= 4; i++)
			{
				lstActionItem.Add(new ActionItem(-1, (i) + " người chơi", i));
			}
			
			Object obRes = Resources.Load ("PanelSelection", typeof(Object));
			GameObject goPanelPop = NGUITools.AddChild (goPanel, (GameObject)obRes);
			PanelSelection scriptAction = goPanelPop.GetComponent<PanelSelection>();
			scriptAction.mSelectionItemClick = SelectionSetPlayerClick;
			scriptAction.SetListActionItem("Số người chơi", lstActionItem);
			break;
		}
		case 3:
		{
			GameObject goPanel = GameObject.Find ("UI Root");
			if(goPanel == null)
			{
				return;
			}

			Object obRes = Resources.Load ("PanelPassword", typeof(Object));
			GameObject goPanelPop = NGUITools.AddChild (goPanel, (GameObject)obRes);
			PanelPassword scriptPassword = goPanelPop.GetComponent<PanelPassword>();
			scriptPassword.mPasswordInputDone = TablePasswordSet;
			scriptPassword.SetTitle("Đặt mật khẩu");
			break;
		}
		case 5:
		{
			// Toggles locally and sends the new mode. A later event 29 sets mQuickPlay again from
			// the server's reply.
			this.mQuickPlay = !this.mQuickPlay;
			BemContext.GetInstance().session.SetQuickPlayMode(this.mQuickPlay);
			break;
		}
		}
	}
	
	protected void ShowHostActionMenu()
	{
		GameObject goActionMenu = GameObject.Find ("PanelPopup/AnchorRight");
		if(goActionMenu == null)
		{
			return;
		}
		
		Object obRes = Resources.Load ("PanelHostMenu", typeof(Object));
		GameObject goPanelMenu = NGUITools.AddChild (goActionMenu, (GameObject)obRes);
		PanelHostMenu scriptAction = goPanelMenu.GetComponent<PanelHostMenu>();
		scriptAction.callback = new PanelHostMenu.HostMenuClickDelegate(this.ButtonActionHostClick);
	}

	/// <summary>
	/// Hides the avatar first, then refreshes invites so the freed seat shows its invite button.
	/// </summary>
	protected void PlayerLeaveTable(int clientPos)
	{
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[clientPos];
		if(go_Avatar != null)
		{
			go_Avatar.SetActive(false);
		}
		this.CheckShowInvite();
	}

	// show thi show all
	protected void CheckShowInvite()
	{
		int[] arrPos = new int[]
		{
			1,
			2,
			3,
			4,
			5,
			6,
			7,
			8
		};
		// Each invite button is shown exactly when the avatar in the same seat is inactive. A null
		// entry in either map throws here.
		foreach (int item in arrPos)
		{
			GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[item];
			GameObject go_Btn_Invite = (GameObject)this.mapClientPosToInvite[item];
			go_Btn_Invite.SetActive(!go_Avatar.activeSelf);
		}
	}

	protected virtual void CheckShowHostIcon()
	{
		// Unlike the timer helpers, this loop has no null check, so every cached avatar must
		// exist.
		ICollection lstAvt = this.mapClientPosToAvatar.Values;
		foreach(GameObject gameOb in lstAvt)
		{
			AvatarScript ctrAvt = gameOb.GetComponent<AvatarScript>();
			ctrAvt.CheckShowHostIcon(this.mHostName);
		}
	}

	protected bool AmIHost()
	{
		if(BemContext.GetInstance().mInfo.username == this.mHostName)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ready changes are ignored while mGamePlaying is true. The position from
	/// GetServerPositionFromUsername is used directly as the avatar map key.
	/// </summary>
	protected virtual void PlayerChangeReadyStatus(string username,  bool ready)
	{
		if(mGamePlaying)
			return;

		int serverPos = this.GetServerPositionFromUsername(username);
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[serverPos];
		AvatarScript avtScr =go_Avatar.GetComponent<AvatarScript>();
		avtScr.SetReady(ready);
	}
	
	protected void SetNameOnAvatar(string username)
	{
		int serverPos = this.GetServerPositionFromUsername(username);
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[serverPos];
		if(go_Avatar == null)
		{
			return;
		}
		AvatarScript avtScr =go_Avatar.GetComponent<AvatarScript>();
		avtScr.SetNameOnAvatar();
	}

	protected void SetStatusOnAvatar(string username, string strStt)
	{
		int serverPos = this.GetServerPositionFromUsername(username);
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[serverPos];
		if(go_Avatar == null)
		{
			return;
		}
		AvatarScript avtScr =go_Avatar.GetComponent<AvatarScript>();
		avtScr.SetStatus(strStt);
	}

	/// <summary>
	/// Updates three places in turn: the avatar label, the BasePlayer record, and for seat 0 the
	/// shared context balance.
	/// </summary>
	protected void UpdatePlayerBalance(int clientPos, long balance)
	{
		GameObject go_Avatar = (GameObject)this.mapClientPosToAvatar[clientPos];
		if(go_Avatar == null)
		{
			return;
		}
		AvatarScript avtScr =go_Avatar.GetComponent<AvatarScript>();
		avtScr.SetKoin(balance);

		BasePlayer bPlayer= this.GetPlayer(clientPos);
		bPlayer.balance = balance;

		// set for me
		if(clientPos == GamePoker5.POS_6H)
		{
			BemContext.GetInstance ().mInfo.balance = balance;
		}
	}

	// Action
	protected void SelectionInviteClick(System.Object tag)
	{
		// The tag is the username string stored in the ActionItem built for event 141.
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
		int numPlayer = (int)tag;
		BemContext.GetInstance().session.SetNumPlayer(numPlayer);
	}
	
	protected void SelectionKickPlayerClick(System.Object tag)
	{
		string username = (string)tag;
		BemContext.GetInstance().session.KickPlayer(username);
	}

	/// <summary>
	/// Builds the kick list from every player except the local user, falling back to username when
	/// the screen name is empty. Nothing opens if no one is left after that filter.
	/// </summary>
	protected void ShowKickDialog(ArrayList lstPlayer)
	{
		if(lstPlayer == null || lstPlayer.Count == 0)
		{
			return;
		}
		GameObject goPanel = GameObject.Find ("UI Root");
		if(goPanel == null)
		{
			return;
		}

		List<ActionItem> lstActionItem = new List<ActionItem>();

		foreach(BasePlayer basePlayer in lstPlayer)
		{
			string screenName = basePlayer.screenName;
			if(basePlayer.username == BemContext.GetInstance().mInfo.username)
			{
				continue;
			}

			if ( screenName == null || screenName == string.Empty)
			{
				screenName = basePlayer.username;
			}

			lstActionItem.Add(new ActionItem(-1, screenName, basePlayer.username));
		}

		if(lstActionItem.Count == 0)
		{
			return;
		}
		Object obRes = Resources.Load ("PanelSelection", typeof(Object));
		GameObject goPanelPop = NGUITools.AddChild (goPanel, (GameObject)obRes);
		PanelSelection scriptAction = goPanelPop.GetComponent<PanelSelection>();
		scriptAction.mSelectionItemClick = SelectionKickPlayerClick;
		scriptAction.SetListActionItem("Mời chơi", lstActionItem);
	}

	// --------- chat
	public override void Player6hChat(string msg)
	{
		base.Player6hChat(msg);
		if(this.mEffect != null)
		{
			this.mEffect.AddChatToPos(POS_6H, msg);
		}
	}
	
	
	public override void OnDispatch (KEvent kEvent)
	{
		// The base class handles the event first, then this switch adds the table-level reactions.
		base.OnDispatch (kEvent);
		
		switch (kEvent.eventId) {
		case 9:
		case 10:
		{
			CommonString comStr = (CommonString)kEvent.dataObject;
			ShowToastMessage(comStr.value);
			break;
		}
		// update toan bo trang thai cua user san sang hoac chua san sang
		// neu no bang 1 la user pos da san sang roi
		case 11:
		{
			CommonVectorValue comVecVal = (CommonVectorValue)kEvent.dataObject;
			List<long> lstInt = comVecVal.lstIntValue;
			List<string> lstString = comVecVal.lstStringValue;

			// Usernames and ready flags are paired by index, so lstStringValue must be at least as
			// long as lstIntValue.
			long length = lstInt.Count;
			for (int i = 0; i < length; i++)
			{
				string username = lstString[i];
				int ready = (int)lstInt[i]; //0: not ready, 1: ready
				
				PlayerChangeReadyStatus(username, ready == 1);
			}
			break;
		}
		case 29: {
			CommonVectorValue comVecVal = (CommonVectorValue)kEvent.dataObject;
			List<long> lstInt = comVecVal.lstIntValue;
			
			// Needs at least two ints, mode then seconds. For example [1, 10] shows the quick-mode
			// toast with 10s per turn, sets mQuickPlay to true and sets every timer to 10.
			long currentQuickPlay = lstInt[0]; //0: normal, 1: quick
			long timeRun = lstInt[1];
			if(currentQuickPlay == 1)
			{
				ShowToastMessage("Chế độ chơi nhanh, " + timeRun + "s/lượt");
				this.mQuickPlay = true;
			}
			else
			{
				ShowToastMessage("Chế độ chơi thường, " + timeRun + "s/lượt");
				this.mQuickPlay = false;
			}
			SetAvatarRunTime(timeRun);
			break;
		}

		// Chat to table
		case 16:
		{
			CommonVectorValue comVecVal = (CommonVectorValue)kEvent.dataObject;
			List<string> entry = comVecVal.lstStringValue;
			
			string username = entry[0];
			string message = entry[1];
			// Chat from the local player is skipped here because Player6hChat already shows it at
			// POS_6H.
			int clientPos = this.GetServerPositionFromUsername(username);
			
			if(this.mEffect != null && clientPos != GamePoker5.POS_6H)
			{
				this.mEffect.AddChatToPos(clientPos, message);
			}
			break;
		}
		// danh sachs khi invite
		case 141:
		{
			CommonVectorValue comVecVal = (CommonVectorValue)kEvent.dataObject;
			List<string> lstEntry = comVecVal.lstStringValue;
			List<long> lstInt = comVecVal.lstIntValue;
			
			List<ActionItem> lstActionItem = new List<ActionItem>();
			
			// For example, with 15 free players only the first 10 are listed.
			int maxInvite = 10;
			for (int i = 0; i < lstInt.Count; i++)
			{
				// Strings arrive in pairs, username then screen name, with one balance per pair.
				// The loop stops when the pairs run out.
				if(i * 2 >= lstEntry.Count)
				{
					break;
				}
				string username = lstEntry[i * 2];
				string screenName = lstEntry[i * 2 + 1];
				if(screenName == null || screenName == string.Empty)
				{
					screenName = username;
				}
				long balance = lstInt[i];
				string avatarInfo = string.Format("{0} - Koin: {1}", screenName, BemUtil.FormatCurrency(balance));
				ActionItem activeItem = new ActionItem(-1, avatarInfo, username);
				lstActionItem.Add(activeItem);
				
				// Breaks after index 9, so at most maxInvite items are built.
				if(i >= maxInvite - 1)	// chi lay toi da 10 thao tac
				{
					break;
				}
			}
			// An empty list shows the "no free players" toast instead of the popup.
			if(lstActionItem.Count > 0)
			{
				GameObject goPanel = GameObject.Find ("UI Root");
				if(goPanel == null)
				{
					return;
				}
				Object obRes = Resources.Load ("PanelSelection", typeof(Object));
				GameObject goPanelPop = NGUITools.AddChild (goPanel, (GameObject)obRes);
				PanelSelection scriptAction = goPanelPop.GetComponent<PanelSelection>();
				scriptAction.mSelectionItemClick = SelectionInviteClick;
				scriptAction.SetListActionItem("Mời chơi", lstActionItem);
				
			}
			else
			{
				ShowToastMessage("Không có người chơi rảnh");
			}
			break;
		}
		}
		
	}
}
