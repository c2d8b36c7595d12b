/*
 * Popup for writing a message to one user: SetInfo sets the heading and recipient, SetTitle can
 * prefill the subject, and Send checks both fields before handing them to the session.
 */
using UnityEngine;
using bem.proto;

public class PanelSendMessage : PopupBase {
	string mToUser = string.Empty;
	public void SetInfo(string title, string username){
		UILabel titleLabel = transform.Find ("Box/LabelDlgTitle").GetComponent<UILabel> ();
		titleLabel.text = title;
		mToUser = username;
	}	
	public void SetTitle(string title){
		UIInput titleInput = transform.Find ("Box/TextTitle").GetComponent<UIInput> ();
		titleInput.text = title;
	}
	
	public void ButtonCloseClick(){
		ClosePopup ();		
	}
	
	public void ButtonSendClick(){
		UIInput titleInput = transform.Find ("Box/TextTitle").GetComponent<UIInput> ();
		string titleStr = titleInput.value;
		
		UIInput contenInput = transform.Find ("Box/TextContent").GetComponent<UIInput> ();
		string contentStr = contenInput.value;
		
		// Subject and body each need at least 5 characters; with 4 or fewer a toast appears in the
		// current scene and the popup stays open.
		if (titleStr.Length < 5 || contentStr.Length < 5) {
			BaseScene scene = BemContext.GetInstance ().mCurrentScence;
			if (scene != null){
				scene.ShowToastMessage("Tiêu đề và nội dung phải dài hơn 5 kí tự");			
			}
			return;
		}
		BemContext.GetInstance ().session.SendMessage (mToUser, titleStr, contentStr);
		ClosePopup ();
	}
}
