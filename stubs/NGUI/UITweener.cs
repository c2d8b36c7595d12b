// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha): they run with Time in Update, set their value and fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mFactor;
	List<EventDelegate> mTemp;

	// a tween added in code starts from where its object is, as one set up in the editor does
	protected virtual void Awake() { SetStartToCurrentValue(); SetEndToCurrentValue(); }

	protected virtual void Start() { Update(); }

	protected void Update()
	{
		// NGUI tweens ignore the time scale by default; a (re)started tween first shows its start
		float delta = mStarted ? Time.unscaledDeltaTime : 0f;
		mStarted = true;

		mFactor += duration > 0f ? delta / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				// callbacks run from a copy, so one may remove itself or add a new one
				mTemp = onFinished;
				onFinished = new List<EventDelegate>();
				try { EventDelegate.Execute(mTemp); }
				finally
				{
					foreach (EventDelegate ed in mTemp) if (ed != null && !onFinished.Contains(ed)) onFinished.Add(ed);
					mTemp = null;
					current = before;
				}
			}
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	public void PlayForward()
	{
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(mFactor, false);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null) onFinished.Remove(del);
		if (mTemp != null) mTemp.Remove(del);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
	protected abstract void SetStartToCurrentValue();
	protected abstract void SetEndToCurrentValue();

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
	protected override void SetStartToCurrentValue() { from = value; }
	protected override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
	protected override void SetStartToCurrentValue() { from = value; }
	protected override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(from * (1f - f) + to * f); }
	protected override void SetStartToCurrentValue() { from = value.eulerAngles; }
	protected override void SetEndToCurrentValue() { to = value.eulerAngles; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	// the widget or panel of this object or, failing that, of a child (NGUI's UIRect); without one the value is only kept
	UIRect rect { get { UIRect[] rects = GetComponentsInChildren<UIRect>(); return rects.Length > 0 ? rects[0] : null; } }

	public float value
	{
		get { UIRect r = rect; return r != null ? r.alpha : mAlpha; }
		set { mAlpha = value; UIRect r = rect; if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
	protected override void SetStartToCurrentValue() { from = value; }
	protected override void SetEndToCurrentValue() { to = value; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
