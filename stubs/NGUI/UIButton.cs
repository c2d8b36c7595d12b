// Stand-in for NGUI's input controls: UIButton, UIInput, UIProgressBar, UISlider and UIPopupList keep their values and fire their EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	// NGUI shows the new normal sprite on the button's own sprite
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	public UILabel label;   // shows the value, as NGUI's input does

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			// NGUI shows the value in the input's label, by convention its child "Label".
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child.name == "Label" && child.GetComponent<UILabel>() != null) child.GetComponent<UILabel>().text = value;
			}
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	public string text { get { return value; } set { this.value = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	// as NGUI: a bar runs its onChange once when it starts
	protected void Start()
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	// as NGUI: a list with nothing chosen starts on its first item
	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
	}
}
