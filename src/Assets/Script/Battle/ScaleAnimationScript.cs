/*
 * Enlarges this object through its TweenScale component, and when OnScaleDone runs after an
 * enlargement, waits three seconds and shrinks it back to (1,1).
 */
using UnityEngine;
using System.Collections;

public class ScaleAnimationScript : MonoBehaviour {

	private const int SCALE_UP = 1;
	private const int SCALE_DOWN = 2;

	private int mState;

	/// <summary>
	/// Target of the last tween, so ScaleDown starts from whichever size, 1.5 or 2, was reached.
	/// </summary>
	private Vector2 nextTo = new Vector2(1,1);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartAnim()
	{
	}

	public void ScaleUp15()
	{
		mState = SCALE_UP;
		Scale(new Vector2(1,1), new Vector2(1.5f,1.5f));
	}

	public void ScaleUp()
	{
		mState = SCALE_UP;
		Scale(new Vector2(1,1), new Vector2(2,2));
	}

	public void ScaleDown()
	{
		mState = SCALE_DOWN;
		Scale(nextTo, new Vector2(1,1));
	}

	public void OnScaleDone()
	{
		TweenScale tween = GetComponent<TweenScale>();

		tween.ResetToBeginning();

		this.transform.localScale = nextTo;

		switch(mState)
		{
		case SCALE_UP:
			// Only enlargements schedule the shrink, so the chain stops after one ScaleDown.
			StartCoroutine(Delay(3));
			break;

		case SCALE_DOWN:
			break;
		}

		this.transform.localScale = new Vector3(nextTo.x, nextTo.y, 0);
	}

	IEnumerator Delay(float time)
	{
		yield return new WaitForSeconds(time);
		ScaleDown();
	}

	private void Scale(Vector2 from, Vector2 to)
	{
		TweenScale tween = GetComponent<TweenScale>();

		tween.from = from;
		tween.to = to;
		tween.duration = 0.5f;

		// OnScaleDone later snaps the transform to this size.
		nextTo = to;

		tween.PlayForward();
	}

}
