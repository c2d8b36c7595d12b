/*
 * Yes/No popup. SetBoxContent stores the box id and the callback, then writes the content, and
 * optionally the title, into labels that it finds by name. Each button closes the popup first and
 * then reports its answer through callbackConfirmResult, together with the stored id.
 */
using UnityEngine;

public class ConfirmBoxScript : PopupBase
{
	private ConfirmBoxCallback callback;
	/// <summary>
	/// -1 means the box was opened without an id, which is what the two-argument SetBoxContent
	/// passes.
	/// </summary>
	private int boxId = -1;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ButtonNoClick()
	{
		ClosePopup ();
		// A null callback is allowed: the box just closes without reporting anything.
		if (callback != null) {
			callback.callbackConfirmResult(boxId,false);
		}
	}

	public void ButtonYesClick()
	{
		ClosePopup ();
		if (callback != null) {
			callback.callbackConfirmResult(boxId,true);
		}
	}

	public void SetBoxContent(ConfirmBoxCallback callback, string content)
	{
		SetBoxContent (-1, callback, content);
	}

	public void SetBoxContent(int boxId,ConfirmBoxCallback callback, string content)
	{
		this.boxId = boxId;
		this.callback = callback;
		// GameObject.Find searches the whole scene, not only this popup, so it returns the first
		// active object with this name.
		UILabel label = GameObject.Find ("LabelContent").GetComponent<UILabel> ();
		label.text = content;
	}

	public void SetBoxContent(int boxId,ConfirmBoxCallback callback, string content , string title)
	{
		this.boxId = boxId;
		this.callback = callback;
		UILabel label = GameObject.Find ("LabelContent").GetComponent<UILabel> ();
		label.text = content;
		
		UILabel labeltitle = GameObject.Find ("LabelTitle").GetComponent<UILabel> ();
		labeltitle.text = title;
	}
}
