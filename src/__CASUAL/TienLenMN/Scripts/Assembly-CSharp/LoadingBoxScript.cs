/*
 * Loading popup that closes itself once TIME_TO_LIVE seconds have built up in Update.
 * StartDelayShowLoading resets that counter and starts a coroutine that hides the title,
 * background and spinner for the given delay and then shows them. The delay counts toward the
 * lifetime: a 1 s delay leaves about 2 s visible.
 */
using UnityEngine;
using System.Collections;

public class LoadingBoxScript : PopupBase
{
	private const float TIME_TO_LIVE = 3f;
	private float liveTime;
	
	public void Start ()
	{
		liveTime=0;
	}

	public void StartDelayShowLoading(float secondDelay)
	{
		liveTime = 0;
		StartCoroutine (DelayShow (secondDelay));
	}

	IEnumerator DelayShow(float secondDelay)
	{
		GameObject goTitle = transform.Find ("Box/LabelTitle").gameObject;
		GameObject goBgr = transform.Find ("Box/SpriteBgr").gameObject;
		GameObject goLoading = transform.Find ("Box/SpriteLoading").gameObject;
		
		goLoading.SetActive (false);
		goTitle.SetActive (false);
		goBgr.SetActive (false);
	
		// Everything stays hidden until the delay ends, so very short waits never show a loader.
		yield return new WaitForSeconds (secondDelay);
		goLoading.SetActive (true);
		goTitle.SetActive (true);
		goBgr.SetActive (true);
	}


	void Update() 
	{
		// Time.deltaTime adds up the real time each frame; once the total passes 3 s, the box
		// closes.
		liveTime += Time.deltaTime;
		if (liveTime  > TIME_TO_LIVE) {
			CloseLoadingBox();
		}
	}

	public void CloseLoadingBox()
	{
		ClosePopup ();
	}

	public void SetMessage(string msg)
	{
		GameObject tfTitle = transform.Find ("Box/LabelTitle").gameObject;
		if (tfTitle != null) {
			UILabel lbTitle = tfTitle.GetComponent<UILabel>();
			lbTitle.text = msg;
		}
	}
}
