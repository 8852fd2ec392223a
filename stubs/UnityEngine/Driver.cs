// Stand-in for the engine's player loop: scenes, frames, lifecycle calls, input of a frame and records (for the host and the tests only).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Driver
	{
		public const float FrameTime = 1f / 30;
		public static string CurrentScene;
		public static bool QuitRequested;
		public static List<string> AndroidCalls = new List<string>(), GuiLabels = new List<string>(), GuiTextures = new List<string>(), GuiButtons = new List<string>();
		// every error logged (Debug.LogError, exceptions thrown by scripts)
		public static List<string> Errors = new List<string>();
		public static IEnumerable<GameObject> AllObjects => Live().ToList();

		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<(Object obj, float time)> delayed = new List<(Object, float)>();
		internal static int frame;
		static string pendingScene;
		static AsyncOperation pendingOp;
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		public static void AddScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			CurrentScene = name;
			build();
			Flush();
		}
		static void Flush()
		{
			foreach (var d in delayed.Where(d => d.time <= Time.time).ToList()) { delayed.Remove(d); DestroyNow(d.obj); }
			objects.RemoveAll(g => g.destroyed);
		}
		internal static AsyncOperation QueueLoad(string name) { pendingScene = name; return pendingOp = new AsyncOperation(); }

		public static void SetMouse(Vector3 screenPos, bool pressed) { Input.nextPosition = screenPos; Input.nextHeld = pressed; }
		public static void PressKey(KeyCode key) => Input.nextKeys.Add(key);

		// a template: not in any scene (no calls, not found), Instantiate makes live copies
		public static GameObject Prefab(string name) => new GameObject(name) { template = true };

		public static void Step(int frames = 1)
		{
			for (int n = 0; n < frames; n++)
			{
				frame++;
				// Each frame advances by the fixed FrameTime, scaled by timeScale, so every step
				// lasts exactly 1/30 s in this stub, unlike Unity, where deltaTime is the measured
				// length of the last frame.
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.time = (float)(Time.t += Time.deltaTime);
				// The unscaled clock also moves by FrameTime per step rather than by wall-clock
				// time, unlike Unity's realtimeSinceStartup, which reads real elapsed time.
				Time.realtimeSinceStartup = (float)(Time.rt += FrameTime);
				Input.BeginFrame();
				foreach (MonoBehaviour mb in Scripts(false)) { if (!Usable(mb) || mb.started) continue; mb.started = true; if (mb.Call("Start") is System.Collections.IEnumerator e) mb.StartCoroutine(e); }
				// Step calls only Update here, while Unity also calls LateUpdate every frame and
				// FixedUpdate on each physics step; this loop calls neither.
				foreach (MonoBehaviour mb in Scripts(true)) if (Usable(mb)) mb.Call("Update");
				foreach (Coroutine c in routines.ToList()) if (!c.done && c.Ready) c.Resume();
				routines.RemoveAll(c => c.done);
				foreach (Invocation i in invokes.ToList())
				{
					if (i.due > Time.time || !invokes.Contains(i)) continue;
					if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
					MethodInfo m = Method(i.owner.GetType(), i.method, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.method + " couldn't be called.");
					else Run(() => m.Invoke(i.owner, null), i.owner);
				}
				GUI.BeginFrame();
				// OnGUI runs once per step in this stub, unlike Unity, which calls it several
				// times per frame, once for each GUI event such as layout, repaint and input.
				foreach (MonoBehaviour mb in Scripts(true)) if (Usable(mb)) mb.Call("OnGUI");
				Flush();
				if (pendingScene != null)
				{
					string s = pendingScene; AsyncOperation op = pendingOp;
					pendingScene = null;
					LoadScene(s);
					op.isDone = true;
				}
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in Live()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); routines.Clear(); invokes.Clear(); delayed.Clear();
			AndroidCalls.Clear(); GuiLabels.Clear(); GuiTextures.Clear(); GuiButtons.Clear(); Errors.Clear();
			CurrentScene = pendingScene = null; QuitRequested = false; frame = 0;
			Time.time = Time.realtimeSinceStartup = 0; Time.t = Time.rt = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
			Input.Clear(); PlayerPrefs.prefs = null; Resources.cache.Clear(); GUI.skin = null; GUI.depth = 0;
		}

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.Live);
		// running scripts: started ones for Update/LateUpdate/OnGUI, not yet started ones for Start
		static List<MonoBehaviour> Scripts(bool started) => objects.ToList().Where(g => g.Running)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled && mb.started == started).ToList();
		static bool Usable(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.Running;

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
			if (mb.enabled && !mb.destroyed && mb.go.Running) mb.Call("OnEnable");
		}

		// called after activeSelf, parent or template state changed: Awake/OnEnable or OnDisable along the subtree
		internal static void Changed(GameObject g, bool was)
		{
			bool now = g.Running;
			if (now == was) return;
			foreach (GameObject x in Tree(g, true))
				foreach (MonoBehaviour mb in x.components.OfType<MonoBehaviour>().ToList())
					if (now) Wake(mb);
					else if (mb.awoken)
					{
						if (mb.enabled) mb.Call("OnDisable");
						foreach (Coroutine c in routines.Where(c => c.owner == (object)mb)) c.done = true;
					}
		}
		static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
		{
			yield return g;
			foreach (Transform t in g.transform)
				if (!activeOnly || t.gameObject.activeSelf)
					foreach (GameObject x in Tree(t.gameObject, activeOnly)) yield return x;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour mb) Kill(mb, c.go.Running);
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else if (obj is GameObject || obj is Transform)
			{
				GameObject g = obj as GameObject ?? ((Transform)obj).gameObject;
				List<GameObject> all = Tree(g, false).ToList();
				foreach (GameObject x in all) foreach (MonoBehaviour mb in x.components.OfType<MonoBehaviour>().ToList()) Kill(mb, x.Running);
				g.transform.parent?.children.Remove(g.transform);
				foreach (GameObject x in all) { x.destroyed = true; foreach (Component k in x.components) k.destroyed = true; }
			}
			else obj.destroyed = true;
		}
		static void Kill(MonoBehaviour mb, bool running)
		{
			if (!mb.awoken || mb.destroyed) return;
			if (running && mb.enabled) mb.Call("OnDisable");
			mb.Call("OnDestroy");
			foreach (Coroutine c in routines.Where(c => c.owner == (object)mb)) c.done = true;
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		// a method of that name on the class or its bases, any access; prefers the given parameter count
		internal static MethodInfo Method(Type t, string name, int args)
		{
			if (methods.TryGetValue((t, name, args), out MethodInfo m)) return m;
			var all = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				all.AddRange(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name && mi.GetParameters().Length <= 1));
			return methods[(t, name, args)] = all.FirstOrDefault(mi => mi.GetParameters().Length == args) ?? all.FirstOrDefault();
		}

		// script calls: an exception is logged and the frame goes on, as in the engine
		internal static T Run<T>(Func<T> f, Object context)
		{
			try { return f(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + context?.name + ")\n" + e.StackTrace);
				return default;
			}
		}
	}
}
