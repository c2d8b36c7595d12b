/*
 * Builds rows of action buttons along the bottom of the UI, keeps each row under an integer group
 * id, and shows one row at a time. AddActionGroup loads a prefab for each item and places it
 * right-aligned in a space 1136 units wide. It stores the new objects, inactive, in a hashtable
 * keyed by group id. The other methods look a row up by that id and find buttons by buttonId to
 * relabel, enable, focus or change a check sprite; a group id that was never added is ignored
 * because the hashtable indexer yields null. SetActiveGroup hides the previous row and activates
 * the new one, so a group must be added before it can be shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionButtonGroup : MonoBehaviour {
	
	public const int WIDTH_BTN = 174;
	public const int WIDTH_CHECK_BTN = 225;
	public const int WIDTH_SETTING_BTN = 60;
	public const int HEIGHT_BTN = 55;
	private const int BTN_SPACING = 10;
	private const int BTN_BOTTOM_PADDING = 5;
	
	/// <summary>
	/// Maps each group id to the List&lt;GameObject&gt; of buttons built for it; values are cast
	/// back to that type when read.
	/// </summary>
	private Hashtable htbActionGroup = new Hashtable();
	/// <summary>
	/// Id of the row currently shown; -1 means no row is shown.
	/// </summary>
	public int mCurrentGroup = -1;
	
	void Start () {
	}
	
	public void AddActionGroup(int groupId, List<ActionItem> lstAction, ButtonBaseCallback callback)
	{
		// Layout uses a fixed width of 1136 units, and the height follows the camera aspect. At
		// 16:9 the height is about 639, so posY = -319.5 + 5 + 27 = -287.5 (HEIGHT_BTN / 2 is
		// integer division, giving 27).
		float screenWidth = 1136f;
		float screenHeight = screenWidth / UICamera.mainCamera.aspect;
		float posY = -screenHeight / 2 + BTN_BOTTOM_PADDING + HEIGHT_BTN / 2;
		float startX = screenWidth / 2;
		
		float totalWidth = 0;
		// The first pass sums the width each item reserves. An isNone item reserves a normal
		// width, and a sort item also counts as a normal width.
		foreach (ActionItem item in lstAction) {
			if (item.isCheckedButton) {
				totalWidth += WIDTH_CHECK_BTN + BTN_SPACING;
			} else if (item.isSettingInGame) {
				totalWidth += WIDTH_SETTING_BTN + BTN_SPACING;
			} else {
				totalWidth += WIDTH_BTN + BTN_SPACING;
			}
		}
		// The extra 30 becomes the right margin. For two normal buttons, totalWidth =
		// 2*(174+10)+30 = 398 and startX = 568-398 = 170. The centres land at 267 and 451, and the
		// last right edge is 538, which is 30 short of the screen edge at 568.
		totalWidth += 30;
		startX -= totalWidth;
		
		List<GameObject> lstButton = new List<GameObject>();
		float posX = startX;
		foreach (ActionItem item in lstAction) {
			float width = WIDTH_BTN;
			if (!item.isNone) {
				Object prefab;
				// When several flags are set, the order of these checks picks the prefab: setting
				// wins over checked, and checked wins over sort.
				if (item.isSettingInGame) {
					prefab = Resources.Load("ButtonActionSetting", typeof(Object));
					width = WIDTH_SETTING_BTN;
				} else if (item.isCheckedButton) {
					prefab = Resources.Load("ButtonCheckAction", typeof(Object));
					width = WIDTH_CHECK_BTN;
				} else if (item.isSortInGame) {
					prefab = Resources.Load("ButtonSortAction", typeof(Object));
					width = WIDTH_BTN;
				} else {
					prefab = Resources.Load("ButtonAction", typeof(Object));
					width = WIDTH_BTN;
				}
				
				// posX tracks the right edge of the current button, so the button's centre is posX
				// - width / 2.
				posX += BTN_SPACING + width;
				GameObject go = NGUITools.AddChild(gameObject, (GameObject)prefab);
				ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
				btn.buttonId = item.actionId;
				btn.SetLabel(item.actionName);
				btn.callback = callback;
				btn.SetPostion(new Vector2(posX - width / 2, posY));
				// New buttons start hidden; SetActiveGroup reveals them.
				go.SetActive(false);
				lstButton.Add(go);
			} else {
				// A gap still advances by a normal button width, but no object is created for it,
				// so it is not in the stored list.
				posX += BTN_SPACING + width;
			}
		}
		
		// Hashtable.Add throws if this group id was already added.
		htbActionGroup.Add(groupId, lstButton);
	}
	
	public void ChangeActionLabel(int groupId, int actionId, string value)
	{
		List<GameObject> lstButton = (List<GameObject>)htbActionGroup[groupId];
		if (lstButton == null) {
			return;
		}
		
		// Every button with a matching buttonId is changed, not just the first one.
		foreach (GameObject go in lstButton) {
			ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
			if (btn.buttonId == actionId) {
				btn.SetLabel(value);
			}
		}
	}
	
	public void ChangeBgrButton(int groupId, int actionId, string spriteName)
	{
		List<GameObject> lstButton = (List<GameObject>)htbActionGroup[groupId];
		if (lstButton == null) {
			return;
		}
		
		foreach (GameObject go in lstButton) {
			ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
			if (btn.buttonId == actionId) {
				GameObject goCheck = go.transform.Find("SpriteCheck").gameObject;
				if (goCheck != null) {
					// Only these two names change the check sprite; any other value leaves it as
					// it is.
					if (spriteName.Equals("btn_checked")) {
						goCheck.GetComponent<UISprite>().spriteName = "checkbox_active";
					} else if (spriteName.Equals("btn_uncheck")) {
						goCheck.GetComponent<UISprite>().spriteName = "checkbox_none";
					}
				}
			}
		}
	}
	
	public void EnbaleButton(int groupId, int actionId, bool enable)
	{
		List<GameObject> lstButton = (List<GameObject>)htbActionGroup[groupId];
		if (lstButton == null) {
			return;
		}
		
		foreach (GameObject go in lstButton) {
			ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
			if (btn.buttonId == actionId) {
				btn.SetEnable(enable);
			}
		}
	}
	
	public void FocusAction(int groupId, int actionId)
	{
		List<GameObject> lstButton = (List<GameObject>)htbActionGroup[groupId];
		if (lstButton == null) {
			return;
		}
		
		foreach (GameObject go in lstButton) {
			ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
			if (btn.buttonId == actionId) {
				btn.SetFocus(true);
			}
		}
	}
	
	public void UnFocusAction(int groupId)
	{
		List<GameObject> lstButton = (List<GameObject>)htbActionGroup[groupId];
		if (lstButton == null) {
			return;
		}
		
		foreach (GameObject go in lstButton) {
			ButtonBaseScript btn = go.GetComponent<ButtonBaseScript>();
			// Clears focus on every button in the row, whatever its id.
			btn.SetFocus(false);
		}
	}
	
	public void SetActiveGroup(int groupId)
	{
		Debug.Log("-------- Set active group : " + groupId);
		// Selecting the row already shown does nothing. A negative id hides the current row and
		// shows none.
		if (groupId == mCurrentGroup) {
			return;
		}
		
		if (mCurrentGroup >= 0) {
			List<GameObject> lstOld = (List<GameObject>)htbActionGroup[mCurrentGroup];
			if (lstOld != null) {
				foreach (GameObject go in lstOld) {
					go.SetActive(false);
				}
			}
		}
		
		mCurrentGroup = groupId;
		if (mCurrentGroup >= 0) {
			List<GameObject> lstNew = (List<GameObject>)htbActionGroup[mCurrentGroup];
			if (lstNew != null) {
				foreach (GameObject go in lstNew) {
					go.SetActive(true);
				}
			}
		}
	}
}
