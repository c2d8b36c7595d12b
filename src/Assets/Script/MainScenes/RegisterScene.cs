/*
 * Runs the account registration screen. Start shows a random three-digit code. ButtonRegisterClick
 * checks the form against that code before calling session.Register, and OnDispatch handles the
 * reply (event 135). On success, the entered username and password are saved through
 * CommonPreference, and the server message is kept in mRegisterMsg before a message box whose
 * close returns to SceneLogin.
 */
using UnityEngine;
using bem.proto;
using System.Collections.Generic;
using TakePictureWp8;

public class RegisterScene : BaseScene {

	/// <summary>
	/// Static, so the registration message survives the scene load back to SceneLogin.
	/// </summary>
	public static string mRegisterMsg = string.Empty;
	
	public GameObject goGirl;
	
	#region implemented abstract members of BaseScene
	public override void Start ()
	{
		// Set before base.Start so it is already in place when the base scene starts.
		runCheckConnection = true;
		base.Start ();
		
		this.GenRandomString();
		
		if(BemContext.GetInstance().isTunOnGirl)
		{
			goGirl.SetActive(true);
		}
	}
	
	public string captra = string.Empty;
	private void GenRandomString()
	{
		// Random.Range with int bounds excludes the maximum, so the code ranges from 100 to 998.
		int number = UnityEngine.Random.Range(100, 999);
		captra = number+string.Empty;
		
		UILabel lbCaptra = GameObject.Find("LabelCaptra").GetComponent<UILabel>();
		lbCaptra.text = captra;
	}
	
	public void ButtonRegisterClick()
	{
		UIInput txtField1 = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
		UIInput txtField2 = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();
		UIInput txtField3 = GameObject.Find("TextFieldPassword2").GetComponent<UIInput>();
		UIInput txtField4 = GameObject.Find("TextFieldPhone").GetComponent<UIInput>();
		UIInput txtField5 = GameObject.Find("TextFieldCaptra").GetComponent<UIInput>();
		
		string username = txtField1.value;
		string password = txtField2.value;
		string password2 = txtField3.value;
		string phone = txtField4.value;

		string captraInput = txtField5.text;
		
		// Checks run in order, and the first failure shows a toast and returns. Order: all fields
		// filled, password at least 6 characters (for example, "abc12" fails), both passwords
		// equal, phone at least 8 characters, and the code typed exactly as shown.
		if(username==string.Empty || password == string.Empty 
		   || password2 == string.Empty || phone==string.Empty)
		{
			ShowToastMessage("Hãy điền đầy đủ các thông tin");
			return;
		}
		
		if(password.Length<6)
		{
			ShowToastMessage("Mật khẩu phải nhiều hơn 5 kí tự");
			return;
		}
		
		if(password!= password2)
		{
			ShowToastMessage("Mật khẩu nhập lại không khớp");
			return;
		}

		if(phone.Length<8)
		{
			ShowToastMessage("Số điện thoại không hợp lệ");
			return;
		}
		
		if(!captra.Equals(captraInput))
		{
			ShowToastMessage("Mã bảo vệ không đúng");
			return;
		}
		
		ShowDelayLoadingBox();
		BemContext.GetInstance().session.Register(username, password, string.Empty, phone);
	}
	#endregion
	
	protected override void OnKeyBack() 
	{
		ButtonBackClick();
	}
	
	public void ButtonBackClick()
	{
		ShowLoadingBox();
		Application.LoadLevel("SceneLogin");
	}

	#region implemented abstract members of BaseScene

	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		
		switch(kEvent.eventId)
		{
		//REGISTER
		case 135:
            bem.proto.CommonVectorValue proto = (bem.proto.CommonVectorValue)kEvent.dataObject;
            List<long> lstIntValue = proto.lstIntValue;
            List<string> lstStringValue = proto.lstStringValue;

            // Reads the first entry of each list. A result of 0 only shows the message as a toast,
            // and any other value is treated as success.
            int result = (int)lstIntValue[0];
            string message = lstStringValue[0];
            if (result == 0)
            {
				ShowToastMessage(message);
			}
			else
			{
				// The fields are read again when the reply arrives, so the values saved are
				// whatever the inputs hold at that moment.
				UIInput input1 = GameObject.Find("TextFieldUsername").GetComponent<UIInput>();
				UIInput input2 = GameObject.Find("TextFieldPassword").GetComponent<UIInput>();
				string username = input1.value;
				string password = input2.value;

				CommonPreference.GetInstance().SaveUsername(username);
				CommonPreference.GetInstance().SavePassword(password);
				
				RegisterScene.mRegisterMsg = message;
				Debug.Log("--- Register ok: "+mRegisterMsg);
				ShowMessageBox(message, new EventDelegate(PoupRegDoneClose));
			}
			break;
		}
	}

	public void PoupRegDoneClose()
	{
		Application.LoadLevel("SceneLogin");
	}

	#endregion

	#region Implemented abstract BaseScene
	public override void AddButtonMiniGame ()
	{
	}
	#endregion


}
