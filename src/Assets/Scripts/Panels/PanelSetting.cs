/*
 * Settings popup with sound and vibration checkboxes. Start reads both saved preferences and sets
 * each checkbox's sprite to match. CheckSound and CheckVib flip a cached flag, repaint the box,
 * and save the new value through CommonPreference.
 */
using UnityEngine;

public class PanelSetting : PopupBase {
	private bool isCheckSound = false;	
	private bool isCheckVib = false;
	private bool isCheckReceive = false;
	
	GameObject goSound = null;
	GameObject goVib = null;
	GameObject goReceive = null;
	// Use this for initialization
	void Start () {
		//Sound
		goSound = transform.Find("Box/CheckSound").gameObject;
		isCheckSound = CommonPreference.GetInstance().GetSoundSetting();
		if (isCheckSound) {
			goSound.GetComponent<UISprite>().spriteName = "checkbox_on";	
			// The button's normalSprite is set as well as the sprite, so the box keeps the chosen
			// image when the button returns to its normal state.
			goSound.GetComponent<UIButton>().normalSprite = "checkbox_on";
		}else{			
			goSound.GetComponent<UISprite>().spriteName = "checkbox_off";
			goSound.GetComponent<UIButton>().normalSprite = "checkbox_off";
		}
		
		//Vib
		goVib = transform.Find("Box/CheckVib").gameObject;
		isCheckVib = CommonPreference.GetInstance().GetVibrationSetting();
		if (isCheckVib) {
			goVib.GetComponent<UISprite>().spriteName = "checkbox_on";	
			goVib.GetComponent<UIButton>().normalSprite = "checkbox_on";
		}else{			
			goVib.GetComponent<UISprite>().spriteName = "checkbox_off";
			goVib.GetComponent<UIButton>().normalSprite = "checkbox_off";
		}
		
		
		
	}
	
	public void CheckSound()	
	{		
		// This inverts the flag cached by Start rather than re-reading the preference, so it
		// depends on Start having run; goSound is also null before then.
		isCheckSound = !isCheckSound;		
		if (isCheckSound)		
		{			
			goSound.GetComponent<UISprite>().spriteName = "checkbox_on";
			goSound.GetComponent<UIButton>().normalSprite = "checkbox_on";
		}		
		else		
		{			
			goSound.GetComponent<UISprite>().spriteName = "checkbox_off";
			goSound.GetComponent<UIButton>().normalSprite = "checkbox_off";
		}		
		CommonPreference.GetInstance().SaveSoundSetting(isCheckSound);
	}		
	
	public void CheckVib()	
	{		
		isCheckVib = !isCheckVib;		
		if (isCheckVib)		
		{			
			goVib.GetComponent<UISprite>().spriteName = "checkbox_on";
			goVib.GetComponent<UIButton>().normalSprite = "checkbox_on";
		}		
		else		
		{			
			goVib.GetComponent<UISprite>().spriteName = "checkbox_off";
			goVib.GetComponent<UIButton>().normalSprite = "checkbox_off";
		}		
		CommonPreference.GetInstance().SaveVibrationSetting(isCheckVib);
	}
	public void ToggleSoundChangeValue ()	
	{
		
	}		
	
	public void ToggleVibrationChangeValue ()	
	{
		
	}
	public void ButtonCloseClick() 
	{
		ClosePopup();
	}
	
	/// <summary>
	/// Behaves the same as ButtonCloseClick.
	/// </summary>
	public void clickOut()
	{
		ClosePopup();
	}
}
