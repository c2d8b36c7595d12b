using UnityEngine;

// A chat sticker ("Action/<id>" prefab): flies from the sender's avatar to the target's, then goes away.
public class ActionFunnyScript : MonoBehaviour
{
	public void MoveTo(Vector2 to)
	{
		TweenPosition tween = UITweener.Begin<TweenPosition>(gameObject, 0.8f);
		tween.from = transform.localPosition;
		tween.to = to;
		Destroy(gameObject, 2f);
	}
}
