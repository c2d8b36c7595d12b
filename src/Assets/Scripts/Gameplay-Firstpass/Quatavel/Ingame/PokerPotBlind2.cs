/*
 * Displays a pot amount beside a chip icon, flies it to a destination, and then destroys the
 * object. Move hooks OnDone onto the tween's finish event, so each moved instance is consumed by
 * its own animation. The chip sprite is swapped whenever the current game code contains "vip".
 */
using UnityEngine;


public class PokerPotBlind2 : MonoBehaviour {
	public long mKoin;
	
	public void SetKoin(long koin) {
		mKoin = koin;
		string koinStr = BemUtil.FormatCurrency(mKoin);
		transform.Find("LabelKoin").GetComponent<UILabel>().text = koinStr;
		
		string gameCode = BemContext.GetInstance().mInfo.currentGameCode;
		if (gameCode.Contains("vip")) {
			transform.Find("SpriteChip").GetComponent<UISprite>().spriteName = "home_icon_chip";
		}
	}
	
	public void Move(Vector2 from, Vector2 to, float duration) {
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		EventDelegate.Add(tp.onFinished, OnDone);
		// The transform is set to the destination before the tween starts, and the tween then
		// drives the visible motion from `from`.
		transform.localPosition = new Vector3(to.x , to.y , 0);
		tp.PlayForward();
	}
	
	/// <summary>
	/// Every move through this overload lasts a fixed 0.5 s, whatever the distance.
	/// </summary>
	public void Move(Vector2 from, Vector2 to) {
		float duration = 0.5f;
		Move(from, to, duration);
	}
	
	public void MoveTo(Vector2 to) {
		Move(transform.localPosition, to);
	}
	
	public void AddKoin(long koin) {
		SetKoin(mKoin + koin);
	}
	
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
	
	/// <summary>
	/// Replaces the label text without touching mKoin, so a later AddKoin still adds to the last
	/// number set through SetKoin.
	/// </summary>
	public void setString(string str){
		transform.Find("LabelKoin").GetComponent<UILabel>().text = str;
	}
	
	public void OnDone(){
		Debug.LogError ("-----onDone");
		Destroy(gameObject);
	}
}
