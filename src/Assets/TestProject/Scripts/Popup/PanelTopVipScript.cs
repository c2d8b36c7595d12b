/*
 * Shows a ranked VIP player list with a detail pane for one player. Start waits 0.3 s before
 * asking the session for the list. The reply arrives through Dispatch as a GameTopUser event, and
 * SetDataForTopLevel appends a CellPlayerTopRich row per user and loads avatars half a second
 * later. Clicking a row shows that player's details. RequestListTopLevel clears the rows and
 * shared lists before requesting another game's ranking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem.proto;

public class PanelTopVipScript : PopupBase
{
	public GameObject goScrollTopLevel;
	public GameObject goName;
	public GameObject goId;
	public GameObject goXu;
	public GameObject goGold;
	public GameObject goTextuteAvt;
	public GameObject goAvatar;


	private List<User> mListUserLevel = new List<User>();
	private List<GameObject> mLstGoUserLevel = new List<GameObject> ();
	private List<string> mLstGame = new List<string> ();
	private List<GameObject> mLstBtnGame = new List<GameObject> ();

	/// <summary>
	/// Vertical pitch of ranking rows.
	/// </summary>
	private const float H_CELL = 106;
	/// <summary>
	/// True until the first player of a batch fills the detail pane; reset by RequestListTopLevel.
	/// </summary>
	private bool onFirst = true;

	void Start ()
	{
		StartCoroutine(GetData());
	}

	IEnumerator GetData(){
		yield return new WaitForSeconds (0.3f);
		BemContext.GetInstance().session.RequestTopVip();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	public void Dispatch(KEvent kEvent){
		switch (kEvent.eventId) {			
		// Only this event id is handled; every other event is ignored.
		case KEventId.KEVENT_UDPATE_TOP_LEVEL:
			GameTopUser proto = (GameTopUser)kEvent.dataObject;
			SetDataForTopLevel (proto);
			break;
		}
	}

	/// <summary>
	/// Clears the old avatar texture before the async load starts, so the previous image does not
	/// stay while the new one arrives. Gender 0, 1 or 2 picks a placeholder sprite; other values
	/// leave it unchanged.
	/// </summary>
	protected void ShowPlayerInfo(User user){
		goId.GetComponent<UILabel>().text = user.screenName;
		goTextuteAvt.GetComponent<UITexture> ().mainTexture = null;
		StartCoroutine(BemUtil.LoadImage (goTextuteAvt, user.imgAvatar));
		if(goAvatar != null){
			if(user.gender == 0){
				goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
			}else if(user.gender == 1){
				goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
			}else if(user.gender == 2){
				goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
			}
		}
		goName.GetComponent<UILabel>().text = user.screenName;
		goId.GetComponent<UILabel>().text = "ID: "+ user.username;
		goXu.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balance);
		goGold.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(user.balancevip);
	}

	protected void SetDataForTopLevel (GameTopUser gameTopUser)
	{
		// Responses for any game name other than "vip" are dropped.
		if(!gameTopUser.gameName.Equals ("vip")){
			return;
		}
		if (onFirst && gameTopUser.lstUser.Count > 0) {
			ShowPlayerInfo (gameTopUser.lstUser [0]);
			onFirst = false;
		}
		UIPanel pSlider = goScrollTopLevel.GetComponent<UIPanel>();
		float panel_size = pSlider.GetViewSize().y;
		float start_y = 0f;
		start_y = panel_size / 2f - H_CELL/2;
		// Offsets the start by the rows already present, so new rows append below them. For
		// example, view height 500 gives 250 - 53 = 197 for the first row; with 10 users listed,
		// the next batch starts at 197 - 1060 = -863.
		start_y = start_y - mListUserLevel.Count * H_CELL;
		float start_x = 0f;
		foreach (User user in gameTopUser.lstUser) {
			Object postfab = Resources.Load ("CellPlayerTopRich", typeof(Object));
			GameObject gameObjectLevel = null;
			gameObjectLevel = NGUITools.AddChild (goScrollTopLevel, (GameObject)postfab);
			CellTopRich cell = gameObjectLevel.GetComponent<CellTopRich> ();
			// The index passed to the cell is its position across all batches, not within this
			// response.
			int index = mLstGoUserLevel.Count;
			cell.SetUserGameInfo (user, index);
			//localPosition
			cell.SetPosition (new Vector2 (start_x, start_y));
			ButtonBaseScript bt = gameObjectLevel.GetComponent<ButtonBaseScript> ();
			bt.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
			start_y -= H_CELL;
			mLstGoUserLevel.Add (gameObjectLevel);
		}
		mListUserLevel.AddRange (gameTopUser.lstUser);
		
		StartCoroutine (DelayFirstLoadAvatarLevel ());
	}

	/// <summary>
	/// After 0.5 s, loads avatars only for active cells that have not loaded one yet, so later
	/// batches do not reload earlier rows.
	/// </summary>
	IEnumerator DelayFirstLoadAvatarLevel(){
		yield return new WaitForSeconds (0.5f);
		foreach (GameObject go in mLstGoUserLevel) {
			if(go.activeSelf){
				CellTopRich script = go.GetComponent<CellTopRich>();
				if(!script.mIsLoadAvtImage){
					script.LoadAvatarImage();
				}
			}
		}
	}


	public void TableCellPlayerLevelClick(GameObject go){
		CellTopRich cell = go.GetComponent<CellTopRich> ();
		User u = cell.protoUser;
		Debug.Log ("------- Click on player " + u.username);
		ShowPlayerInfo (u);
	}

	/**
	 * Only for TAB TOP LEVEL
	 */
	private void ButtonGameClick (object tag)
	{
		string gameCode = (string)tag;
		Debug.Log("---- Click on: "+gameCode);
		//set on/off button image
		foreach(GameObject go in mLstBtnGame){
			ButtonToggle bt = go.GetComponent<ButtonToggle>();
			string tmp = (string)bt.mTag;
			Debug.Log("gamecode = "+gameCode+" tmp ="+tmp);
			if(gameCode.Equals(tmp)){
				bt.SetOn();
			}else{
				bt.SetOff();
			}
		}
		RequestListTopLevel(gameCode);
	}
	
	/// <summary>
	/// Destroys all row objects and empties both lists, so positions and indices restart from zero.
	/// It then requests the new ranking and lets that ranking's first player refill the detail
	/// pane.
	/// </summary>
	public void RequestListTopLevel(string gameCode){
		foreach (Transform child in goScrollTopLevel.transform) {
			Destroy (child.gameObject);
		}
		mListUserLevel.Clear();
		mLstGoUserLevel.Clear();
		BemContext.GetInstance ().session.RequestTopLevel (gameCode);
		onFirst = true;		
	}
}
