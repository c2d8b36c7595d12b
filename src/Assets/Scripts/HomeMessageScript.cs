/*
 * Scrolls queued lines right to left across one label, one line at a time, and cycles back to the
 * first line after the last. The first AddMessage starts the loop.
 */
using UnityEngine;
using System.Collections.Generic;

// The lobby's ticker on "HomeMessageBox": the lines of GetHomeMessage (3550) run across one label, one after another.
public class HomeMessageScript : MonoBehaviour
{
	public GameObject goLabel;
	public float width = 800f;
	public float speed = 100f;

	private List<string> mLstMessage = new List<string>();
	/// <summary>
	/// -1 means no line has been shown yet; while it stays -1, Update does nothing.
	/// </summary>
	private int mIndex = -1;

	public void AddMessage(List<string> lstMessage)
	{
		mLstMessage.AddRange(lstMessage);
		if (mIndex < 0)
		{
			ShowNext();
		}
	}

	private void ShowNext()
	{
		if (mLstMessage.Count == 0)
		{
			return;
		}
		// From -1 the first call lands on 0, and after the last line it wraps back to 0.
		mIndex = (mIndex + 1) % mLstMessage.Count;
		goLabel.GetComponent<UILabel>().text = mLstMessage[mIndex];
		goLabel.transform.localPosition = new Vector3(width / 2, 0, 0);
	}

	void Update()
	{
		if (mIndex < 0)
		{
			return;
		}
		Vector3 pos = goLabel.transform.localPosition;
		pos.x -= speed * Time.deltaTime;
		goLabel.transform.localPosition = pos;
		// With width 800, the label starts at x 400; a label 300 wide is replaced below -700,
		// after 1100 units, which is 11 s at speed 100.
		if (pos.x < -width / 2 - goLabel.GetComponent<UILabel>().width)
		{
			ShowNext();
		}
	}
}
