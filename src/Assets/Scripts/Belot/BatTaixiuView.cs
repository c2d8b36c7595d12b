/*
 * Makes a draggable UI object. Start saves its starting local position as mClosePoint and hooks
 * NGUI click, drag and press handlers. A click sends TaixiuJoin through the session. A drag moves
 * the object only after TurnOnDrag. Open and Close deactivate the object, put it back at
 * mClosePoint and record the state.
 */
using UnityEngine;

public class BatTaixiuView : MonoBehaviour {

	public const int STATE_IDLE = 0, STATE_SHAKE = 1, STATE_OPEN = 2, STATE_CLOSE = 3, STATE_CLOSE_AND_HIDE = 4;
	private int state;

	private Vector2 nextTo;

	public bool mOnMove;

	Vector2 mShakeLeftPoint = new Vector2(-30,0);
	Vector2 mShakeRightPoint = new Vector2(30,0);
	Vector2 mOpenPoint = new Vector2(100,400);
	Vector2 mClosePoint = new Vector2(0,0);

	float TIME_SHAKE = 0.2f, TIME_OPEN_OR_CLOSE = 0.5f;

	// Use this for initialization
	private bool onStart = true;
	void Start () {
		Vector2 pos = (Vector2)gameObject.transform.localPosition;
		mClosePoint = new Vector2(pos.x, pos.y);

		UIEventListener.Get(gameObject).onClick = OnClickCard;
		UIEventListener.Get(gameObject).onDrag = OnDragCard;
		UIEventListener.Get (gameObject).onPress = OnPressCard;
	}

	private bool canDrag;

	public void TurnOnDrag(){
		canDrag = true;
	}
	
	public void TurnOffDrag(){
		canDrag = false;
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void Open()
	{
		gameObject.SetActive (false);
		gameObject.transform.localPosition = mClosePoint;
		state = STATE_OPEN;
	}
	public void Close()
	{
		gameObject.SetActive (false);
		gameObject.transform.localPosition = mClosePoint;
		state = STATE_CLOSE;
	}
	public float AdjustScreenTouchValue(float input)	{
		// Converts a screen-pixel delta into UI units for a 640-unit screen height; at
		// Screen.height 1280 the factor is 0.5, so a 10-pixel drag moves 5 units.
		return input * (640/(float)Screen.height * 1f);
		
	}
		
	
	
	public void OnClickCard(GameObject go){
		BemContext.GetInstance().session.TaixiuJoin();
	}

	public void OnDragCard(GameObject go, Vector2 delta){
		// Drags are ignored until TurnOnDrag and after TurnOffDrag.
		if (canDrag == false) {
			return;
		}
		Vector3 pos = go.transform.localPosition;
		go.transform.localPosition = new Vector2(pos.x + AdjustScreenTouchValue(delta.x), pos.y + AdjustScreenTouchValue(delta.y));
	}

	public void OnPressCard(GameObject go, bool press){
		
	}

}
