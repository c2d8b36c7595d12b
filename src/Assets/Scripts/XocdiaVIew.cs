/*
 * Moves this object between four fixed local points with its TweenPosition component and shows
 * four result pieces coloured red or white. Shake, Open and Close set the state and, if no leg is
 * running, start the first leg toward it. Each call of onTranslateDone snaps the object to the end
 * of the finished leg and picks the next leg from the state and the point just reached. Shaking
 * therefore loops between the left and right points until the state changes, while opening and
 * closing stop at their end point. nextTo is the shared record of where the current or last leg
 * ends.
 */
using UnityEngine;

public class XocdiaVIew : MonoBehaviour {

    public const int STATE_IDLE = 0;

    public const int STATE_SHAKE = 1;

    public const int STATE_OPEN = 2;

    public const int STATE_CLOSE = 3;

    /// <summary>
    /// Only onTranslateDone reads state; Shake, Open and Close write it before they try to start a
    /// leg.
    /// </summary>
    public int state = STATE_IDLE;

    /// <summary>
    /// The shake points sit 30 units to either side of the closed point at the same height, and the
    /// open point is 305 units above it.
    /// </summary>
    private Vector2 mShakeLeftPoint = new Vector2(-30,-5);

    private Vector2 mShakeRightPoint = new Vector2(30, -5);

    private Vector2 mOpenPoint = new Vector2(0, 300);

    private Vector2 mClosePoint = new Vector2(0, -5 );

    private float TIME_SHAKE = 0.2f;

    private float TIME_OPEN_OR_CLOSE = 0.5f;

    /// <summary>
    /// End point of the current or last leg, matched against the point constants to choose the next
    /// leg; Start sets it to mClosePoint, so the logic treats the object as beginning closed.
    /// </summary>
    private Vector2 nextTo;

    /// <summary>
    /// True while a leg runs. Shake, Open and Close start nothing while it is set, and the new
    /// state is picked up by onTranslateDone when the leg ends.
    /// </summary>
    public bool mOnMove = false;

    public GameObject chanle_1;

    public GameObject chanle_2;

    public GameObject chanle_3;

    public GameObject chanle_4;

    // Use this for initialization
    void Start () {
        nextTo = mClosePoint;
        
    }

    public void HideChanle() {
        chanle_1.SetActive(false);
        chanle_2.SetActive(false);
        chanle_3.SetActive(false);
        chanle_4.SetActive(false);
    }

    /// <summary>
    /// Sprites per point: 0 gives four red, 1 three red and one white, 2 four white, 3 one red and
    /// three white, 4 two red and two white. Any other value keeps the previous sprites, and Open
    /// runs in every case.
    /// </summary>
    public void ShowChanle(int point) {
        chanle_1.SetActive(true);
        chanle_2.SetActive(true);
        chanle_3.SetActive(true);
        chanle_4.SetActive(true);

        switch (point) {
            case 0:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_red";
                break;
            case 1:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 2:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 3:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
            case 4:
                chanle_1.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_2.GetComponent<UISprite>().spriteName = "xd_red";
                chanle_3.GetComponent<UISprite>().spriteName = "xd_white";
                chanle_4.GetComponent<UISprite>().spriteName = "xd_white";
                break;
        }
        Open();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts from the current local position, dropping its z.
    /// </summary>
    public void Move(Vector2 to, float duration) {
        Vector2 tp =  gameObject.transform.localPosition;
        var from = new Vector2(tp.x, tp.y);
        Move(from, to, duration);
    }

    /// <summary>
    /// Recording the target in nextTo is what lets onTranslateDone know which point was reached.
    /// </summary>
    public void Move(Vector2 from, Vector2 to, float duration) {
        mOnMove = true;
        var t = GetComponent<TweenPosition>();
        t.from = from;
        t.to = to;
        t.duration = duration;
        nextTo = to;
        t.PlayForward();
    }

    public void onTranslateDone() {
        mOnMove = false;
        var t = GetComponent<TweenPosition>();
        t.ResetToBeginning();
        // The position is set explicitly to the leg's end after the rewind, so the next leg starts
        // from the point that was reached.
        transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
        switch (state) {
            case STATE_IDLE:
                break;
            // Shake example: from closed, a half-time leg of 0.1 s goes to the left point, then
            // 0.2 s legs alternate right and left until the state changes; from open, the object
            // first closes over 0.5 s.
            case STATE_SHAKE:
                if (nextTo == mShakeLeftPoint) {
                    Move(mShakeRightPoint, TIME_SHAKE);
                }
                else if (nextTo == mShakeRightPoint)
                {
                    Move(mShakeLeftPoint, TIME_SHAKE);
                }
                else if (nextTo == mClosePoint) {
                    Move(mShakeLeftPoint, TIME_SHAKE / 2);
                } else if (nextTo == mOpenPoint) {
                    Move(mClosePoint, TIME_OPEN_OR_CLOSE);
                }
                break;
            // From a shake point, Open returns to closed in 0.1 s and then rises to the open point
            // in 0.5 s; arriving at open matches no branch, so the chain ends.
            case STATE_OPEN:
                if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
                    Move(mClosePoint, TIME_SHAKE / 2);
                } else if (nextTo == mClosePoint) {
                    Move( mOpenPoint, TIME_OPEN_OR_CLOSE);
                }
                break;
            // Close returns to the closed point from either shake point or from open; arriving at
            // closed matches no branch, so motion stops.
            case STATE_CLOSE:
                if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint) {
                    Move(mClosePoint, TIME_SHAKE / 2);
                } else if (nextTo == mOpenPoint) {
                    Move(mClosePoint, TIME_OPEN_OR_CLOSE);
                }
                break;
        }
    }

    public void Shake() {
        state = STATE_SHAKE;
        if (!mOnMove) {
            if (nextTo == mShakeLeftPoint) {
                Move(mShakeRightPoint, TIME_SHAKE);
            }
            else if (nextTo == mShakeRightPoint)
            {
                Move(mShakeLeftPoint, TIME_SHAKE);
            }
            else if (nextTo == mClosePoint)
            {
                Move(mShakeLeftPoint, TIME_SHAKE / 2);
            }
            else if (nextTo == mOpenPoint)
            {
                Move(mClosePoint, TIME_OPEN_OR_CLOSE);
            }
        }
        // The result pieces are hidden even when a leg is already running.
        HideChanle();
    }

    public void Open() {
        state = STATE_OPEN;
        if (!mOnMove) {
            if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
            {
                Move(mClosePoint, TIME_SHAKE / 2);
            }
            else if (nextTo == mClosePoint)
            {
                Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
            }
        }

    }

    /// <summary>
    /// Calling Close while already at the closed point with no leg running changes only the state.
    /// </summary>
    public void Close() {
        state = STATE_CLOSE;
        if (!mOnMove)
        {
            if (nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint)
            {
                Move(mClosePoint, TIME_SHAKE / 2);
            }
            else if (nextTo == mOpenPoint)
            {
                Move(mClosePoint, TIME_OPEN_OR_CLOSE);
            }
        }
    }

    


}
