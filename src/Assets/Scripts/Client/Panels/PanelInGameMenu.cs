/*
 * General in-game menu. Every button forwards its id to callback and then calls ClosePopup, which
 * marks the panel for destruction and fades the top-left box out over 0.3 seconds. OnAlphaDone
 * rewinds that fade to full opacity and destroys the panel only when the mark is set.
 * SetButtonBackOnRegToLeave lets the owner show that leaving has already been requested.
 */
using UnityEngine;

public class PanelInGameMenu : PopupBase
{
	/// <summary>
	/// For the shared buttons, these ids match PanelInGameBaucuaMenu and PanelInGamePokerMenu; 5 is
	/// not used here.
	/// </summary>
	public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_TUTORIAL = 6;
	
	public delegate void MenuClickDelegate(int menuId);
	public MenuClickDelegate callback;
    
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
		ClosePopup();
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

	public void ButtonTutorialClick(){
		if(callback!=null){
			callback(BUTTON_TUTORIAL);
		}
		ClosePopup();
	}

	/// <summary>
	/// Only true changes anything; nothing here switches back to the normal back sprite.
	/// </summary>
	public void SetButtonBackOnRegToLeave(bool reg){
		if(reg){
			GameObject ob = this.transform.Find("AnchorTopLeft/Box/ButtonBack").gameObject;
			if(ob != null){
				ob.GetComponent<UISprite>().spriteName = "menu_standdown";
			}
		}
	}

	public override void OnAlphaDone ()
	{
		TweenAlpha tweenAlpha = this.gameObject.transform.Find("AnchorTopLeft/Box").GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.value = 1f;
		if (this.mDestroy)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
	
	public override void ClosePopup()
	{
		this.mDestroy = true;
		TweenAlpha tweenAlpha = this.gameObject.transform.Find("AnchorTopLeft/Box").GetComponent<TweenAlpha>();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.duration = 0.3f;
		tweenAlpha.PlayForward();
	}
}
