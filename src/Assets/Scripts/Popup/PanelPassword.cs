/*
 * Popup that reads the typed password from its label, trims it and passes it to a caller-set
 * delegate before closing.
 */
using UnityEngine;
using System;

public class PanelPassword : PopupBase {
	public PasswordInputDoneDelegate mPasswordInputDone;
	
	public void SetTitle(string title){
		UILabel titleLabel = transform.Find ("Box/LabelDlgTitle").GetComponent<UILabel>();
		titleLabel.text = title;
	}
	public void ButtonCloseClick(){
		ClosePopup ();		
	}
	public void ButtonDoneClick(){
		
		
		// With no delegate set, Done just closes without reading the label.
		if (mPasswordInputDone != null) {
			UILabel pwdLabel = transform.Find ("Box/TextPwd/Label").GetComponent<UILabel> ();
			string pwdText = pwdLabel.text.Trim ();
			
			mPasswordInputDone (pwdText);
		}
		ClosePopup ();
	}
	
	public delegate void PasswordInputDoneDelegate(string pwd);
}
