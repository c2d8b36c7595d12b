/*
 * Fills one list cell from either a Mission or a Message record. SetMission writes the title and
 * description, using placeholders when they are empty. It then sets the action button and the
 * completed marker from the mission status and picks the icon from the mission id. SetMessage
 * writes the title, sender and time, and hides the unread sprite for status 1. buttonDoneClick
 * reads the mission stored by SetMission, so SetMission must run before any click reaches it.
 */
using UnityEngine;
using bem.proto;

public class CellMission : MonoBehaviour 
{
	public delegate void DoneClickDelegate(int menuId);
	
	
	/// <summary>
	/// Mission ids that get their own icon and layout. Id 6 also skips the status-based button
	/// handling in SetMission.
	/// </summary>
	public const int MISSION_RATE_STORE = 4;
	public const int MISSION_FACEBOOK = 6;
	public const int MISSION_DAILY = 8;
	
	public Message protoMsg = null;
	
	public GameObject spriteUnreal;
	public GameObject spriteAva;
	public GameObject lblTitlefb;
	public GameObject lblTitle;
	public GameObject lblDes;
	public Mission protoMission = null;
	public GameObject lblButtonMission;
	public GameObject btnFreeKoin;
	public GameObject lblHoanthanh;
	
	/// <summary>
	/// Compared against mission.status. 0 shows the action button, 1 shows the completed marker,
	/// and 2 hides the button label.
	/// </summary>
	private int STATUS_DONE = 1;
	private int STATUS_DO = 0;
	private int STATUS_GONE = 2;
	
	/// <summary>
	/// Assigned by whoever owns the cell. While it is null, buttonDoneClick does nothing.
	/// </summary>
	public CellMission.DoneClickDelegate callback;
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetMission(Mission mission)
	{
		this.protoMission = mission;
		
		// Children are found by name. If a child is renamed, Find returns null and the label
		// assignment below throws.
		Transform tfLabelTitleDaily = transform.Find("LabelDailyTitle");
		Transform tfLabelTitleFb = transform.Find("LabelDailyTitleFB");
		Transform tfLabelDaily = transform.Find("LabelDailyDesc");
		
		string title = "No title";
		
		if(mission.title != null && mission.title != string.Empty)
		{
			title = mission.title;
		}
		
		// Both title labels get the same text, so whichever one the id branch leaves visible shows
		// it.
		tfLabelTitleDaily.GetComponent<UILabel>().text = title;
		tfLabelTitleFb.GetComponent<UILabel>().text = title;
		
		string message = "No Des";
		
		if(mission.msg != null && mission.msg != string.Empty)
		{
			message = mission.msg;
		}
		
		tfLabelDaily.GetComponent<UILabel>().text = message;
		
		// For id 6 the status branch is skipped, and only the completed marker is hidden.
		if(mission.id != MISSION_FACEBOOK)
		{
			if(mission.status == STATUS_DO)
			{
				lblButtonMission.GetComponent<UILabel>().text = "Thực hiện";
				btnFreeKoin.SetActive(true);
				lblHoanthanh.SetActive(false);
			}
			else if(mission.status == STATUS_DONE)
			{
				lblButtonMission.GetComponent<UILabel>().text = "Đã hoàn thành";
				btnFreeKoin.SetActive(false);
				lblHoanthanh.SetActive(true);
			}
			else if(mission.status == STATUS_GONE)
			{
				lblButtonMission.SetActive(false);
			}
		}
		else
		{
			lblHoanthanh.SetActive(false);
		}
		
		// Ids other than 4, 6 and 8 keep the prefab's icon and title visibility.
		if(mission.id == MISSION_RATE_STORE)
		{
			spriteAva.GetComponent<UISprite>().spriteName = "koin_free_rate";
			lblTitlefb.SetActive(false);
		}
		else if	(mission.id == MISSION_DAILY)
		{
			lblTitlefb.SetActive(false);
			spriteAva.GetComponent<UISprite>().spriteName = "freekoin_rate";
		}
		else if(mission.id == MISSION_FACEBOOK)
		{
			spriteAva.GetComponent<UISprite>().spriteName = "freekoin_fb";
			lblTitlefb.SetActive(true);
			lblTitle.SetActive(false);
			lblDes.SetActive(false);
		}
	}
	
	
	public void buttonDoneClick()
	{
		 // Only a mission in status 0 forwards its id. Completed or gone missions ignore the
		 // click.
		 if(protoMission.status == STATUS_DO)
		 {
		 	if(callback != null)
		 	{
		 		callback(protoMission.id);	
		 	}
		 }
	}
		 
	
	public void SetMessage(Message msg)
	{
		this.protoMsg = msg;
		
		Transform tfLabelMessageTitle = transform.Find("LabelTitle");
		Transform tfLabelMessageSender = transform.Find("LabelSender");
	    Transform tfLabelMessageTime = transform.Find("LabelTime");
		
		string title = "No title";
		
		if(msg.title != null && msg.title != string.Empty)
		{
			title = msg.title;
		}
		
		tfLabelMessageTitle.GetComponent<UILabel>().text = title;
		// The sender is cut at the first '@', so "abc@x" shows as "abc". A sender without '@' is
		// shown whole.
		tfLabelMessageSender.GetComponent<UILabel>().text = "Người gửi: " + (msg.sender.IndexOf("@") >= 0 ? msg.sender.Substring(0,msg.sender.IndexOf("@")) : msg.sender);
		tfLabelMessageTime.GetComponent<UILabel>().text = "Thời gian: " + msg.date;
		
		Debug.Log("------ status message: " + msg.status);
		// Status 1 hides the unread sprite. Nothing here turns it back on for other values.
		if(msg.status == 1)
		{
			spriteUnreal.SetActive(false);
		}
	}
}
