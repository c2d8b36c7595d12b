// Stand-in for NGUI's EventDelegate: a callback (delegate, or target script + method name) kept in the lists that widgets fire;
// serialized as in NGUI (target and method name), so a prefab's lists are copied with it onto the instance's scripts.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; mTarget = call == null ? null : call.Target as MonoBehaviour; mMethodName = call == null ? null : call.Method.Name; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) { Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()"); return false; }
		m.Invoke(mTarget, null);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (mCallback != null && other.mCallback != null) return mCallback.Equals(other.mCallback);
		return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
	}

	public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				// the callback may have changed the list
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list) if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}
}
