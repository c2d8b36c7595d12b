/*
 * Fills one mission row: SetUserGameInfo keeps the Mission, finds child widgets by name and writes
 * status, title and detail into them, and SetPosition places the row in its parent.
 */
using UnityEngine;

public class CellMissionScript : MonoBehaviour 
{
	public Mission missionData;
	public GameObject goBtn;
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	
	
	public void SetUserGameInfo(Mission m,int count)
	{
		missionData = m;
		Transform tfBgr = transform.Find("SpriteBgr");
	    Transform tfLabelTitle = transform.Find("LabelTitle");
		Transform tfLabelDetail = transform.Find("LabelDetail");
	    Transform tfLabelStt = transform.Find("LabelStt");
		
		// Status 0 also shows goBtn; a status other than 0 or 1 leaves the status label and button
		// as they already were.
		if(m.status == 0)
		{
			tfLabelStt.GetComponent<UILabel>().text = "Thực hiện";
			goBtn.SetActive(true);
		}
		else if(m.status == 1)
		{
			tfLabelStt.GetComponent<UILabel>().text = "Đã thực hiện";
		}
		
		if(count %2 == 1)
		{
			tfBgr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);	
		}
		
		tfLabelTitle.GetComponent<UILabel>().text = m.title;
		tfLabelDetail.GetComponent<UILabel>().text = m.msg;
	    
	}
}
