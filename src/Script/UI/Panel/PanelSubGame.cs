/*
 * A message panel that shows text in a child label, slides via a position tween, and runs an
 * optional callback when closed.
 */
using com.alvibex.IAP;
using bem.proto;
using com.bemxh.util;
using com.bemxh.proto;
using com.oh.processor;
using ExitGames.Client.Photon;
using UnityEngine;

public class PanelSubGame : MonoBehaviour
{
	/// <summary>
	/// Set by SetMessage and run by CloseMessageBox; null when no callback was given.
	/// </summary>
	EventDelegate mBoxCloseCallback;
	
	// Use this for initialization 
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void CloseMessageBox()
	{
		Debug.Log ("--------close panel sub game");
		// Destroy takes effect at frame end, so the callback below still runs.
		Destroy (gameObject);
		if (mBoxCloseCallback != null) {
			mBoxCloseCallback.Execute();
		}
	}
	
	public void Move(Vector2 from, Vector2 to, float duration)
	{
		TweenPosition tweenPos = GetComponent<TweenPosition>();
		tweenPos.from = from;
		tweenPos.to = to;
		tweenPos.duration = duration;
		tweenPos.PlayForward ();
	}
	
	public void SetMessage(string content)
	{
		SetMessage (content, null);	
	}
	
	public void SetMessage(string content, EventDelegate callback)
	{
		// Expects a child named LabelContent carrying a UILabel.
		UILabel lb = transform.Find ("LabelContent").gameObject.GetComponent<UILabel> ();
		lb.text = content;
		mBoxCloseCallback = callback;
	}
}
