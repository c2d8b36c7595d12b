using UnityEngine;

// Message box ("PanelMessageBox"): a text and an OK button; closing runs the caller's callback.
public class MsgBoxScript : PopupBase
{
	private EventDelegate mCloseCallback;

	public void SetMessage(string message)
	{
		SetMessage(message, null);
	}

	public void SetMessage(string message, EventDelegate callback)
	{
		transform.Find("Box/LabelContent").GetComponent<UILabel>().text = message;
		mCloseCallback = callback;
	}

	public void ButtonCloseClick()
	{
		ClosePopup();
		if (mCloseCallback != null)
		{
			EventDelegate callback = mCloseCallback;
			mCloseCallback = null;
			callback.Execute();
		}
	}
}
