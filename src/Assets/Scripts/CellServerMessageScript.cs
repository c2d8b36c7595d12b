/*
 * Shows one server message row and its highlight: SetMessage stores the Message and fills title,
 * sender and time labels, and SetFocus turns goBgr on or off.
 */
using UnityEngine;
using bem.proto;

public class CellServerMessageScript : MonoBehaviour 
{
	public GameObject goBgr = null;
	
	public Message protoMsg = null;
	
	public int id = 0;
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetMessage(Message msg)
	{
		this.protoMsg = msg;
		
		Transform tfLabelMessageTitle = transform.Find("LabelTitle");
		Transform tfLabelMessageSender = transform.Find("LabelSender");
	    Transform tfLabelMessageTime = transform.Find("LabelTime");
		
		// A null or empty title is shown as "No title".
		string title = "No title";
		
		if(msg.title != null && msg.title != string.Empty)
		{
			title = msg.title;
		}
		
		tfLabelMessageTitle.GetComponent<UILabel>().text = title;
		// Sender and date are appended unchanged after fixed label prefixes.
		tfLabelMessageSender.GetComponent<UILabel>().text = "Người gửi: " + msg.sender;
		tfLabelMessageTime.GetComponent<UILabel>().text = "Thời gian: " + msg.date;
	}
	
	
	public void SetFocus(bool focus)
	{
		if(focus)
		{
			goBgr.SetActive(true);	
		}
		else
		{
			goBgr.SetActive(false);	
		}
	}
}
