/*
 * Popup where the user picks male or female and submits the choice to the server through the
 * session.
 */
using UnityEngine;

public class PanelSelectGender : PopupBase {
	public int mGender = 0;
	public GameObject goMale;
	public GameObject goFemale;
	
	public void ButtonCloseClick(){
		ClosePopup ();		
	}

	/// <summary>
	/// The choice is written to the shared context at once, before Update is pressed, and the
	/// chosen icon is enlarged to 1.2.
	/// </summary>
	public void ButtonMaleClick(){
		BemContext.GetInstance ().mInfo.gender = 1;
		mGender = 1;
		goFemale.transform.localScale = new Vector2(1f,1f);
		goMale.transform.localScale = new Vector2(1.2f,1.2f);
	}	
	public void ButtonFemaleClick(){
		BemContext.GetInstance ().mInfo.gender = 2;
		mGender = 2;
		goMale.transform.localScale = new Vector2(1f,1f);
		goFemale.transform.localScale = new Vector2(1.2f,1.2f);
	}
	public void ButtonUpdateClick(){
		BaseScene baseScene = GameObject.Find ("UI Root").GetComponent<BaseScene> ();
		// mGender stays 0 until a gender button is pressed, which blocks the update with a toast.
		if (mGender == 0) {
			baseScene.ShowToastMessage("Chưa lựa chọn giới tính!");
		} else {
			baseScene.ShowLoadingBox();
			BemContext.GetInstance ().session.UpdateGender (mGender);
			ClosePopup ();
		}
	}
}
