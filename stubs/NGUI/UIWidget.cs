// Stand-in for NGUI's widgets: UIRect, UIWidget and the drawn kinds (UILabel, UISprite, UITexture, UI2DSprite). They keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint rightAnchor = new AnchorPoint();

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	/// <summary>
	/// A plain field in this stub, so values outside 0 to 1 stay as set; NGUI's setter clamps them.
	/// </summary>
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
