/*
 * Builds a dialog that fills its scroll view with one clickable cell per action item, stacked
 * downward, then passes the clicked cell's tag to an optional caller-set delegate and destroys the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelServerSelection : MonoBehaviour {

	public const float CELL_HEIGHT = 68.0f;
	public int mDialogId = -1;

	public delegate void SelectionItemClickDelegate (object tag);
	public SelectionItemClickDelegate mSelectionItemClick = null;

	public void ButtonCloseClick() {
		
		GameObject.Destroy(gameObject);
		
	}


	public void SetListActionItem(string title, List<ActionItem> lstActionItem) {		
		GameObject go = transform.Find ("LabelDlgTitle").gameObject;
		go.GetComponent<UILabel> ().text = title;
			
		float boxSize = 274f;
		float panelDlgOffsetY = -27f;
		float offsetCenterX = 0.0f;

		// The first cell sits at 274/2 - 34 - 27 = 76, and each later cell is CELL_HEIGHT lower
		// (8, -60, and so on).
		float yTarget = boxSize / 2 - 34f	+ panelDlgOffsetY;
		GameObject objDlgControler = transform.Find ("Scroll View").gameObject;
		foreach (ActionItem actItem in lstActionItem) {			
			Object objItem = Resources.Load ("CellSelection", typeof(Object));
			GameObject goCell = null;
			ButtonBaseScript itemScript = null;
                        
			goCell = NGUITools.AddChild (objDlgControler, (GameObject)objItem);
			itemScript = goCell.GetComponent<ButtonBaseScript> ();
			itemScript.buttonId = actItem.actionId;
			// Routing every cell to ItemClick lets this panel read that cell's mTag.
			itemScript.callback = new ButtonBaseCallback (ItemClick);
			itemScript.SetPostion (new Vector2 (offsetCenterX, yTarget));
			itemScript.mTag = actItem.mTag;
			GameObject titleObj = goCell.transform.Find ("LabelTitle").gameObject;
			titleObj.GetComponent<UILabel> ().text = actItem.actionName;
			yTarget -= CELL_HEIGHT;
		}
	}

	public void ItemClick(GameObject go) {
		ButtonBaseScript baseScript = go.GetComponent<ButtonBaseScript> ();
		if(baseScript == null) {
			return;
		}

		// The delegate runs before the panel is destroyed, and the panel closes even when no
		// delegate is set.
		if (mSelectionItemClick != null) {
			mSelectionItemClick(baseScript.mTag);
		}

		//Close
		GameObject.Destroy(gameObject);
	}
}
