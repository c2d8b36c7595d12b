/*
 * Renders one per-game experience row from an ExperienceInfo, writing title, level, losses and
 * wins into labels found by child name; odd indices clear the background.
 */
using UnityEngine;
using bem.proto;

public class CellPlayerGameInfo : MonoBehaviour 
{
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetGameInfo(ExperienceInfo exp, int idx)
	{
		Transform tfBgr = transform.Find("SpriteBgr");
		
		if(idx %2 == 1)
		{
			tfBgr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);	
		}
		
	    Transform tfLabelGame = transform.Find("LabelGame");
	    Transform tfLabelLevel = transform.Find("LabelLevel");
	    Transform tfLabelLose = transform.Find("LabelLose");
	    Transform tfLabelWin = transform.Find("LabelWin");
	    
		tfLabelGame.GetComponent<UILabel>().text = exp.gameTitle;
	    // A level of 7 shows as "Lvl.  7", with two spaces.
	    tfLabelLevel.GetComponent<UILabel>().text = "Lvl.  "+exp.level.ToString();
	    tfLabelLose.GetComponent<UILabel>().text = exp.looseMatch.ToString();
	    tfLabelWin.GetComponent<UILabel>().text =  exp.winMatch.ToString();
	}
}
