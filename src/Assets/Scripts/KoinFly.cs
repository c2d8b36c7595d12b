/*
 * Moves a coin object with its TweenPosition component and can destroy it afterwards. The Move
 * overloads all end in the from/to version, which sets up and plays the tween; onTranslateDone
 * then resets the tween, snaps the object to the stored target and destroys it when mDestroy is
 * set.
 */
using UnityEngine;
using System.Collections;

public class KoinFly : MonoBehaviour
{
	public int mFromPlayerIndex = -1;
	public int mXocdia = -1;
	public int mKoinType = -1;
	public bool mDestroy = false;

	private Vector2 nextTo;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void Move (Vector2 to, float duration, bool destroy)
	{
		mDestroy = destroy;
		Move (to, duration);
	}

	public void Move(Vector2 to, float duration)
	{
		Vector2 currentPos = gameObject.transform.localPosition;
		Vector2 from = new Vector2(currentPos.x, currentPos.y);
		Move (from, to, duration);
	}

	public void Move(Vector2 from, Vector2 to, float duration)
	{
		// tween position
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		tweenPos.from = from;
		tweenPos.to = to;
		tweenPos.duration = duration;
		// Saved so onTranslateDone can place the object exactly at the end point.
		nextTo = to;
		tweenPos.PlayForward();

	}

	public void DestroyDelay(float delay)
	{
		StartCoroutine (DestroyDelayTime (delay));
	}

	public IEnumerator DestroyDelayTime(float delay)
	{
		yield return new WaitForSeconds (delay);
		Destroy (gameObject);
	}

	public void onTranslateDone()
	{
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		tweenPos.ResetToBeginning();
		
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);

		if (mDestroy)
			Destroy (gameObject);
	}
}
