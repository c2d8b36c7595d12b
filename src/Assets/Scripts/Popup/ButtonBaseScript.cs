using UnityEngine;

// A list cell or action button: an id, a tag, a label and background, focus and enabled state; a click goes to its callback.
public class ButtonBaseScript : MonoBehaviour
{
	public int buttonId;
	public object mTag;
	public ButtonBaseCallback callback;
	public bool enable = true;

	public void SetPostion(Vector2 pos)
	{
		transform.localPosition = pos;
	}

	public void SetLabel(string text)
	{
		transform.Find("Label").GetComponent<UILabel>().text = text;
	}

	// The button's own picture (game icons in the lobby, card issuers).
	public void SetSprite(string spriteName)
	{
		GetComponent<UISprite>().spriteName = spriteName;
	}

	public void SetBackground(string spriteName)
	{
		transform.Find("Background").GetComponent<UISprite>().spriteName = spriteName;
	}

	public void SetEnable(bool enable)
	{
		this.enable = enable;
	}

	public void SetFocus(bool focus)
	{
		transform.Find("SpriteFocus").gameObject.SetActive(focus);
	}

	void OnClick()
	{
		if (enable && callback != null)
		{
			callback.buttonClick(gameObject);
		}
	}
}
