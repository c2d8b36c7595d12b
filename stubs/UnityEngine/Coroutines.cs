// Stand-in for Unity's coroutine scheduler and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Start runs a routine to its first yield; each Step call resumes the listed coroutines whose
	/// yielded wait has ended.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator Routine;
		internal string MethodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, Routine = routine, MethodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && which(c)) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested.
		static void Advance(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.steppedFrame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine other) return other.done;
			return true;
		}

		public static void Step(bool endOfFrame)
		{
			// Coroutines stay listed here after their owner's game object is deactivated or
			// destroyed, unlike Unity, which stops them then.
			foreach (Coroutine c in running.ToArray())
				if (!c.done && Ready(c, endOfFrame)) Advance(c);
		}
	}
}
