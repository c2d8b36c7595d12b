using UnityEngine;

// The "PanelQuayXong" popup: shown when the last wheel spin is done, with what the spins paid.
public class PanelQuayXong : PopupBase
{
	public GameObject goLabelMessage;

	public void SetMessage(string message)
	{
		goLabelMessage.GetComponent<UILabel>().text = message;
	}

	public void ButtonCloseClick()
	{
		ClosePopup();
	}
}
