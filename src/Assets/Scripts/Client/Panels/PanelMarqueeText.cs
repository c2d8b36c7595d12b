/*
 * Slides a one-line announcement banner down into view and back up, scrolling the label sideways
 * when the text is wider than its clipping panel. SetText measures the text, prepares the scroll
 * and calls Show. Update then runs a wait, scroll, wait state machine for long text, or a 6 second
 * timer for short text, and both paths end in Hide. Show and Hide share one TweenPosition, and
 * OnMoveDone uses mOnShow to decide whether the finished move means staying at endY or destroying
 * the banner.
 */
using UnityEngine;

public class PanelMarqueeText : MonoBehaviour
{
	private const float TIME_DELAY_START = 2.0f;
	private const float TIME_DELAY_END = 2.0f;
	
	private const int STATE_DELAY_START = 1;
	private const int STATE_SCROLL = 2;
	private const int STATE_DELAY_END = 3;
	
	private const float TIME_LIVE = 6.0f;
	
	float mWidthScroll;
	int mState = -1;
	float scrollSpeed = 80.0f;
	bool mNeedScroll;
	
	float mTmpTime;
	float mLiveTime;
	
	GameObject goText;
	
	private float startY;
	private float endY;
	private bool mOnShow = true;
	
	public void SetText(string text){
		UILabel lblMarqueeText = this.transform.Find("PanelClip/LabelText").GetComponent<UILabel>();
		lblMarqueeText.text = text;
		
		UIPanel panelClip = this.transform.Find("PanelClip").GetComponent<UIPanel>();
		
		float panelW = panelClip.width;
		float textW = lblMarqueeText.width;
		
		if(panelW >= textW){
			mNeedScroll = false;
		}else{
			mNeedScroll = true;
			
			// Example: a panel 600 wide and text 900 wide give mWidthScroll 300. The label starts
			// at x = 150 and scrolls until x passes -160, about 3.9 seconds at 80 units per
			// second.
			mWidthScroll = textW - panelW;
			
			goText = transform.Find("PanelClip/LabelText").gameObject;
			goText.transform.localPosition = new Vector2(mWidthScroll/2 , goText.transform.localPosition.y);
			
			mState = STATE_DELAY_START;
			
			mTmpTime = 0;
		}
		
		// Height comes from a fixed width of 1136 and the camera aspect. At 16:9 that is 639, so
		// startY is 369.5 and endY is 291.5.
		float viewW = 1136f;
		float viewH = viewW/UICamera.mainCamera.aspect;
		Debug.Log("RunMarqueeText =" + viewH);

		startY = viewH/2 + 50; 

		endY = viewH/2 - 28; 
		
		Show();
	}
	
	public void ButtonCloseClick(){
		Hide();
	}
	
	public void Update(){
		// Short text never enters the state machine; it only counts mLiveTime toward TIME_LIVE.
		if(mNeedScroll){
			switch(mState){
				case STATE_DELAY_START:
					mTmpTime += Time.deltaTime;
					if(mTmpTime > TIME_DELAY_START){
						mState = STATE_SCROLL;
						mTmpTime = 0;
					}
					break;
				
				case STATE_SCROLL:
					Vector3 pos = goText.transform.localPosition;
					float nextX = pos.x - Time.deltaTime * scrollSpeed;
					Vector3 nextPos = new Vector3(nextX, pos.y, pos.z);
					goText.transform.localPosition = nextPos;
					
					// The extra 10 units let the text run slightly past the end before the end
					// delay starts.
					if(nextX < -mWidthScroll/2 - 10){
						mState = STATE_DELAY_END;
						mTmpTime = 0;	
					}
					break;
				
				case STATE_DELAY_END:
					mTmpTime+=Time.deltaTime;
					if(mTmpTime > TIME_DELAY_END){
						// With -1, no case matches on later frames, so this path calls Hide once.
						mState = -1;
						Hide();
					}
					break;
			}
		}else{
			mLiveTime += Time.deltaTime;
			if(mLiveTime > TIME_LIVE){
				Hide();
			}
		}
	}
	
	public void Show(){
		mOnShow = true;
		TweenPosition tweenPosition = this.gameObject.GetComponent<TweenPosition>();
		tweenPosition.from = new Vector2(0,startY);
		tweenPosition.to = new Vector2(0,endY);
		tweenPosition.duration = 0.3f;
		tweenPosition.PlayForward();
	}
	
	public void Hide(){
		mOnShow = false;
		TweenPosition tweenPosition = this.gameObject.GetComponent<TweenPosition>();
		tweenPosition.from = new Vector2(0,endY);
		tweenPosition.to = new Vector2(0,startY);
		tweenPosition.duration = 0.3f;
		tweenPosition.PlayForward();
		
	}
	
	public void OnMoveDone(){
		TweenPosition tweenPosition = this.gameObject.GetComponent<TweenPosition>();
		tweenPosition.ResetToBeginning();
		// mOnShow tells which move just finished: after Hide the banner is destroyed, after Show
		// it is pinned at endY.
		if(!mOnShow){
			GameObject.Destroy(this.gameObject);					
		}else{
			this.gameObject.transform.localPosition = new Vector2(0,endY);		
		}
	}
	
}
