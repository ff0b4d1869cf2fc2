// Stand-in for the engine's MonoBehaviour and coroutines (StartCoroutine, StopCoroutine, the yield instructions).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		/// <summary>Runs the body at once up to its first yield, then each frame as its yield says.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		/// <summary>Calls the no-argument method of that name and runs the enumerator it returns.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return m.Invoke(m.IsStatic ? null : this, null) is IEnumerator e ? StartCoroutine(e, methodName) : null;
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (gameObject != null && !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, root = routine, methodName = methodName };
			c.stack.Push(routine);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>Stops the coroutines running that enumerator; starting it again resumes it where it was.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineHost.coroutines)
				if (c.owner == this && c.root == routine) c.done = true;
		}

		/// <summary>Stops only the coroutines started by that method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines)
				if (c.owner == this && c.methodName == methodName) c.done = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		internal bool OwnerAlive => !owner.destroyed && (owner.gameObject == null || owner.gameObject.activeInHierarchy);

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame >= EngineHost.tick) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time + 1e-4 >= until;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		/// <summary>Runs the coroutine to its next yield; a nested enumerator runs inside it until it ends.</summary>
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e)
				{
					Debug.LogError("coroutine failed: " + e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
				wait = top.Current;
				frame = EngineHost.tick;
				if (wait is WaitForSeconds ws) until = Time.time + ws.seconds;
				return;
			}
		}
	}
}
