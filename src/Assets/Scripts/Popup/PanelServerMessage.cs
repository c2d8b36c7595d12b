/*
 * Popup with a list of server message titles and the selected message's body in a separate content
 * view. SetListServerMessage builds one CellServerMessage per item, keeps them in lstGo, focuses
 * the first and shows its body. ItemClick later swaps in the clicked message's body and moves
 * focus to that cell.
 */
using UnityEngine;
using bem.proto;
using System.Collections.Generic;

public class PanelServerMessage : PopupBase {
	public const float CELL_HEIGHT = 100f;
	/// <summary>
	/// Every created cell, kept so that ItemClick can clear focus on all of them before focusing
	/// one.
	/// </summary>
	List<GameObject> lstGo = new List<GameObject>();
	public void ButtonCloseClick(){
		ClosePopup ();		
	}
	public void SetListServerMessage(string title, List<ServerMessage> lstServerMessage){
		Debug.Log ("SetListServerMessage = " + title + "-" + lstServerMessage);
		UILabel titleLabel = transform.Find ("Box/LabelDlgTitle").GetComponent<UILabel> ();
		titleLabel.text = title;

		float panelHeight = 390f;
		float posYScrollView = -30f;
		float posXScrollView = -260;
		float posX = posXScrollView;
		// First cell's y: 390/2 - 50 + (-30) - 10 = 195 - 50 - 30 - 10 = 105; later cells step
		// down by 100, to 5, -95 and so on.
		float startHeight = panelHeight / 2 - (100 / 2)+posYScrollView - 10;
		
		float posY = startHeight;
		
		GameObject goScrollView = transform.Find ("Box/Scroll View").gameObject;
		int i = 0;		
		foreach (ServerMessage item in lstServerMessage) {
			Object prefab = Resources.Load ("CellServerMessage", typeof(Object));
			GameObject newButton = null;
			ButtonBaseScript script = null;
			
			newButton = NGUITools.AddChild (goScrollView, (GameObject)prefab);
			
			script = newButton.GetComponent<ButtonBaseScript> ();
			script.callback = new ButtonBaseCallback (ItemClick);
			script.SetPostion (new Vector2 (posX, posY));
			// The whole ServerMessage is stored as the tag and read back in ItemClick to get its
			// content.
			script.mTag = item;
			CellServerMessageScript cellScript = newButton.GetComponent<CellServerMessageScript>();
			if (i == 0){
				cellScript.SetFocus(true);
			}else{
				cellScript.SetFocus(false);
			}
			// id is the cell's position in the list, starting at 0.
			cellScript.id = i;
			// labelTitle
			GameObject lbTitle = newButton.transform.Find ("LabelTitle").gameObject;
			Debug.Log ("---server messagfe = " + item.title + "|" + lbTitle);
			lbTitle.GetComponent<UILabel>().text = item.title;
			posY = posY - CELL_HEIGHT;
			i++;
			lstGo.Add(newButton);
		}
		// An empty list leaves the content label untouched; otherwise literal backslash-n
		// sequences in the first message become real line breaks.
		if (lstServerMessage.Count > 0) {
			GameObject goLabel = transform.Find ("Box/Scroll View Content/LabelMsgContent").gameObject;
			goLabel.GetComponent<UILabel>().text = lstServerMessage[0].content.Replace("\\n","\n");		
		}
	}
	public void ItemClick(GameObject go){
		ButtonBaseScript script = go.GetComponent<ButtonBaseScript> ();
		if (script == null) {
			return;		
		}
		ServerMessage msg = (ServerMessage)script.mTag;
		GameObject goLabel = transform.Find ("Box/Scroll View Content/LabelMsgContent").gameObject;

		GameObject goScrollView = transform.Find ("Box/Scroll View Content").gameObject;
		// Same backslash-n to newline conversion as for the first message, and the content scroll
		// view is then reset so the new body starts from its top.
		string msgNew = msg.content.Replace("\\n","\n");
		goLabel.GetComponent<UILabel> ().text = msgNew;
		Debug.Log ("tb= " + msg.content);
		goScrollView.GetComponent<UIScrollView> ().ResetPosition ();
		// Focus is cleared on every cell and then set on the clicked one, so only that cell stays
		// highlighted.
		foreach (GameObject goE in lstGo) {
			CellServerMessageScript cellScriptE = goE.GetComponent<CellServerMessageScript>();
			cellScriptE.SetFocus(false);
			Debug.Log ("---------id cel = " + cellScriptE.id);
		}
		CellServerMessageScript cellScript = go.GetComponent<CellServerMessageScript>();
		cellScript.SetFocus(true);
	}
}
