/*
 * Poker in-game menu. Each button passes its id to callback and then destroys the panel at once,
 * with no fade. Clicking outside destroys it without a callback. It adds a stand-up button (id 5)
 * to the ids shared with the other in-game menus.
 */
using UnityEngine;

public class PanelInGamePokerMenu : MonoBehaviour
{
	public const int BUTTON_BACK = 1;
	public const int BUTTON_SETTTING = 2;
	public const int BUTTON_HOME = 3;
	public const int BUTTON_FEEDBACK = 4;
	public const int BUTTON_STANDUP = 5;
	public const int BUTTON_TUTORIAL = 6;
	
	public delegate void MenuPokerClickDelegate(int menuId);
	/// <summary>
	/// Optional; when it is null the buttons still close the menu.
	/// </summary>
	public MenuPokerClickDelegate callback;
    
	public void OutsideClick(){
        GameObject.Destroy(gameObject);
    }
    
	public void ButtonBackClick(){
		if(callback!=null){
			callback(BUTTON_BACK);
		}
        GameObject.Destroy(gameObject);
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
        GameObject.Destroy(gameObject);
    }
    
	public void ButtonFeedbackClick(){
		if(callback!=null){
			callback(BUTTON_FEEDBACK);
		}
        GameObject.Destroy(gameObject);
    }

	public void ButtonStandupClick(){
		if(callback!=null){
			callback(BUTTON_STANDUP);
		}
		GameObject.Destroy(gameObject);
	}
	
	public void ButtonTutorialClick(){
		if(callback!=null){
			callback(BUTTON_TUTORIAL);
		}
		GameObject.Destroy(gameObject);
	}
}
