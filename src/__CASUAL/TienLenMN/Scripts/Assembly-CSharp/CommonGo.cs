/*
 * Moves this object to a local position by driving its TweenPosition component. Overloads without
 * a duration pick one from the travel distance. TranslateDone rewinds the tween and places the
 * object exactly on the last target, which is kept in nextTo.
 */
using UnityEngine;

public class CommonGo : MonoBehaviour
{
	Vector2 nextTo;

	public void MoveTo(Vector2 to, float duration)
	{
		Move (transform.localPosition, to, duration);
	}

	public void MoveTo(Vector2 to)
	{
		Move(transform.localPosition, to);
	}

	public void Move(Vector2 from, Vector2 to)
	{
		float distance = Vector2.Distance(from, to);

		float duration = 0.4f;
		// 232/2 is integer division, giving 116: a distance of 100 takes 0.2 s, 200 takes 0.3 s,
		// and 300 takes 0.4 s.
		if (distance < 232/2) {
			duration = 0.2f;
		} else if (distance < 232) {
			duration = 0.3f;
		}

		Move(from, to, duration);
	}

	public void Move(Vector2 from, Vector2 to, float duration)
	{
		TweenPosition tween = this.GetComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;

		// Kept so that TranslateDone can snap to this target after the tween is rewound.
		nextTo = to;
		tween.PlayForward();
	}

	public void TranslateDone()
	{
		TweenPosition tween = this.GetComponent<TweenPosition>();
		tween.ResetToBeginning();
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
	}
}
