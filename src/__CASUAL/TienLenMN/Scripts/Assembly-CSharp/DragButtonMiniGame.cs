/*
 * Start loads the ButtonMiniGame prefab as a child and places it near the top-right of a
 * 1136-unit-wide layout. It then hooks up click to join the mini game session and drag to move the
 * button with the finger.
 */
using UnityEngine;

public class DragButtonMiniGame : MonoBehaviour
{

	void Start ()
	{
		Debug.Log ("DragButtonMiniGame");
		Object mini = Resources.Load ("ButtonMiniGame", typeof(Object));
		
		GameObject miniGo = NGUITools.AddChild (gameObject, (GameObject)mini);
		float w = 1136;
		float h = 1136;
		
		// Height follows the camera aspect: at 16:9, h = 1136 / 1.778 ≈ 639, so the button sits at
		// about (508, 149.5).
		h = 1136f / UICamera.mainCamera.aspect;
		miniGo.transform.localPosition = new Vector2 (w / 2 - 60, h / 2 - 170);
		
		UIEventListener.Get (miniGo).onClick = this.OnClickCard;
		UIEventListener.Get (miniGo).onDrag = this.OnDragCard;
		UIEventListener.Get (miniGo).onPress = this.OnPressCard;
	}

	public float AdjustScreenTouchValue (float input)
	{
		// Converts a screen-pixel delta into UI units for a 640-unit-tall layout; on a
		// 1280-pixel-high screen, each delta is halved.
		return input * (640f / Screen.height * 1.0f);
	}
	
	public void OnClickCard (GameObject go)
	{
		BemContext.GetInstance ().session.TaixiuJoin ();
		
	}
	
	public void OnDragCard (GameObject go, Vector2 delta)
	{
		Vector3 boxPos = go.transform.localPosition;
		go.transform.localPosition = new Vector2 (boxPos.x + AdjustScreenTouchValue (delta.x), boxPos.y + AdjustScreenTouchValue (delta.y));
	}
	
	public void OnPressCard (GameObject go, bool press)
	{
	}
}
