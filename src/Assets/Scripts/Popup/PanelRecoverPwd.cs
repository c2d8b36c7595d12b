/*
 * Starts password recovery by SMS: the entered username and the context's recovery syntax build an
 * sms: URI, which is passed to an Android activity method on the UI thread before the popup
 * closes.
 */
using UnityEngine;
using bem.proto;
using System;

public class PanelRecoverPwd : PopupBase {
	private string urlSms = string.Empty;
	public void ButtonCloseClick(){
		ClosePopup ();		
	}
	public void ButtonGoToClick(){
		
		UILabel usernameLabel = transform.Find ("Box/TextUsername/Label").GetComponent<UILabel> ();
		string username = usernameLabel.text.Trim ();
		
		// A blank username shows a toast and sends nothing.
		if (username == string.Empty) {
			BemContext.GetInstance ().mCurrentScence.ShowToastMessage("Hãy nhập tên đăng nhập");
			return;
		}
		SmsSyntax phone = BemContext.GetInstance().mSyntaxRecoverPwd;
		// For example, number N, code C and user bob give "sms:N&body=C bob".
		urlSms = "sms:" + phone.serviceNumber + "&body=" + phone.serviceCode + " " + username;		
		AndroidSendSms ();
		ClosePopup ();
	}

	protected void AndroidSendSms(){
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		jo.Call ("runOnUiThread", new AndroidJavaRunnable (runOnUiThreadSms));
	}
	private void runOnUiThreadSms(){
		using(AndroidJavaObject jc = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity"))
		{
			if (jc != null)
			{			
				jc.Call("sendSms", urlSms);
			}
		}
	}
}
