/*
 * Shared base for table game scenes built on BaseScene. On start it fits the table sprite to the
 * screen aspect, and it spawns NGUI popup prefabs (in-game menus, bet slider, chat, help, top-up,
 * feedback) under "PanelPopup/AnchorLeft" or "UI Root". Chat from server events and the local
 * player's own sent messages both go through AddChatLog, which stores each entry and forwards it
 * to an open chat panel. Leaving the table is left to the subclass's ProcessRequestLeaveTable,
 * reached from the back key, ButtonMenuClick and the menu's Leave option.
 */
using UnityEngine;
using System.Collections.Generic;
using bem.proto;

public abstract class GambCommon : BaseScene {

	protected List<string> mLstDefaultChat = new List<string> ();
	/// <summary>
	/// Full chat history for the scene. A newly opened chat panel receives the whole list, and
	/// later entries are pushed to it one at a time.
	/// </summary>
	public List<ChatInfo> mLstLogChat = new List<ChatInfo> ();

	protected abstract void ProcessRequestLeaveTable ();
	/// <summary>
	/// Passed to the in-game menu so it can set its back button to match a pending leave
	/// registration.
	/// </summary>
	public bool regToLeaveTable = false;
	public bool gameLieng9IsPlaying = false;
	public bool reToLeave = false;


	public override void Start () {
		// set size Table
		base.Start ();
		
		GameObject tableObject = GameObject.Find("SpriteTable");
		if (tableObject != null) {
			UISprite tableSprite = tableObject.GetComponent<UISprite>();
			float defaultWidth = 780f;
			// Table width follows screen width at a 640 reference height. At 16:9, width is about
			// 1137.8 and scale 1.185 clamps to 1.1, giving 858. At 4:3, scale 0.889 clamps to 0.9,
			// giving 702.
			float width = 640 * UICamera.mainCamera.aspect;
			float scale = width/960;			
			if (scale > 1.1f)
			scale = 1.1f;
			if (scale < 0.9f)
			scale = 0.9f;

			float tableWidth = defaultWidth*scale;	
			tableSprite.width = (int)tableWidth;
		}

		
	}
	
	public void ShowInGameMenu(PanelInGameMenu.MenuClickDelegate callback){
		Debug.Log ("------- ShowInGameMenu");
		GameObject anchorLeft = GameObject.Find("PanelPopup/AnchorLeft");	
		GameObject goMenu = GameObject.Find("PanelInGameMenu");
		
		// Only one menu may be open at a time. The name assigned below is what lets this lookup
		// find an existing one.
		if (goMenu != null)
			return;
		
		if (anchorLeft == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelInGameMenu", typeof(UnityEngine.Object)); 
		GameObject menu = NGUITools.AddChild (anchorLeft, (GameObject)prefab);
		menu.name = "PanelInGameMenu";
		PanelInGameMenu menuPopup = menu.GetComponent<PanelInGameMenu> ();
		menuPopup.callback = callback;
		menuPopup.SetButtonBackOnRegToLeave (regToLeaveTable);
		
	}	
	
	/// <summary>
	/// Unlike ShowInGameMenu, there is no check for an open menu and no rename, so repeated calls
	/// add further copies.
	/// </summary>
	public void ShowInGamePokerMenu(PanelInGamePokerMenu.MenuPokerClickDelegate callback){		
		Debug.Log ("------- Show in game menu 1");
		GameObject anchorLeft = GameObject.Find("PanelPopup/AnchorLeft");		
		
		if (anchorLeft == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelInGamePokerMenu", typeof(UnityEngine.Object));
		GameObject menu = NGUITools.AddChild (anchorLeft, (GameObject)prefab);

		PanelInGamePokerMenu menuPopup = menu.GetComponent<PanelInGamePokerMenu> ();
		menuPopup.callback = callback;
		
		Debug.Log ("------- Show in game menu 2");
	}
	
	public void ShowInGameBaucuaMenu1(PanelInGameBaucuaMenu.MenuBaucuaClickDelegate callback , bool checkLeaveTable){
		Debug.Log ("------- Show in game menu 1");
		GameObject anchorLeft = GameObject.Find("PanelPopup/AnchorLeft");		
		
		if (anchorLeft == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelInGameBaucuaMenu", typeof(UnityEngine.Object));
		GameObject menu = NGUITools.AddChild (anchorLeft, (GameObject)prefab);
		
		PanelInGameBaucuaMenu menuPopup = menu.GetComponent<PanelInGameBaucuaMenu> ();
		menuPopup.callback = callback;

		// The back-button state comes from the caller's flag rather than from regToLeaveTable.
		menuPopup.SetButtonBackOnRegToLeaves(checkLeaveTable);
		
		Debug.Log ("------- Show in game menu 3");
	}

	protected void SetTableInfo(string tableInfo){
		GameObject labelTableInfoObj = GameObject.Find("LabelTableInfo");
		if(labelTableInfoObj == null)
			return;
		
		UILabel labelTableInfo = labelTableInfoObj.GetComponent<UILabel>();
		labelTableInfo.text = tableInfo;	       		
	}

	/// <summary>
	/// Overloads without a title default to the betting caption. Min/max overloads set a range
	/// slider, while list overloads restrict it to fixed values.
	/// </summary>
	protected void ShowPanelSetBlind(long min , long max , PanelKoinSlider.KoinSelectDelegate callback){
		ShowPanelSetBlind ("Đặt cược",min,max,callback);
	}

	protected void ShowPanelSetBlind(string strTitle,long min , long max , PanelKoinSlider.KoinSelectDelegate callback){
		GameObject uiRoot = GameObject.Find("UI Root");
		
		if (uiRoot == null) {		
			return ;
		}
	
		Object prefab = Resources.Load("PanelSetBlind", typeof(UnityEngine.Object));		
		GameObject menu = NGUITools.AddChild (uiRoot, (GameObject)prefab);
		
		PanelKoinSlider slider = menu.GetComponent<PanelKoinSlider>();
		slider.SetSliderMinMax(strTitle,min,max , callback);
	}

	protected void ShowPanelSetBlind(string strTitle,List<long> lstFixedValue , PanelKoinSlider.KoinSelectDelegate callback){
		GameObject uiRoot = GameObject.Find("UI Root");
		
		if (uiRoot == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelSetBlind", typeof(UnityEngine.Object));		
		GameObject menu = NGUITools.AddChild (uiRoot, (GameObject)prefab);
		
		PanelKoinSlider slider = menu.GetComponent<PanelKoinSlider>();
		slider.SetSliderFixedValue(strTitle,lstFixedValue , callback);
	}

	protected void ShowPanelSetBlind(List<long> lstFixedValue , PanelKoinSlider.KoinSelectDelegate callback){
		ShowPanelSetBlind ("Đặt cược", lstFixedValue , callback);
	}
	
	public void ShowChatInput(){
		GameObject uiRoot = GameObject.Find("UI Root");
		
		if (uiRoot == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelChat", typeof(UnityEngine.Object));		
		GameObject chat = NGUITools.AddChild (uiRoot, (GameObject)prefab);
		// AddChatLog finds the open panel by this exact name, so renaming it would stop live chat
		// updates.
		chat.name = "PanelChat";
		
		PanelChat panelChat = chat.GetComponent<PanelChat> ();
		// Messages sent from the panel come back through Player6hChat, so the player's own lines
		// enter the log.
		panelChat.callback = Player6hChat;
		panelChat.AddLogChat (mLstLogChat);		
	}
	
	public void ShowGuideBaucua(){
		GameObject uiRoot = GameObject.Find("UI Root");
		
		if (uiRoot == null) {		
			return ;
		}
		// Any game code containing "xocdia" gets its own help prefab, and every other code gets
		// the Baucua help.
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("xocdia")) {
			Object prefab = Resources.Load ("PanelGameHelpXocdia", typeof (UnityEngine.Object));		
			GameObject goHelp = NGUITools.AddChild (uiRoot, (GameObject)prefab);
		} else {
			Object prefab = Resources.Load ("PanelGameHelpBaucua", typeof (UnityEngine.Object));		
			GameObject goHelp = NGUITools.AddChild (uiRoot, (GameObject)prefab);
		}
	}
	
	public virtual void Player6hChat(string msg){
		// Messages prefixed "Action_" are treated as non-text and never logged locally.
		if (!msg.StartsWith("Action_")) {
			AddChatLog(BemContext.GetInstance().mInfo.screenname, msg);
		}	
	}
	
	public void ShowTopUpPanel()
	{		
		GameObject uiRoot = GameObject.Find("UI Root");
		
		if (uiRoot == null) {		
			return ;
		}
		
		Object prefab = Resources.Load("PanelTopUp", typeof(UnityEngine.Object));		
		NGUITools.AddChild (uiRoot, (GameObject)prefab);
	}

	public void LoadInviteList() {
		BemContext.GetInstance().session.RequestListInvite ();
	}

	public void ButtonMenuClick() {		
		// The leave path clears goHome, while the Lobby option sets it to true before changing
		// scene.
		StaticData.goHome = false;
		ProcessRequestLeaveTable ();
	}
	
	public void ButtonInGameMenuClick(int btnId) {
		Debug.Log ("------- Button Game Menu Click:" + btnId); 
		switch (btnId) {
		case (int)GamePage.Click.Leave:
			ProcessRequestLeaveTable();
			break;
		case (int)GamePage.Click.StandUp:
			ProcessRequestStandup();
			break;
		case (int)GamePage.Click.Setting:
			ShowSetting();
			break;
		case (int)GamePage.Click.VIP:
			GameObject uiRoot = GameObject.Find("UI Root");
			
			if (uiRoot == null) {		
				return ;
			}
			
			Object prefab = Resources.Load("PanelFeedback", typeof(UnityEngine.Object));		
			NGUITools.AddChild (uiRoot, (GameObject)prefab);
			break;
		case (int)GamePage.Click.Lobby:
			// A loading box is shown and goHome is set before the scene change is requested. The
			// table leave is sent afterwards in the same call.
			ShowLoadingBox();
			StaticData.goHome = true;
			Application.LoadLevel("SceneGames");
			BemContext.GetInstance().session.LeaveTable();		
			break;
		case (int)GamePage.Click.Help:
			string gamecode = BemContext.GetInstance().mInfo.currentGameCode;
			// Strips "vip" so VIP variants share the base game's help, e.g. "abcvip" becomes
			// "abc".
			gamecode = gamecode.Replace("vip",string.Empty);
			ShowHelp(gamecode);
			break;
		default:
			break;
		}
	}

	protected override void OnKeyBack() {
		ButtonMenuClick ();
	}
	
	protected void ProcessRequestStandup(){
		Debug.Log ("ProcessRequestStandup");
		BemContext.GetInstance().session.PokerStandUp();
	}
	
	protected bool IsMe(string username) {
		// Compares against the account username, not the screenname that is used as the sender of
		// local chat.
		return BemContext.GetInstance ().mInfo.username == username;
	}
	
	public void AddChatLog(string sender, string message){
		ChatInfo chat = new ChatInfo (sender, message);
		mLstLogChat.Add (chat);	
		
		//send data to popup
		GameObject panelChat = GameObject.Find ("PanelChat");
		if (panelChat != null) {	
			// Only the new entry is sent, because the panel already received the earlier log when
			// it opened.
			List<ChatInfo> lstChat = new List<ChatInfo>();
			lstChat.Add(chat);
			panelChat.GetComponent<PanelChat> ().AddLogChat (lstChat);
		}
	}
	
	public override void OnDispatch (KEvent kEvent) {	
		// The base dispatch runs first, so shared event handling happens before the chat case.
		base.OnDispatch (kEvent); 
		
		switch (kEvent.eventId) {				
		case BemConstants.EVENT_GAME_CHAT:			
			// The payload is expected to carry the sender at index 0 and the message text at index
			// 1.
			CommonVectorValue response = (CommonVectorValue)kEvent.dataObject;	
			List<string> lstInfo = response.lstStringValue;     
			string username = lstInfo[0];
			string message = lstInfo[1];
			
			AddChatLog (username, message);   			
			Debug.Log ("BemConstants.EVENT_GAME_CHAT " + username + ": " + message);
			break;		
		default:			
			break;
		}
	}
    
		
	
}
