/*
 * Shows a pot amount as a formatted label beside a chip sprite, and slides it with a TweenPosition
 * whose duration grows with distance. Move stores the target in nextTo. OnTranslateDone, when
 * called after the tween, rewinds the tween and snaps the object onto that stored target.
 */
using UnityEngine;

public class PokerPotBlind : MonoBehaviour {
	public long mKoin;
	private Vector2 nextTo;
	
	public void SetKoin(long koin) {
		mKoin = koin;
		string koinStr = BemUtil.FormatCurrency(mKoin);
		transform.Find("LabelKoin").GetComponent<UILabel>().text = koinStr;
	}
	
	public void AddKoin(long koin) {
		SetKoin(mKoin + koin);
	}
	
	/// <summary>
	/// Shifts the object right by a quarter of the chip width, so with a 40-wide chip, pos (100, 0)
	/// lands at (110, 0).
	/// </summary>
	public void SetPostion(Vector2 pos) {
		float chipWidth = transform.Find("SpriteChip").GetComponent<UISprite>().width;
		transform.localPosition = new Vector2(pos.x + chipWidth / 4, pos.y);
	}
	
	public Vector2 GetSize() {
		float chipWidth = transform.Find("SpriteChip").GetComponent<UISprite>().width;
		float width = GetComponent<UISprite>().width + chipWidth / 2;
		
		float height =	GetComponent<UISprite>().height;
		return new Vector2(width, height);
	}
	
	public void MoveTo(Vector2 to) {
		Move(transform.localPosition, to);
	}
	
	/// <summary>
	/// The duration comes in tiers: under 120 units takes 0.3 s, under 320 takes 0.4 s, and
	/// anything farther takes 0.5 s. A 200-unit move therefore takes 0.4 s.
	/// </summary>
	public void Move(Vector2 from, Vector2 to) {
		float distance = Vector2.Distance(from, to);
		float duration = 0.5f;
		if (distance < 120) {
			duration = 0.3f;
		}
		else if (distance < 320) {
			duration = 0.4f;
		}
		
		Move(from, to, duration);
	}
	
	public void Move(Vector2 from, Vector2 to, float duration) {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		nextTo = to;
		tp.PlayForward();
	}
	
	public void OnTranslateDone() {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
	}
}
