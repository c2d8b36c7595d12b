/*
 * Shows the logged-in player's profile popup. On start it requests the user's data and hides the
 * change buttons based on the last login type. The base class routes events into Dispatch, where
 * event 133 carries the User that fills the info labels, the avatar and the achievement list.
 * Avatar upload goes through an Android Java call, and its JSON result is handled by
 * ParseDataUpload, which updates the shared context and reloads the avatar texture. Two tab
 * buttons switch between the info group and the achievement group.
 */
using UnityEngine;
using bem.proto;
using System;
using SimpleJSON;
public class PanelMyInfoScript : PopupBase{
	// bien toan cuc
	public GameObject goTextuteAvt;
	public GameObject goBtnChangeAvatar;
	public GameObject goBtnChangePwd;
	public GameObject goDefaultAvatar;
	/// <summary>
	/// Holds the last User received through event 133 and is set before either display method runs.
	/// </summary>
	private User mUserProto;
	public GameObject goScreenName;
	public GameObject goId;
	public GameObject goBalance;
	public GameObject goBalanceChip;
	public GameObject goRank;
	public GameObject goNextVipTitle;
	public GameObject goNextVipDesc;
	public GameObject goVip;
	public GameObject goPercent;
	public GameObject goProgress;
	// thanh tich
	public GameObject goArchiScroll;
	public GameObject goBtnInfo;
	public GameObject goBtnAchi;
	public GameObject goGroupInfo;
	public GameObject goGroupAchi;
	// Use this for initialization

	//cac screen nao co ke thua tu lop nay thi no phai dang ki event de xu ly 
	void Start () {
		// The answer arrives later as event 133 through Dispatch, so the labels stay as laid out
		// in the scene until then.
		BemContext.GetInstance ().session.RequestUserInfo (BemContext.GetInstance ().mInfo.username);
		checkHideChange ();
	}
	public void checkHideChange(){
		// Login type 1 hides both the avatar and password buttons, type 2 hides only the password
		// button, and any other value leaves both as the scene set them.
		if (BemContext.GetInstance ().mInfo.mLastLoginType == 1 ){
			goBtnChangeAvatar.SetActive(false);
			goBtnChangePwd.SetActive(false);
		}
		if (BemContext.GetInstance ().mInfo.mLastLoginType == 2) {
			goBtnChangePwd.SetActive(false);
		}
	}	
	// Update is called once per frame
	void Update () {	
	}
	//cac screen ke thua lop base thi lop base no se goi ham nay ( xu ly tap trung va de phan chia cong chuyen )
	public new void Dispatch(KEvent kEvent){
		switch (kEvent.eventId) {	
		case 133:
			mUserProto = (User) kEvent.dataObject;
			string urlAvt = mUserProto.imgAvatar;
			// A texture load starts only for a non-empty URL.
			if (urlAvt != null && urlAvt != string.Empty){
				StartCoroutine(BemUtil.LoadImage(goTextuteAvt,urlAvt));
			}

			ShowPersonalInfo(mUserProto);
			ShowArchiInfo(mUserProto);

			break;
		// The received value is passed on to the session as the player's avatar.
		case 1331:
			CommonString cmStrHead = (CommonString)kEvent.dataObject;
			ShowToastMessage("Tải avatar thành công");
			BemContext.GetInstance().session.SetAvatar(cmStrHead.value);
			break;
		}	
	}
	void ShowPersonalInfo(User proto){
		int gender = proto.gender;
		// A gender outside 0, 1 and 2 leaves the default sprite unchanged.
		if (gender == 0) {
			goDefaultAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		} else if (gender == 1) {
			goDefaultAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
		} else if (gender == 2) {
			goDefaultAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
		}
		// gan data	
		String tempScreenName = proto.username;
		// Falls back to the username when the screen name is null or empty.
		if (proto.screenName != null && proto.screenName != string.Empty){
			tempScreenName = proto.screenName;
		}
		string rankStr = proto.session;
	
		// Both balances are formatted with the same 10000000000L argument.
		string coinBalanceStr = BemUtil.FormatCurrencyAndRoundUp (proto.balance, 10000000000L);
		string chipBalanceStr =  BemUtil.FormatCurrencyAndRoundUp(proto.balancevip, 10000000000L);

		int godLevel = proto.god;

		goScreenName.GetComponent<UILabel> ().text = tempScreenName;
		goId.GetComponent<UILabel> ().text = "Id: " + proto.username;
		goBalance.GetComponent<UILabel> ().text = coinBalanceStr;
		goBalanceChip.GetComponent<UILabel> ().text = chipBalanceStr;
		goRank.GetComponent<UILabel> ().text =  "Xếp hạng " + rankStr;

		string strNextVip = BemUtil.GetVipImageNameFromLevel(BemUtil.GetNextVipLevel(godLevel));

		// Stays at 30 when experience does not parse as an int; "45" gives a 45% label and a bar
		// value of 0.45.
		int expPercent = 30;

		try{
			expPercent = int.Parse(proto.experience);
		}catch(Exception){

		}

		// Multiplying by 1f forces float division, so 45 becomes 0.45 rather than the integer
		// result 0.
		float expProcess = expPercent*1f/100;
		// The next-level title comes from godLevel + 1.
		string levelVip = BemUtil.GetVipTittleFromLevel (godLevel +1);
		goPercent.GetComponent<UILabel> ().text = expPercent + "%";
		goProgress.GetComponent<UIProgressBar> ().value = expProcess;
		goNextVipTitle.GetComponent<UILabel> ().text = "Cấp độ tiếp theo: " + levelVip;
		goNextVipDesc.GetComponent<UILabel> ().text = proto.addtionInfor;

		BemUtil.SetVip (goVip, proto.god);
	}

	void ShowArchiInfo(User proto){
		UIPanel panel = goArchiScroll.GetComponent<UIPanel> ();
		float panelHeight = panel.GetViewSize().y;

		float CELL_HEIGHT = 60f; 
		// Cells are centred in 60-unit steps from the top edge: with a 300-high view the first
		// centre is at 120, then 60, then 0.
		float startHeigh = panelHeight / 2 - CELL_HEIGHT / 2;

		float posY = startHeigh;
		float posX = 0;
		int i = 0;
		foreach (ExperienceInfo expInfo in proto.exp) {
			const String PREFAB_NAME = "CellPlayerGameInfo";
			// For each entry, a CellPlayerGameInfo prefab is added under the scroll panel and
			// given its entry and index.
			UnityEngine.Object prefabObj = Resources.Load (PREFAB_NAME, typeof(UnityEngine.Object));
			GameObject gameCell = NGUITools.AddChild (goArchiScroll, (GameObject)prefabObj);
			CellPlayerGameInfo cellScript = gameCell.GetComponent<CellPlayerGameInfo>();
			cellScript.SetGameInfo(expInfo,i);
			cellScript.SetPosition(new Vector2(posX,posY));
			posY -= CELL_HEIGHT;
			i++;
		}
	}

	// su kien button
	public void ButtonInfoClick(){
		// Setting normalSprite as well as spriteName keeps the UIButton from restoring the old
		// sprite when its state changes.
		goBtnInfo.GetComponent<UISprite> ().spriteName = "tab-active";
		goBtnInfo.GetComponent<UIButton> ().normalSprite = "tab-active";
		goBtnAchi.GetComponent<UISprite> ().spriteName = "tab-nomal";
		goBtnAchi.GetComponent<UIButton> ().normalSprite = "tab-nomal";
		goGroupInfo.SetActive (true);
		goGroupAchi.SetActive (false);
	}
	public void ButtonAchiClick(){
		goBtnInfo.GetComponent<UISprite> ().spriteName = "tab-nomal";
		goBtnInfo.GetComponent<UIButton> ().normalSprite = "tab-nomal";
		goBtnAchi.GetComponent<UISprite> ().spriteName = "tab-active";
		goBtnAchi.GetComponent<UIButton> ().normalSprite = "tab-active";
		goGroupInfo.SetActive (false);
		goGroupAchi.SetActive (true);
	}
	public void ChangeAvatar(){
		Debug.Log ("Change avatar");
		// The upload always goes through the Android path.
		AndroidUploadAvatar ();
	}
	// upload avatar
	public void IOSUploadAvatar(){
	}
	private void ParseDataUpload(string strJson){
		JSONNode resultJson = JSONNode.Parse (strJson);
		// Only status 1 counts as success, but the message is shown as a toast either way.
		int status = resultJson ["status"].AsInt;
		string message = resultJson ["message"].Value;
		string url = resultJson ["link"].Value;
		
		ShowToastMessage (message);
		if (status == 1) {
			BemContext.GetInstance ().mInfo.imageAvatarName = url;
			BemContext.GetInstance().mAvatar = null;
			StartCoroutine(BemUtil.LoadImage(goTextuteAvt,url));
		}
	}
	private void IosReceiveUploadedAvatar(){
		// An empty stored value means no upload result is pending.
		string uploadedAvt = PlayerPrefs.GetString ("UploadedAvatar");
		if (uploadedAvt.Equals(string.Empty)) {
			return;		
		}
				
		Debug.Log ("message receive avatar =" + uploadedAvt);
		// Cleared before parsing so the same result is not handled twice.
		PlayerPrefs.SetString ("UploadedAvatar", string.Empty);
		ParseDataUpload (uploadedAvt);
		
	}
	/// <summary>
	/// Called from the Android side with the upload's JSON result.
	/// </summary>
	public void AndroidReceiveUploadedAvatar(string message){
		ParseDataUpload (message);
	}
	public void AndroidUploadAvatar(){
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		// The Java call is wrapped in an AndroidJavaRunnable so that it runs on the activity's UI
		// thread.
		jo.Call ("runOnUiThread", new AndroidJavaRunnable (runOnUiThread));
	}
	private void runOnUiThread(){
		using(AndroidJavaObject jc = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity"))
		{
			if (jc != null)
			{			
				// The username is passed to the Java upload method; the using block disposes the
				// Java object reference afterwards.
				jc.Call("uploadAvatar", BemContext.GetInstance().mInfo.username);
			}
		}
	}
	public void ButtonChangePwdClick(){
		// If UI Root is missing, nothing happens and this popup stays open.
		GameObject goUIRoot = GameObject.Find ("UI Root");
		Debug.Log ("ButtonChangePwdClick " + (goUIRoot == null ? "null" : "not null"));
		if (goUIRoot != null) {
			ClosePopup();
			goUIRoot.GetComponent<BaseScene> ().ShowPopupInfo ("PanelChangePwd");
			
		}
	}
}
