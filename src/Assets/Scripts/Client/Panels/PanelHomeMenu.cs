/*
 * Shows the home menu as an overlay. Each button sends a numeric menu id to an optional callback
 * and then destroys the panel's own GameObject, so any choice closes the menu. Clicking outside
 * closes it without reporting anything. The social button opens an external page instead of
 * calling back. If no callback has been set, buttons still close the menu silently.
 */
using UnityEngine;

public class PanelHomeMenu : MonoBehaviour
{
 
	/// <summary>
	/// These are the ids handed to callback. They do not follow button order (BACK is 5, CALL is
	/// 7), so match on the constants, not on position.
	/// </summary>
	public const int BUTTON_FORUM = 1;
	public const int BUTTON_HELP = 2;
	public const int BUTTON_FEEDBACK = 3;
	public const int BUTTON_MISSION = 4;
	public const int BUTTON_CALL = 7;
	public const int BUTTON_GIFT = 8;
	public const int BUTTON_BACK = 5;
	public const int BUTTON_SETTING = 6;
	
	
	public delegate void HomeMenuClickDelegate(int menuId);
	public HomeMenuClickDelegate callback;
	
	// Use this for initialization
	void Start ()
	{
 
	}
	
	// Update is called once per frame
	void Update ()
	{
    }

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
			callback(BUTTON_SETTING);
		}
        GameObject.Destroy(gameObject);
    } 
   
	public void ButtonCallClick(){
		if(callback!=null){
			callback(BUTTON_CALL);
		}
        GameObject.Destroy(gameObject);
    }
    
	public void ButtonGiftCodeClick(){
		if(callback!=null){
			callback(BUTTON_GIFT);
		}
        GameObject.Destroy(gameObject);
    }   
    
	public void ButtonHelpClick(){
		if(callback!=null){
			callback(BUTTON_HELP);
		}
        GameObject.Destroy(gameObject);
    }
    
	public void ButtonForumClick(){
		if(callback!=null){
			callback(BUTTON_FORUM);
		}
        GameObject.Destroy(gameObject);
    }    
    
	public void ButtonFeedbackClick(){
		if(callback!=null){
			callback(BUTTON_FEEDBACK);
		}
        GameObject.Destroy(gameObject);
    }    
    
	public void ButtonMissionClick(){
		if(callback!=null){
			callback(BUTTON_MISSION);
		}
        GameObject.Destroy(gameObject);
    }
    
	/// <summary>
	/// Does not invoke callback, so the owner is never told this button was pressed; it only opens
	/// the page and closes the menu.
	/// </summary>
	public void ButtonFacebookClick(){
        Application.OpenURL("http://facebook.com");
        GameObject.Destroy(gameObject);
    }
    
}
