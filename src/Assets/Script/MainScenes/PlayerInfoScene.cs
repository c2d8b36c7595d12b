/*
 * Runs the player profile screen. Start asks the session for the current user's info, caches the
 * info-panel labels and shows a placeholder or cached avatar. When OnDispatch later receives the
 * User proto (event 133), it fills the info panel, adds one achievement cell per experience entry
 * and starts DownloadAvatar. DownloadAvatar turns the image into a rounded texture and stores it
 * and its URL in BemContext for later visits. Profile, avatar upload and VIP help are passed to
 * Java methods on the Android activity, and the two tabs switch through mType so only one panel is
 * active.
 */
using UnityEngine;
using System.Collections;
using sdgame;
using bem.proto;
using TakePictureWp8;
using System;

public class PlayerInfoScene : BaseScene
{
	/// <summary>
	/// Tab identifiers compared against mType by the two tab click handlers.
	/// </summary>
	private const int TYPE_INFO = 1;
	private const int TYPE_ACHI = 2;
	
	/// <summary>
	/// Starting width and height for avatar textures; Texture2D.LoadImage then resizes the texture
	/// to the decoded image, so this mainly sets the allocation and the CalculateTexture target
	/// size.
	/// </summary>
	private const int AVT_SIZE = 200;

	private bem.proto.User mUserProto;
	private Texture2D mTextureAvt;

	/// <summary>
	/// Starts on the info tab, so ButtionInfoClick does nothing until the achievement tab has been
	/// chosen.
	/// </summary>
	private int mType = TYPE_INFO;
	private int mCurrentTab;
	public GameObject goBtnInfo;
	public GameObject goBtnAchievement;

	public GameObject goPanelInfo;
	public GameObject goPanelAchi;

	public GameObject goArchiScroll;
	public GameObject goVip;

	private WebCamTexture mCamTexture;
	
	// Personal info
	private GameObject goScreenName;
	private GameObject goId;
	private GameObject goBalance;
	private GameObject goBalanceChip;
	private GameObject goRank;
	private GameObject goVipTitle;
	private GameObject goPercent;
	private GameObject goLevel;
	private GameObject goProgress;
	
	private GameObject goNextVipTitle;
	private GameObject goNextVipDesc;
	private GameObject goNextVip;
	
	/// <summary>
	/// Picture bytes taken from TakePicture; event 2 in OnDispatch uploads them again if they are
	/// still set, then clears them.
	/// </summary>
	private byte[] mArrBytePicture;

	private string linkVipTut = "http://vip-guide.example/plf/categories/guide/vip";

	/// <summary>
	/// Set by ShowPersonalInfo on its first run so later User events do not refill the labels.
	/// </summary>
	private bool isShowPersonalInfo;
	private bool isShowAchiInfo;

	float timeUpdateCamera = 10f;
	
	#region Implemented abstract BaseScene
	public override void AddButtonMiniGame ()
	{
	}
	#endregion

	
	#region implemented abstract members of BaseScene

	public override void Start ()
	{
		base.Start ();
		// The loading box covers the wait until the user info comes back through OnDispatch as
		// event 133.
		ShowDelayLoadingBox();
		BemContext.GetInstance().session.RequestUserInfo(BemContext.GetInstance().mInfo.username);

		goScreenName = transform.Find("AnchorCenter/PanelInfo/LabelScreenName").gameObject;
		goId = transform.Find("AnchorCenter/PanelInfo/LabelId").gameObject;
		goBalance = transform.Find("AnchorCenter/PanelInfo/Button Xu/LabelGold").gameObject;
		goBalanceChip = transform.Find("AnchorCenter/PanelInfo/Button Chip/Label").gameObject;
		goRank = transform.Find("AnchorCenter/PanelInfo/LabelRank").gameObject;

		goNextVipTitle = transform.Find("AnchorCenter/PanelInfo/LabelVipTitleNext").gameObject;
		goNextVipDesc = transform.Find("AnchorCenter/PanelInfo/LabelVipDescNext").gameObject;
		
		GameObject goBtnChangeAvt = transform.Find("AnchorCenter/PanelInfo/ButtonChangeAvt").gameObject;
		// Accounts whose last login type is 1 cannot change their avatar, so the button is hidden.
		if(BemContext.GetInstance().mInfo.mLastLoginType==1)
		{
			goBtnChangeAvt.SetActive(false);
		}
		
		// Matches the button colours to the initial TYPE_INFO state: the active tab is blue and
		// the other is purple, as in ButtionInfoClick.
		goBtnAchievement.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnAchievement.GetComponent<UIButton>().normalSprite = "bt_all_purple";

		SetAvatar();
	}
	
	public void ButtonUpdateClick()
	{
		AndroidUpdate();
	}
	
	//---------------- ANDROID --------------
	protected void AndroidUpdate()
	{
		// Gets Unity's current Android activity and posts runOnUiThreadProfile to run on the
		// Android UI thread instead of Unity's thread.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadProfile));
	}
	private void runOnUiThreadProfile()
	{
		// Creates an instance of the Java activity class and calls its "profile" method; the using
		// block releases the Java reference afterwards.
		using(AndroidJavaObject pluginInstance = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(pluginInstance!=null)
			{
				pluginInstance.Call("profile", "hi");
			}
		}
	}

	/// <summary>
	/// Sets a placeholder sprite by gender (0, 1 or 2; any other value leaves the sprite
	/// unchanged). If an avatar URL is recorded, it then reuses the texture cached in BemContext or
	/// downloads it. It returns early when SpriteAvatar is not in the scene.
	/// </summary>
	private void SetAvatar()
	{
		GameObject goSpriteAvatar = GameObject.Find("SpriteAvatar");
		if (goSpriteAvatar == null) {
			return;
		}
		
		if(BemContext.GetInstance().mInfo.gender==0)
		{
			goSpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		}
		else if(BemContext.GetInstance().mInfo.gender==1)
		{
			goSpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
		}
		else if(BemContext.GetInstance().mInfo.gender==2)
		{
			goSpriteAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
		}

		
		string urlAva = BemContext.GetInstance().mInfo.imageAvatarName;
		if(urlAva!=null && urlAva!=string.Empty)
		{
			string urlAvt = BemContext.GetInstance().mInfo.imageAvatarName;
			if(BemContext.GetInstance().mAvatar!=null)
			{
				GameObject goTextuteAvt = GameObject.Find("TextureAvt");
				UITexture texAvt = goTextuteAvt.GetComponent<UITexture>();
				texAvt.mainTexture = BemContext.GetInstance().mAvatar;
			}
			else
			{
				StartCoroutine(DownloadAvatar(urlAvt));
			}
		}
	}
	
	/// <summary>
	/// Returns if the info tab is already shown. Otherwise it swaps the panels and button colours,
	/// setting both spriteName and normalSprite so the button keeps its colour when its state
	/// resets.
	/// </summary>
	public void ButtionInfoClick () {
		if(mType == TYPE_INFO)
		{
			return;
		}
		mType = TYPE_INFO;
		goPanelInfo.SetActive(true);
		goPanelAchi.SetActive(false);
		
		goBtnInfo.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnInfo.GetComponent<UIButton>().normalSprite = "bt_all_blue";
		
		goBtnAchievement.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnAchievement.GetComponent<UIButton>().normalSprite = "bt_all_purple";
	}
	
	/// <summary>
	/// Mirror of ButtionInfoClick for the achievement tab.
	/// </summary>
	public void ButtonArchiClick()
	{
		if(mType == TYPE_ACHI)
		{
			return;
		}
		mType = TYPE_ACHI;
		goPanelInfo.SetActive(false);
		goPanelAchi.SetActive(true);
		
		goBtnInfo.GetComponent<UISprite>().spriteName = "bt_all_purple";
		goBtnInfo.GetComponent<UIButton>().normalSprite = "bt_all_purple";
		
		goBtnAchievement.GetComponent<UISprite>().spriteName = "bt_all_blue";
		goBtnAchievement.GetComponent<UIButton>().normalSprite = "bt_all_blue";
	}
	
	protected override void OnKeyBack() 
	{
		ButtonBackClick();
	}
	
	public void ButtonQuyenLoiClick()
	{
		// mUserProto is only set once event 133 arrives, so before that the click does nothing.
		if(mUserProto!=null)
		{
			ShowMessageBox(mUserProto.guildName);
		}
	}
	
	public void ButtonBackClick()
	{
		ShowLoadingBox();
		Application.LoadLevel("SceneGames");
	}
	
	public void ButtonChangePwdClick()
	{
		GameObject goUIroot = GameObject.Find("UI Root");
		if (goUIroot == null) {
			return;
		}
		
		// Loads the change-password prefab from Resources on each click and attaches a new
		// instance under UI Root.
		UnityEngine.Object prefab = Resources.Load("PanelChangePwd",typeof(UnityEngine.Object));
		NGUITools.AddChild(goUIroot, (GameObject)prefab);
	}
	
	public void ButtonVipTutClick()
	{
		this.VipHelp();
	}
	
	public void ButtonChangeAvtClick()
	{
		Debug.Log("Change avatar");
		
		AndroidUploadAvatar();
	}
	
	public void IOSUploadAvatar()
	{
	}
	
	private void IosReceiveUploadedAvatar()
	{
		// The uploaded avatar's URL is passed through PlayerPrefs under "UploadedAvatar"; an empty
		// value means there is nothing to fetch.
		string avatarPath = PlayerPrefs.GetString("UploadedAvatar");

		if(avatarPath.Equals(string.Empty))
		{
			return;
		}
		
		StartCoroutine(DownloadAvatar(avatarPath));
		// Clearing the key after starting the download keeps the same upload from being fetched
		// again on the next call.
		PlayerPrefs.SetString("UploadedAvatar", string.Empty);
	}
	
	private void AndroidReceiveUploadedAvatar(string message)
	{
		// The message string is used directly as the avatar URL.
		StartCoroutine(DownloadAvatar(message));
	}
	
	private void runOnUiThread()
	{
		using(AndroidJavaObject pluginInstance = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(pluginInstance!=null)
			{
				pluginInstance.Call("uploadAvatar", "hi");
			}
		}
	}
	
	
	//-------------------------
	public void AndroidUploadAvatar()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThread));
	}
	
	/// <summary>
	/// Polls once a second for a picture left in TakePicture.mArrBytePicture. Each empty check
	/// increments count, and the 30th empty check ends the loop, so it waits about 30 seconds. When
	/// a picture is found, it shows the picture in TextureAvt, uploads it and stops.
	/// </summary>
	private IEnumerator CheckLoginLoop () 
	{
		int count = 0;
		while (true) {
			yield return new WaitForSeconds (1f);
		
			if(TakePicture.mArrBytePicture!=null)
			{
				mArrBytePicture = TakePicture.mArrBytePicture;
				
				mTextureAvt = new Texture2D(AVT_SIZE, AVT_SIZE);
				mTextureAvt.LoadImage(mArrBytePicture);


				GameObject goTextuteAvt = GameObject.Find("TextureAvt");
				UITexture texAvt = goTextuteAvt.GetComponent<UITexture>();
				texAvt.mainTexture = BemUtil.CalculateTexture(AVT_SIZE, AVT_SIZE, 100, 100, 100, mTextureAvt);
				
				ShowDelayLoadingBox();
				
				BemContext.GetInstance().session.UploadAvatarImage(mArrBytePicture);
				// Clears the shared static so a later poll does not pick up and upload the same
				// picture.
				TakePicture.mArrBytePicture = null;
				break;
			}
			count++;
			if(count==30)
			{
				break;
			}
		}
	}
	public void ButtonChangeAvtClick2()
	{
		AndroidUploadAvatar();
	}


	#endregion

	public override void OnDispatch(KEvent kEvent)
	{
		// The base handler runs before the scene-specific cases.
		base.OnDispatch(kEvent);
		switch (kEvent.eventId)
		{
		// Uploads bytes still held in mArrBytePicture, then clears them so they are sent only
		// once.
		case 2:
            if (mArrBytePicture != null)
			{
				ShowDelayLoadingBox();
				BemContext.GetInstance().session.UploadAvatarImage(mArrBytePicture);
				mArrBytePicture = null;
			}
			break;
			
		case 133:
            // Keeps the proto for ButtonQuyenLoiClick and downloads its avatar only when imgAvatar
            // is non-empty.
            bem.proto.User proto = (bem.proto.User)kEvent.dataObject;
			this.mUserProto = proto;
			string urlAvt = proto.imgAvatar;
			
			if(urlAvt!=null && !urlAvt.Equals(string.Empty))
			{
				StartCoroutine(DownloadAvatar(urlAvt));
			}
			
			ShowPersonalInfo(mUserProto);
			ShowArchiInfo(mUserProto);
			
			break;
			
		case 1331:
			// Passes the CommonString's value to session.SetAvatar after showing the toast.
			bem.proto.CommonString proto2 = (bem.proto.CommonString)kEvent.dataObject;
			ShowToastMessage("Tải avatar thành công");
			BemContext.GetInstance().session.SetAvatar(proto2.value);
			break;
		}
	}
	
	private void ShowPersonalInfo(bem.proto.User proto)
	{
		if(isShowPersonalInfo)
		{
			return;
		}
		isShowPersonalInfo = true;
		
		string screenName = proto.username;
		// Falls back to username when screenName is null or empty.
		if(proto.screenName!=null && proto.screenName!=string.Empty)
		{
			screenName = proto.screenName;
		}
		string mien = proto.session;
		// Both balances are formatted with the same rounding limit.
		string balance = BemUtil.FormatCurrencyAndRoundUp(proto.balance, 10000000000L);
		string balancevip = BemUtil.FormatCurrencyAndRoundUp(proto.balancevip, 10000000000L);
		int vip = proto.god;

		goScreenName.GetComponent<UILabel>().text = screenName;
		goId.GetComponent<UILabel>().text = "Id: "+proto.username;
		goBalance.GetComponent<UILabel>().text = balance;
		goBalanceChip.GetComponent<UILabel>().text = balancevip;
		goRank.GetComponent<UILabel>().text = "Xếp hạng " + mien;
		string imgNextVipName = BemUtil.GetVipImageNameFromLevel(BemUtil.GetNextVipLevel(vip));

		// Used when experience does not parse (null or not a number); the parse exception is
		// swallowed. Example: 30 gives percent 0.3, and "75" gives 0.75.
		int exp = 30;
		try
		{
			exp = int.Parse(proto.experience);
		}
		catch(Exception)
		{
		}

		float percent = exp*1.0f/100f;

		// Titled from god plus one, so god 2 shows "Vip 3".
		string nextVipLevelTitle = "Vip "+(vip+1);

		goNextVipTitle.GetComponent<UILabel>().text = "Cấp độ tiếp theo: "+nextVipLevelTitle;
		goNextVipDesc.GetComponent<UILabel>().text = proto.addtionInfor;
		BemUtil.SetVip(goVip, proto.god);
	}

	/// <summary>
	/// Adds one CellPlayerGameInfo per experience entry under the scroll panel. Cells stack
	/// downward from y 170 in 60-unit steps, so the third cell (count 2) sits at y 50.
	/// </summary>
	private void ShowArchiInfo(bem.proto.User proto)
	{
		UIPanel panel = goArchiScroll.GetComponent<UIPanel>();
		float viewHeight = panel.GetViewSize().y;
		float cellHight = 60.0f;
		float startY = 170;
		float curY = startY;
		float curX = 0;
		int count = 0;
		foreach(ExperienceInfo expInfo in proto.exp)
		{
			UnityEngine.Object prefab = Resources.Load("CellPlayerGameInfo",typeof(UnityEngine.Object));
			GameObject goCell = NGUITools.AddChild(goArchiScroll, (GameObject)prefab);
			CellPlayerGameInfo cell = goCell.GetComponent<CellPlayerGameInfo>();
			cell.SetGameInfo(expInfo, count);
			cell.SetPosition(new Vector2(curX, curY));
			
			curY -= cellHight;
			count++;
		}
	}



	/// <summary>
	/// Waits for the WWW request to finish. An empty or missing body leaves the avatar and
	/// BemContext unchanged. On success, the URL and rounded texture are stored in BemContext so
	/// SetAvatar can reuse them without downloading.
	/// </summary>
	private IEnumerator DownloadAvatar(string urlAvt) {
		WWW www = new WWW(urlAvt);
		yield return www;
		
		byte[] arr = www.bytes;
		Debug.Log("------ Load avatar ok :"+urlAvt);
		if (arr!=null && arr.Length>0) {
			mTextureAvt = new Texture2D(AVT_SIZE, AVT_SIZE);
			mTextureAvt.LoadImage(arr);
			
			GameObject goTextuteAvt = GameObject.Find("TextureAvt");
			UITexture texAvt = goTextuteAvt.GetComponent<UITexture>();
			texAvt.mainTexture = BemUtil.CalculateRoundTexture(mTextureAvt);
			
			BemContext.GetInstance().mInfo.imageAvatarName = urlAvt;
			BemContext.GetInstance().mAvatar = BemUtil.CalculateRoundTexture(mTextureAvt);
		}
	}

	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
	}
	
	public void VipHelp()
	{
		// Always uses the Android path.
		AndroidVipHelp();
	}
	
	private int IosVipHelp()
	{
		return 0;
	}
	
	protected void AndroidVipHelp()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadVipHelp));
	}
	private void runOnUiThreadVipHelp()
	{
		using(AndroidJavaObject pluginInstance = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(pluginInstance!=null)
			{
				// Passes the VIP guide link held in linkVipTut to the Java "viphelp" method.
				pluginInstance.Call("viphelp", linkVipTut);
			}
		}
	}
}
