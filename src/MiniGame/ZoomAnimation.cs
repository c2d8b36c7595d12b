/*
 * Pulses the object's scale between 1 and 1.5 with its TweenScale, taking 0.3 s for each leg.
 * OnScaleDone moves the loop on, so it must run after every tween ends. The pulsing stops after
 * StopAnim or after 8 seconds, and an upward leg still gets its downward leg, so the object ends
 * at scale 1.
 */
using UnityEngine;

public class ZoomAnimation: MonoBehaviour {

	Vector2 nextTo = new Vector2(1,1);
	const int SCALE_UP = 1;
	const int SCALE_DOWN = 2;

	private int mState;
	private bool mStop;
	private float countTimeToStop;
	private float TIME_STOP = 2*4f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!mStop){
			countTimeToStop+=Time.deltaTime;
			if (countTimeToStop>TIME_STOP){
				mStop = true;
			}
		}
	}

	public void StopAnim(){
		mStop = true;
	}

	public void StartAnim(){
		this.countTimeToStop = 0;

		this.mStop = false;
		this.ScaleUp();
	}

	public void ScaleUp(){
		mState = SCALE_UP;
		this.Scale(new Vector2(1,1),new Vector2(1.5f,1.5f));
	}

	public void ScaleDown(){
		mState = SCALE_DOWN;
		this.Scale(nextTo,new Vector2(1,1));
	}

	/// <summary>
	/// Rewinds the tween and snaps to its target so the next leg starts from an exact scale.
	/// </summary>
	public void OnScaleDone(){
		TweenScale scale = this.GetComponent<TweenScale>();
		scale.ResetToBeginning();
		this.transform.localScale = nextTo;
		if(!mStop){
			switch(mState){
			case SCALE_UP:
				ScaleDown();
				break;
			case SCALE_DOWN:
				ScaleUp();
				break;
			}
		}else
		{
			switch(mState){
			case SCALE_UP:
				ScaleDown();
				break;
			case SCALE_DOWN:
				mStop = true;
				break;
			}
		}
	}

	private void Scale(Vector2 from, Vector2 to){
		TweenScale scale = this.GetComponent<TweenScale>();
		scale.from = from;
		scale.to = to;
		scale.duration = 0.3f;
		nextTo = to;
		scale.PlayForward();
	}
}
