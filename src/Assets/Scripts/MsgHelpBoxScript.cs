using UnityEngine;

// Game help box ("PanelGameHelpBox"): a title and a help text.
public class MsgHelpBoxScript : PopupBase
{
	public void SetTitle(string title)
	{
		transform.Find("Box/LabelTitle").GetComponent<UILabel>().text = title;
	}

	public void SetMessage(string message)
	{
		transform.Find("Box/LabelContent").GetComponent<UILabel>().text = message;
	}

	public void ButtonCloseClick()
	{
		ClosePopup();
	}
}
