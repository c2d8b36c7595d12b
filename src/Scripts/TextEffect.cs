/*
 * Shows a floating label and animates it with NGUI tweens, then destroys its GameObject after a
 * delay. Callers set the start and target positions with SetFromTo before RunAnimationType,
 * because fly-up reads both. RunAnimationType sets the label text and tint, then starts a position
 * or alpha tween. OnTranslateDone and OnAlphaDone reset their tween and, when destroyAfterMove is
 * set, start DestroyAfterDelay.
 */
using System.Collections;
using UnityEngine;

public class TextEffect : MonoBehaviour
{
	public const int TYPE_FLY_UP = 1;
	public const int TYPE_FADE_IN = 2;
	public const int TYPE_SCALE_UP = 3;

	public const int TYPE_DATA_TEXT = 1;
	public const int TYPE_DATA_IMAGE = 2;

	public const int TYPE_FADE_IN_SUB_STATE_IN = 1;
	public const int TYPE_FADE_IN_SUB_STATE_SHOW = 2;
	public const int TYPE_FADE_IN_SUB_STATE_OUT_TODESTROY = 3;

	private Vector2 mPos;
	private Vector2 mTo;
	/// <summary>
	/// Speed in local-position units per second for the Move overloads that derive a duration. For
	/// example, a 60-unit move takes 60 / 30 = 2 seconds.
	/// </summary>
	private float MOVE_SPEED = 30;
	/// <summary>
	/// Read by both completion handlers to decide whether the object destroys itself.
	/// </summary>
	private bool destroyAfterMove;
	private int mAnimationType;
	private int mFadeInState = TYPE_FADE_IN_SUB_STATE_IN;
	private int mTypeData;
	/// <summary>
	/// Seconds DestroyAfterDelay waits before destroying; it stays 0 until an animation type sets
	/// it.
	/// </summary>
	private float delayAfterMove;

	// Use this for initialization
	void Start() {
	
	}

	public void SetFromTo(Vector2 from, Vector2 to) {
		mPos = from;
		mTo = to;
		SetPos(mPos);
	}

	public void RunAnimationType(int type, int typeData, string data, bool isGood) {
		mAnimationType = type;
		switch (typeData) {
			case TYPE_DATA_TEXT :
				SetText(data, isGood);
				break;
			case TYPE_DATA_IMAGE :

				break;
		}

		switch (type) {
			case TYPE_FLY_UP :
				// A zero target counts as unset, so the label rises 50 units from its start, e.g.
				// (10,20) becomes (10,70). A target placed exactly at the origin is treated the
				// same way.
				if (mTo == Vector2.zero) {
					mTo = new Vector2(mPos.x, mPos.y + 50);
				}
				destroyAfterMove = true;
				delayAfterMove = 1;
				Move(mTo, 1.5f);
			break;
			case TYPE_FADE_IN:
				destroyAfterMove = true;
				delayAfterMove = 3;
				PlayAlpha(0, 1, 10.5f);
				break;
			case TYPE_SCALE_UP :

			break;
		}
	}

	public void RunFadeIn(Vector2 pos){
		SetPos(pos);
	}


	public void SetText(string text, bool isGood){
		gameObject.transform.Find("Label").GetComponent<UILabel>().text = text;
		gameObject.transform.Find("Label").GetComponent<UILabel>().color = isGood ? Color.yellow : Color.gray;
	}

	public void SetPos(Vector2 pos){
		transform.localPosition = pos;
	}

	// Update is called once per frame
	void Update(){
	
	}

	public void Move(Vector2 to, bool destroy) {
		// Set before the tween starts so the completion handler sees the new value.
		destroyAfterMove = destroy;
		float distance = Vector2.Distance(transform.localPosition, to);
		Move(transform.localPosition, to, distance / MOVE_SPEED);
	}

	public void Move(Vector2 to) {
		float distance = Vector2.Distance(transform.localPosition, to);
		Move(transform.localPosition, to, distance / MOVE_SPEED);
	}

	public void Move(Vector2 to, float duration) {
		Move(transform.localPosition, to, duration);
	}

	public void Move(Vector2 from, Vector2 to, float duration) {
		// Stored so OnTranslateDone can snap the object exactly onto the target.
		mTo = to;
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		tp.PlayForward();
	}

	public void PlayAlpha(float from, float to, float time){
		TweenAlpha ta = GetComponent<TweenAlpha>();
		// Rewinds the tween so a replay starts again from the new from value.
		ta.ResetToBeginning();
		ta.from = from;
		ta.to = to;
		ta.PlayForward();
	}

	public void OnAlphaDone(){
		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.ResetToBeginning();

		if (destroyAfterMove) {
			StartCoroutine(DestroyAfterDelay());
		}
	}

	public void OnTranslateDone() {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.ResetToBeginning();

		// Snaps to the stored target with z forced to 0.
		transform.localPosition = new Vector3(mTo.x, mTo.y, 0);

		if (destroyAfterMove) {
			StartCoroutine(DestroyAfterDelay());
		}
	}

	public IEnumerator DestroyAfterDelay() {
		yield return new WaitForSeconds(delayAfterMove);
		Destroy(gameObject);
	}

	public Vector2 GetLabelSize() {
		var label = gameObject.transform.Find("Label").GetComponent<UILabel>();
		return new Vector2(label.width, label.height);
	}
}
