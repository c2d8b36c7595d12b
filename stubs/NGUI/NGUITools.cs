// Stand-in for NGUI's NGUITools: AddChild puts a new object, or a copy of a prefab, under a parent.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null) Attach(go.transform, parent.transform);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go == null) return null;
		go.name = prefab.name;
		if (parent != null) Attach(go.transform, parent.transform);
		return go;
	}

	static void Attach(Transform t, Transform parent)
	{
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}
}
