/*
 * Runs the splash screen: Start shows a loading box, records the device id, loads the default
 * server and starts a coroutine that reads the CP code from a streaming-assets file. Once a
 * connection succeeds, the scene requests the init config, and the reply arrives through
 * OnDispatch, which stores the SMS recovery syntax and loads the login scene. Update watches the
 * connection attempt count and offers a one-time error box whose callback quits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using TakePictureWp8;
using bem.proto;

public class SplashScene : BaseScene 
{
	// Use this for initialization
	public override void Start () 
	{
		base.Start ();	
		ShowLoadingBox();
		BemContext.GetInstance().mInfo.deviceId = BemUtil.GetDeviceId();
		
		Debug.Log("---------- LOAD CONFIG ---------");
		mTimeLoadConfig = 0f;
		
		ServerManager.GetInstance().LoadDefaultServer();
		StartCoroutine(LoadCpInfo());
		
		UILabel lbPhone = GameObject.Find("AnchorTopLeft/LabelPhones").GetComponent<UILabel>();
		string phones = CommonPreference.GetInstance().GetSupportPhones();
		if(phones==string.Empty)
		{
			phones = string.Empty;
		}
		lbPhone.text = phones;
		
		// Version
		UILabel lbVersion = GameObject.Find("AnchorTopLeft/LabelVersion").GetComponent<UILabel>();
		lbVersion.text = "Phiên bản 4.2.0";
		
		mShouldShowLoadingWhenReconnect = false;
	}
	
	private float mTimeLoadConfig;
	private bool loadedConfig;
	
	public IEnumerator LoadCpInfo()
	{
		// Defers the file read by one frame, so it starts after Start has returned.
		yield return null;
		
		string fileCpInfo = Path.Combine (Application.streamingAssetsPath, "cp_info.txt");
		Debug.Log("---- file cp info:"+fileCpInfo);
		string cpInfo = string.Empty;
		TakePicture.ReadContentTextFileAsyncWrap(fileCpInfo);
		// Polls the shared TakePicture flag once per frame; the read result is only taken from
		// mStrRet after the flag is set.
		while(!TakePicture.mActionDone)
		{
			Debug.Log("-------- Wait in while read config");
			yield return null;
		}
		
		cpInfo = TakePicture.mStrRet;
		Debug.Log("------------ Content file cp info:"+cpInfo);
		
		if(cpInfo == null)
		{
			cpInfo = string.Empty;
		}
		
		string seperator = "\r\n";
		// Split always returns at least one element, so arrInfo[0] exists even for empty content.
		// Content of "ABC\r\nxyz" gives "ABC"; a file with only "\n" line breaks yields its whole
		// text as the first element.
		string[] arrInfo = cpInfo.Split(new string[]{seperator}, StringSplitOptions.None);
		if(arrInfo!=null && arrInfo.Length>0)
		{
			string tmp = arrInfo[0];
			// Blank first lines leave the existing CP_CODE untouched; the value is checked trimmed
			// but stored untrimmed.
			if(!tmp.Trim().Equals(string.Empty))
			{
				BemConstants.CP_CODE = tmp;
				Debug.Log("------ CP read from config: "+tmp);
			}
		}
	}

	#region implemented abstract members of BaseScene

	protected override void OnKeyBack ()
	{
		Application.Quit();
	}

	#endregion

	#region implemented abstract members of BaseScene

	public override void OnConnectSuccess ()
	{
		MonoBehaviour.print("Connect success splash");
		BemContext.GetInstance().session.RequestInitConfig();
	}

	#endregion

	#region implemented abstract members of BaseScene

	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		MonoBehaviour.print("----- On Dispatch Splash");
		switch(kEvent.eventId)
		{
		// Event 1 carries an InitInfoResponse, the reply to RequestInitConfig sent from
		// OnConnectSuccess.
		case 1:
			bem.proto.InitInfoResponse proto = (bem.proto.InitInfoResponse)kEvent.dataObject;
			
			BemContext.GetInstance().mSyntaxRecoverPwd = proto.smsRecoverPwd;
			
			Application.LoadLevel ("SceneLogin");
			break;
		}
	}

	#endregion
	/// <summary>
	/// Keeps the error box from reopening, since Update runs every frame while countConnect stays
	/// at 4.
	/// </summary>
	bool mShowConnectionError;
	public override void Update ()
	{
		if(countConnect == 4 && !mShowConnectionError)
		{
			ConfirmBoxCallback callback = new ConfirmBoxCallback(ConfirmErrorConnectionCallback);
			mShowConnectionError = true;
			ShowConfirmBox(1231, callback, "Lỗi kết nối!", "Thông báo");
		}
		base.Update ();
	}
	
	public void ConfirmErrorConnectionCallback(int boxId, bool yesClick)
	{
		Application.Quit();
	}
}
