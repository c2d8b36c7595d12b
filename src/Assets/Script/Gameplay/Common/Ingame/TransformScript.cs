/*
 * Moves, fades, scales and rotates its game object by setting up tween components on the same
 * object and playing them forward, in some cases after a delay run in a coroutine. Move,
 * MakeAlpha, MakeAlpha2 and MakeScale store their target in nextTo, nextAlpha or nextScale.
 * TranslateDone, ScaleDone and AlphaDone later rewind the matching tween and write that stored
 * target straight onto the transform or sprite. Every Move and MoveTo overload ends in Move(from,
 * to, duration), using the current local position and 0.4 seconds when these are not given.
 */
using UnityEngine;
using System.Collections;

public class TransformScript : MonoBehaviour {
	/// <summary>
	/// Last target given to Move; TranslateDone copies it into localPosition with z set to 0.
	/// </summary>
	private Vector2 nextTo;	
	/// <summary>
	/// Last fade target; AlphaDone uses it as the sprite colour's alpha. It starts fully opaque.
	/// </summary>
	private float nextAlpha = 1.0f;
	private float nextScale = 1.0f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Rotate adds degree about z to the current angle, so repeated calls add up, unlike RotateTo.
	/// </summary>
	public void SetRotation(float degree) {
		gameObject.transform.Rotate(0, 0, degree);
	}
	
	public Vector2 GetPostion() {
		return (Vector2)gameObject.transform.localPosition;
	}
	
	public void SetPostion(Vector2 vector) {
		gameObject.transform.localPosition = vector;
	}
	
	/// <summary>
	/// The tween starts from wherever the object is once the delay ends, not from where it was at
	/// call time.
	/// </summary>
	public void MoveTo(Vector2 to, float delay, float duration) {
		StartCoroutine(MoveToAfterDelay(to, delay, duration));
	}
	
	/// <summary>
	/// Removes the whole game object, not only this component, after delay seconds.
	/// </summary>
	public void Destroy(float delay) {
		StartCoroutine (DestroyDelay(delay));
	}
	
	IEnumerator DestroyDelay(float delay) {
		yield return new WaitForSeconds(delay);
		Destroy (gameObject);
	}
	
	IEnumerator MoveToAfterDelay(Vector2 to, float delay, float duration) {
		 yield return new WaitForSeconds(delay);
		 MoveTo (to, duration);
		  
	}
	
	/// <summary>
	/// Parameter order differs from MakeAlpha2: duration comes before delay.
	/// </summary>
	public void MakeAlpha(float from, float to, float duration, float delay) {
		StartCoroutine(MakeAlphaAfterDelay(from, to, duration, delay));
	}
	
	IEnumerator MakeAlphaAfterDelay(float from, float to, float duration, float delay) {
		yield return new WaitForSeconds(delay);
		// The component is looked up after the wait, so one added during the delay is still found.
		TweenAlpha tween = GetComponent<TweenAlpha>();
		if (tween == null) {
			Debug.Log("--------- There is no tween alpha");
			yield break;
		}
		
		tween.from = from;
		tween.to = to;
		tween.duration = duration;	
		nextAlpha = to;
		tween.PlayForward();
	}
	
	public void MakeAlpha2(float from, float to, float duration) {
		TweenAlpha tween = GetComponent<TweenAlpha>();
		if (tween == null) {
			Debug.Log("--------- There is no tween alpha");
			return;
		}
		
		tween.from = from;
		tween.to = to;
		tween.duration = duration;	
		nextAlpha = to;
		tween.PlayForward();
	}
	
	
	public void MakeScale(float from, float to, float duration) {
		TweenScale tween = GetComponent<TweenScale>();
		if (tween == null) {
			Debug.Log("--------- There is no tween scale");
			return;
		}
		
		// Scale is uniform on all axes, e.g. 0.5 to 1 tweens (0.5,0.5,0.5) to (1,1,1).
		tween.from = new Vector3(from, from, from);
		tween.to = new Vector3(to, to, to);
		tween.duration = duration;		
		nextScale = to;
		tween.PlayForward();
	}
	
	public void MoveTo(Vector2 to, float duration) {
		Move(transform.localPosition, to, duration);
	}
	
	public void MoveTo(Vector2 to) {
		Move(transform.localPosition, to);
	}
	
	public void Move(Vector2 from, Vector2 to) {
		float duration = 0.4f;
		Move(from, to, duration);
	}
	
	public void Move(Vector2 from, Vector2 to, float duration) {
		TweenPosition tween = GetComponent<TweenPosition>();
		
		if (tween == null) {
			Debug.Log("--------- Tween position not attached");
			return;
		}
		
		// Rewinding first lets a tween that has already finished play again from the new from
		// value.
		tween.ResetToBeginning ();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		nextTo = to;
		tween.PlayForward();
		
	}
	
	public void RotateTo(float degreeTo, float duration) {
		TweenRotation rp = GetComponent<TweenRotation>();
		// Rotation always starts at zero, so RotateTo(90) then RotateTo(180) tweens from 0 to 180.
		rp.from = new Vector3(0, 0, 0);
		rp.to = new Vector3(0, 0, degreeTo);
		rp.duration = duration;
		rp.PlayForward();
	}
	
	public void RotateTo(float degreeTo) {
		
		RotateTo(degreeTo, 0.4f);
	}
	
	public void TranslateDone() {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
	}
	
	public void RotateDone() {
	}
	
	public void ScaleDone() {
		TweenScale ts = GetComponent<TweenScale>();
		ts.ResetToBeginning();
		transform.localScale = new Vector3 (nextScale, nextScale, nextScale);
	}

	
	public void AlphaDone() {
		UI2DSprite sp = GetComponent<UI2DSprite>();
		if (sp != null) {
			TweenAlpha ta = GetComponent<TweenAlpha>();
			ta.ResetToBeginning();
			// The colour is reset to white, so any tint is replaced and only the alpha is kept.
			sp.color = new Color(1, 1, 1, nextAlpha);
		}
	}
}
