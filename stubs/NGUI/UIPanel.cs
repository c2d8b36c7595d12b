// Stand-in for NGUI's UIPanel, UIScrollView, SpringPanel and UIAnchor: they keep their state; nothing is drawn, clipped or dragged.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	[SerializeField] float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// the panels of these scenes do not clip, so they see the whole screen
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// NGUI moves the content back to its start; the stand-in has no dragged content to move
	public void ResetPosition() { }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	// NGUI springs the panel there over a few frames; the stand-in puts it there at once
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		go.transform.localPosition = pos;
		return sp;
	}
}

public class UIAnchor : MonoBehaviour
{
}
