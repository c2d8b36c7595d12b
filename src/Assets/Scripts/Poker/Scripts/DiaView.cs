/*
 * Moves this object between fixed local points with a TweenPosition and runs a countdown sprite.
 * Move records the target in nextTo and starts the tween. When onTranslateDone is called after a
 * tween ends, it snaps to nextTo and picks the next hop from state, so shaking repeats left and
 * right until Open or Close changes the state. Shake and Close set the state, but start a move
 * themselves only when no tween is running. RunTimeCicle starts the countdown, Update drains it
 * each frame, and StopTimeCircle ends it when the fill runs out.
 */
using System;
using UnityEngine;

public class DiaView : MonoBehaviour
{
    public const int STATE_IDLE = 0;
    public const int STATE_SHAKE = 1;
    public const int STATE_OPEN = 2;
    public const int STATE_CLOSE = 3;
    /// <summary>
    /// Holds one of the STATE_ constants and is read in onTranslateDone to choose the next hop.
    /// </summary>
    public int state;

    /// <summary>
    /// Target of the current or last tween; the point checks compare against it, not against the
    /// actual position.
    /// </summary>
    Vector2 nextTo;
    Vector2 mShakeLeftPoint = new Vector2(-30.0f,-5.0f);
    Vector2 mShakeRightPoint = new Vector2(30.0f,-5.0f);
    Vector2 mOpenPoint = new Vector2(0.0f,300.0f);
    Vector2 mClosePoint = new Vector2(0.0f,-5.0f);

    float TIME_SHAKE = 0.2f;
    float TIME_OPEN_OR_CLOSE = 0.5f;
    public bool mOnMove;
	
	public GameObject goBat;
    UISprite mSpriteTime;
    float mElapsedTime;
    /// <summary>
    /// Countdown length in seconds. With 15, the sprite changes at 6 s (40%) and 10.5 s (70%).
    /// </summary>
    float RUN_TIME = 15.0f; // 15s
    /// <summary>
    /// Fill lost per second, so a full fill of 1 empties after RUN_TIME seconds.
    /// </summary>
    float FILL_SPEED = 1.0f/15;
    public bool invisibleTime = false;
	// Use this for initialization
    bool isPing = true;
    bool onRunTime = false;
	void Start () {
        // A child named SpriteTime must exist, or mSpriteTime stays null and Update does nothing.
        Transform spriteTime = transform.Find("SpriteTime");
        if(spriteTime != null) {
            GameObject goSpriteTime = spriteTime.gameObject;
            mSpriteTime = goSpriteTime.GetComponent<UISprite>();
            goSpriteTime.SetActive(false);
	    }            
        nextTo = mClosePoint;
	}
    
    public void Move(Vector2 to,float duration) {
        Vector2 from = (Vector2)gameObject.transform.localPosition;
        Vector2 newFrom = new Vector2(from.x,from.y);
        Move(newFrom,to,duration);
    }
    
    public void Move(Vector2 from,Vector2 to,float duration) {
        mOnMove = true;
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        tweenPos.from = from;
        tweenPos.to = to;
        tweenPos.duration = duration;
        nextTo = to;
        tweenPos.PlayForward();
    }
    
    /// <summary>
    /// Snaps to the exact target first, because the hop checks below compare nextTo with the fixed
    /// points.
    /// </summary>
    public void onTranslateDone() {
        mOnMove = false;
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        tweenPos.ResetToBeginning();
        
        transform.localPosition = new Vector3(nextTo.x,nextTo.y,0.0f);
        switch(state) {
            case STATE_IDLE:
            break;
            // Shake from the closed point goes to the left point in half time, then swings between
            // the two points. From the open point it closes first.
            case STATE_SHAKE:
                if(nextTo == mShakeLeftPoint) {
                    Move(mShakeRightPoint,TIME_SHAKE);
                } else if(nextTo == mShakeRightPoint) {
                    Move(mShakeLeftPoint,TIME_SHAKE);
                } else if(nextTo == mClosePoint) {
                    Move(mShakeLeftPoint,TIME_SHAKE/2);
                } else if(nextTo == mOpenPoint) {
                    Move(mClosePoint,TIME_OPEN_OR_CLOSE);
                }  
            break;
            case STATE_OPEN:
                // A shake that stops goes back to the closed point, and the next callback then
                // moves to the open point.
                if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
                    Move(mClosePoint,TIME_SHAKE/2);
                } else if(nextTo == mClosePoint) {
                    Move(mOpenPoint,TIME_OPEN_OR_CLOSE);
                }
            break;
            case STATE_CLOSE:
                if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
                    Move(mClosePoint,TIME_SHAKE/2);
                } else if(nextTo == mOpenPoint) {
                    Move(mClosePoint,TIME_OPEN_OR_CLOSE);
                }
            break;
        }
    }
    
	/// <summary>
	/// While a tween is running, only the state changes, and the running tween's callback picks up
	/// the shake.
	/// </summary>
	public void Shake() {
		state = STATE_SHAKE;
		if(!mOnMove) {
	        if(nextTo == mShakeLeftPoint) {
	            Move(mShakeRightPoint,TIME_SHAKE);
	        } else if(nextTo == mShakeRightPoint) {
	            Move(mShakeLeftPoint,TIME_SHAKE);
	        } else if(nextTo == mClosePoint) {
	            Move(mShakeLeftPoint,TIME_SHAKE/2);
	        } else if(nextTo == mOpenPoint) {
	            Move(mClosePoint,TIME_OPEN_OR_CLOSE);
	        }  
		}
        // The game code picks which component on goBat is told to hide.
        if(BemContext.GetInstance().mInfo.currentGameCode.Contains("baucua"))
        {
			BauCuaView bcView=goBat.GetComponent<BauCuaView>();
			bcView.HideChanle();
        }
        else
        {
            XocdiaVIew xdView = goBat.GetComponent<XocdiaVIew>();
			xdView.HideChanle();
        }

        
	}
	
    public void Close() {
		state = STATE_CLOSE;
		// An object already at mClosePoint gets no move.
		if(!mOnMove) {
	        if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
	            Move(mClosePoint,TIME_SHAKE/2);
	        } else if(nextTo == mOpenPoint) {
	            Move(mClosePoint,TIME_OPEN_OR_CLOSE);
	        }		    
		}
    }


    void Update() {
        if(mSpriteTime == null || !onRunTime)
            return;
        float delta = Time.deltaTime;
        mElapsedTime += delta;
        // At 60 fps with 15 s, each frame takes about 0.0011 off the fill.
        mSpriteTime.fillAmount-= FILL_SPEED*delta;
        
        //******* FIX bug: Chuyển Tab khi đang run TimeCircle
        if(invisibleTime) {
            Transform spriteTime = transform.Find("SpriteTime");
            if(spriteTime != null) {
                GameObject goSpriteTime = spriteTime.gameObject;
                mSpriteTime = goSpriteTime.GetComponent<UISprite>();
                goSpriteTime.SetActive(false);
            }
        }
        
        if(mElapsedTime > RUN_TIME *0.7f) { //time = 70%
            if(mSpriteTime.spriteName != "avatar_time_r")
                mSpriteTime.spriteName = "avatar_time_r";
                
            if(isPing) {
                SoundMng.GetInstance().PlayPing();
                isPing = false;
            }
        }
        else if(mElapsedTime > RUN_TIME *0.4f) { //time = 40%
            if(mSpriteTime.spriteName != "avatar_time_o")
                mSpriteTime.spriteName = "avatar_time_o";
        }
        // Stops once the fill reaches zero and sets the time back for the next run.
        if(mSpriteTime.fillAmount <= 0)
        {
            StopTimeCircle();
            mElapsedTime = 0;
        }
    }

    /// <summary>
    /// Refills the sprite and resets its name, but leaves isPing as StopTimeCircle set it.
    /// </summary>
    public void RunTimeCicle() {
        onRunTime = true;
        mElapsedTime = 0;
        GameObject goSpriteTime = transform.Find("SpriteTime").gameObject;
        goSpriteTime.SetActive(true);
        mSpriteTime.fillAmount = 1;
        mSpriteTime.spriteName = "avatar_time_g";
        invisibleTime = false;
    }
    
    public void StopTimeCircle() {
        onRunTime = false;
        isPing = true;
        GameObject goSpriteTime = transform.Find("SpriteTime").gameObject;
        goSpriteTime.SetActive(false);
    }
    
    /// <summary>
    /// Sets the countdown length and the drain rate together, so the 40% and 70% points scale with
    /// it. For example, 10 s gives a rate of 0.1 and switch points at 4 s and 7 s.
    /// </summary>
    public void SetTotalTimeRun(float time) { // in second
        RUN_TIME = time;
        FILL_SPEED = 1/RUN_TIME;
        mSpriteTime.fillAmount = 1;
    }
    
    //##### FIX bug : InvisibleTime GA`y ra loi` ve ma`u su SpriteTime #####
    public void InvisibleTime() {
        invisibleTime = true;
    }
    
    /// <summary>
    /// Shows the sprite again only while a countdown is running.
    /// </summary>
    public void VisibleTime() {
        invisibleTime = false;
        if(onRunTime) {
            Transform spriteTime = transform.Find("SpriteTime");
            if(spriteTime != null) {
                GameObject goSpriteTime = spriteTime.gameObject;
                mSpriteTime = goSpriteTime.GetComponent<UISprite>();
                goSpriteTime.SetActive(true);
            }
        }
    }
}
