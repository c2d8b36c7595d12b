// Stand-in for NGUI's UICamera and UIEventListener: Notify sends an event (OnClick, OnPress, OnDrag, ...) to every script of an object, as a tap does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();

	// the camera of the first event-handling UICamera, as in NGUI; the scene's main camera when there is none
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in list)
				if (uc != null && uc.enabled)
				{
					Camera cam = uc.GetComponent<Camera>();
					if (cam != null) return cam;
				}
			return Camera.main;
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	static int mNotifying;

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying > 10 || go == null || !go.activeInHierarchy) return;
		++mNotifying;
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
		finally { --mNotifying; }
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
