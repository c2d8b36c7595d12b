/*
 * Base behaviour for game scenes. Start applies screen and runtime settings, loads the server
 * config behind a loading box if needed, and starts a background thread that polls the socket and
 * reconnects. It also takes over a pending reconnect flag from the previous scene and registers
 * itself as the current scene. Network events reach QueueKEvent from any thread and wait under a
 * lock until Update drains them on the main thread into OnDispatch, which subclasses extend. The
 * polling thread only sets flags that Update acts on, because Unity objects must be created on the
 * main thread. The rest are helpers that build prefab popups under "UI Root", drive Facebook
 * login, share and invite dialogs, and call into the Android activity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using bem.proto;
using Prime31.WinPhoneSocialNetworking;
using SimpleJSON;
using System.Text;


/// <summary>
/// Subclasses hook in through OnDispatch, OnConnectSuccess, OnKeyBack, LoggedFacebook and
/// AddButtonMiniGame. Start and Update are virtual, so an override that skips the base call also
/// skips event draining, reconnect handling and the watchdog thread.
/// </summary>
public abstract class BaseScene : MonoBehaviour {
	/// <summary>
	/// Filled by QueueKEvent from the network side and emptied by Update. Every access goes through
	/// objectLockEvent.
	/// </summary>
	private List<KEvent> lstQueuedEvent = new List<KEvent>();
	private object objectLockEvent = new object();

	/// <summary>
	/// Loop condition of the CheckConnection thread. OnDisable clears it, so the thread stops after
	/// finishing its current one-second sleep and poll.
	/// </summary>
	bool onActive = false;
	/// <summary>
	/// Update consumes this flag once and calls OnConnectSuccess. Start moves it over from the
	/// previous scene so a connect made during a scene change is still handled.
	/// </summary>
	public bool mReconnected = false;
	/// <summary>
	/// Copied into mShowLoadingReconnect on every failed poll, so setting it false suppresses the
	/// reconnect loading box.
	/// </summary>
	public bool mShouldShowLoadingWhenReconnect = true;
	/// <summary>
	/// Set on the polling thread and read and cleared in Update, so the loading box is built on the
	/// main thread.
	/// </summary>
	bool mShowLoadingReconnect=false;
	/// <summary>
	/// A subclass that sets this false before base.Start runs gets no connection watchdog thread.
	/// </summary>
	protected bool runCheckConnection = true;

	/// <summary>
	/// Tracks boxes from ShowLoadingBox and ShowDelayLoadingBox. ClearAllLoadingBox destroys all of
	/// them at the start of every OnDispatch.
	/// </summary>
	List<GameObject> lstLoadingBox = new List<GameObject>();

	public bool checkInvite = true;

	/// <summary>
	/// A first-in, first-out queue. RunMarqueeText shows one entry at a time.
	/// </summary>
	public List<string> lstMarqueeText = new List<string>();

	/// <summary>
	/// Id of the sender of the latest friend request. A second request overwrites it before the
	/// first box is answered, so either answer then goes to the newer sender.
	/// </summary>
	private string tmpFriendUsn = string.Empty;

	//---- fps -
	UILabel lblFps;
	/// <summary>
	/// Seconds between FPS label refreshes.
	/// </summary>
	public float updateInterval = 1f;

	private float accum = 0f;

	private int frames = 0;

	/// <summary>
	/// Starts at 0, so the first measured frame publishes at once. The result is a one-frame
	/// reading; after that, timeleft resets to updateInterval.
	/// </summary>
	private float timeleft;

    //----

	protected int countConnect = 0;
	
	public virtual void Start()
	{
		// Keeps the device screen awake while the scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		onActive = true;
		// Lets Update, and with it event draining, keep running while the app is not focused.
		Application.runInBackground = true;
		SoundMng.GetInstance().PlaySoundChangeScene ();
		Application.targetFrameRate = 35;
		
		// When the config is not loaded yet, a loading box covers the scene. CheckConnection also
		// makes no connect attempt until mConfigLoaded is true.
		if(!ServerManager.GetInstance().mConfigLoaded)
		{
			ShowLoadingBox();
			ServerManager.GetInstance().LoadConfig1(this);
		}

		if(runCheckConnection)
		{
			// Runs on a plain thread, so its blocking Thread.Sleep never stalls frames. It
			// therefore must not touch Unity objects directly.
			Thread checkThread = new Thread(new ThreadStart(this.CheckConnection));
			checkThread.Start();
		}

		BaseScene previous = BemContext.GetInstance().mCurrentScence;
		// The (object) casts skip UnityEngine.Object's overloaded equality, which reports
		// destroyed objects as null. The previous scene's flag is still read even after that scene
		// has been destroyed.
		if ((object)previous != null && (object)previous != this && previous.mReconnected)
		{
			previous.mReconnected = false; // a connect made while the scenes changed: this scene answers it
			mReconnected = true;
		}
		// Registered only after the flag transfer, so the previous scene is read before it is
		// replaced.
		BemContext.GetInstance().mCurrentScence = this;

		//fps info
		
		GameObject goFpsLabel = GameObject.Find("LabelFPS");
		
		// The FPS label is optional. When SHOW_FPS is off, the label is hidden and lblFps stays
		// null, which turns off the FPS block in Update.
		if(goFpsLabel != null)
		{
			if(SystemConfig.SHOW_FPS)
			{
				lblFps = goFpsLabel.GetComponent<UILabel>();
			}
			else
			{
				goFpsLabel.SetActive(false);
				lblFps = null;
			}
		}


		// Last step of Start. Being virtual, subclasses can replace or drop the floating mini-game
		// button.
		AddButtonMiniGame();
	}
	
	/// <summary>
	/// Re-logs in with the last login method after timeDelay seconds, driven by a coroutine on this
	/// behaviour.
	/// </summary>
	protected void ReLogin(float timeDelay)
	{
		StartCoroutine(DelayLogin(timeDelay));
	}
	
	/// <summary>
	/// Login type 3 resends the stored username and password, type 2 sends the device id, and type
	/// 1 runs the Facebook flow, which opens a second delayed loading box. Any other value leaves
	/// only the loading box shown here.
	/// </summary>
	private IEnumerator DelayLogin(float timeDelay) 
	{
		yield return new WaitForSeconds(timeDelay);
		ShowDelayLoadingBox();
		int loginType = BemContext.GetInstance().mInfo.mLastLoginType;
		if(loginType == 3)
		{
			string username = BemContext.GetInstance().mInfo.username;
			string password = BemContext.GetInstance().mInfo.password;
			
			BemContext.GetInstance().session.LoginNormal(username,password);
		}
		else if(loginType == 2)
		{
			string deviceId = BemContext.GetInstance().mInfo.deviceId;
			
			BemContext.GetInstance().session.LoginQuick(deviceId);
		}
		else if(loginType == 1)
		{
			DoLoginViaFb(true);
		}
	}
	
	public void InitFbWp()
	{
		// Sets the static application id that later FacebookAccess calls use.
		FacebookAccess.applicationId = "YOUR_FACEBOOK_APP_ID";
		
		if(!GameObject.Find("WinPhoneFacebook"))
		{
		}
	}
	
	/// <summary>
	/// Opens the app request dialog pre-filled with the given friend ids. Its result is only logged
	/// and earns no mission credit, unlike the parameterless overload.
	/// </summary>
	public void DoInviteMission(List<string> friends )
	{
		Dictionary<string,object> dialogParams = new Dictionary<string,object>();
		dialogParams.Add("suggestions",friends);
		dialogParams.Add ("message", "Hãy cùng chơi với mình nhé!");
		dialogParams.Add ("title", "Hãy cùng chơi với mình nhé!");
		Debug.Log("----------------DoInvite");
		
		FacebookAccess.showDialog("apprequests", dialogParams, delegate(string result) {
			Debug.Log("results = " + result);
		});
	}
	
	/// <summary>
	/// Posts a feed share. Mission 9 and the free coin reward are requested only when the dialog
	/// result contains "post_id". A null result, or one without that key, earns nothing.
	/// </summary>
	public void DoShareFacebook(string linkToShare)
	{
		Dictionary<string,object> dialogParams = new Dictionary<string,object>();
		dialogParams.Add ("description", "Hãy cùng chơi với mình nhé!");
		dialogParams.Add ("link", linkToShare);
	
		Debug.Log("----------------DoShare");
		
		FacebookAccess.showDialog("feed", dialogParams, delegate(string result) {
			Debug.Log("results = " + result);
			if(result != null && result.Contains("post_id"))
			{
				BemContext.GetInstance().session.MissionCompleted(9,BemContext.GetInstance().fbId);
				BemContext.GetInstance().session.FreeKoinWithFacebook1(BemContext.GetInstance().fbId);
			}
		});
	}
	
	/// <summary>
	/// Opens the app request dialog with no suggestions. Any non-null result is parsed for invited
	/// ids.
	/// </summary>
	public void DoInviteMission()
	{
		Dictionary<string,object> dialogParams = new Dictionary<string,object>();
		dialogParams.Add ("message", "Hãy cùng chơi với mình nhé!");
		dialogParams.Add ("title", "Hãy cùng chơi với mình nhé!");
		Debug.Log("----------------DonInvite");
		
		FacebookAccess.showDialog("apprequests", dialogParams, delegate(string result) {
			Debug.Log("results = " + result);
			if(result!=null)
			{
				DoProcessInviteMission(result);	
			}
		});
	}
	
	/// <summary>
	/// Pulls invited ids out of a result string. Example "request=1&amp;to[0]=A&amp;to[1]=B#_=_":
	/// the loop finds "&amp;to[1]=" and cuts "A" between the two markers. With no "&amp;to[2]=", it
	/// exits and takes "B" from after the last marker up to the first '#'. The result is [A, B].
	/// </summary>
	public void DoProcessInviteMission(string result)
	{
		int cntFriend = 0;
		
		int firstPos = result.IndexOf("&to["+cntFriend +"]=");
		
		// Without a "&to[0]=" marker nobody was invited, and the server is not called.
		if(firstPos<0)
		{
			return;
		}
		
		cntFriend++;
		//resut = request=320924224676064&to[0]=625765180&to[1]=100000509916473#_=_
		
		Debug.Log("first =" + firstPos);
		
		List<string> lsFriendIds = new List<string>();
		while(result.IndexOf("&to["+cntFriend +"]=")>0)
		{
			int nextPos = result.IndexOf("&to["+cntFriend +"]=");
			int toStrLength = ("&to["+cntFriend +"]=").Length;
			string friendId = result.Substring(firstPos+toStrLength,nextPos-(firstPos+toStrLength));
			Debug.Log ("id = " + friendId);
			lsFriendIds.Add(friendId);
			
			cntFriend++;
			
			firstPos = nextPos;
		}
		
		// The last id has no marker after it, so it ends at the first '#' in the result.
		int lastPos = result.IndexOf("#");
		int toStrLength1 = ("&to["+(cntFriend-1) +"]=").Length;
		Debug.Log ("last =" + lastPos +"|" + (firstPos+toStrLength1) + "|" + (lastPos-(firstPos+toStrLength1)));
		string friendId1 = result.Substring(firstPos+toStrLength1,lastPos-(firstPos+toStrLength1));
		lsFriendIds.Add(friendId1);
		
		BemContext.GetInstance().session.MissionFbInviteCompleted(lsFriendIds);
	}
	
	/// <summary>
	/// Records login type 1 before the login finishes, so ReLogin later retries through Facebook. A
	/// login error shows a toast; success fetches the user id in a coroutine.
	/// </summary>
	public void DoLoginViaFb(bool loginToGame)
	{
		ShowDelayLoadingBox();
		BemContext.GetInstance().mInfo.mLastLoginType = 1;
		string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
		string[] permissions = new string[] { "publish_actions", "publish_stream", "email" };

		FacebookAccess.login("http://prime31.com/facebook", FACEBOOK_APP_ID, permissions, (accessToken, error) =>
		{
			if(error != null)
			{
				ShowToastMessage("Lỗi đăng nhập Fb:" + error);
			}
			else
			{
				Debug.Log("------------ Access token received");

				StartCoroutine(GetUserFbIdAndLogin(accessToken, loginToGame));
			}
		});
	}
	
	/// <summary>
	/// WaitForSeconds(0) resumes on a later frame, which moves the rest out of the login callback.
	/// The Graph "me?fields=id" call returns JSON whose "id" becomes fbId, stored next to the
	/// token. After that, the player either logs into the game with the hashed stored password or
	/// only reaches the LoggedFacebook hook.
	/// </summary>
	public IEnumerator GetUserFbIdAndLogin(string accessToken, bool loginToGame)
	{ 
		yield return new WaitForSeconds(0);
		string url = "https://graph.facebook.com/me?fields=id&access_token=" + accessToken;
		WWW www = new WWW(url);
		yield return www;
		string json = www.text;
		Debug.Log ("--------- json:" + json);
		var N = JSON.Parse(json);

		string userFbId = (string)N["id"];
		Debug.Log ("-------- Fb user Id:" + userFbId);
		BemContext.GetInstance().fbId = userFbId;
		BemContext.GetInstance().fbTokenAccess = accessToken;
		if(loginToGame)
		{
			BemContext.GetInstance().session.LoginByFaceBook(userFbId,accessToken, 1, GetMD5PassFb());
		}
		else
		{
			LoggedFacebook(userFbId,accessToken);
		}
	}
	
	/// <summary>
	/// Called when the Facebook login was not meant to log into the game. Empty by default.
	/// </summary>
	public virtual void LoggedFacebook(string fbid,string accesstoken)
	{
		
	}
	
	/// <summary>
	/// Returns the stored Facebook password as a lowercase hex MD5 string. Each of the 16 bytes
	/// becomes two digits, so 0x0A gives "0a", and the whole string is 32 characters. An empty
	/// stored password returns an empty string, not the hash of an empty string.
	/// </summary>
	public string GetMD5PassFb()
	{
		string passFb = CommonPreference.GetInstance().GetPassFb();
		
		if(passFb.Equals(string.Empty))
		{
			return string.Empty;
		}
		byte[] passBytesFb = MD5.GetMd5Bytes(passFb);
		StringBuilder passFb1 = new StringBuilder(); 
		for (int i = 0; i < passBytesFb.Length; i++) 
		{
			passFb1.Append(passBytesFb[i].ToString("x2")); 
		}
		string passFb2 = passFb1.ToString();
		
		return passFb2;
	}

	public void ToastFbMsg(string msg)
	{
	}

	/// <summary>
	/// Called from Update when Escape is pressed, which is also the Android back key. Empty by
	/// default.
	/// </summary>
	protected virtual void OnKeyBack()
	{
		
	}
	
	public virtual void Update()
	{
		// The lock is held while OnDispatch runs. A network thread calling QueueKEvent waits until
		// the whole batch has been dispatched.
		lock(objectLockEvent)
		{
			foreach(KEvent kEvent in lstQueuedEvent)
			{
				OnDispatch(kEvent);
			}
			
			lstQueuedEvent.Clear();
		}
		
		// Checked after the queued events, so OnConnectSuccess runs with those events already
		// applied.
		if(mReconnected)
		{
			mReconnected = false;
			OnConnectSuccess();
		}
		
		if(mShowLoadingReconnect)
		{
			mShowLoadingReconnect=false;
			ShowLoadingBox("Kết nối...");
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnKeyBack();
		}
		
		//fps 
		if(lblFps != null)
		{
			timeleft -= Time.deltaTime;
			// Adds each frame's instantaneous rate. Example: 35 frames at a deltaTime of 1/35 and
			// a timeScale of 1 each add 35, so 1225 / 35 shows "35.00 FPS". With a timeScale of 0
			// the reading is 0.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// display two fractional digits (f2 format)
				float fps = accum/frames;
				string format = System.String.Format("{0:F2} FPS",fps);
				lblFps.text = format;
				
				timeleft = updateInterval;
				accum = 0.0f;
				frames = 0;
			}
		}

		//running message
		RunMarqueeText();
		
	}

	/// <summary>
	/// The receipt is cleared from PlayerPrefs before it is sent, so each stored receipt goes to
	/// the server once.
	/// </summary>
	private void IapIosVerify()
	{
		string receipt = PlayerPrefs.GetString("IapReceipt");
		if(!receipt.Equals(string.Empty))
		{
			//clear
			PlayerPrefs.SetString("IapReceipt", string.Empty);
			
			BemContext.GetInstance().session.IapIosVerify(receipt);
			Debug.Log("verify iap ios = " + receipt);
		}
	}

	/// <summary>
	/// Expects exactly three '@'-separated fields. Any other count sends nothing and only logs.
	/// </summary>
	private void IapAndroidVerify(string data)
	{
		if(!data.Equals(string.Empty))
		{
			List<string> iaps = new List<string>();
			string[] iapData = data.Split('@');
			for(int i=0;i<iapData.Length;i++)
			{
				iaps.Add(iapData[i]);
			}
			
			if(iaps.Count == 3)
			{
				BemContext.GetInstance().session.IapAndroidVerify(iaps[0],iaps[1],iaps[2]);
			}
		
			Debug.Log("verify iap ios = " + data);
		}
	}

	/// <summary>
	/// Replaces the product list, drops one trailing comma, strips all parentheses, splits on '@',
	/// and builds one IapInfo per three fields. Example "a@b@c@d@e@f," gives (a,b,c) and (d,e,f).
	/// With seven fields, the seventh is ignored.
	/// </summary>
	private void InitAndroidIapData(string data)
	{
		if(!data.Equals(string.Empty))
		{
			BemContext.GetInstance().lstIapLegend = new List<IapInfo>();
			
			List<string> iaps = new List<string>();

			if(data.EndsWith(","))
			{
				data = data.Substring(0, data.Length-1);
			}

			data = data.Replace("(","");
			data = data.Replace(")","");

			Debug.Log("final data = " + data);
			
			string[] iapData = data.Split('@');
			for(int i=0;i<iapData.Length;i++)
			{
				iaps.Add(iapData[i]);
			}
			
			// Integer division drops a trailing group of fewer than three fields.
			for(int i=0;i<iaps.Count/3;i++)
			{
				BemContext.GetInstance().lstIapLegend.Add(new IapInfo(iaps[i*3],iaps[i*3+1],iaps[i*3+2],0));
			}
		}
	}

	/// <summary>
	/// Same parsing as InitAndroidIapData, but the source is the "Iap" PlayerPrefs key. The key is
	/// emptied first, so the same data is parsed only once.
	/// </summary>
	private void InitIosIapData()
	{
		string iapString = PlayerPrefs.GetString("Iap");
		if(!iapString.Equals(string.Empty))
		{
			PlayerPrefs.SetString("Iap", string.Empty);

			BemContext.GetInstance().lstIapLegend = new List<IapInfo>();
			
			List<string> iaps = new List<string>();
			
			if(iapString.EndsWith(","))
			{
				iapString = iapString.Substring(0, iapString.Length-1);
			}
			
			iapString = iapString.Replace("(","");
			iapString = iapString.Replace(")","");
			
			Debug.Log("final data = " + iapString);
			
			string[] iapData = iapString.Split('@');
			for(int i=0;i<iapData.Length;i++)
			{
				iaps.Add(iapData[i]);
			}
			
			for(int i=0;i<iaps.Count/3;i++)
			{
				BemContext.GetInstance().lstIapLegend.Add(new IapInfo(iaps[i*3],iaps[i*3+1],iaps[i*3+2],0));
			}
		}
	}

	/// <summary>
	/// Callable from any thread. The event waits until the next Update dispatches it.
	/// </summary>
	public void QueueKEvent(KEvent kEvent)
	{
		lock(objectLockEvent)
		{
			lstQueuedEvent.Add(kEvent);
		}
	}
	
	public void OnDisable()
	{
		onActive = false;
	}
	
	/// <summary>
	/// Registers this scene's QueueKEvent as the network event callback each time the behaviour is
	/// enabled.
	/// </summary>
	public void OnEnable()
	{
		onActive = true;
		
		BemContext.GetInstance().SetNetEventCallback(new NetEventCallback(QueueKEvent));
	}

	protected void ShowGameHelpBox(string help)
	{
		// Like the other popup helpers, this does nothing when no "UI Root" object exists.
		UnityEngine.Object prefab = Resources.Load("PanelGameHelpBox",typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}

		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		MsgHelpBoxScript msgScript = messageBox.GetComponent<MsgHelpBoxScript>();
		msgScript.SetMessage(help);

		string title = BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);
		// While the player is in the Tai Xiu mini game, a fixed help title replaces the current
		// game's title.
		if(BemContext.GetInstance().isOnTaixiu)
		{
			title ="Hướng dẫn";
		}
		msgScript.SetTitle(title);
	}
	
	//message box
	public void ShowMessageBox(string message)
	{
		// Each call adds a new box; earlier boxes are not closed.
		UnityEngine.Object prefab = Resources.Load("PanelMessageBox",typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}

		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		MsgBoxScript msgScript = messageBox.GetComponent<MsgBoxScript>();
		msgScript.SetMessage(message);
	}

	public void ShowMessageBox(string message,EventDelegate callback)
	{
		// The callback is handed to the box script.
		UnityEngine.Object prefab = Resources.Load("PanelMessageBox",typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		MsgBoxScript msgScript = messageBox.GetComponent<MsgBoxScript>();
		msgScript.SetMessage(message,callback);
	}

	public bool checkScene(string sceneName)
	{	
		if (Application.loadedLevelName == sceneName)
		{
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// The box's callback logs the player out of the SDK and loads SceneLogin, unless SceneLogin is
	/// already the loaded level.
	/// </summary>
	protected void ShowDuplicateLoginBox(string msg)
	{
		UnityEngine.Object prefab = Resources.Load("PanelMessageBox",typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		MsgBoxScript msgScript = messageBox.GetComponent<MsgBoxScript>();
		msgScript.SetMessage(msg, new EventDelegate(delegate()
		                                            {
			if(!checkScene("SceneLogin"))
			{
				LogoutSdk();
				
				Application.LoadLevel("SceneLogin");
			}
		}));
	}
	
	
	//confirm box
	protected void ShowConfirmBox(int boxId, ConfirmBoxCallback callback, string message)
	{
		// An empty title is passed through to the box script.
		ShowConfirmBox(boxId,callback,message,string.Empty);
	}
	
	/// <summary>
	/// The callback receives boxId, so one handler can tell several boxes apart.
	/// </summary>
	protected void ShowConfirmBox(int boxId, ConfirmBoxCallback callback, string message, string title)
	{
		UnityEngine.Object prefab = Resources.Load("PanelConfirmBox",typeof(UnityEngine.Object));
		
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		ConfirmBoxScript boxScript = messageBox.GetComponent<ConfirmBoxScript>();
		
		boxScript.SetBoxContent(boxId,callback,message,title);
	}

	/// <summary>
	/// Same as ShowConfirmBox but with the invite prefab and its script.
	/// </summary>
	protected void ShowConfirmInviteBox(int boxId, ConfirmBoxCallback callback, string message, string title)
	{
		UnityEngine.Object prefab = Resources.Load("PanelConfirmInviteBox",typeof(UnityEngine.Object));
		
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		ConfirmInviteBoxScript boxScript = messageBox.GetComponent<ConfirmInviteBoxScript>();
		
		boxScript.SetBoxContent(boxId,callback,message,title);
	}
	
	//fall text
	public void ShowFallText(string message)
	{		
		// Centres the effect in a virtual screen 640 units high and 640 × aspect wide, then clamps
		// it to stay 10 units inside each edge. From the centre, this matters only for sprites
		// larger than the screen. Example: width 1200 at 16:9, half-screen width about 568.9. The
		// left rule moves posX to 41.1, then the right rule moves it to -41.1, so the right edge
		// wins.
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		UnityEngine.Object prefab = Resources.Load("SpriteEffect",typeof(UnityEngine.Object));
		GameObject goEffect = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		
		EffectSpriteScript effectScript = goEffect.GetComponent<EffectSpriteScript>();
		effectScript.SetText(message,true);
		
		float posX = 0;
		float posY = 0;
		
		Vector2 msgSize = effectScript.GetSpriteSize();
		
		float width = msgSize.x;
		float height = msgSize.y;
		
		float border = 10;
		
		float screenHeight = 640;
		
		float screenWidthReal = 640*UICamera.mainCamera.aspect;
		
		if(posX - width/2 - border < -screenWidthReal/2)
		{
			posX = -screenWidthReal/2 + width/2 + border;
		}
		
		if(posX + width/2 + border > screenWidthReal/2)
		{
			posX = screenWidthReal/2 - width/2 - border;
		}
		
		if(posY - height/2 - border < -screenHeight/2)
		{
			posY = -screenHeight/2 + height/2 + border;
		}
		
		if(posY + height/2 + border > screenHeight/2)
		{
			posY = screenHeight/2 - height/2 - border;
		}
		
		effectScript.SetPostion(new Vector2(posX,posY));
		effectScript.BigBoom();
	}
	
	//toast message
	public void ShowToastMessage(string message)
	{
		// Even a delay of 0 goes through the coroutine, so the toast appears on a later frame.
		StartCoroutine(DelayToastMessage(message,0));
	}
	
	public void ShowToastMessage(string message,float delay)
	{
		StartCoroutine(DelayToastMessage(message,delay));
	}
	
	private IEnumerator DelayToastMessage(string message,float delay) 
	{
		// "UI Root" is looked up after the wait. If it is gone by then, the toast is dropped.
		yield return new WaitForSeconds(delay);
		
		UnityEngine.Object prefab = Resources.Load("PanelToast", typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop != null)
		{
			GameObject messageBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
			ToastBoxScript msgScript = messageBox.GetComponent<ToastBoxScript>();
			
			msgScript.SetMessage(message);
		}
	}
	
	/// <summary>
	/// Finds only the first object named "PanelLoadingBox". Boxes from ShowDelayLoadingBox are not
	/// renamed, so this cannot close them.
	/// </summary>
	public void CloseLoadingBox()
	{
		GameObject goPanelLoadingBox = GameObject.Find("PanelLoadingBox");
		
		if(goPanelLoadingBox == null)
		{
			return;
		}
		
		LoadingBoxScript loadingscript = goPanelLoadingBox.GetComponent<LoadingBoxScript>();
		
		loadingscript.ClosePopup();
	}

	protected void ShowLoadingBox(string message)
	{
		UnityEngine.Object prefab = Resources.Load("PanelLoadingBox", typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		// The rename lets CloseLoadingBox find the box by name.
		GameObject loadingBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		loadingBox.name = "PanelLoadingBox";
		LoadingBoxScript loadingScript = loadingBox.GetComponent<LoadingBoxScript>();
		
		// A null message leaves the prefab's default text.
		if(message != null)
		{
			loadingScript.SetMessage(message);
		}
		
		// Start is called directly, so the box is set up right away instead of on its first frame.
		loadingScript.Start();
		lstLoadingBox.Add(loadingBox);
	}
	
	public void ShowLoadingBox()
	{
		ShowLoadingBox(null);
	}

	protected void ShowDelayLoadingBox()
	{
		UnityEngine.Object prefab = Resources.Load("PanelLoadingBox",typeof(UnityEngine.Object));
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject loadingBox = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		LoadingBoxScript loadingScript = loadingBox.GetComponent<LoadingBoxScript>();
		
		// Passes a delay of 1.0 seconds to the box script.
		loadingScript.StartDelayShowLoading(1.0f);
		
		lstLoadingBox.Add(loadingBox);
	}

	/// <summary>
	/// Runs at the top of OnDispatch, so any server event removes every tracked loading box.
	/// </summary>
	protected void ClearAllLoadingBox()
	{
		foreach(GameObject goLoadingBox in lstLoadingBox)
		{
			Destroy(goLoadingBox);
		}
		
		lstLoadingBox.Clear();
	}

	public void RunMarqueeText()
	{
		// The named panel acts as a one-at-a-time gate. The next text waits until the current
		// panel is gone.
		GameObject goPanelMessage = GameObject.Find("PanelMarqueeText");
		
		if(goPanelMessage != null)
		{
			return;
		}

		if(lstMarqueeText.Count > 0)
		{
			string text = lstMarqueeText[0];
			// The text leaves the queue before "UI Root" is checked, so it is lost if there is no
			// root.
			lstMarqueeText.RemoveAt(0);

			UnityEngine.Object prefab = Resources.Load("PanelMarqueeText",typeof(UnityEngine.Object));
			GameObject goPanelTop = GameObject.Find("UI Root");
			
			if(goPanelTop == null)
			{
				return;
			}
			
			GameObject goMarqueeText = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
			PanelMarqueeText pmt = goMarqueeText.GetComponent<PanelMarqueeText>();

			goMarqueeText.name="PanelMarqueeText";
			pmt.SetText(text);
		}
	}

	public void ShowPanelMarqueeText(string text)
	{
		lstMarqueeText.Add(text);
	}

	private void CheckConnection()
	{
		Debug.Log ("CheckConnection");
		// Polls once a second. Example: polls 1 to 4 retry the current server, polls 5 to 7 also
		// call SwitchToDefaultServer_1, and every poll from 8 on calls SwitchToDefaultServer_2.
		// Each switch comes after that poll's ConnectSocket call.
		while(onActive)
		{
			Thread.Sleep(1000);
			
			if(!BemContext.GetInstance().IsSocketConnected() && ServerManager.GetInstance().mConfigLoaded)
			{
				mShowLoadingReconnect = mShouldShowLoadingWhenReconnect;
				BemContext.GetInstance().ConnectSocket();

				countConnect ++;
				if(countConnect >=8)
				{
					ServerManager.GetInstance().SwitchToDefaultServer_2();
				}
				else if(countConnect>=5)
				{
					ServerManager.GetInstance().SwitchToDefaultServer_1();
				}
			}
		}
	}
	
	/// <summary>
	/// Default reaction to a reconnect is to reload SceneLogin.
	/// </summary>
	public virtual void OnConnectSuccess()
	{
		Debug.Log("----- Connect to server success");
		Application.LoadLevel("SceneLogin");
		
	}
	
	public virtual void OnDispatch(KEvent kEvent)
	{
		// Every event, handled or not, closes the tracked loading boxes first.
		ClearAllLoadingBox();
		
		switch(kEvent.eventId)
		{
		case 136:
		{
			ShowToastMessage("Đổi mật khẩu thành công");
		}
		break;
		// These Tai Xiu events go to the open PanelTaiXiu. They are dropped if the panel is not
		// open.
		case 319:
		case 320:
		case 323:
		case 325:
		case 246:
		case 247:
		case 249:
		case 3551:
		case 3552:
		case 3524:
		case 23802:
			TaixiuDispatch(kEvent);
			break;
		// Creates the Tai Xiu panel if needed and joins it with the event data.
		case 248:
		{
			CommonVectorValue proto = (CommonVectorValue) kEvent.dataObject;
			ShowGameTaiXiu(proto);
		}
		break;
		case 322:
			break;
		case 3511:
		{
			// the lucky wheel's info, pushed just after login: it reaches the lobby (or whichever scene is open), not only SceneLogin
			List<CommonVectorValue> quay = ((LstCommonVectorValue) kEvent.dataObject).lstCommonVector;
			// Indexes 0 to 3 hold the value lists, and the first int of index 4 is the total. At
			// least five vectors are needed.
			QuayInfo info = BemContext.GetInstance().mQuayInfo;
			info.lstValueInside = quay[0].lstIntValue;
			info.lstValueOutside = quay[1].lstIntValue;
			info.lstValueByDateLogin = quay[2].lstIntValue;
			info.lstValueByFriendList = quay[3].lstIntValue;
			info.mQuayTotal = quay[4].lstIntValue[0];
		}
		break;
			
		case 3510:
		{
			// Expects a host and a message as strings, plus game and websocket ports as ints.
			CommonVectorValue serverData = (CommonVectorValue) kEvent.dataObject;
			
			List<string> lstStr = serverData.lstStringValue;
			List<long> lstInt = serverData.lstIntValue;
			
			string host = lstStr[0];
			string msg = lstStr[1];
			long port = lstInt[0];
			long wsPort = lstInt[1];
			
			ServerInfo srv = new ServerInfo(host,(int)port,(int)wsPort,string.Empty,0);
			
			ShowToastMessage(msg);
			
			ServerManager.GetInstance().ChangeServer(srv);

			// Kept in a static field so it survives the SceneLogin load that follows.
			StaticData.changeServerMsg = msg;
			
			BemContext.GetInstance().session.DisconnectSocket();
			Application.LoadLevel("SceneLogin");
		}
		break;
		case 64001:
		{
			// The first string goes to a toast and the second to fall text.
			CommonVectorValue toastFalValue = (CommonVectorValue) kEvent.dataObject;
			ShowToastMessage(toastFalValue.lstStringValue[0]);
			ShowFallText(toastFalValue.lstStringValue[1]);
		}
		break;
		case 901:
		{
			CommonString toastMsg = (CommonString) kEvent.dataObject;
			ShowToastMessage(toastMsg.value);
			Debug.Log ("---- show toast msg: " + toastMsg.value);
		}
		break;
		case 149:
		{
			CommonInt topUpType =  (CommonInt) kEvent.dataObject;
			long topUpTypeValue = topUpType.value;
			// Any value other than 1 is stored as 2; for example, 0 becomes 2. The choice is saved
			// in preferences as well.
			if(topUpTypeValue == 1)
			{
				BemContext.GetInstance().mTopUpType = 1;
			}
			else
			{
				BemContext.GetInstance().mTopUpType = 2;
			}		
			
			CommonPreference.GetInstance().SaveTopupType(BemContext.GetInstance().mTopUpType);
		}
		break;

		case 902:
		{
			CommonString proto = (CommonString) kEvent.dataObject;
			ShowDuplicateLoginBox(proto.value);
		}
		break;

		case 32:
		{
			// The first int is the normal balance and the second the VIP balance.
			CommonVectorValue proto = (CommonVectorValue) kEvent.dataObject;
			BemContext.GetInstance().mInfo.balance = proto.lstIntValue[0];
			BemContext.GetInstance().mInfo.balanceVip = proto.lstIntValue[1];
		}
		break;

		case 905:
		{
			CommonString proto = (CommonString)kEvent.dataObject;
			ShowMessageBox(proto.value);
		}
		break;

		case 904:
		{
			CommonString proto = (CommonString)kEvent.dataObject;
			ShowPanelMarqueeText(proto.value);
		}
		break;
		case 903:
		{
			CommonVectorValue proto = (CommonVectorValue) kEvent.dataObject;
			Debug.Log("EVENT_REQUEST_PURCHASE");
			
			int typeMoney = (int)proto.lstIntValue[0];
			string message = proto.lstStringValue[0];
			SHowPanelNotEnoughMoney(message,typeMoney);
		}
		break;

		case 1441:
		{
			// The strings are [nickname, sender id]. The id is kept for ConfirmMakeFriendBoxClose,
			// and the box uses id -1.
			CommonVectorValue friendRequest = (CommonVectorValue) kEvent.dataObject;
			List<string> rawData = friendRequest.lstStringValue;
			string nickName = rawData[0];
			string from_id = rawData[1];
			tmpFriendUsn = from_id;
			string msg = string.Format("{0}. Bạn có đồng ý không?", nickName);
			ShowConfirmBox(-1, new ConfirmBoxCallback(ConfirmMakeFriendBoxClose), msg);
		}
		break;
		case 137:
		{
			CommonVectorValue proto = (CommonVectorValue) kEvent.dataObject;
			List<string> lstStr = proto.lstStringValue;
			List<long> lstInt = proto.lstIntValue;
			long assetType = lstInt[0];
			string msg = lstStr[0];
			string msgWaning = msg;
			//Parse Json message gift code.
			JSONNode N = JSON.Parse(msg);
			if(N!=null)
			{
				msgWaning = N["message"].Value;
			}
			string messageBox = msgWaning + "\n -Số Xu hiện tại:" + BemUtil.FormatCurrency(BemContext.GetInstance().mInfo.balance) + "\n -Số Vàng hiện tại: " + BemUtil.FormatCurrency(BemContext.GetInstance().mInfo.balanceVip);
			ShowMessageBox(messageBox);
		}
		break;
		}
	}

	/// <summary>
	/// Accepts or denies the sender stored in tmpFriendUsn.
	/// </summary>
	public void ConfirmMakeFriendBoxClose(int boxId, bool yesClick)
	{
		if (yesClick) {
			BemContext.GetInstance ().session.AcceptFriend (tmpFriendUsn);
		} else {
			BemContext.GetInstance().session.DenyFriend(tmpFriendUsn);
		}
	}

	/// <summary>
	/// Another name for ShowPanelMarqueeText.
	/// </summary>
	public void AddTopMessage(string message)
	{
		ShowPanelMarqueeText(message);
	}

	/// <summary>
	/// Does nothing if this panel or PanelTaixiuBuyIn is already open. The new panel is named so
	/// the next call sees it.
	/// </summary>
	public void SHowPanelNotEnoughMoney(string mess,int type)
	{
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		GameObject goShow = GameObject.Find("PanelNotEnoughMoney");

		if(goShow != null)
		{
			return;
		}
		goShow = GameObject.Find("PanelTaixiuBuyIn");
		if(goShow!=null)
		{
			return;
		}
		UnityEngine.Object prefab = Resources.Load("PanelNotEnoughMoney",typeof(UnityEngine.Object));
		GameObject panelShowMoney = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		panelShowMoney.name = "PanelNotEnoughMoney";
		PanelNotEnoughMoney script = panelShowMoney.GetComponent<PanelNotEnoughMoney>();
		script.SetMessage(mess,type);
	}

	public void SHowPanelServerSelection()
	{
		GameObject goPanelTop = GameObject.Find("UI Root");

		if(goPanelTop == null)
		{
			return;
		}

		List<ActionItem> lstActions = new List<ActionItem>();
		List<ServerInfo> lstSrvInfo = ServerManager.GetInstance().GetListServerInfo();

		if(lstSrvInfo != null)
		{
			for(int i=0;i<lstSrvInfo.Count;i++)
			{
				// The list index becomes the item tag, which SelectionServerClick casts back to a
				// server position.
				lstActions.Add(new ActionItem(lstSrvInfo[i].mServerId,lstSrvInfo[i].mServerName,i));
			}
		}

		UnityEngine.Object prefab = Resources.Load("PanelSelection",typeof(UnityEngine.Object));
		GameObject goPanelSelection = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
		PanelSelection selectionScript = goPanelSelection.GetComponent<PanelSelection>();
		selectionScript.mSelectionItemClick = SelectionServerClick;
		selectionScript.SetListActionItem("Chọn máy chủ",lstActions);

	}
	
	/// <summary>
	/// After the disconnect, the watchdog sees no connected socket and reconnects, this time to the
	/// chosen server.
	/// </summary>
	protected void SelectionServerClick(object tag)
	{
		int pos = (int) tag;
		ServerManager.GetInstance().ChoosenServer(pos);
		BemContext.GetInstance().session.DisconnectSocket();
	}
	 
	GameObject goSetting;
	public void ShowSetting()
	{
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop == null)
		{
			return;
		}
		
		UnityEngine.Object prefab = Resources.Load("PanelSetting",typeof(UnityEngine.Object));
		// Holds the most recently created settings panel.
		goSetting = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
	}
	
	/// <summary>
	/// Keeps two saved servers. A server that differs from default 1 in host or port becomes
	/// default 1, and the old default 1 moves to default 2. Example: with default 1 = A, saving B
	/// gives default 1 = B and default 2 = A. Saving A again while A is default 1 changes nothing.
	/// With no default, only default 1 is written.
	/// </summary>
	public void CheckToSaveServer(ServerInfo si)
	{
		ServerInfo srvDefault = CommonPreference.GetInstance().GetServerDefault_1();
		
		Debug.Log("CheckToSaveServer srv default ="+ srvDefault);
		
		if(srvDefault != null)
		{
			if(!srvDefault.mHost.Equals(si.mHost) || srvDefault.mPort != si.mPort)
			{
				CommonPreference.GetInstance().SaveServerDefault_1(si);
				
				CommonPreference.GetInstance().SaveServerDefault_2(srvDefault);
			}
		}
		else
		{
			CommonPreference.GetInstance().SaveServerDefault_1(si);
		}
	}

	public void LogoutSdk()
	{
		if(BemContext.GetInstance().mInfo.mLastLoginType != 1)
		{
			return;
		}
	}

	private int IosLogout()
	{
		return 0;
	}

	private void AndroidUdid(string data)
	{
		// Stored as the device id that quick login, type 2 in DelayLogin, sends.
		BemContext.GetInstance().mInfo.deviceId = data;
	}

	public void AndroidGetUdid()
	{
		// Posts a runnable to the current Android activity's UI thread.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiUdidThread)); 
	}

	void runOnUiUdidThread()
	{
		// The using block releases the Java object reference after the call.
		using (AndroidJavaObject xClass = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity"))
		{
			if(xClass != null)
			{

				xClass.Call("getUdid", "hi");
			}
		}
	}
	public void ChipPayment()
	{
		// When chip payments are closed, a notice is shown instead of calling Android.
		if(BemContext.GetInstance().isChipClose)
		{
			ShowMessageBox("Chức năng đang được cập nhật!");
			return;
		}
		AndroidPayChip ();
	}
	public void XuPayment()
	{
		AndroidPayXu();
	}

	private int IosPayXu()
	{
		return 0;
	}
	private int IosPayChip()
	{
		return 0;
	}
	protected void AndroidPayXu()
	{
		// Same activity UI-thread pattern as AndroidGetUdid, calling "payment".
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadPayXu)); 
	}
	void runOnUiThreadPayXu()
	{
		using (AndroidJavaObject xClass = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(xClass != null)
				
			{			
				
				xClass.Call("payment", "hi");
				
			}
		}
	}
	
	protected void AndroidPayChip()
	{
		// Same pattern, calling "paymentchip".
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadPayChip)); 
	}
	void runOnUiThreadPayChip()
	{
		using (AndroidJavaObject xClass = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(xClass != null)
				
			{			
				
				xClass.Call("paymentchip", "hi");
				
			}
		}
	}
	
	public void ShowGameHelp()
	{
		string link = "http://portal.example/plf/categories/guide/help";
		// Passes a fixed help page link to the Android side.
		AndroidHelp(link);
	}
	
	public void ShowHelp(string code)
	{
		
		// Plain concatenation, so mDomain must carry any separator the code needs.
		string link = BemContext.GetInstance ().mDomain + code;
		Debug.Log ("link help =" + link);
		AndroidHelp(link);
	}
	
	private int IosHelp(string link)
	{

		return 0;
	}
	protected void AndroidHelp(string link)
	{
		Debug.Log ("AndroidHelp " + link);
		// The runnable takes no arguments, so the link travels through this field. A second call
		// before the runnable runs overwrites it.
		mAndroidLinkHelp = link;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadHelp)); 
	}
	
	string mAndroidLinkHelp;
	void runOnUiThreadHelp()
	{
		using (AndroidJavaObject xClass = new AndroidJavaObject("com.game.sdamona.UnityPlayerActivity"))
		{
			if(xClass != null)
			{			
				xClass.Call("help", mAndroidLinkHelp);

			}
		}
	}


	public virtual void AddButtonMiniGame()
	{
		GameObject goPanelTop = GameObject.Find("UI Root");
		
		if(goPanelTop != null)
		{
			// An empty child with its own UIPanel at a very high depth, which NGUI draws above
			// lower-depth panels.
			GameObject goButtonMiniGamePanel = NGUITools.AddChild(goPanelTop);
			goButtonMiniGamePanel.name = "PanelButtonMiniGame";
			
			UIPanel panel = goButtonMiniGamePanel.AddComponent<UIPanel>();
			panel.depth = 99999999;
			
			DragButtonMiniGame scriptButtonMiniGamePanel =  goButtonMiniGamePanel.AddComponent<DragButtonMiniGame>();
		}
	}
	private static System.Action<string> hb;
	private static System.Action<string> hc;
	public void TaixiuDispatch(KEvent kEvent)
	{
		// Forwards to the panel only while one named "PanelTaiXiu" exists.
		GameObject goPanelTaiXiu = GameObject.Find("PanelTaiXiu");

		if(goPanelTaiXiu != null)
		{
			PanelTaiXiu taixiuScript = goPanelTaiXiu.GetComponent<PanelTaiXiu>();

			taixiuScript.Dispatch (kEvent);
		}
	}

	public void ShowGameTaiXiu(CommonVectorValue proto)
	{
		// Reuses an open panel, otherwise creates it and names it so later lookups find it.
		GameObject goPanelTaiXiu = GameObject.Find("PanelTaiXiu");
		
		if(goPanelTaiXiu == null)
		{

			GameObject goPanelTop = GameObject.Find("UI Root");
			
			if(goPanelTop != null)
			{
				UnityEngine.Object prefab = Resources.Load("PanelTaiXiu",typeof(UnityEngine.Object));

				if(goPanelTop == null)
				{
					return;
				}
				
				goPanelTaiXiu = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
				goPanelTaiXiu.name = "PanelTaiXiu";				
			}
		}
		
		
		
		PanelTaiXiu taixiuScript = goPanelTaiXiu.GetComponent<PanelTaiXiu>();
		taixiuScript.TaixiuJoin(proto);
	}	

	public void ShowPopupInfo(string name)
	{
		// The name is both the resource path of the prefab and the name given to the instance. A
		// panel is created only when none with that name exists.
		GameObject goPanel = GameObject.Find(name);
		
		if(goPanel == null)
		{			
			GameObject goPanelTop = GameObject.Find("UI Root");
			
			if(goPanelTop != null)
			{
				UnityEngine.Object prefab = Resources.Load(name,typeof(UnityEngine.Object));
				
				if(goPanelTop == null)
				{
					return;
				}
				
				goPanel = NGUITools.AddChild(goPanelTop,(GameObject) prefab);
				goPanel.name = name;				
			}
		}
	}

	public void ShowTopup()
	{
		// Opens the top-up panel unless one is already open.
		ShowPopupInfo("PanelTopup");
	}

	public void TransferToMerchant(MerchanrInfo merchant)
	{
		// Makes sure the friend panel exists, then finds it by name and forwards the merchant.
		ShowPopupInfo("PanelFriend");

		GameObject goPanelFriend = GameObject.Find("PanelFriend");
		
		if(goPanelFriend != null)
		{
			PanelFriendScript friendScript = goPanelFriend.GetComponent<PanelFriendScript>();
			friendScript.TransferToMerchant(merchant);
		}
	}

}
