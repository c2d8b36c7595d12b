/*
 * Popup displaying one received message with reply and delete buttons. SetInfo stores the sender's
 * username, the system flag and a delete callback, which the buttons use later.
 */
using UnityEngine;
using bem.proto;

public class PanelReadMessage : PopupBase {
	private EventDelegate mDelgMsgCb;
	string mToUser = string.Empty;
	private bool isSystem;
	
	public void SetInfo(string title, string content, string username, string screenname, bool isSystem, EventDelegate delMsgCallback){		
		UILabel titleLabel1 = transform.Find ("Box/LabelDlgTitle").GetComponent<UILabel> ();
		titleLabel1.text = screenname;
		
		UILabel titleLabel2 = transform.Find ("Box/SpriteTitle/LabelTitle").GetComponent<UILabel> ();
		titleLabel2.text = title;
		
		UILabel contentLabel = transform.Find ("Box/SpriteContent/LabelContent").GetComponent<UILabel> ();
		contentLabel.text = content;

		mToUser = username;
		
		mDelgMsgCb = delMsgCallback;		
		this.isSystem = isSystem;
	}
	
	public void ButtonCloseClick(){
		ClosePopup ();
	}

	/// <summary>
	/// Replies to system messages open a feedback panel; other messages open PanelSendMessage
	/// addressed back to the sender. This reader popup itself stays open.
	/// </summary>
	public void ButtonReplyClick(){
		GameObject goUIRoot = GameObject.Find ("UI Root");
		if (goUIRoot == null) {
			return;
		}
		if (isSystem) {
			Object prefab = Resources.Load ("PanelFeedback", typeof(Object));
			NGUITools.AddChild (goUIRoot, (GameObject)prefab);
		} else {
			Object prefab = Resources.Load ("PanelSendMessage", typeof(Object));
			GameObject goPanel = NGUITools.AddChild (goUIRoot, (GameObject)prefab);
			PanelSendMessage panelScript = goPanel.GetComponent<PanelSendMessage> ();
			panelScript.SetInfo ("Trả lời:" + mToUser, mToUser);
		}
	}
	/// <summary>
	/// Deleting is done by the caller's EventDelegate; this popup only fires it and closes.
	/// </summary>
	public void ButtonDeleteMsgClick(){
		if (mDelgMsgCb != null) {
			mDelgMsgCb.Execute ();
		}
		ClosePopup ();
	}
}
