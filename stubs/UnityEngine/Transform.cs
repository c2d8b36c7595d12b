// Stand-in for UnityEngine.Transform: hierarchy and plain local values (position = parent position + localPosition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal Transform() { }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (p != null && p.gameObject.asset) gameObject.asset = true;
			Player.Activate(gameObject);
		}

		public Vector3 position
		{
			// Unlike Unity, which applies the parent's rotation and scale to localPosition, this
			// stub adds only the parent's position, so a rotated or scaled parent gives different
			// world positions here.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
			return false;
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		// Path of child names; on a placeholder, a missing child is made (as a placeholder).
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null)
				{
					if (!t.gameObject.placeholder || destroyed) return null;
					next = Placeholders.Child(t, part);
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
