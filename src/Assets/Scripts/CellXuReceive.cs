/*
 * Fills one row of a coin-transfer list from a Message. It shows the row number and the amount
 * text, and splits the sender into an id part and a name part. It then turns on one status object
 * chosen by type, message status and isHistory. The code only activates objects and never
 * deactivates them.
 */
using UnityEngine;
using bem.proto;

public class CellXuReceive : MonoBehaviour 
{
	public Message msg;
	public int type = 0;
	public int mRowIndex = -1;
	
	public GameObject goReceived;
	public GameObject goReceive;
	public GameObject goSent;
	public GameObject goNotReceive;
	public GameObject goLabelReceiveXu;
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	/// <summary>
	/// index is zero-based. The type parameter decides between the received-list and sent-list
	/// branches below.
	/// </summary>
	public void SetXuReceive(int index, Message proto, int type, bool isHistory)
	{
		msg = proto;
		
		Transform tfSpriteBgr = transform.Find("SpriteBgr");
		Transform tfLabelID = transform.Find("LabelId");
		Transform tfLabelXu = transform.Find("LabelXu");
		Transform tfLabelNameSend = transform.Find("LabelReceiver");
		Transform tfLabelIDSend = transform.Find("LabelTransfer");
		
		
		
		// Odd rows get a fully transparent background, which stripes the list.
		if(index%2 == 1)
		{
			tfSpriteBgr.GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
		}
		tfLabelID.GetComponent<UILabel>().text = (index +1).ToString();
		tfLabelXu.GetComponent<UILabel>().text = msg.title;
		
		Debug.Log("cut = " + msg.sender.IndexOf("@") + "  " + msg.sender.Length + " " + msg.sender);
		
		// The name is whatever follows "@@@". For "u1@@@Nam", IndexOf gives 2, so Substring(5, 3)
		// yields "Nam". A sender without "@@@" is used whole.
		string senderScreanname = msg.sender.Contains("@@@")?msg.sender.Substring(msg.sender.IndexOf("@@@")+3, msg.sender.Length - msg.sender.IndexOf("@@@") - 3) : msg.sender;
				
		// The id label keeps the text before the first '@', so "u1@@@Nam" shows "u1".
		tfLabelIDSend.GetComponent<UILabel>().text = msg.sender.Contains("@")?msg.sender.Substring(0, msg.sender.IndexOf("@")):msg.sender;
		tfLabelNameSend.GetComponent<UILabel>().text = senderScreanname;
		// For type 1, status 0 shows the not-received object in history and the receive object
		// otherwise; any other status shows received. For every other type, the received object is
		// shown when the parsed name equals the current user's screen name, and the sent object
		// otherwise.
		if(type == 1)
		{
			
			if(msg.status == 0)
			{
				if(isHistory)
				{
					goNotReceive.SetActive(true);
				}
				else
				{
					goReceive.SetActive(true);
				}
			}
			else
			{
				goReceived.SetActive(true);
			}
		}
		else
		{	
			if(senderScreanname.Equals(BemContext.GetInstance().mInfo.screenname))
			{
				goReceived.SetActive(true);	
			}
			else
			{
				goSent.SetActive(true);	
			}
		}
	}
}
