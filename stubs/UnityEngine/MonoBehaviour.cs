// Stand-in for the engine's MonoBehaviour, coroutines, Invoke and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	/// <summary>
	/// Progress here is only 0 or 1, unlike Unity, where it climbs through values between 0 and 1
	/// while the load runs.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone; public float progress => isDone ? 1 : 0; }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		// runs until the next yield that waits; false when finished
		internal void Resume()
		{
			while (stack.Count > 0)
			{
				IEnumerator e = stack.Peek();
				bool more = false;
				// an exception ends the whole coroutine, as in the engine
				if (!Driver.Run(() => more = e.MoveNext() || true, owner)) done = true;
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y;
				frame = Driver.frame;
				if (y is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
		internal bool Ready => wait switch
		{
			WaitForSeconds _ => Time.time >= until && Driver.frame > frame,
			AsyncOperation op => op.isDone,
			Coroutine c => c.done,
			_ => Driver.frame > frame,
		};
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		internal object Call(string method) { MethodInfo m = Driver.Method(GetType(), method, 0); return m == null ? null : Driver.Run(() => m.Invoke(this, null), this); }

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
		public Coroutine StartCoroutine(string method, object value = null)
		{
			MethodInfo m = Driver.Method(GetType(), method, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), method);
		}
		Coroutine Begin(IEnumerator routine, string method)
		{
			if (!go.Running) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Driver.routines.Add(c);
			c.Resume();
			return c;
		}

		public void InvokeRepeating(string method, float time, float repeatRate) => Driver.invokes.Add(new Driver.Invocation { owner = this, method = method, due = Time.time + time, rate = repeatRate });
	}
}
