/*
 * Animates a lid-like object between fixed local points and, on reveal, fills in three or four
 * child objects. Shake, Open and Close only set a state and start a first move. The move chain
 * goes through Move, which plays a TweenPosition and records its target in nextTo, and
 * onTranslateDone, which snaps to that target and picks the next leg from the current state. A
 * shaking lid therefore keeps alternating left and right until Open or Close changes the state.
 * ShowViBC and ShowChanle set up their children and then call Open.
 */
using UnityEngine;
using System;
using TienLenSolo;



public class BauCuaView : MonoBehaviour {
	public const int STATE_IDLE = 0;
	public const int STATE_SHAKE = 1;
	public const int STATE_OPEN = 2;
	public const int STATE_CLOSE = 3;

	/// <summary>
	/// Holds one of the STATE_ constants and decides which move onTranslateDone chains next.
	/// </summary>
	private int state;
	public GameObject chanle_1,chanle_2,chanle_3,chanle_4,vi_1,vi_2,vi_3;
	private Vector2 mShakeLeftPoint = new Vector2(-30, -5);
	private Vector2 mShakeRightPoint = new Vector2(30, -5);
	private Vector2 mOpenPoint = new Vector2(0, 200);
	private Vector2 mClosePoint = new Vector2(0, -5);
	public bool mOnMove;
	
	/// <summary>
	/// Target of the latest move. Every branch compares it with the four points, so it must always
	/// hold one of them exactly.
	/// </summary>
	private Vector2 nextTo;
	
	private float TIME_SHAKE = 0.2f;
	private float TIME_OPEN_OR_CLOSE = 0.5f;
	
	void Start () {
		vi_1.SetActive (false);
		vi_2.SetActive (false);
		vi_3.SetActive (false);
		// Treats the object as resting at the closed point without moving it there.
		nextTo = mClosePoint;
	}
	public void setScale()
	{

		BauCuaViScript vi_Bc_1 = vi_1.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_2 = vi_2.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_3 = vi_3.GetComponent<BauCuaViScript> ();
		vi_Bc_1.ScaleDone ();
		vi_Bc_2.ScaleDone ();
		vi_Bc_3.ScaleDone ();
	
	}
	

	/// <summary>
	/// For pos (0,0) the three children go to (0,40), (-50,-35) and (50,-25), a triangle around
	/// pos.
	/// </summary>
	public void setPosition(Vector2 pos)
	{
		BauCuaViScript vi_Bc_1 = vi_1.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_2 = vi_2.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_3 = vi_3.GetComponent<BauCuaViScript> ();
		Vector2 v_1 = new Vector2(0f,0f);
		Vector2 v_2 = new Vector2(0f,0f);
		Vector2 v_3 = new Vector2(0f,0f);

		v_1.x = pos.x;
		v_1.y = pos.y + 40;
		v_2.x = pos.x - 50;
		v_2.y = pos.y - 35;
		v_3.x = pos.x + 50;
		v_3.y = pos.y - 25;
		vi_Bc_1.SetPostion (v_1);
		vi_Bc_2.SetPostion (v_2);
		vi_Bc_3.SetPostion (v_3);
		vi_1.transform.localPosition = v_1;
		vi_2.transform.localPosition = v_2;
		vi_3.transform.localPosition = v_3;

	}
	public void HideViBC()
	{
		vi_1.SetActive(false);
		vi_2.SetActive(false);
		vi_3.SetActive(false);
	}

	public void ShowViBC(int point)
	{
		vi_1.SetActive(true);
		vi_2.SetActive(true);
		vi_3.SetActive(true);

		// Splits a three-digit number into its digits: 352 gives 3, 5 and 2. Values above 999 give
		// a first value greater than 9.
		int v1 = point / 100;
		int v2 = (point % 100) / 10;
		int v3 = (point % 100) % 10;
		BauCuaViScript vi_Bc_1 = vi_1.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_2 = vi_2.GetComponent<BauCuaViScript> ();
		BauCuaViScript vi_Bc_3 = vi_3.GetComponent<BauCuaViScript> ();
		vi_Bc_1.setTypeVi (v1);
		vi_Bc_2.setTypeVi (v2);
		vi_Bc_3.setTypeVi (v3);
		Open();
	}
	public void HideChanle()
	{
		chanle_1.SetActive(false);
		chanle_2.SetActive(false);
		chanle_3.SetActive(false);
		chanle_4.SetActive(false);

	}
	public void ShowChanle(int point)
	{
		chanle_1.SetActive(true);
		chanle_2.SetActive(true);
		chanle_3.SetActive(true);
		chanle_4.SetActive(true);
		// The markers are activated even when point is not 0 to 4, but their sprites are then left
		// unchanged.
		switch(point)
		{
		case 0:
			chanle_1.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_2.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_3.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_4.GetComponent<UISprite> ().spriteName = "xd_red";
			break;
		case 1:
			chanle_1.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_2.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_3.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_4.GetComponent<UISprite> ().spriteName = "xd_white";
			break;
		case 2:
			chanle_1.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_2.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_3.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_4.GetComponent<UISprite> ().spriteName = "xd_white";
			break;
		case 3:
			chanle_1.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_2.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_3.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_4.GetComponent<UISprite> ().spriteName = "xd_white";
			break;
		case 4:
			chanle_1.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_2.GetComponent<UISprite> ().spriteName = "xd_red";
			chanle_3.GetComponent<UISprite> ().spriteName = "xd_white";
			chanle_4.GetComponent<UISprite> ().spriteName = "xd_white";
			break;
		}
		Open();
	}
	
	void Update () {
	
	}
	
	public void Move(Vector2 to, float duration) {
		// Starts from the current local position and drops z.
		Vector2 currentVect = gameObject.transform.localPosition;
		Vector2 from = new Vector2(currentVect.x, currentVect.y);
		Move(from, to, duration);
	}
	
	public void Move(Vector2 from, Vector2 to, float duration) {
		mOnMove = true;
		TweenPosition tweenPosition = GetComponent<TweenPosition>();
		tweenPosition.from = from;
		tweenPosition.to = to;
		tweenPosition.duration = duration;
		// Saved so onTranslateDone can snap to the exact target and choose the next leg.
		nextTo = to;
		tweenPosition.PlayForward();
	}

	/// <summary>
	/// Ends the current move and, unless the state is idle, starts the next leg of the chain.
	/// </summary>
	public void onTranslateDone() {
		mOnMove = false;
		TweenPosition tweenPosition = GetComponent<TweenPosition>();
		tweenPosition.ResetToBeginning();
		// Snapping here lets the equality checks below match the target points exactly.
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
		
		switch(state){
		case STATE_IDLE:
			break;
		case STATE_SHAKE:
			// While shaking, the lid moves from closed to left in 0.1 s and then alternates
			// between left and right every 0.2 s. From open it first returns to closed in 0.5 s.
			if(nextTo == mShakeLeftPoint){
				Move(mShakeRightPoint, TIME_SHAKE);
			} else if(nextTo == mShakeRightPoint){
				Move(mShakeLeftPoint, TIME_SHAKE);
			} else if(nextTo == mClosePoint) {
				Move(mShakeLeftPoint, TIME_SHAKE/2);
			} else if(nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
			break;
		case STATE_OPEN:
			// Opening from a shake point takes two legs: to closed in 0.1 s, then up to the open
			// point in 0.5 s.
			if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint){
				Move(mClosePoint, TIME_SHAKE/2);
			} else if(nextTo == mClosePoint) {
				Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
			}
            break;
		case STATE_CLOSE:
			if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint){
				Move(mClosePoint, TIME_SHAKE/2);
			} else if(nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
			break;
		default:
			break;
		}
		
	}
	
	public void Shake() {
        Debug.Log("----------------Shake Bat");
		state = STATE_SHAKE;
		// While a move is running, only the state changes, and onTranslateDone applies it when
		// that move ends.
		if(!mOnMove){
			if(nextTo == mShakeLeftPoint){
				Move(mShakeRightPoint, TIME_SHAKE);
			} else if(nextTo == mShakeRightPoint){
				Move(mShakeLeftPoint, TIME_SHAKE);
			} else if(nextTo == mClosePoint) {
				Move(mShakeLeftPoint, TIME_SHAKE/2);
			} else if(nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
		}
		
		HideChanle ();
		// Hides the three children only when the current game code is "baucua". The markers are
		// hidden in every case.
		if (BemContext.GetInstance ().mInfo.currentGameCode.Equals ("baucua")) {
			HideViBC();		
		}
	}
	
	public void Open() {
		state = STATE_OPEN;
		// When the lid is already open, no move starts.
		if(!mOnMove){
			if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint){
				Move(mClosePoint, TIME_SHAKE/2);
			} else if(nextTo == mClosePoint) {
				Move(mOpenPoint, TIME_OPEN_OR_CLOSE);
			}
		}
	}
	
	public void Close() {
		state = STATE_CLOSE;
		// When the lid is already closed, no move starts.
		if(!mOnMove){
			if(nextTo == mShakeLeftPoint || nextTo == mShakeRightPoint){
				Move(mClosePoint, TIME_SHAKE/2);
			} else if(nextTo == mOpenPoint) {
				Move(mClosePoint, TIME_OPEN_OR_CLOSE);
			}
		}
	}
	
	
}
