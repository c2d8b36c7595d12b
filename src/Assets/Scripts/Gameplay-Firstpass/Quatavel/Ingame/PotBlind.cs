/*
 * Shows a pot amount with a chip icon and gives every amount change a short scale pop. SetKoin,
 * and through it AddKoin, formats the label, swaps the chip sprite for "vip" game codes and then
 * calls ScaleOn.
 */
using UnityEngine;

public class PotBlind : MonoBehaviour {
	public long mKoin;
	
	public void SetKoin(long koin) {
		mKoin = koin;
		string koinStr = BemUtil.FormatCurrency(mKoin);
		transform.Find("LabelKoin").GetComponent<UILabel>().text = koinStr;
		
		string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
		if (gameCode.Contains("vip")) {
			transform.Find("SpriteChip").GetComponent<UISprite>().spriteName = "home_icon_chip";
		}
		
		ScaleOn();
	}
	
	public void AddKoin(long koin) {
		SetKoin(mKoin + koin);
	}
	
	public void SetPostion(Vector2 pos) {
		float chipWidth = transform.Find("SpriteChip").GetComponent<UISprite>().width;
		transform.localPosition = new Vector2(pos.x + chipWidth / 4, pos.y);
	}
	
	/// <summary>
	/// The width adds half the chip width to the background sprite, which matches the quarter-width
	/// shift that SetPostion applies.
	/// </summary>
	public Vector2 GetSize() {
		float chipWidth = transform.Find("SpriteChip").GetComponent<UISprite>().width;
		float width = GetComponent<UISprite>().width + chipWidth / 2;
		
		float height =	GetComponent<UISprite>().height;
		return new Vector2(width, height);
	}

	public void ScaleOn(){
		TweenScale tw = GetComponent<TweenScale>();
		// Rewinding first lets a new change restart the pop even if the previous one is still
		// playing. The object shrinks from 1.5x to normal size over 0.2 s.
		tw.ResetToBeginning();
		tw.from = new Vector3(1.5f, 1.5f, 1.5f);
		tw.to = new Vector3(1.0f, 1.0f, 1.0f);
		tw.duration = 0.2f;
		tw.PlayForward();
	}

	public void OnScaleDone(){
	}
}
