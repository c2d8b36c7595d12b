/*
 * Drives the lobby screen. At start it builds the list of playable games, skipping codes named in
 * BemContext's disabled list. It lays the games out as buttons in a two-row scroll view and fills
 * in the player's name, level, balance, VIP mark and avatar. When the session is connected, it
 * requests or applies the extra config and home messages, then ShowNext picks one startup popup.
 * Clicking a game turns its button id into a game code, possibly prefixed with "vip", and loads
 * the tables scene. Server events reach OnDispatch, which updates shared BemContext state and
 * labels itself or forwards the event to whichever panel is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamesScene : BaseScene {

	/// <summary>
	/// InitGame assigns some of these ids to buttons, while ButtonGameClick accepts all of them. It
	/// maps the FULL ids and LIENG_4P to the same code as their base id, and the SOLO ids to a code
	/// starting with "solo".
	/// </summary>
	private const int BUTTON_GAME_PHOM = 1;
	private const int BUTTON_GAME_PHOM_FULL=10;
	private const int BUTTON_GAME_PHOM_SOLO=11;
	private const int BUTTON_GAME_TIENLEN_MN = 2;
	private const int BUTTON_GAME_TIENLEN_MN_FULL=20;
	private const int BUTTON_GAME_TIENLEN_MN_SOLO=21;
	private const int BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT=22;
	private const int BUTTON_GAME_TIENLEN_MN_DC = 3;
	private const int BUTTON_GAME_TIENLEN_MN_DC_FULL=30;
	private const int BUTTON_GAME_TIENLEN_MN_DC_SOLO=31;
	private const int BUTTON_GAME_BACAY = 4;
	private const int BUTTON_GAME_LIENG = 5;
	private const int BUTTON_GAME_LIENG_4P=50;
	private const int BUTTON_GAME_LIENG_9P=51;
	private const int BUTTON_GAME_SAM = 6;
	private const int BUTTON_GAME_SAM_FULL=60;
	private const int BUTTON_GAME_SAM_SOLO=61;
	private const int BUTTON_GAME_MAUBINH = 7;
	private const int BUTTON_GAME_BACAY_CHUONG = 8;
	private const int BUTTON_GAME_POKER = 9;
	private const int BUTTON_GAME_XOCDIA = 100;
	private const int BUTTON_GAME_XITO = 110;
	private const int BUTTON_GAME_BAUCUA = 111;
	
	/// <summary>
	/// Ids for the top-list buttons. ButtonGameClick loads a scene for each of these instead of
	/// setting a game code.
	/// </summary>
	private const int BUTTON_TOP_VIP = 120;
	private const int BUTTON_TOP_RICH = 121;
	private const int BUTTON_TOP_LEVEL = 122;

	/// <summary>
	/// Layout step for game buttons: CreateScrollGame moves each button WIDTH_BUTTON along x and
	/// puts the second row HEIGHT_BUTTON higher in y.
	/// </summary>
	private const float HEIGHT_BUTTON = 200;
	private const float WIDTH_BUTTON = 225;
	private const float SPACING_BUTTON = 0;
	private const float SPACING_HORIZONTAL_BUTTON = 0;
	
	public GameObject goArrowLeft;
	public GameObject goArrowRight;
	/// <summary>
	/// Cleared at the start of CreateScrollGame and filled by AddGameButton, one entry per game in
	/// lstGame.
	/// </summary>
	public List<GameObject> lstGameButton = new List<GameObject>();
	
	public GameObject goBtnEvent;
	public GameObject goBtnMission;
	public GameObject goBtnNews;
	public GameObject goBtnMCoin;
	public GameObject goKmGold;
	public GameObject goBtnExchange;
	public GameObject goBtnTransfer;
	public GameObject goBtnFacebook;
	/// <summary>
	/// More, Top and Event are tooltip groups. Each of their toggle handlers flips one group and
	/// closes the other two; the contact group is toggled on its own.
	/// </summary>
	public GameObject goGroupMore;
	public GameObject goGroupTop;
	public GameObject goGroupEvent;
	public GameObject goGroupContact;
	
	private float xScroll = 0f;
	public GameObject goVip;
	
	/// <summary>
	/// Games to show, in on-screen button order. Filled by InitGame and read by CreateScrollGame.
	/// </summary>
	public List<GameInfo> lstGame = new List<GameInfo> ();

	/// <summary>
	/// How far left the scroll view may travel, in local x units. Set by CreateScrollGame and read
	/// every frame by Update to decide on the right arrow.
	/// </summary>
	private float maxLengthScroll;
	
	private int NUMBER_GAME_ON_PAGE = 6;
	/// <summary>
	/// Subtracted from the fixed 1136 width in CreateScrollGame, giving a 996-unit row width.
	/// </summary>
	private float W_BORDER = 140;

	private float mXStarted;
	private Vector3 startingScrollPosition;

	/// <summary>
	/// Set when the application pauses. OpenFacebookPage reads and resets it to tell whether the
	/// app URL took the user away.
	/// </summary>
	private bool leftApp = false;
	
	public GamesScene () : base ()
	{
	}

	public override void Start ()
	{
		// InitGame must run before CreateScrollGame, because the layout uses whatever lstGame
		// holds at that moment.
		base.Start ();
		InitGame ();
		CreateScrollGame ();
		ShowPlayerInfo ();

		// Everything below needs a live session. When it is down, only the game list and player
		// info are shown.
		if (BemContext.GetInstance ().session.mConnected) {
			BemContext.GetInstance ().session.UpdateBalance ();

			// Config is requested only while the cached list is empty. The OnDispatch branch that
			// fills lstMoreConfig then calls SetMoreConfigData itself, and later visits apply the
			// cached list directly.
			if (BemContext.GetInstance ().lstMoreConfig.Count == 0) {
				BemContext.GetInstance ().session.GetMoreConfig ();
			} else {
				SetMoreConfigData ();
			}

			ShowKM ();
			SetAvatar ();
	
			// Builds a space-separated list of disabled game codes, used only for the log line.
			string strDisable = string.Empty;
			foreach (string str in BemContext.GetInstance().lstDisableGame) {
				strDisable += str + " ";
			}

			Debug.Log ("dis game =" + strDisable);


			// Same cache pattern as the config: fetch when the cache is empty, otherwise replay
			// the cached messages into HomeMessageBox if it is in the scene.
			if (BemContext.GetInstance ().lstHomeMsg.Count == 0) {
				BemContext.GetInstance ().session.GetHomeMessage ();
			} else {
				GameObject goHomeMess = GameObject.Find ("HomeMessageBox");
				Debug.Log("goHomeMess = " + (goHomeMess == null ? "null" : " not null"));
				if (goHomeMess != null) {
					HomeMessageScript script = goHomeMess.GetComponent<HomeMessageScript>();
					script.AddMessage(BemContext.GetInstance().lstHomeMsg);
				}
			}

			ShowNext ();
		}
	}

	/// <summary>
	/// Shows at most one startup prompt, checked in priority order. First the phone-update panel,
	/// then the gender panel while gender is still 0, then the news once per login. isShowNews is
	/// set here and cleared by ButtonBackClick; when news was already shown, only the news badge is
	/// hidden.
	/// </summary>
	public void ShowNext ()
	{

		if (BemContext.GetInstance ().updatePhone) {
			showPopupUpdatePhone ();
		}else 		if (BemContext.GetInstance ().mInfo.gender == 0 && BemContext.GetInstance ().session.mConnected) {
			GameObject goRoot = GameObject.Find ("UI Root");
			if (goRoot == null) {
				return;
			}

			Object prefabGender = Resources.Load ("PanelGender", typeof(Object));
			GameObject goPanelGender = NGUITools.AddChild (goRoot, (GameObject)prefabGender);
			goPanelGender.name = "PanelGender";
		}else if (!BemContext.GetInstance ().isShowNews) {

			StartCoroutine(ShowNews());

			BemContext.GetInstance ().isShowNews = true;

		} else {
			goBtnNews.transform.Find("SpriteNotify").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Adds the phone-update panel under UI Root, or does nothing if the root is not found.
	/// </summary>
	public void showPopupUpdatePhone(){
		GameObject goRoot = GameObject.Find ("UI Root");
		if (goRoot == null) {
			return;
		}
		
		Object prefabUpdatePhone = Resources.Load ("PanelUpdatePhone", typeof(Object));
		GameObject goPanelUpdatePhone = NGUITools.AddChild (goRoot, (GameObject)prefabUpdatePhone);
	}

	/// <summary>
	/// Picks a placeholder sprite by gender: 0 none, 1 boy, 2 girl. Any other value leaves the
	/// sprite unchanged, as does a missing SpriteAvatar object.
	/// </summary>
	private void SetAvatar(){
		GameObject goAvatar = GameObject.Find ("SpriteAvatar");
		if (goAvatar == null) {
			return;
		}
		
		if (BemContext.GetInstance ().mInfo.gender == 0) {
			goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		}else if (BemContext.GetInstance ().mInfo.gender == 1) {
			goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
		}else if(BemContext.GetInstance ().mInfo.gender == 2){
			goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
		}

	}

	/// <summary>
	/// Only turns the sale marker on; this method never hides it.
	/// </summary>
	public void ShowKM(){
		if (BemContext.GetInstance ().isKoinOnSale) {
			goKmGold.SetActive(true);
		}
	}

	/// <summary>
	/// Coroutine. For each server message with id 10001 it opens a gift panel, then opens one
	/// server-message panel holding the whole list, gift entries included, and clears the news
	/// badge. Nothing happens without UI Root or with a null or empty list.
	/// </summary>
	public IEnumerator ShowNews()
	{
		GameObject goRoot = GameObject.Find ("UI Root");
		
		if (goRoot != null && BemContext.GetInstance ().lstServerMsg != null && BemContext.GetInstance ().lstServerMsg.Count > 0) {
			
			foreach(ServerMessage msg in BemContext.GetInstance ().lstServerMsg){
				if(msg.id == 10001){
					Object prefabGift = Resources.Load ("PanelGift", typeof(Object));
					GameObject goGift = NGUITools.AddChild (goRoot, (GameObject)prefabGift);
					PanelGift scriptGift = goGift.GetComponent<PanelGift> ();
					if (scriptGift != null) {
						
						scriptGift.SetGift(msg.content);
					}
					// The wait sits inside the id check, so only gift messages add a 3-second
					// pause, e.g. two gift messages delay the summary panel by 6 seconds.
					yield return new WaitForSeconds(3f);
				}
			}
			
			Object prefab = Resources.Load ("PanelServerMessage", typeof(Object));
			GameObject go = NGUITools.AddChild (goRoot, (GameObject)prefab);
			PanelServerMessage script = go.GetComponent<PanelServerMessage> ();
			if (script != null) {
				script.SetListServerMessage ("Thông báo", BemContext.GetInstance ().lstServerMsg);
			}
			
			goBtnNews.transform.Find("SpriteNotify").gameObject.SetActive(false);
		} 
	}

	/// <summary>
	/// Exact, case-sensitive match of game against each code in lstDisableGame. A null list
	/// disables nothing.
	/// </summary>
	protected bool DisableGame(string game){
		if (BemContext.GetInstance ().lstDisableGame == null) {
			return false;
		}

		for (int i=0; i<BemContext.GetInstance().lstDisableGame.Count; i++) {
			if(BemContext.GetInstance().lstDisableGame[i].Equals(game)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The add order here is the button order on screen. Each game is skipped when its code is
	/// disabled, except bing, which is always added, so lstGame never ends up empty and holds 13
	/// entries when nothing is disabled.
	/// </summary>
	private void InitGame(){
		//3 cay chuong
		if(!DisableGame("bacaychuong")){
			GameInfo bacaychuong = new GameInfo("bacaychuong","game_3cay_chuong",BUTTON_GAME_BACAY_CHUONG);
			lstGame.Add(bacaychuong);
		}
		//tien len
		if(!DisableGame("tienlenmn")){
			GameInfo tienlen = new GameInfo("tienlenmn","game_tlmn",BUTTON_GAME_TIENLEN_MN);
			lstGame.Add(tienlen);
		}
		//bau cua
		if(!DisableGame("baucua")){
			GameInfo baucua = new GameInfo("baucua","game_baucua",BUTTON_GAME_BAUCUA);
			lstGame.Add(baucua);
		}
		//tien len dem la
		if(!DisableGame("tienlenmndc")){
			GameInfo tlmdc = new GameInfo("tienlenmndc","game_tlmn_dl",BUTTON_GAME_TIENLEN_MN_DC);
			lstGame.Add(tlmdc);
		}
		//lieng
		if(!DisableGame("lieng")){
			GameInfo lieng = new GameInfo("lieng","game_lieng",BUTTON_GAME_LIENG);
			lstGame.Add(lieng);
		}
		//lieng 9
		if(!DisableGame("lieng9p")){
			GameInfo lieng9 = new GameInfo("lieng9p","game_lieng9p",BUTTON_GAME_LIENG_9P);
			lstGame.Add(lieng9);
		}
		//xoc dia
		if(!DisableGame("xocdia")){
			GameInfo xocdia = new GameInfo("xocdia","game_xocdia",BUTTON_GAME_XOCDIA);
			lstGame.Add(xocdia);
		}
		//phom
		if(!DisableGame("phom")){
			GameInfo phom = new GameInfo("phom","game_phom",BUTTON_GAME_PHOM);
			lstGame.Add(phom);
		}
		//3 cay
		if(!DisableGame("bacay")){
			GameInfo baccay = new GameInfo("bacay","game_3cay",BUTTON_GAME_BACAY);
			lstGame.Add(baccay);
		}
		//xi to
		if(!DisableGame("xito")){
			GameInfo xi = new GameInfo("xito","game_xito",BUTTON_GAME_XITO);
			lstGame.Add(xi);
		}
		//sam
		if(!DisableGame("sam")){
			GameInfo sam = new GameInfo("sam","game_sam",BUTTON_GAME_SAM);
			lstGame.Add(sam);
		}
		//poker
		if(!DisableGame("poker")){
			GameInfo poker = new GameInfo("poker","game_poker",BUTTON_GAME_POKER);
			lstGame.Add(poker);
		}
		//bing
		GameInfo bing = new GameInfo("bing","game_maubinh",BUTTON_GAME_MAUBINH);
		lstGame.Add(bing);

	}
	/// <summary>
	/// Splits lstGame into two rows, with the first row holding n/2 rounded up. For example, 13
	/// games give 7 per row, so the first row has 7 buttons and the second has 6.
	/// </summary>
	private void CreateScrollGame(){
		GameObject scrollView = GameObject.Find ("Scroll View");
		float w = 1136f - W_BORDER;
		Debug.Log ("--- width scroll :" + w);

		int numberGamePerRow = lstGame.Count % 2 == 0 ? lstGame.Count / 2 : lstGame.Count/2 + 1;
	
		float xBtn = 0f;
		float yBtn = 0f;
		float yPos = -75f;
		UIScrollView script = scrollView.GetComponent<UIScrollView>();
		int i = 0;
		lstGameButton.Clear ();
	
		startingScrollPosition = script.panel.cachedTransform.localPosition;
		// With w = 996, the first button centre sits at -996/2 + 225/2 = -385.5.
		xBtn = -w/2+WIDTH_BUTTON/2;

		maxLengthScroll = 0;

		foreach (GameInfo info in lstGame) {
			yBtn = yPos;
			maxLengthScroll += WIDTH_BUTTON ;
			AddGameButton(info.spritename, info.id, xBtn,yBtn);
			
			xBtn += WIDTH_BUTTON;
			i++;
			// i is never reset, so this fires once, after the first row. Every later button
			// continues the second row from the left edge, 200 units higher at y 125.
			if(i == numberGamePerRow){
				yPos += HEIGHT_BUTTON;
				xBtn = -w/2+WIDTH_BUTTON/2;
			}
		}
		// Half the total width stands for one row, minus the visible width and half a button. For
		// 13 games: 13 x 225 = 2925, halved to 1462.5, minus (996 + 112.5) gives 354.
		maxLengthScroll = maxLengthScroll / 2;
		maxLengthScroll -= w + WIDTH_BUTTON/2;
	}

	/// <summary>
	/// Each frame, the left arrow shows once the view has moved more than 50 units left. The right
	/// arrow shows while x is still above -maxLengthScroll + 10, which with 354 means any x above
	/// -344.
	/// </summary>
	public void Update(){
		base.Update ();
		GameObject scrollView = GameObject.Find ("Scroll View");
		UIScrollView script = scrollView.GetComponent<UIScrollView>();
		if (script.transform.localPosition.x < -50) {
			goArrowLeft.SetActive(true);
		}else{
			goArrowLeft.SetActive(false);
		}

		if (script.transform.localPosition.x > - maxLengthScroll + 10) {
			goArrowRight.SetActive(true);
		}else{
			goArrowRight.SetActive(false);
		}
			
	}
	
	/// <summary>
	/// Uses the avatar texture cached in BemContext when present and downloads it only otherwise. A
	/// null or empty avatar name leaves the texture untouched.
	/// </summary>
	private void ShowPlayerInfo(){


		string urlAvt = BemContext.GetInstance ().mInfo.imageAvatarName;
		if (urlAvt != null && urlAvt != string.Empty) {
			string uri = BemContext.GetInstance().mInfo.imageAvatarName;
			
			if(BemContext.GetInstance().mAvatar != null){
				GameObject goTextuteAvt = GameObject.Find("Button Info/TextureAvt");
				UITexture utexture = goTextuteAvt.GetComponent<UITexture>();
				utexture.mainTexture = BemContext.GetInstance().mAvatar;
			}else{
				StartCoroutine(DownloadAndShowAvatar(uri));
			}
		}
		
		GameObject playerName = GameObject.Find ("Button Info/Label");
		if(playerName!= null){
			UILabel labelName = playerName.GetComponent<UILabel>();
			labelName.text =BemContext.GetInstance().mInfo.screenname;
		}
		
		GameObject playerLevel = GameObject.Find ("Button Info/LabelLevel");
		if(playerLevel!= null){
			UILabel labelLevel = playerLevel.GetComponent<UILabel>();
			labelLevel.text = "Lvl. " + BemContext.GetInstance().mInfo.level;
		}
		
		GameObject goLabelXu = GameObject.Find ("Button Koin/Label");
		if(goLabelXu!= null){
			UILabel labelXu = goLabelXu.GetComponent<UILabel>();
			// The header label shows the balance rounded and formatted by BemUtil.
			labelXu.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balance);
		}
		

		int vipLevel = BemContext.GetInstance ().mInfo.vipLevel;
		SetVip(vipLevel);
	}
	
	/// <summary>
	/// With vipLevel 0 and the label present, the label is cleared and greyed and the VIP object
	/// hidden, without calling BemUtil.SetVip. Any other level, or a missing label, goes to
	/// BemUtil.SetVip.
	/// </summary>
	public void SetVip(int vipLevel){
		GameObject playerVip = GameObject.Find ("Button Info/LabelVip");
		if (playerVip != null) {
			UILabel labelVip = playerVip.GetComponent<UILabel> ();
			labelVip.text = string.Empty;
			
			if (vipLevel == 0) {
				labelVip.color = Color.grey;
				goVip.SetActive(false);
				return;
			}
		}
		BemUtil.SetVip (goVip, vipLevel);
	}
	
	/// <summary>
	/// Waits for the download, then decodes the bytes into a texture; LoadImage resizes the 200x200
	/// placeholder to the image's own size. The result is rounded by BemUtil.CalculateRoundTexture
	/// and cached in BemContext, so ShowPlayerInfo can reuse it without downloading again.
	/// </summary>
	private IEnumerator DownloadAndShowAvatar(string urlAvt){
		WWW www = new WWW (urlAvt);
		yield return www;
		
		byte[] arr = www.bytes;
		Debug.Log ("------ Load avatar ok - size:" + arr.Length);
		if (arr != null && arr.Length > 0) 
		{
			Texture2D tex = new Texture2D(200, 200);
			tex.LoadImage(arr);
			
			GameObject goTextuteAvt = GameObject.Find("Button Info/TextureAvt");
			UITexture utexture = goTextuteAvt.GetComponent<UITexture>();
			BemContext.GetInstance().mAvatar = BemUtil.CalculateRoundTexture(tex);
			utexture.mainTexture = BemContext.GetInstance().mAvatar;
		}  
	}

	/// <summary>
	/// Instantiates the ButtonGame prefab under the scroll view and tags it with btnId, so
	/// ButtonGameClick can tell which game was hit. The button is positioned and recorded in
	/// lstGameButton.
	/// </summary>
	public void AddGameButton(string spriteName, int btnId, float xBtn, float yBtn){
		Object prefabAddBtn = Resources.Load ("ButtonGame", typeof(Object));
		GameObject goBtn = null;
		ButtonBaseScript goBtnScript = null;

		GameObject scrollView = GameObject.Find ("Scroll View");
		goBtn = NGUITools.AddChild (scrollView, (GameObject)prefabAddBtn);
		goBtnScript = goBtn.GetComponent<ButtonBaseScript> ();
		goBtnScript.SetSprite (spriteName);
		goBtnScript.buttonId = btnId;
		goBtnScript.callback = new ButtonBaseCallback(ButtonGameClick);
		goBtnScript.SetPostion (new Vector2 (xBtn, yBtn));

		lstGameButton.Add (goBtn);
	}

	/// <summary>
	/// Tries the app URL first, then waits a second. If the application paused meanwhile, the app
	/// is taken to have opened and the flag is reset; otherwise the web page is opened instead.
	/// </summary>
	IEnumerator OpenFacebookPage(){


		Application.OpenURL("fb://profile/000000000000000");

		yield return new WaitForSeconds(1f);

		if (leftApp) {
			leftApp = false;
		}else{
			Application.OpenURL("https://www.facebook.com/examplegamepage/");
		}
	}

	/// <summary>
	/// Any pause marks leftApp, whatever caused it.
	/// </summary>
	void OnApplicationPause(){
		leftApp = true;
	}
	

	/// <summary>
	/// Closes the More group before opening the feedback panel. Without UI Root, only the close
	/// happens.
	/// </summary>
	public void ButtonEmailClick(){
		goGroupMore.SetActive (false);
		GameObject goRoot = GameObject.Find ("UI Root");
		if (goRoot == null) {
			return;
		}

		Object prefab = Resources.Load ("PanelFeedback", typeof(Object));
		GameObject go = NGUITools.AddChild (goRoot, (GameObject)prefab);
	}

	public void ButtonPhoneClick(){
		string phoneNum = BemContext.GetInstance ().phone;
		phoneNum = phoneNum.Replace ("Mobile: ", string.Empty);
		phoneNum = phoneNum.Replace (" ", string.Empty);


		Debug.Log ("ButtonPhoneClick =" + phoneNum);

		Application.OpenURL("tel://" + phoneNum);
	}

	/// <summary>
	/// Toggles the contact group on its own, without touching the other three groups.
	/// </summary>
	public void ButtonContactClick(){
		Debug.Log ("ButtonContactClick "+goGroupContact.activeSelf);
		if (!goGroupContact.activeSelf) {
			goGroupContact.SetActive(true);
		} else {
			goGroupContact.SetActive (false);
		}
	}
	
	/// <summary>
	/// While isOnSubmit is set, only a toast is shown and the More group stays as it is.
	/// </summary>
	public void ButtonFacebookClick(){
		if (BemContext.GetInstance ().isOnSubmit) {
			ShowToastMessage ("Chức năng đang cập nhật!");
			return;
		}
		goGroupMore.SetActive (false);

		StartCoroutine(OpenFacebookPage());
	}
	
	/// <summary>
	/// The device back key toggles the More group rather than leaving the scene.
	/// </summary>
	protected override void OnKeyBack ()
	{
		ButtonMoreClick();
	}

	/// <summary>
	/// Clears isShowNews so the news shows again after the next login. Then it logs out the
	/// session, switches to the login scene and signs out of the SDK.
	/// </summary>
	public void ButtonBackClick(){
		goGroupMore.SetActive (false);
		BemContext.GetInstance ().isShowNews = false;
		BemContext.GetInstance().session.Logout ();
		Application.LoadLevel ("SceneLogin");
		LogoutSdk ();
	}
	
	public void ButtonSettingClick(){
		goGroupMore.SetActive (false);
		ShowSetting ();
	}

	/// <summary>
	/// Loads the same scene as ButtonTransferClick, but sets StaticData.mGoToMerchant first.
	/// </summary>
	public void ButtonMerchantClick(){
		StaticData.mGoToMerchant = true;
		Application.LoadLevel("SceneTranferXu");

	}

	public void ButtonTransferClick(){
		Application.LoadLevel("SceneTranferXu");
	}

	public void ButtonFriendClick(){
		
		ShowPopupInfo ("PanelFriend");
	}
	
	/// <summary>
	/// Opens the top-up panel only when mTopUpType is 1. Other types, or a missing UI Root, do
	/// nothing.
	/// </summary>
	public void ButtonKoinClick(){
		if (BemContext.GetInstance ().mTopUpType != 1) {
			return;
		}
		GameObject goRoot = GameObject.Find ("UI Root");
		if (goRoot == null) {
			return;
		}

		Object prefab = Resources.Load ("PanelTopUp", typeof(Object));
		NGUITools.AddChild(goRoot, (GameObject)prefab);
	}

	public void ButtonmCoinClick(){
		ShowMessageBox ("Chức năng đang cập nhật");
	}

	public void ButtonInfoClick(){
		ShowPopupInfo ("PanelMyInfo");
	}
	
	/// <summary>
	/// Turns the clicked button's id into a game code. Top-list ids load their own scene instead
	/// and leave the code null, so the tables scene is not loaded for them; unknown ids do nothing.
	/// </summary>
	public void ButtonGameClick(GameObject go){
		ButtonBaseScript ob = go.GetComponent<ButtonBaseScript> ();
		print ("----- button click nhe :" + ob.buttonId);
		if (ob == null) {
			return;
		}
		string gameCode = null;

		ArrayList lstGameName = new ArrayList ();
		ArrayList lstTotalPlayer = new ArrayList ();

		switch (ob.buttonId) {
			case BUTTON_GAME_BAUCUA:
				gameCode = "baucua";
				break;
			case BUTTON_GAME_XOCDIA:
				gameCode = "xocdia";
				break;
			case BUTTON_GAME_XITO:
			gameCode = "xito";
			break;
			case BUTTON_GAME_POKER:
				gameCode = "poker";
				break;
			case BUTTON_GAME_PHOM:
				gameCode = "phom";
				break;
			case BUTTON_GAME_PHOM_FULL:
				gameCode = "phom";
				break;
			case BUTTON_GAME_PHOM_SOLO:
				gameCode = "solophom";
				break;	

			case BUTTON_GAME_TIENLEN_MN:
				gameCode = "tienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_FULL:
				gameCode = "tienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_SOLO:
				gameCode = "solotienlenmn";
				break;
			case BUTTON_GAME_TIENLEN_MN_NHAT_AN_TAT:
				gameCode = "tienlenmnnhatantat";
				break;
			case BUTTON_GAME_TIENLEN_MN_DC:
				gameCode = "tienlenmndc";
				break;
			case BUTTON_GAME_TIENLEN_MN_DC_FULL:
				gameCode = "tienlenmndc";
				break;
			case BUTTON_GAME_TIENLEN_MN_DC_SOLO:
				gameCode = "solotienlenmndc";
				break;	
			case BUTTON_GAME_LIENG:
				gameCode = "lieng";
				break;
			case BUTTON_GAME_LIENG_4P:
				gameCode = "lieng";
				break;	
			case BUTTON_GAME_LIENG_9P:
				gameCode = "lieng9p";
				break;	
			case BUTTON_GAME_BACAY:
				gameCode = "bacay";
				break;
			case BUTTON_GAME_SAM:
				gameCode = "sam";
				break;
			case BUTTON_GAME_SAM_FULL:
				gameCode = "sam";
				break;
			case BUTTON_GAME_SAM_SOLO:
				gameCode = "solosam";
				break;		
			case BUTTON_GAME_MAUBINH:
				gameCode = "bing";
				break;
			case BUTTON_GAME_BACAY_CHUONG:
				gameCode = "bacaychuong";
				break;
				
			case BUTTON_TOP_RICH:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopRich");
				break;
			case BUTTON_TOP_LEVEL:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopLevel");
				break;
			case BUTTON_TOP_VIP:
				ShowLoadingBox();
				Application.LoadLevel("SceneTopVip");
				break;
		}

		Debug.Log ("game code =" + gameCode);
		if (gameCode != null) {
			// A positive VIP balance sends the player to the VIP variant unless that variant is
			// disabled. For example, balanceVip 500 and code "phom" give "vipphom" when "vipphom"
			// is not in lstDisableGame.
			if(BemContext.GetInstance().mInfo.balanceVip > 0 && 
				!BemContext.GetInstance().lstDisableGame.Contains("vip" + gameCode)){
				gameCode = "vip" + gameCode;
			}
			// The chosen code is stored in the shared context before the scene change.
			BemContext.GetInstance ().mInfo.currentGameCode = gameCode;
			Application.LoadLevel ("SceneTables");
		}
	}

	/// <summary>
	/// Lets the base class handle the event first, then routes it by event id. Some ids update
	/// shared state and labels here; others go to a panel found by name, which receives them only
	/// while it is in the scene.
	/// </summary>
	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);

		
		switch(kEvent.eventId){
			case 349:
				MissionDispatch(kEvent);
				break;
			case 3516:
			case 3517:
			case 1322:
				MessageDispatch(kEvent);
				break;
			// One event id serves three uses. lastHelp decides whether it goes to the cashout
			// panel, to the friend panel, or is shown as help text.
			case 345:
				if(BemContext.GetInstance().lastHelp.Equals("cashout")){
					CashoutDispatch(kEvent);
				} else if(BemContext.GetInstance().lastHelp.Equals("chuyenxu")){
					FriendDispatch(kEvent);
				} else {
					ShowGameHelpBox(((bem.proto.CommonString)kEvent.dataObject).value);
				}
				break;
			case 3520:
			case 3021:
			case 3022:
			case 20007:
				CashoutDispatch(kEvent);
				break;
			case 133:
			case 1331:
				MyInfoDispatch(kEvent);
				break;	
			// Top-list replies are told apart by gameName: "rich" and "vip" go to their panels,
			// and anything else goes to the level list.
			case 1321:
				bem.proto.GameTopUser user = (bem.proto.GameTopUser)kEvent.dataObject;
				Debug.Log("top = " + user.gameName);
				if(user.gameName.Equals("rich")){
					TopRichDispatch(kEvent);
				} else if(user.gameName.Equals("vip")){
					TopVipDispatch(kEvent);
				} else {
					TopLevelDispatch(kEvent);
				}
				break;
			case 3519:
			case 143:
			case 1311:
				FriendDispatch(kEvent);
				break;	
			// Shows the transfer badge with the current count only when the count is positive. A
			// zero count leaves the badge as it was.
			case 23804:
				if(BemContext.GetInstance().totalTransfer >0){
					goBtnTransfer.transform.Find("SpriteNotify").gameObject.SetActive(true);
					goBtnTransfer.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel> ().text = BemContext.GetInstance ().totalTransfer + string.Empty;
				}
				break;
			// The integer list holds two values per string: for entry i, index 2i is the message
			// type and 2i+1 the amount. Types 0 to 9 each pick a text template with the amount
			// formatted by BemUtil, and any other type is dropped. For example, strings ["A"] with
			// ints [1, 5000] give one message naming A with 5000 formatted as Chip.
			case 3550:
				bem.proto.CommonVectorValue cl = (bem.proto.CommonVectorValue)kEvent.dataObject;
				
				List<long> lstLongValue = cl.lstIntValue;
				List<string> lstStringValue = cl.lstStringValue;

				List<string> lstGlobalMsg = new List<string>();
				for(int i=0;i<lstStringValue.Count;i++){
					long type = lstLongValue[i * 2];
					if(type >= 0 && type <= 9){
						switch((int) type){
						case 0:						
							lstGlobalMsg.Add(lstStringValue[i] + " vừa nạp " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Xu vào tài khoản!");							
							break;
						case 1:						
							lstGlobalMsg.Add(lstStringValue[i] + " vừa nạp " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Chip vào tài khoản!");							
							break;
						case 2:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa đổi thưởng thành công thẻ  " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ "!");							
							break;						
						case 3:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa Ù TRÒN trong bàn Phỏm, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Xu!");							
							break;
						case 4:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa Ù TRÒN trong bàn Phỏm, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Chip!");							
							break;
						case 5:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa Ù KHAN trong bàn Phỏm, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Xu!");							
							break;
						case 6:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa Ù trong bàn Phỏm, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Xu!");							
							break;
						case 7:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa Ù trong bàn Phỏm, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Chip!");							
							break;
						case 8:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa tới 3 Bích trong Tiến Lên Miền Nam, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Xu!");							
							break;
						case 9:						
							lstGlobalMsg.Add("Chúc mừng " + lstStringValue[i] + " vừa tới 3 Bích trong Tiến Lên Miền Nam, và thắng " + BemUtil.FormatCurrency(lstLongValue[i * 2 + 1])+ " Chip!");							
							break;
						}
					}
				}
				// Appended to the cache so Start can replay them on a later visit, and pushed to
				// the message box now if it exists.
				BemContext.GetInstance ().lstHomeMsg.AddRange (lstGlobalMsg);

				GameObject messBox = GameObject.Find ("HomeMessageBox");
				if (messBox != null) {
					Debug.Log("SERVICE_GET_MESSAGE " + lstStringValue.Count);
					HomeMessageScript script = messBox.GetComponent<HomeMessageScript>();
					script.AddMessage(lstGlobalMsg);
				}
				break;
			// The integers are appended to lstMoreConfig; index 5 becomes receiveTranferRate and
			// index 6 is added to totalTransfer. The strings give domain, Facebook address and
			// support phone in that order, each only if present, and the phone is also saved in
			// CommonPreference.
			case 20006:
				bem.proto.CommonVectorValue cvv = (bem.proto.CommonVectorValue)kEvent.dataObject;
				List<long> morelist = cvv.lstIntValue;
				BemContext.GetInstance().lstMoreConfig.AddRange(morelist);

				if(morelist.Count >= 6){
					BemContext.GetInstance().receiveTranferRate = morelist[5];
				}

				if(morelist.Count >= 7){
					BemContext.GetInstance().totalTransfer += morelist[6];
				}

				Debug.Log("totalTransfer=" + BemContext.GetInstance().totalTransfer);

				List<string> cvvstr = cvv.lstStringValue;
				if(cvvstr.Count >= 1){					
					Debug.Log("-----domain =" + cvvstr[0]);
					BemContext.GetInstance().mDomain = cvvstr[0];
				}
				if(cvvstr.Count >= 2){					
					Debug.Log("-----facebook =" + cvvstr[1]);
					BemContext.GetInstance().mFacebook = cvvstr[1];
				}
				if(cvvstr.Count >= 3){
					BemContext.GetInstance().phone = cvvstr[2];
					CommonPreference.GetInstance().SaveSupportPhones(cvvstr[2]);
				}

				// SetMoreConfigData reads indices 0 to 4, so the cached list must hold at least
				// five values by this point.
				SetMoreConfigData();
				break;
			case 30:
				ShowToastMessage("Cập nhật thông tin thành công!");
				break;
			// Index 0 is the main balance and index 1 the VIP balance. Both are stored in mInfo
			// before the labels refresh, so a later ButtonGameClick sees the new VIP balance.
			case 32:
				bem.proto.CommonVectorValue cv = (bem.proto.CommonVectorValue)kEvent.dataObject;
				long balance = cv.lstIntValue[0];
				long balanceVip = cv.lstIntValue[1];
				Debug.Log("Balance = " + balance + "  " + balanceVip);
				
				BemContext.GetInstance().mInfo.balance = balance;
				BemContext.GetInstance().mInfo.balanceVip = balanceVip;
				
				GameObject goLabelXu = GameObject.Find ("Button Xu/Label");
				if(goLabelXu!= null){
					UILabel labelXu = goLabelXu.GetComponent<UILabel>();
					labelXu.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balance);
				}
				
				GameObject goLabelChip = GameObject.Find ("Button Chip/Label");
				if(goLabelChip!= null){
					UILabel labelChip = goLabelChip.GetComponent<UILabel>();
					labelChip.text = BemUtil.FormatCurrencyAndRoundUp(BemContext.GetInstance().mInfo.balanceVip);
				}
				break;
			// Strings come in threes (date, nickname, action), and each triple becomes one
			// ServerMessage with id 0. Strings past the last full triple are ignored, e.g. 7
			// strings give 2 entries.
			case 31:
				bem.proto.CommonVectorValue cv2 = (bem.proto.CommonVectorValue)kEvent.dataObject;
				List<string> ls = cv2.lstStringValue;
				int numberWinner = ls.Count / 3;
				if( numberWinner > 0){
					List<ServerMessage> lst = new List<ServerMessage>();
					for(int i=0;i<numberWinner;i++){
						string date = ls[i*3];
						string nickname = ls[i*3 +1];
						string action = ls[i*3 +2];
						
						string content = string.Format("- {0} \n\n- {1}", nickname, action);
						ServerMessage msg = new ServerMessage(0, date, content);
						lst.Add(msg);
					}
					
					GameObject goRoot = GameObject.Find ("UI Root");
					// Without UI Root the whole dispatch returns here; the base handling has
					// already run.
					if (goRoot == null) {
						return;
					}
					
					Object prefabMess = Resources.Load ("PanelServerMessage", typeof(Object));
					GameObject goMess = NGUITools.AddChild (goRoot, (GameObject)prefabMess);
					PanelServerMessage scriptMess = goMess.GetComponent<PanelServerMessage> ();
					scriptMess.SetListServerMessage ("Nhiệm vụ", lst);
				}
				break;
		}
	}
	
	/// <summary>
	/// Applies the cached config by position: 0 turns gift code on when it is 1, 1 closes chip when
	/// it is 0, 2 and 3 are mission and event badge counts, and 4 is the exchange switch.
	/// isOnSubmit is reset first, so only a zero at index 4 leaves it true. That in turn blocks the
	/// Facebook and event buttons.
	/// </summary>
	public void SetMoreConfigData(){

		List<long> lstMoreConfig = BemContext.GetInstance().lstMoreConfig;
		string str = string.Empty;
		for(int i=0;i<lstMoreConfig.Count;i++){
			str += lstMoreConfig[i] + " ";
		}
		
		Debug.Log("GET_MORE_CONFIG=" + str);
		BemContext.GetInstance().isOnSubmit = false;
		//gift code
		BemContext.GetInstance ().isGiftCodeOn = lstMoreConfig [0] == 1;
		
		//card/chip
		BemContext.GetInstance ().isChipClose = lstMoreConfig [1] == 0;
		
		//mission
		if (lstMoreConfig [2] == 0 || BemContext.GetInstance ().IsMissionSeen) {
			// A zero count or a mission already seen (IsMissionSeen is set by ButtonFreeKoinClick)
			// hides the badge; otherwise the badge shows the count.
			goBtnMission.transform.Find ("SpriteNotify").gameObject.SetActive (false);
		} else {
			goBtnMission.transform.Find ("SpriteNotify").gameObject.SetActive (true);
			goBtnMission.transform.Find ("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel> ().text = lstMoreConfig [2] + string.Empty;
		}
		
		//event
		if (lstMoreConfig [3] == 0 || BemContext.GetInstance ().IsEventSeen) {
			// Same rule for events, using IsEventSeen.
			goBtnEvent.transform.Find ("SpriteNotify").gameObject.SetActive (false);
		} else {
			goBtnEvent.transform.Find ("SpriteNotify").gameObject.SetActive (true);
			goBtnEvent.transform.Find ("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel> ().text = lstMoreConfig [3] + string.Empty;
		}
		//exchange
		Debug.Log ("exchange = " + lstMoreConfig [4]);
		if (lstMoreConfig [4] == 0) {
			goBtnExchange.SetActive (false);
			BemContext.GetInstance ().isOnSubmit = true;
			Debug.Log ("exchange off");
		} else {
			goBtnExchange.SetActive (true);
			Debug.Log ("exchange on");
		}
		//transfer
		if(BemContext.GetInstance().totalTransfer >0){
			// The transfer badge is only ever turned on here, never off.
			goBtnTransfer.transform.Find("SpriteNotify").gameObject.SetActive(true);
			goBtnTransfer.transform.Find("SpriteNotify/TextNotify").gameObject.GetComponent<UILabel> ().text = BemContext.GetInstance().totalTransfer + string.Empty;
		}
	}

	public void ButtonFreeKoinClick(){
		// Marks missions as seen, so the next SetMoreConfigData call hides the mission badge.
		BemContext.GetInstance ().IsMissionSeen = true;
		ShowPopupInfo ("PanelMission");
	}
	
	public void ButtonEventClick(){
		// All three groups close before the isOnSubmit check, so they close even when the web view
		// is blocked.
		goGroupMore.SetActive (false);
		goGroupTop.SetActive (false);
		goGroupEvent.SetActive (false);
		if (BemContext.GetInstance ().isOnSubmit) {
			ShowToastMessage ("Chức năng đang cập nhật!");
			return;
		}
		ShowPopupInfo ("PanelWebview");
	}

	/// <summary>
	/// Toggles the More group and closes Top and Event. The back key also calls this.
	/// </summary>
	public void ButtonMoreClick(){
		bool isActive = goGroupMore.activeSelf;
		goGroupMore.SetActive (!isActive);
		goGroupTop.SetActive (false);
		goGroupEvent.SetActive (false);
	}

	public void ButtonTopClick(){
		bool isActive = goGroupTop.activeSelf;
		goGroupTop.SetActive (!isActive);
		goGroupMore.SetActive (false);
		goGroupEvent.SetActive (false);
	}

	/// <summary>
	/// Toggles the Top group like ButtonTopClick, then opens the level list panel. The Rich and Vip
	/// handlers below differ only in the panel name.
	/// </summary>
	public void ButtonTopLevelClick(){
		bool isActive = goGroupTop.activeSelf;
		goGroupTop.SetActive (!isActive);
		goGroupMore.SetActive (false);
		goGroupEvent.SetActive (false);
		ShowPopupInfo ("PanelTopLevel");
	}

	public void ButtonTopRichClick(){
		bool isActive = goGroupTop.activeSelf;
		goGroupTop.SetActive (!isActive);
		goGroupMore.SetActive (false);
		goGroupEvent.SetActive (false);
		ShowPopupInfo ("PanelTopRich");
	}

	public void ButtonTopVipClick(){
		bool isActive = goGroupTop.activeSelf;
		goGroupTop.SetActive (!isActive);
		goGroupMore.SetActive (false);
		goGroupEvent.SetActive (false);
		ShowPopupInfo ("PanelTopVip");
	}

	public void ButtonMoreEventClick(){
		bool isActive = goGroupEvent.activeSelf;
		goGroupEvent.SetActive (!isActive);
		goGroupTop.SetActive (false);
		goGroupMore.SetActive (false);
	}


	public void ButtonMessageClick(){
		ShowPopupInfo ("PanelMessage");
	}

	/// <summary>
	/// Opens the home menu panel and hands it HomeMenuClick as its callback.
	/// </summary>
	public void ButtonHomeMenuClick(){
		GameObject goRoot = GameObject.Find ("UI Root");
		if (goRoot == null) {
			return;
		}
		Object prefab = Resources.Load ("PanelHomeMenu", typeof(Object));
		GameObject go = NGUITools.AddChild (goRoot, (GameObject)prefab);
		go.GetComponent<PanelHomeMenu> ().callback = new PanelHomeMenu.HomeMenuClickDelegate (HomeMenuClick);
	}

	/// <summary>
	/// Maps menu ids to a scene load or an existing button handler. Unknown ids do nothing.
	/// </summary>
	public void HomeMenuClick(int menuId){
		switch (menuId) {
		case PanelHomeMenu.BUTTON_FORUM: Application.LoadLevel ("SceneNews"); break;
		case PanelHomeMenu.BUTTON_HELP: Application.LoadLevel ("SceneHelp"); break;
		case PanelHomeMenu.BUTTON_FEEDBACK: ButtonEmailClick (); break;
		case PanelHomeMenu.BUTTON_MISSION: ButtonFreeKoinClick (); break;
		case PanelHomeMenu.BUTTON_BACK: ButtonBackClick (); break;
		case PanelHomeMenu.BUTTON_SETTING: ButtonSettingClick (); break;
		case PanelHomeMenu.BUTTON_CALL: ButtonPhoneClick (); break;
		case PanelHomeMenu.BUTTON_GIFT: ShowPopupInfo ("PanelGiftCode"); break;
		}
	}

	public void ButtonChargeClick(){
		ShowTopup ();
	}

	public void ButtonExchangeClick(){
		ShowPopupInfo ("PanelCashout");
	}
	
	/// <summary>
	/// Each of these Dispatch helpers finds its panel by object name and forwards the event. If the
	/// panel is not open, the event is dropped.
	/// </summary>
	public void FriendDispatch(KEvent kEvent){
		GameObject goFriend = GameObject.Find ("PanelFriend");
		if (goFriend != null) {
			PanelFriendScript script = goFriend.GetComponent<PanelFriendScript>();
			script.Dispatch(kEvent);
		}
	}

	public void CashoutDispatch(KEvent kEvent){
		GameObject goCashout = GameObject.Find ("PanelCashout");
		if (goCashout != null) {
			PanelCahsout script = goCashout.GetComponent<PanelCahsout>();
			script.Dispatch(kEvent);
		}
	}

	public void MyInfoDispatch(KEvent kEvent){
		GameObject goMyInfo = GameObject.Find ("PanelMyInfo");
		if (goMyInfo != null) {
			PanelMyInfoScript script = goMyInfo.GetComponent<PanelMyInfoScript>();
			script.Dispatch(kEvent);
		}
	}

	public void TopLevelDispatch(KEvent kEvent){
		GameObject goTopLevel = GameObject.Find ("PanelTopLevel");
		if (goTopLevel != null) {
			PanelTopLevelScript script = goTopLevel.GetComponent<PanelTopLevelScript>();
			script.Dispatch(kEvent);
		}
	}

	public void TopRichDispatch(KEvent kEvent){
		GameObject goTopRich = GameObject.Find ("PanelTopRich");
		if (goTopRich != null) {
			PanelTopRichScript script = goTopRich.GetComponent<PanelTopRichScript>();
			script.Dispatch(kEvent);
		}
	}

	public void TopVipDispatch(KEvent kEvent){
		GameObject goTopVip = GameObject.Find ("PanelTopVip");
		if (goTopVip != null) {
			PanelTopVipScript script = goTopVip.GetComponent<PanelTopVipScript>();
			script.Dispatch(kEvent);
		}
	}

	public void MessageDispatch(KEvent kEvent){
		GameObject goMessage = GameObject.Find ("PanelMessage");
		if (goMessage != null) {
			PanelMessageScript script = goMessage.GetComponent<PanelMessageScript>();
			script.Dispatch(kEvent);
		}
	}

	public void MissionDispatch(KEvent kEvent){
		GameObject goMission = GameObject.Find ("PanelMission");
		if (goMission != null) {
			PanelMissionScript script = goMission.GetComponent<PanelMissionScript>();
			script.Dispatch(kEvent);
		}
	}

	/// <summary>
	/// Closes all three tooltip groups; the contact group is left as it is.
	/// </summary>
	public void CloseToolTip(){
		goGroupMore.SetActive (false);
		goGroupTop.SetActive (false);
		goGroupEvent.SetActive (false);
	}

	/// <summary>
	/// Forwards the uploaded avatar data string to the info panel when it is open. Otherwise the
	/// data is ignored.
	/// </summary>
	public void AndroidReceiveUploadedAvatar(string data){
		GameObject goMyInfo = GameObject.Find ("PanelMyInfo");
		if (goMyInfo != null) {
			PanelMyInfoScript script = goMyInfo.GetComponent<PanelMyInfoScript>();
			script.AndroidReceiveUploadedAvatar (data);
		}
	}

	public delegate void TestDel();
}
