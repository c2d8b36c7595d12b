/*
 * In-game menu for one game mode. Most buttons report their id through callback and then call the
 * inherited ClosePopup, while the settings button destroys the object immediately. The two
 * SetButtonBack methods switch the back button's sprite to show whether the player is registered
 * to leave.
 */
using UnityEngine;

public class PanelInGameBaucuaMenu : PopupBase
{
	public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_TUTORIAL = 6;
	
	public delegate void MenuBaucuaClickDelegate(int menuId);
	public MenuBaucuaClickDelegate callback;

	public void OutsideClick(){
        ClosePopup();
    }
    
	public void ButtonBackClick(){
		if(callback!=null){
			callback(BUTTON_BACK);
		}
		ClosePopup();
    }
    
	public void ButtonSettingClick(){
		if(callback!=null){
			callback(BUTTON_SETTTING);
		}
        GameObject.Destroy(gameObject);
    } 

    
	public void ButtonHomeClick(){
		if(callback!=null){
			callback(BUTTON_HOME);
		}
		ClosePopup();
    }
    
	public void ButtonFeedbackClick(){
		if(callback!=null){
			callback(BUTTON_FEEDBACK);
		}
		ClosePopup();
    }
	
	/// <summary>
	/// Handles both states: true sets the stand-down sprite, false restores the normal back sprite.
	/// </summary>
	public void SetButtonBackOnRegToLeaves(bool reg){
		if(reg){
			GameObject ob = transform.Find("Box/ButtonBack").gameObject;
			if(ob != null){
				ob.GetComponent<UISprite>().spriteName = "menu_standdown";
			}
		}else{
			GameObject ob = transform.Find("Box/ButtonBack").gameObject;
			if(ob != null){
				ob.GetComponent<UISprite>().spriteName = "menu_back";
			}
		}
	}
	
	/// <summary>
	/// Only switches to the stand-down sprite; passing false leaves the current sprite unchanged.
	/// </summary>
	public void SetButtonBackOnRegToLeave(bool reg){
		if(reg){
			GameObject ob = transform.Find("Box/ButtonBack").gameObject;
			if(ob != null){
				ob.GetComponent<UISprite>().spriteName = "menu_standdown";
			}
		}
	}
}
