/*
 * Animates the bowl as a small state machine, where the requested state and the last tween target,
 * nextTo, decide the next leg. Each request method stores the state and, if no tween is running,
 * starts the first leg. When a tween ends, onTranslateDone snaps to nextTo and picks the following
 * leg from the same state, so shaking alternates left and right until another state is requested.
 * The object can also be dragged, and clicking it calls the session's TaixiuJoin.
 */
using UnityEngine;

public class TaixiuView : MonoBehaviour {
    public const int STATE_IDLE = 0;
    public const int STATE_SHAKE = 1;
    public const int STATE_OPEN = 2;
    public const int STATE_CLOSE = 3;
    public const int STATE_CLOSE_AND_OPEN = 4;
    /// <summary>
    /// The requested behaviour changes only through the public request methods, and onTranslateDone
    /// reads it after every leg.
    /// </summary>
    private int state = STATE_IDLE;
    /// <summary>
    /// Holds the target of the last started tween, which is compared against the named points to
    /// tell where the bowl is or is heading.
    /// </summary>
    private Vector2 nextTo;
    public bool mOnMove = false;
    /// <summary>
    /// Makes onTranslateDone ignore its first call.
    /// </summary>
    private bool onStart = true;
    private Vector2 mShakeLeftPoint = new Vector2(-15, -5);
    private Vector2 mShakeRightPoint = new Vector2(15, -5);
    /// <summary>
    /// The open target is an absolute position, while Start rebases the shake and close points on
    /// the bowl's starting position.
    /// </summary>
    private Vector2 mOpenPoint = new Vector2(0, 200);
    private Vector2 mClosePoint = new Vector2(0, -5);
	private float TIME_SHAKE = 0.2f;
	private float TIME_OPEN_OR_CLOSE = 0.5f;

	// Use this for initialization
	void Start () {
		// The shake points sit 15 units either side of the start position, and the start position
		// itself is the closed point, so nextTo begins as closed.
		Vector2 bat = (Vector2)gameObject.transform.localPosition;
		mShakeLeftPoint = new Vector2(bat.x - 15, bat.y);
		mShakeRightPoint = new Vector2(bat.x + 15, bat.y);
		mClosePoint = new Vector2(bat.x, bat.y);
		nextTo = mClosePoint;

		UIEventListener.Get(gameObject).onClick = OnClickCard;
        UIEventListener.Get(gameObject).onDrag = OnDragCard;
		UIEventListener.Get(gameObject).onPress = OnPressCard;
	}
	
	// Update is called once per frame
	void Update () {
	}	

	public void Move(Vector2 to, float duration) {
		Vector2 localPos = (Vector2)gameObject.transform.localPosition;
		Vector2 from = new Vector2(localPos.x, localPos.y);
		Move(from, to, duration);
	}
	
	public void Move(Vector2 from, Vector2 to, float duration) {
		mOnMove = true;
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		nextTo = to;
		tp.PlayForward();
	}
	
	public void onTranslateDone() {
		if (onStart) {
			onStart = false;
			return;
		}

		mOnMove = false;
		
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
		
		// Vector2 equality in Unity is approximate, and nextTo is always assigned from these same
		// points, so the checks match the leg just finished. When shaking, the bowl goes from
		// closed to left in 0.1 s, then alternates right and left every 0.2 s.
		switch (state) {
		case STATE_IDLE:
            break;
		case STATE_SHAKE:
			if (nextTo == mShakeLeftPoint) {
				Move(mShakeRightPoint, TIME_SHAKE);
			}
			else if (nextTo == mShakeRightPoint) {
				Move(mShakeLeftPoint, TIME_SHAKE);
			}
			else if (nextTo == mClosePoint) {
				Move(mShakeLeftPoint, TIME_SHAKE / 2);
			}
			else if (nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
			break;
		case STATE_OPEN:
			if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
				Move(mClosePoint, TIME_SHAKE / 2);
			}
			else if (nextTo == mClosePoint) {
				Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
			}
			break;
		case STATE_CLOSE:
			if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
				Move(mClosePoint, TIME_SHAKE / 2);
			}
			else if (nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
			break;
	    // Once the bowl is back at the closed point, Open is called on the BatTaixiuView of the
	    // "GameTaiXiu/Box/Taixiu/Bat" object, and no further tween starts here.
	    case STATE_CLOSE_AND_OPEN:
			if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
				Move(mClosePoint, TIME_SHAKE / 2);
			}
			else if (nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
			else if (nextTo == mClosePoint) {
			    Debug.Log ("STATE_CLOSE_AND_OPEN");
			    GameObject bat = GameObject.Find("GameTaiXiu/Box/Taixiu/Bat");
                BatTaixiuView batOpen = bat.GetComponent<BatTaixiuView>();
			    batOpen.Open();
			}
	        break;
		
		}
	}

	public void Shake() {
	    Debug.Log("----------------Shake Bat");         
        state = STATE_SHAKE;
        // While a tween runs, only the state changes, and onTranslateDone picks it up when the
        // current leg ends.
        if (mOnMove) {
            return;
        }

        if (nextTo == mShakeLeftPoint) {
            Move(mShakeRightPoint, TIME_SHAKE);
        }
        else if (nextTo == mShakeRightPoint) {
            Move(mShakeLeftPoint, TIME_SHAKE);
        }
        else if (nextTo == mClosePoint) {
            Move(mShakeLeftPoint, TIME_SHAKE / 2); 
        }
        else if (nextTo == mOpenPoint) {
            Move(mClosePoint, TIME_OPEN_OR_CLOSE);
        }
    }


	
	public void Open() {
		state = STATE_OPEN;
		if (mOnMove) {
			return;
		}
		
		if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
			Move(mClosePoint, TIME_SHAKE / 2);
		}
		else if (nextTo == mClosePoint) {
			Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
		}
	}
	
	public void Close() {
		state = STATE_CLOSE;
		if (mOnMove) {
			return;
		}
		
		if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
			Move(mClosePoint, TIME_SHAKE / 2);
		}
		else if (nextTo == mOpenPoint) {
			Move(mClosePoint, TIME_OPEN_OR_CLOSE);
		}
	}
	
	public void CloseAndOpenBat() {
	    state = STATE_CLOSE_AND_OPEN;
	    if (mOnMove) {
	        return;
	    }
	    // When the bowl is already closed, the bat is opened at once, since no finishing tween
	    // will trigger onTranslateDone.
	    if (nextTo == mClosePoint) {
	        GameObject bat = GameObject.Find("GameTaiXiu/Box/Taixiu/Bat");
	        BatTaixiuView batOpen = bat.GetComponent<BatTaixiuView>();
	        batOpen.Open();
	    }
	    
		if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
			Move(mClosePoint, TIME_SHAKE / 2);
		}
		else if (nextTo == mOpenPoint) {
			Move(mClosePoint, TIME_OPEN_OR_CLOSE);
		}
		
	}
	
	/// <summary>
	/// Behaves exactly like Close and sets STATE_CLOSE.
	/// </summary>
	public void Stop() {
        state = STATE_CLOSE;
        if (mOnMove) {
            return;
        }

        if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
            Move(mClosePoint, TIME_SHAKE / 2);
        }
        else if (nextTo == mOpenPoint) {
            Move(mClosePoint, TIME_OPEN_OR_CLOSE);
        }
	}
	
	public float AdjustScreenTouchValue(float input) {
		// Scales screen-pixel drag deltas to a 640-high reference, so on a 1280-pixel screen a
		// 10-pixel drag moves 5 units.
		return input * (640f / Screen.height  * 1.0f);
	}
	
	/// <summary>
	/// Clicking sends a request through the session and does not change the bowl's state.
	/// </summary>
	public void OnClickCard(GameObject go) {
		BemContext.GetInstance().session.TaixiuJoin ();
	}
	
    public void OnDragCard(GameObject go, Vector2 delta)
    {
       	Vector3 kt = go.transform.localPosition;
		go.transform.localPosition = new Vector2(kt.x + AdjustScreenTouchValue(delta.x), kt.y + AdjustScreenTouchValue(delta.y));
    }
	
	public void OnPressCard(GameObject go, bool press) {
	}
}
