/*
 * Host-only table menu that reports a pressed button to its owner as an id through callback, then
 * fades itself out through ClosePopup instead of vanishing at once. ClosePopup marks the popup for
 * destruction and plays the box's TweenAlpha from 1 to 0 over 0.3 seconds. When OnAlphaDone runs,
 * it rewinds the tween to full opacity and destroys the object only if that mark was set.
 * ChangeQuickPlayState swaps the quick-play icon to match the state it is given.
 */
using UnityEngine;

public class PanelHostMenu : PopupBase
{
	public const int BUTTON_SET_BLIND = 1;
	public const int BUTTON_KICK = 2;
	public const int BUTTON_SET_PWD = 3;
	public const int BUTTON_SET_PLAYERS = 4;
	public const int BUTTON_TOGGLE_QUICK_PLAY = 5;
	
	public delegate void HostMenuClickDelegate(int menuId);
	public HostMenuClickDelegate callback;
	
	// Use this for initialization
	void Start ()
	{
   
	}
	
	// Update is called once per frame
	void Update ()
	{
        
    }

	public void OutsideClick(){
        ClosePopup();
    }
    
	public void ButtonKickClick(){
		if(callback!=null){
			callback(BUTTON_KICK);
		}
		ClosePopup();
    }
    
	public void ButtonSetBlindClick(){
		if(callback!=null){
			callback(BUTTON_SET_BLIND);
		}
		ClosePopup();
    }
    
	public void ButtonSetPwdClick(){
		if(callback!=null){
			callback(BUTTON_SET_PWD);
		}
		ClosePopup();
    }
    
	public void ButtonSetNumPlayerClick(){
		if(callback!=null){
			callback(BUTTON_SET_PLAYERS);
		}
		ClosePopup();
    }
    
	public void ButtonToggleQuickPlayClick(){
		if(callback!=null){
			callback(BUTTON_TOGGLE_QUICK_PLAY);
		}
		ClosePopup();
	}
	
	public void ChangeQuickPlayState(bool quick){
		// The path is searched scene-wide rather than under this panel. When nothing matches, the
		// call is logged and ignored.
		GameObject go = GameObject.Find ("AnchorBottomRight/Box/ButtonToggleQuickPlay/Sprite");
		Debug.Log("ChangeQuickPlayState =" +(go == null)+ "|"+quick);
		if(go == null){
			return;
		}
		
		if(quick){
			go.GetComponent<UISprite>().spriteName = "menu_bo_choinhanh";
		}else{
			go.GetComponent<UISprite>().spriteName = "menu_choinhanh";
		}
	}
	
	public override void OnAlphaDone ()
	{
		// Rewinding and forcing value to 1 leaves the box opaque, so a panel that was not marked
		// for destruction is visible again.
		TweenAlpha tweenAlpha = this.gameObject.transform.Find("AnchorBottomRight/Box").GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.value = 1f;
		if (this.mDestroy)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
	
	public override void ClosePopup()
	{
		// Set before the fade starts so OnAlphaDone knows to destroy the panel rather than just
		// reset it.
		this.mDestroy = true;
		TweenAlpha tweenAlpha = this.gameObject.transform.Find("AnchorBottomRight/Box").GetComponent<TweenAlpha>();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.duration = 0.3f;
		tweenAlpha.PlayForward();
	}
}
