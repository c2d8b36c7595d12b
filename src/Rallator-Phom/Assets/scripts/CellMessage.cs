/*
 * Renders one message row in a mailbox list, from either a bem.proto.Message or a Msg, and handles
 * its receive button. Each SetMessage overload stores its message, fills the title, sender and
 * time labels, hides the unread marker when status is 1, and stripes the background by index.
 * ButtonReceiveClick reads only msg, so it relies on the Msg overload having run first.
 */
using System;
using UnityEngine;

public class CellMessage : MonoBehaviour
{
	/// <summary>
	/// Set only by the proto overload; the Msg overload fills msg instead.
	/// </summary>
	public bem.proto.Message protoMsg;
    public Msg msg;
	public GameObject spriteUnreal, goBtnReceive;
	
    public void SetPosition(Vector2 vector)
    {
        gameObject.transform.localPosition = vector;
	}

	public void SetMessage(bem.proto.Message msg, int index)
    {
		this.protoMsg = msg;

		Transform tfBackgroup = this.transform.Find("SpriteBgr");
		Transform tfTitle = this.transform.Find("LabelTitle");
		Transform tfSender = this.transform.Find("LabelSender");
		Transform tfTime = this.transform.Find("LabelTime");
		
		string title = "No title";
		// A null or empty title falls back to No title.
		if (msg.title != null && msg.title != string.Empty) {
			title = msg.title;
		}

		tfTitle.GetComponent<UILabel>().text = title;
        Debug.Log("messafe = " +msg.sender);
        // The sender is cut at the first @, so "abc@host" shows as abc.
        tfSender.GetComponent<UILabel>().text = "Người gửi: " + (msg.sender.Contains("@") ? msg.sender.Substring(0,msg.sender.IndexOf("@")) : msg.sender);
		tfTime.GetComponent<UILabel>().text = "Thời gian: " + msg.date;
		Debug.Log ("------ status message: " + msg.status);
		if (msg.status == 1) {
			spriteUnreal.SetActive(false);
		}

		// The proto overload clears even rows, while the Msg overload clears odd rows.
		if (index % 2 == 0) {
			tfBackgroup.GetComponent<UISprite>().color = new Color (0, 0, 0, 0);
		}
	}

	public void SetMessage(Msg msg, int index)
    {
		this.msg = msg;
		
		Transform tfBackgroup = this.transform.Find("SpriteBgr");
		Transform tfTitle = this.transform.Find("LabelTitle");
		Transform tfSender = this.transform.Find("LabelSender");
		Transform tfTime = this.transform.Find("LabelTime");
		Transform tfMessageReceiveXu = this.transform.Find("LabelMessageReceiveXu");
		
		string title = "No title";
		if (msg.title != null && msg.title != string.Empty) {
			title = msg.title;
		}

		tfTitle.GetComponent<UILabel>().text = title;
        Debug.Log("messafe = " +msg.senderscreenname);

		// Transfer messages put their text in the receive-xu label and leave the sender and time
		// labels untouched.
		if (msg.type == PanelMessageScript.TYPE_RECEIVE_TRANSFER)
        {
			tfMessageReceiveXu.GetComponent<UILabel>().text = msg.message;
		}
        else
        {
			tfSender.GetComponent<UILabel>().text = "Người gửi: " + msg.senderscreenname;
			tfTime.GetComponent<UILabel>().text = "Thời gian: " + msg.date;
		}
		Debug.Log ("------ status message: " + msg.status);
		if (msg.status == 1)
        {
			spriteUnreal.SetActive(false);
		}

		// Only receive and transfer types switch the button on; this method never switches it off.
		if (msg.type == PanelMessageScript.TYPE_RECEIVE || msg.type == PanelMessageScript.TYPE_RECEIVE_TRANSFER) {
            goBtnReceive.SetActive(true);
        }

		if (index % 2 == 1)
        {
			tfBackgroup.GetComponent<UISprite>().color = new Color (0, 0, 0, 0);
		}
	}

	public void ButtonReceiveClick () {
			// Receive messages open their link and then mark the message read through the session.
			if (this.msg.type == PanelMessageScript.TYPE_RECEIVE) {
				Application.OpenURL (msg.link);
				BemContext.GetInstance ().session.readMessage (msg.id);
			} else if (this.msg.type == PanelMessageScript.TYPE_RECEIVE_TRANSFER) {
				// long.Parse throws if xu is not a whole number, and does so before ReceiveXu
				// runs, so the button stays visible and the label is unchanged.
				BemContext.GetInstance().session.ReceiveXu(this.msg.id, long.Parse(msg.xu));
				this.goBtnReceive.SetActive(false);
				Transform tfMessageReceiveXu = this.transform.Find("LabelMessageReceiveXu");
				tfMessageReceiveXu.GetComponent<UILabel>().text = "Bạn đã nhận được " + msg.xu + " Xu từ người chơi "+ msg.senderscreenname +"!";
			}
	}
}
