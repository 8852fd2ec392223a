// Stand-in for the iTween tweening package: only what the game's scripts call.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// One tween: a component on the tweened object, advanced by its Update over game time, removed when done.
public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	// the curves the game's scripts name, and the default one
	public enum EaseType { linear, easeInCubic, easeOutQuint, easeOutSine, easeOutExpo, easeOutBounce }

	static readonly List<iTween> tweens = new List<iTween>();

	string kind;
	Hashtable args;
	float time, elapsed;
	LoopType loop;
	EaseType ease;
	bool started, back;
	Vector3[] path;
	Vector3 from, to;
	object fromValue, toValue;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Hash("scale", scale, "time", time), "scale"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	public static void Stop()
	{
		foreach (iTween t in tweens.ToArray())
			t.End();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in tweens.ToArray())
			if (t.gameObject == target)
				t.End();
	}

	// Keys are taken in any letter case. A new tween replaces one of the same kind on the object.
	internal static void Launch(GameObject target, Hashtable args, string kind)
	{
		foreach (iTween t in tweens.ToArray())
			if (t.gameObject == target && t.kind == kind)
				t.End();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args)
			tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		tween.time = System.Convert.ToSingle(tween.Arg("time") ?? 1f);
		tween.elapsed = -System.Convert.ToSingle(tween.Arg("delay") ?? 0f);
		tween.loop = (LoopType)System.Enum.Parse(typeof(LoopType), (tween.Arg("looptype") ?? LoopType.none).ToString(), true);
		tween.ease = (EaseType)System.Enum.Parse(typeof(EaseType), (tween.Arg("easetype") ?? EaseType.easeOutExpo).ToString(), true);
		tweens.Add(tween);
	}

	object Arg(string key) { return args[key]; }

	void End()
	{
		tweens.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void OnDestroy() { tweens.Remove(this); }

	// Reads the start values once the delay is over.
	void Begin()
	{
		switch (kind) {
		case "move":
			path = (Vector3[])Arg("path");
			break;
		case "scale": from = transform.localScale; to = (Vector3)Arg("scale"); break;
		case "punchscale": from = transform.localScale; to = (Vector3)Arg("amount"); break;
		case "shake": from = transform.position; to = (Vector3)Arg("amount"); break;
		case "fade":
			tk2dSprite sprite = GetComponent<tk2dSprite>();
			from.x = sprite != null ? sprite.color.a : GetComponent<Renderer>().material.color.a;
			to.x = System.Convert.ToSingle(Arg("alpha"));
			break;
		case "value": fromValue = Arg("from"); toValue = Arg("to"); break;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < 0)
			return;
		if (!started) {
			started = true;
			Begin();
		}
		float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Apply(back ? 1 - p : p);
		if (p < 1)
			return;
		elapsed = 0;
		if (loop == LoopType.pingPong)
			back = !back;
		if (loop != LoopType.none)
			return;
		End();
		Send("oncomplete", null);
	}

	void Apply(float t)
	{
		float e = Ease(ease, t);
		switch (kind) {
		case "move": transform.position = OnPath(e); break;
		case "scale": transform.localScale = from + (to - from) * e; break;
		case "punchscale": transform.localScale = from + to * Punch(t); break;
		case "shake": transform.position = t < 1 ? from + Vector3.Scale(to, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1 - t) : from; break;
		case "fade":
			float a = from.x + (to.x - from.x) * e;
			tk2dSprite sprite = GetComponent<tk2dSprite>();
			if (sprite != null) {
				Color c = sprite.color;
				c.a = a;
				sprite.color = c;
			}
			Renderer r = GetComponent<Renderer>();
			if (r != null) {
				Color c = r.material.color;
				c.a = a;
				r.material.color = c;
			}
			break;
		case "value": Send("onupdate", Value(e)); return;
		}
		Send("onupdate", null);
	}

	// Interpolates the colour of a ValueTo.
	object Value(float e)
	{
		Color a = (Color)fromValue, b = (Color)toValue;
		return a + (b - a) * e;
	}

	// Sends the callback's method name to its target (default: the tweened object) with its params, or with the given value.
	void Send(string callback, object value)
	{
		string method = Arg(callback) as string;
		if (method == null)
			return;
		object target = Arg(callback + "target");
		((GameObject)(target ?? gameObject)).SendMessage(method, value ?? Arg(callback + "params"), SendMessageOptions.DontRequireReceiver);
	}

	float PathLength()
	{
		float length = 0;
		for (int i = 0; i + 1 < path.Length; ++i)
			length += Vector3.Distance(path[i], path[i + 1]);
		return length;
	}

	// Piecewise-linear along the path by distance; t outside 0..1 extends the first or last segment.
	Vector3 OnPath(float t)
	{
		float d = t * PathLength();
		for (int i = 0; i + 1 < path.Length; ++i) {
			float l = Vector3.Distance(path[i], path[i + 1]);
			if (d <= l || i + 2 == path.Length)
				return l > 0 ? path[i] + (path[i + 1] - path[i]) * (d / l) : path[i + 1];
			d -= l;
		}
		return path[0];
	}

	static float Ease(EaseType type, float t)
	{
		switch (type) {
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutQuint: return 1 - Mathf.Pow(1 - t, 5);
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
		case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		case EaseType.easeOutBounce: return BounceOut(t);
		default: return t;
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1 / 2.75f)
			return 7.5625f * t * t;
		if (t < 2 / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	// A swing out towards the amount, then back and forth, dying down to 0 at the end.
	static float Punch(float t) { return t <= 0 || t >= 1 ? 0 : Mathf.Sin(t * 4 * Mathf.PI) * (1 - t) * (1 - t) * (1 - t); }
}

public static class iTweenExtensions
{
	// Readies an object for tweening: nothing needs preparing in this stand-in.
	public static void Init(this GameObject go) { }

	public static void PunchScale(this GameObject go, Vector3 amount, float time, float delay)
	{
		iTween.Launch(go, iTween.Hash("amount", amount, "time", time, "delay", delay), "punchscale");
	}
}
