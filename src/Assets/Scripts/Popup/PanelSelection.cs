/*
 * Popup listing ActionItems as vertically stacked CellSelection buttons; clicking one passes its
 * mTag to mSelectionItemClick and closes the popup. SetListActionItem and SetListInviteItem build
 * the list the same way and differ only in name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelSelection : PopupBase{
	public delegate void SelectionItemClickDelegate(object tag);
	/// <summary>
	/// Vertical step between consecutive cells, in the same units as the positions below.
	/// </summary>
	public const float CELL_HEIGHT = 68;
	
	public SelectionItemClickDelegate mSelectionItemClick = null;
	public int mDialogId = -1;
	
	public void ButtonCloseClick(){
		ClosePopup ();		
	}

	public void SetListActionItem(string title, List<ActionItem> lstActionItem){
		GameObject goTitle = transform.Find ("Box/LabelDlgTitle").gameObject;
		goTitle.GetComponent<UILabel> ().text = title;

		float panelHeight = 274f;
		float posYScrollView = -47f;
		float posXScrollView = 0f;
		// First cell's y: 274/2 - 68/2 + (-47) = 137 - 34 - 47 = 56; the following cells go at
		// -12, -80 and so on.
		float startHeight = panelHeight / 2 - (CELL_HEIGHT / 2)+posYScrollView;
		
		float posY = startHeight;
		
		GameObject goScrollView = transform.Find ("Box/Scroll View").gameObject;
		foreach (ActionItem item in lstActionItem) {
			// The prefab is loaded once per item, and each instance is parented to the scroll
			// view.
			Object prefab = Resources.Load ("CellSelection", typeof(Object));
			GameObject newButton = null;
			ButtonBaseScript script = null;
						
			newButton = NGUITools.AddChild (goScrollView, (GameObject)prefab);
			
			script = newButton.GetComponent<ButtonBaseScript> ();
			script.buttonId = item.actionId;
			// Every cell calls back ItemClick; buttonId comes from actionId, while mTag is what
			// the selection delegate receives.
			script.callback = new ButtonBaseCallback (ItemClick);
			script.SetPostion (new Vector2 (posXScrollView, posY));
			script.mTag = item.mTag;			
			
			GameObject lbAction1 = newButton.transform.Find ("LabelTitle").gameObject;
			lbAction1.GetComponent<UILabel>().text = item.actionName;
			
			posY = posY - CELL_HEIGHT;
		}
	}
	
	/// <summary>
	/// A clicked object without ButtonBaseScript is ignored and the popup stays open; otherwise the
	/// tag goes to the listener, if one is set, and the popup closes.
	/// </summary>
	public void ItemClick(GameObject go){
		ButtonBaseScript script = go.GetComponent<ButtonBaseScript> ();
		if (script == null) {
			return;		
		}
		if (mSelectionItemClick != null) {
			mSelectionItemClick (script.mTag);
		}
		ClosePopup ();
	}
	
	/// <summary>
	/// Same layout and behaviour as SetListActionItem, starting at the same y of 56.
	/// </summary>
	public void SetListInviteItem(string title, List<ActionItem> lstActionItem){
		GameObject goTitle = transform.Find ("Box/LabelDlgTitle").gameObject;
		goTitle.GetComponent<UILabel> ().text = title;

		float panelHeight = 274f;
		float posYScrollView = -47f;
		float posXScrollView = 0f;
		float startHeight = panelHeight / 2 - (CELL_HEIGHT / 2)+posYScrollView;
		
		float posY = startHeight;
		
		GameObject goScrollView = transform.Find ("Box/Scroll View").gameObject;
		foreach (ActionItem item in lstActionItem) {
			Object prefab = Resources.Load ("CellSelection", typeof(Object));
			GameObject newButton = null;
			ButtonBaseScript script = null;
			
			newButton = NGUITools.AddChild (goScrollView, (GameObject)prefab);
			
			script = newButton.GetComponent<ButtonBaseScript> ();
			script.buttonId = item.actionId;
			script.callback = new ButtonBaseCallback (ItemClick);
			script.SetPostion (new Vector2 (posXScrollView, posY));
			script.mTag = item.mTag;			
			
			GameObject lbAction1 = newButton.transform.Find ("LabelTitle").gameObject;
			lbAction1.GetComponent<UILabel>().text = item.actionName;
			
			posY = posY - CELL_HEIGHT;
		}
	}
	
}
