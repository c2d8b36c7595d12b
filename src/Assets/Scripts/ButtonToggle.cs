using UnityEngine;

public delegate void ButtonToggleCallback(object tag);

// A tab button (help topics, top lists per game): a click calls back with its tag; the owner then turns
// the clicked tab on and the others off.
public class ButtonToggle : MonoBehaviour
{
	public object mTag;
	public ButtonToggleCallback callback;
	public string spriteOn = "tab-active";
	public string spriteOff = "tab-nomal";
	public bool isOn;

	public void SetSprite(string on, string off, ButtonToggleCallback cb, object tag)
	{
		spriteOn = on;
		spriteOff = off;
		SetSprite(cb, tag);
	}

	public void SetSprite(ButtonToggleCallback cb, object tag)
	{
		callback = cb;
		mTag = tag;
		SetOff();
	}

	public void SetName(string name)
	{
		transform.Find("Label").GetComponent<UILabel>().text = name;
	}

	public void SetPostion(Vector2 vector)
	{
		transform.localPosition = vector;
	}

	public void SetOn()
	{
		isOn = true;
		GetComponent<UISprite>().spriteName = spriteOn;
	}

	public void SetOff()
	{
		isOn = false;
		GetComponent<UISprite>().spriteName = spriteOff;
	}

	void OnClick()
	{
		if (callback != null)
		{
			callback(mTag);
		}
	}
}
