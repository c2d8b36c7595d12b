/*
 * Popup that shows a message and closes itself once it has been alive for more than three seconds
 * of frame time.
 */
using UnityEngine;

public class ToastBoxScript : PopupBase {
	
	float liveTime;
	// Use this for initialization
	void Start () {
		liveTime = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Adds each frame's deltaTime, so the three-second limit follows scaled game time.
		liveTime += Time.deltaTime;
		if (liveTime > 3f) {
			CloseToastBox();
		}
	}
	
	public void CloseToastBox()
	{
		ClosePopup ();
	}
	
	public void SetMessage(string message)
	{
		GameObject labelMsg = transform.Find ("Box/LabelMessage").gameObject;
		UILabel labelResult = labelMsg.GetComponent<UILabel>();
		labelResult.text = message;
		int padding = 45;
		GameObject spriteBgr = transform.Find ("Box/SpriteBgr").gameObject;
		UISprite bgrSprite = spriteBgr.GetComponent<UISprite> ();
		// Sizes the background to the label width read right after the text is set, plus 45. For
		// example, a 200-wide label gives a 245-wide background.
		bgrSprite.width = labelResult.width + padding;
	}
}
