/*
 * Runs the login screen. Start fills in the device id, the support and version labels and the
 * saved credentials, then asks for the initial server config if the server list is ready. Button
 * handlers start a normal, quick or Facebook login. A Facebook login goes through the Android
 * activity and comes back as a "username@@@token" string. Server replies arrive in OnDispatch by
 * event id: INIT_CONFIG sets isLoadedConfig, which the Facebook handlers check before sending.
 * INDEX_LOGIN copies the user into the shared BemContext singleton, then either shows an update
 * panel or loads SceneGames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginScene : BaseScene
{
    /// <summary>
    /// Seconds within which a second back press quits; OnKeyBack compares it with mTimeQuit.
    /// </summary>
    private const float INTERVAL_BACK_TO_QUIT = 1.5f;
    private bool mFbInit = false;

    /// <summary>
    /// Replaced with a new object on every login response, so whatever is assigned in the inspector
    /// is overwritten there.
    /// </summary>
    public VersionUpdate vsUpdate;

    public GameObject goUsername;
    public GameObject goPassword;
    public GameObject goLogin;
    public GameObject goGirl;

    /// <summary>
    /// Logs the same screen name at Start and again just before SceneGames is loaded after a login
    /// with no pending update.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;

    /// <summary>
    /// Set by ShowButtonLogin and read by OnButtonSdkMoveDone to decide whether goLogin should be
    /// snapped to its shown position.
    /// </summary>
    private bool onShow = false;
    private float mTimeLoadConfig = 0;
    private bool loadedConfig = false;
    private bool mShowConnectionError = false;
    /// <summary>
    /// Starts far below zero so that the first back press is always treated as a first press, since
    /// Time.time minus -100 is at least 100, well over 1.5.
    /// </summary>
    private float mTimeQuit = -100;
    private int dem = 0;
    private bool mustUpdatePhone = false;

    public override void Start()
    {
        // SetupSavedConfig runs before LoadConfig so the device id and default server are in place
        // before any config request is sent.
        base.Start();

        SetupSavedConfig();

        if (ServerManager.GetInstance().mConfigLoaded)
        {
            // LoadConfig itself skips the request when BemContext already has the config loaded,
            // so returning to this scene does not ask again.
            StartCoroutine(LoadConfig(0));
        }

        googleAnalytics.LogScreen("UnityPlayerActivity");
        // goGirl is only ever switched on here and in OnConnectSuccess, never off.
        if (BemContext.GetInstance().isTunOnGirl)
        {
            goGirl.SetActive(true);
        }
        BemContext.GetInstance().isShowNews = false;

        LoadOneSignal();
    }

    private void LoadOneSignal()
    {
    }

    private void SetupSavedConfig()
    {
        // The device id set here later becomes the username for a quick login.
        BemContext.GetInstance().mInfo.deviceId = BemUtil.GetDeviceId();
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidGetUdid();
        }
        Debug.Log("-----DeviceId LOgin =" + BemContext.GetInstance().mInfo.deviceId);

        Debug.Log("---------- SETUP SAVED DATA---------");
        // Resets the config timer and loads the default server before the UI is filled from saved
        // preferences.
        mTimeLoadConfig = 0;
        ServerManager.GetInstance().LoadDefaultServer();

        //Suport
        UILabel labelSupport = GameObject.Find("AnchorBottomRight/LabelSupport").GetComponent<UILabel>();
        // Support phone text comes from saved preferences.
        string supportPhone = CommonPreference.GetInstance().GetSupportPhones();
        if (supportPhone == string.Empty)
            supportPhone = "";
        labelSupport.text = supportPhone;
        //Version
        UILabel labelVersion = GameObject.Find("AnchorBottomRight/LabelVersion").GetComponent<UILabel>();
        // CLIENT_VERSION is the same constant that the login reply's version strings are compared
        // against.
        labelVersion.text = "Phiên bản "+BemConstants.CLIENT_VERSION;

        UIInput uiUsn = goUsername.GetComponent<UIInput>();
        UIInput uiPwd = goPassword.GetComponent<UIInput>();

        string usn = CommonPreference.GetInstance().GetUsername();
        string pwd = CommonPreference.GetInstance().GetPassword();

        // Saved username and password are put back into the inputs, so a returning user can log in
        // without typing.
        uiUsn.value = usn;
        uiPwd.value = pwd;

        // Placeholder labels are set only when both saved values are empty; if either one is
        // present they keep their current text.
        if (usn == string.Empty && pwd == string.Empty)
        {
            goUsername.transform.Find("Label").GetComponent<UILabel>().text = "Tên đăng nhập";
            goPassword.transform.Find("Label").GetComponent<UILabel>().text = "Mật khẩu";
        }
    }

    public void OnButtonSdkMoveDone()
    {
        // Rewinds the login button tween; if ShowButtonLogin has already run, the button is then
        // pinned at (0, -140, 0), the same point the tween moves to.
        TweenPosition tween = goLogin.GetComponent<TweenPosition>();
        tween.ResetToBeginning();
        if (onShow)
        {
            goLogin.transform.localPosition = new Vector3(0, -140, 0);
        }
    }

    private void ShowButtonLogin()
    {
        onShow = true;
        // Tweens goLogin from wherever it is now to (0, -140, 0) over 0.3 seconds.
        TweenPosition tween = goLogin.GetComponent<TweenPosition>();
        tween.from = goLogin.transform.localPosition;
        tween.to = new Vector3(0, -140, 0);
        tween.duration = 0.3f;
        tween.PlayForward();
    }

    IEnumerator LoadConfig(float delay)
    {
        // Waits delay seconds first; Start passes 0, which still defers the request to a later
        // frame.
        yield return new WaitForSeconds(delay);
        Debug.Log("LoadConfig " + delay);
        if (!BemContext.GetInstance().isLoadedConfig)
        {
            ShowLoadingBox();
            // The request's reply arrives as INIT_CONFIG in OnDispatch, which clears this loading
            // box.
            mShouldShowLoadingWhenReconnect = false;
            BemContext.GetInstance().session.RequestInitConfig();
        }
    }

    public void ConfirmErrorConnectionCallback(int boxId, bool yesClick)
    {
        // The callback quits whichever button is pressed, since yesClick is ignored.
        Application.Quit();
    }

    public override void Update()
    {
        // countConnect must equal exactly 15; mShowConnectionError keeps the box from being opened
        // again on every later frame.
        if (countConnect == 15 && !mShowConnectionError)
        {
            ConfirmBoxCallback callBack = new ConfirmBoxCallback(ConfirmErrorConnectionCallback);
            ShowConfirmBox(1231, callBack, "Lỗi kết nối!", "Thông báo");
            mShowConnectionError = true;
        }
        base.Update();
    }

    public void ButtonLoginFacebookClick()
    {
        BemContext.GetInstance().mInfo.mLastLoginType = BConstant.LOGIN_TYPE_FACEBOOK;
        Debug.Log("ButtonLoginFacebookClick");
        AndroidLoginFacebook();
    }
    void FacebookIosLogin()
    {
        // PlayerPrefs "LoggedFb" holds "username@@@token"; an empty value means no pending
        // Facebook login and nothing happens.
        string userLogged = PlayerPrefs.GetString("LoggedFb");
        if (userLogged.Equals(string.Empty))
        {
            return;
        }
        ShowLoadingBox();
        // For "abc@@@xyz", IndexOf gives 3, so the username is "abc" and the token starts at 6
        // with length 9 - 3 - 3 = 3, giving "xyz".
        string username = userLogged.Substring(0, userLogged.IndexOf("@@@"));
        string accessToken = userLogged.Substring(userLogged.IndexOf("@@@") + 3, userLogged.Length - userLogged.IndexOf("@@@") - 3);
        // The stored value is cleared once read, so the same login is used only once.
        PlayerPrefs.SetString("LoggedFb", string.Empty);
        BemContext.GetInstance().mInfo.username = username;
        BemContext.GetInstance().mInfo.accessToken = accessToken;
        // Before the config is loaded, only mInfo is filled and no login request is sent.
        if (BemContext.GetInstance().isLoadedConfig)
        {
            BemContext.GetInstance().session.LoginByFaceBook(username, accessToken, 0, GetMD5PassFb());
        }
    }

    public void ButtonLoginClick()
    {
        // Inputs are looked up by object name, not through goUsername and goPassword.
        UIInput uiUserName = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
        UIInput uiPassword = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();

        string userName = uiUserName.value;
        string password = uiPassword.value;

        Debug.Log("---------- Login with usn: " + userName);

        // An empty username or password only shows a toast and sends nothing.
        if (userName == string.Empty || password == string.Empty)
        {
            ShowToastMessage("Hãy nhập tên tài khoản và mật khẩu");
        }
        else if(userName=="aa"&&password=="dd"){
            ShowToastMessage("Mã ứng dụng: "+BemConstants.CP_CODE);
        }
        else
        {
            // Credentials are saved before the request is sent, so they are kept even if the login
            // then fails.
            CommonPreference.GetInstance().SaveUsername(userName);
            CommonPreference.GetInstance().SavePassword(password);
            BemContext.GetInstance().mInfo.username = userName;
            BemContext.GetInstance().mInfo.password = password;
            // Login type NORMAL means INDEX_LOGIN saves no quick or Facebook user id.
            BemContext.GetInstance().mInfo.mLastLoginType = BConstant.LOGIN_TYPE_NORMAL;
            ShowLoadingBox();
            // The result comes back as INDEX_LOGIN in OnDispatch.
            BemContext.GetInstance().session.LoginNormal(userName, password);
        }
    }

    private void runOnUiThread()
    {
        // Runs on the Android UI thread through AndroidLoginFacebook; it creates the Java activity
        // class with no constructor arguments and calls loginFacebook with one string argument.
        using (AndroidJavaObject androidClass = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity", new object[0]))
        {
            if (androidClass != null)
            {
                androidClass.Call("loginFacebook", new object[] { "hi" });
            }
        }
    }

    //AffterLogin    
    private void AndroidLoggedFacebook(string message)
    {
        // Receives the same "username@@@token" format as FacebookIosLogin and splits it the same
        // way.
        Debug.Log("android receive login =" + message);
        ShowLoadingBox();
        string username = message.Substring(0, message.IndexOf("@@@"));
        string accessToken = message.Substring(message.IndexOf("@@@") + 3, message.Length - message.IndexOf("@@@") - 3);
        BemContext.GetInstance().mInfo.username = username;
        BemContext.GetInstance().mInfo.accessToken = accessToken;
        // As on iOS, the Facebook login is sent only once isLoadedConfig is true.
        if (BemContext.GetInstance().isLoadedConfig)
        {
            BemContext.GetInstance().session.LoginByFaceBook(username, accessToken, 0, GetMD5PassFb());
        }
    }

    protected void AndroidLoginFacebook()
    {
        // Gets the current Unity activity and asks it to run runOnUiThread through an
        // AndroidJavaRunnable.
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        obj_Activity.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThread));
    }

    public void ButtonRegisterClick()
    {
        // The loading box is shown before the register scene is loaded.
        ShowLoadingBox();
        Application.LoadLevel("SceneRegister");
    }

    public void ButtonLoginQuickClick()
    {
        // Login type QUICK makes INDEX_LOGIN save the returned username with SaveUserIdQuick.
        BemContext.GetInstance().mInfo.mLastLoginType = BConstant.LOGIN_TYPE_QUICK;
        ShowLoadingBox();
        // The device id set in SetupSavedConfig is sent as the username.
        string username = BemContext.GetInstance().mInfo.deviceId;
        Debug.Log("deviceid =" + username);
        BemContext.GetInstance().session.LoginQuick(username);
    }

    //* Open panel quen Pass
    public void ButtonForgetPwdClick()
    {
        // Loads the PanelRecoverPwd prefab from Resources and adds it under "UI Root"; nothing
        // happens if that root is missing.
        GameObject goUIRoot = GameObject.Find("UI Root");
        if (goUIRoot == null)
        {
            return;
        }
        Object objPanelRecoverPwd = Resources.Load("PanelRecoverPwd", typeof(Object));
        NGUITools.AddChild(goUIRoot, (GameObject)objPanelRecoverPwd);
    }

    public void ButtonErrorLoginFbClick()
    {
        // Opens the URL stored in preferences for Facebook login errors.
        Application.OpenURL(CommonPreference.GetInstance().GetUrlFbError());
    }
		
	void OnGUI(){
	}

    protected override void OnKeyBack()
    {
        // Example: a press at t=10 gives 10 - (-100) = 110 > 1.5, so mTimeQuit becomes 10 and a
        // toast shows; a press at 11 gives 1, so the app quits; a press at 12 instead gives 2, so
        // mTimeQuit becomes 12 and the toast shows again.
        float timeNow = Time.time;
        if (timeNow - mTimeQuit > INTERVAL_BACK_TO_QUIT)
        {
            mTimeQuit = timeNow;
            ShowToastMessage("Ấn quay lại lần nữa để thoát");
        }
        else
        {
            Debug.Log("-- QUIT BEME");
            Application.Quit();
        }
    }

    public void ConfirmBoxTest(int boxId, bool yesClick)
    {
        // Only prints which button was pressed.
        print("--------- YES CLICK : " + yesClick);
    }
    //* Popup update 
    public void showPopupUpdate(string message, string url, bool isForce)
    {
        // Adds the PanelUpdate prefab under "UI Root" and passes message, url and isForce to its
        // initData; nothing happens if the root is missing.
        GameObject goUIRoot = GameObject.Find("UI Root");
        if (goUIRoot == null)
        {
            return;
        }
        Object objPanelUpdate = Resources.Load("PanelUpdate", typeof(Object));
        GameObject newPanel = NGUITools.AddChild(goUIRoot, (GameObject)objPanelUpdate);
        PanelUpdate update = newPanel.GetComponent<PanelUpdate>();
        update.initData(message, url, isForce);
    }

    public override void OnConnectSuccess()
    {
        Debug.Log("Connect success splash");
        // The init config is requested on every successful connect, in addition to LoadConfig.
        BemContext.GetInstance().session.RequestInitConfig();
        ServerInfo mServerCurrent=ServerManager.GetInstance().GetServerInfo();
        // isTunOnGirl is false only when the current server exists and uses port 6688; a null
        // server turns it on.
        if (mServerCurrent != null && mServerCurrent.mPort == 6688)
        {
            BemContext.GetInstance().isTunOnGirl = false;
        }
        else
        {
            BemContext.GetInstance().isTunOnGirl = true;
        }
        if (BemContext.GetInstance().isTunOnGirl)
        {
            goGirl.SetActive(true);
        }
        // The entry at choosenServer in the server list is passed to CheckToSaveServer.
        CheckToSaveServer(ServerManager.GetInstance().GetListServerInfo()[ServerManager.GetInstance().choosenServer]);
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // The base handler runs before this scene's own handling of the same event.
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            //SDK
            case BConstant.TYPE_UPDATE_PHONE_NUMBER:
                Debug.Log("SERVICE_UPDATE_NUMBERPHONE");
                // Only sets a flag in BemContext; nothing here reads it.
                BemContext.GetInstance().updatePhone = true;
                break;
            case BConstant.INIT_CONFIG:
                bem.proto.InitInfoResponse initInfo = (bem.proto.InitInfoResponse)kEvent.dataObject;
                BemContext.GetInstance().mSyntaxRecoverPwd = initInfo.smsRecoverPwd;
                // Setting this unlocks the Facebook login paths and stops LoadConfig from
                // requesting again.
                BemContext.GetInstance().isLoadedConfig = true;
                Debug.Log("mSyntaxRecoverPwd =" + initInfo.smsRecoverPwd.serviceCode + "  " + initInfo.smsRecoverPwd.serviceNumber);
                ClearAllLoadingBox();
                // Turns on runCheckConnection after the config arrives.
                runCheckConnection = true;

                break;
            case BConstant.INDEX_LOGIN:
                bem.proto.LoginResponse loginResp = (bem.proto.LoginResponse)kEvent.dataObject;
                bem.proto.User useInfo = loginResp.user;
                BemContext.GetInstance().mInfo.username = useInfo.username;
                BemContext.GetInstance().mInfo.balance = useInfo.balance;
                BemContext.GetInstance().mInfo.balanceVip = useInfo.balancevip;
                BemContext.GetInstance().mInfo.gender = useInfo.gender;
                BemContext.GetInstance().mInfo.imageAvatarName = useInfo.imgAvatar;
                Debug.Log("avatar = " + useInfo.imgAvatar);
                // The cached avatar is cleared so the new imgAvatar is used.
                BemContext.GetInstance().mAvatar = null;
                BemContext.GetInstance().mInfo.screenname = useInfo.screenName;
                BemContext.GetInstance().mInfo.userSessionId = useInfo.session;
                BemContext.GetInstance().mInfo.vipLevel = useInfo.god;
                BemContext.GetInstance().mInfo.level = useInfo.level;
                BemContext.GetInstance().mInfo.experience = useInfo.experience;

                BemContext.GetInstance().isKoinOnSale = loginResp.hasKM;
                BemContext.GetInstance().paymentSetting = loginResp.payment;
                // lstMoreConfig is reset to an empty list on each login.
                BemContext.GetInstance().lstMoreConfig = new List<long>();
                Debug.Log("------------experience =" + useInfo.experience);
                // mLastLoginType was set by the button that started the login and decides which id
                // is saved.
                int logType = BemContext.GetInstance().mInfo.mLastLoginType;
                if (logType == BConstant.LOGIN_TYPE_QUICK)
                {
                    CommonPreference.GetInstance().SaveUserIdQuick(useInfo.username);
                }
                else if (logType == BConstant.LOGIN_TYPE_FACEBOOK)
                {
                    CommonPreference.GetInstance().SaveUserIdFb(useInfo.username);
                    // For Facebook logins, userStatus from the reply is saved with SavePassFb.
                    CommonPreference.GetInstance().SavePassFb(useInfo.userStatus);
                }

                Debug.Log("smssyntax = " + loginResp.smsNap.Count);
                // The SMS syntax list is rebuilt from scratch on each login rather than appended
                // to.
                BemContext.GetInstance().lstSmsSyntax = new List<bem.proto.SmsSyntax>();
                foreach (bem.proto.SmsSyntax sms in loginResp.smsNap)
                {
                    BemContext.GetInstance().lstSmsSyntax.Add(sms);
                }

                //Kiem tra vesion
                vsUpdate = new VersionUpdate();
                bem.proto.Version version = loginResp.version;
                if (version != null)
                {
                    // Dots are removed and the rest is parsed as an integer, so "1.2.3" becomes
                    // 123; a client at "1.2.0" (120) against a force version of "1.2.3" (123) gets
                    // action 2.
                    int newVerUpdate = int.Parse(version.versionRcmUpdate.Replace(".", string.Empty).Trim());
                    int newForceUpdate = int.Parse(version.versionForceUpdate.Replace(".", string.Empty).Trim());
                    int oldVersion = int.Parse(BemConstants.CLIENT_VERSION.Replace(".", string.Empty).Trim());
                    vsUpdate.action = 0;
                    // The force check comes first, so when both thresholds are above the client
                    // version, the forced update wins.
                    if (oldVersion < newForceUpdate)
                    {
                        vsUpdate.action = 2;
                        vsUpdate.message = version.msgForceUpdate;
                        vsUpdate.wap = version.wap;
                    }
                    else if (oldVersion < newVerUpdate)
                    {
                        vsUpdate.action = 1;
                        vsUpdate.message = version.msgRcmUpdate;
                        vsUpdate.wap = version.wap;
                    }
                }

                Debug.Log("---------------- Signin success. Go");
                // Action 1 shows an optional update, action 2 a forced one; any other value sends
                // GetLstBlind and loads SceneGames.
                if(vsUpdate.action==1){
                    showPopupUpdate(vsUpdate.message,vsUpdate.wap,false);
                }else if(vsUpdate.action==2){
                    showPopupUpdate(vsUpdate.message,vsUpdate.wap,true);
                }else{
                    BemContext.GetInstance().session.GetLstBlind();
                    Application.LoadLevel("SceneGames");
                    googleAnalytics.LogScreen("UnityPlayerActivity");
                }
                break;
            case BConstant.TYPE_GET_QUAYINFOR:
                Debug.Log("GET_QUAYINFOR ");
                bem.proto.LstCommonVectorValue lstQuayInfor = (bem.proto.LstCommonVectorValue)kEvent.dataObject;
                // The reply carries vectors in a fixed order: 0 inside values, 1 outside values, 2
                // date-login values, 3 friend-invite values, and 4, whose first value is the
                // total.
                bem.proto.CommonVectorValue quayInside = lstQuayInfor.lstCommonVector[0];
                string insideLog = string.Empty + quayInside.lstIntValue.Count + "    ";
                BemContext.GetInstance().mQuayInfo.lstValueInside = new List<long>();
                for (int j = 0; j < quayInside.lstIntValue.Count; j++)
                {
                    insideLog = insideLog + quayInside.lstIntValue[j] + " ";
                    BemContext.GetInstance().mQuayInfo.lstValueInside.Add(quayInside.lstIntValue[j]);
                }

                bem.proto.CommonVectorValue quayoutSide = lstQuayInfor.lstCommonVector[1];
                string outsideLog = string.Empty + quayoutSide.lstIntValue.Count + "    ";
                BemContext.GetInstance().mQuayInfo.lstValueOutside = new List<long>();
                for (int j = 0; j < quayoutSide.lstIntValue.Count; j++)
                {
                    outsideLog = outsideLog + quayoutSide.lstIntValue[j] + " ";
                    BemContext.GetInstance().mQuayInfo.lstValueOutside.Add(quayoutSide.lstIntValue[j]);
                }

                bem.proto.CommonVectorValue lstDatelogin = lstQuayInfor.lstCommonVector[2];
                string datelogin = string.Empty + lstDatelogin.lstIntValue.Count + "    ";
                BemContext.GetInstance().mQuayInfo.lstValueByDateLogin = new List<long>();
                for (int j = 0; j < lstDatelogin.lstIntValue.Count; j++)
                {
                    datelogin = datelogin +lstDatelogin.lstIntValue[j] + " ";
                    BemContext.GetInstance().mQuayInfo.lstValueByDateLogin.Add(lstDatelogin.lstIntValue[j]);
                }

                bem.proto.CommonVectorValue lstFriendInvite = lstQuayInfor.lstCommonVector[3];
                string friendInvite = string.Empty + lstFriendInvite.lstIntValue.Count + "    ";
                BemContext.GetInstance().mQuayInfo.lstValueByFriendList = new List<long>();
                for (int j = 0; j < lstFriendInvite.lstIntValue.Count; j++)
                {
                    friendInvite = friendInvite + lstFriendInvite.lstIntValue[j] + " ";
                    BemContext.GetInstance().mQuayInfo.lstValueByFriendList.Add(lstFriendInvite.lstIntValue[j]);
                }

                bem.proto.CommonVectorValue lstGoldInfo=lstQuayInfor.lstCommonVector[4];
                 BemContext.GetInstance().mQuayInfo.mQuayTotal=lstGoldInfo.lstIntValue[0];
                Debug.Log("----- go to =" + lstGoldInfo.lstIntValue[0]);

                // Loads SceneGames after all quay lists are stored in BemContext.
                Application.LoadLevel("SceneGames");
                break;
            case BConstant.JOIN_TABLE:
                bem.proto.JoinTableResponse joinResp = (bem.proto.JoinTableResponse)kEvent.dataObject;
                // The table's turn is stored as currentGameCode before TablesScene.DoJoinTable
                // runs.
                BemContext.GetInstance().mInfo.currentGameCode = joinResp.turn;
                TablesScene.DoJoinTable(joinResp, true);
                // For Facebook and quick logins, the username is replaced with the id saved during
                // INDEX_LOGIN; normal logins keep the current one.
                if (BemContext.GetInstance().mInfo.mLastLoginType == BConstant.LOGIN_TYPE_FACEBOOK)
                {
                    BemContext.GetInstance().mInfo.username = CommonPreference.GetInstance().GetUserIdFb();
                }
                else if (BemContext.GetInstance().mInfo.mLastLoginType == BConstant.LOGIN_TYPE_QUICK)
                {
                    BemContext.GetInstance().mInfo.username = CommonPreference.GetInstance().GetUserIdQuick();
                }
                // Three follow-up requests are sent once the join has been handled.
                BemContext.GetInstance().session.RequestKmMessage();
                BemContext.GetInstance().session.RequestResumeInfo();
                BemContext.GetInstance().session.GetLstBlind();
                break;
            case BConstant.NOTIFY_CONTENT:
                bem.proto.CommonVectorValue notiContent = (bem.proto.CommonVectorValue)kEvent.dataObject;
                // lstStringValue holds title and content in pairs, and the i-th pair takes id
                // lstId[i].
                BemContext.GetInstance().lstServerMsg = new List<ServerMessage>();
                List<string> lstTitle = notiContent.lstStringValue;
                List<long> lstId = notiContent.lstIntValue;
                // Integer division drops an odd trailing string; for example, 5 strings give 2
                // messages, with ids lstId[0] and lstId[1].
                for (int i = 0; i < lstTitle.Count / 2; i++)
                {
                    string title = lstTitle[i * 2];
                    string content = lstTitle[i * 2 + 1];
                    Debug.Log(notiContent.lstIntValue[lstTitle.Count / 2 / 2] + "   " + title + "  :   " + content);
                        
                    BemContext.GetInstance().lstServerMsg.Add(new ServerMessage(lstId[i], title, content));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Left empty, so no mini-game button is added on this scene.
    /// </summary>
    public override void AddButtonMiniGame()
    {
    }

    public void ButtonPhoneClick()
    {
        string phone = BemContext.GetInstance().phone;
        phone = phone.Replace("Mobile: ", string.Empty);
        phone = phone.Replace(" ", string.Empty);
        Debug.Log("ButtonPhoneClick =" + phone);
        Application.OpenURL("tel://" + phone);
    }

    public void ButtonRecoverClick()
    {
        // Opens the recover panel through ShowPopupInfo, not the Resources path used by
        // ButtonForgetPwdClick.
        ShowPopupInfo("PanelRecoverPwd");
    }
}
