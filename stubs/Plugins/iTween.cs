// Stand-in for iTween, the tween library: the calls, Hashtable keys and enums the game uses.
// Each call adds an iTween component to the tweened object; the engine's frame loop runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInBack, easeOutBack, easeInOutElastic, easeOutSine }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Scale, Rotate, Fade, Shake, Value }

	Kind kind;
	Hashtable args;
	EaseType? ease; // null: iTween's default ease (out expo)
	LoopType loopType;
	float time, delay, clock;
	bool local, realTime, begun, done, back;
	Vector3 from, to, shake;
	Vector3[] path;
	float valueFrom, valueTo;
	Action<float> fade;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	// Ends the object's tweens where they are, with no callback.
	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) t.End();
	}

	static void Launch(GameObject target, Hashtable h, Kind kind) {
		Hashtable a = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in h) a[e.Key] = e.Value;
		// A tween of the same kind replaces the running one, unless it is the very same tween
		// (callers that start it every frame keep the one that runs).
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.done || old.kind != kind) continue;
			if (Same(old.args, a)) return;
			old.End();
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.time = t.F("time", 1f);
		t.delay = t.F("delay", 0f);
		t.local = a["islocal"] is bool l && l;
		t.realTime = a["ignoretimescale"] is bool r && r;
		t.loopType = a["looptype"] is LoopType lt ? lt : LoopType.none;
		object ease = a["easetype"];
		if (ease is EaseType et) t.ease = et;
		else if (ease is string s && Enum.TryParse(s, true, out EaseType parsed)) t.ease = parsed;
	}

	static bool Same(Hashtable x, Hashtable y) {
		if (x == null || x.Count != y.Count) return false;
		foreach (DictionaryEntry e in x) if (!Equals(e.Value, y[e.Key])) return false;
		return true;
	}

	float F(string key, float def) {
		object o = args[key];
		return o == null ? def : Convert.ToSingle(o);
	}

	void End() {
		done = true;
		Destroy(this);
	}

	void Update() {
		if (done || args == null) return;
		// Tweens that ignore the time scale run on real time; the others stand still at timeScale 0.
		clock += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (clock < delay) return;
		if (!begun) {
			begun = true;
			Begin();
		}
		float p = time > 0 ? Mathf.Clamp01((clock - delay) / time) : 1f;
		Apply(back ? 1f - p : p);
		if (p < 1f) return;
		if (loopType == LoopType.none) {
			End();
			Send("oncomplete", args["oncompleteparams"]);
			return;
		}
		clock = delay;
		if (loopType == LoopType.pingPong) back = !back;
	}

	// Reads the start and target values when the tween starts (after its delay).
	void Begin() {
		switch (kind) {
		case Kind.Scale: from = transform.localScale; break;
		case Kind.Rotate: from = transform.eulerAngles; break;
		default: from = Pos(); break;
		}
		Vector3 v = kind == Kind.MoveBy || kind == Kind.Shake ? Vector3.zero : from;
		v = new Vector3(F("x", v.x), F("y", v.y), F("z", v.z));
		to = kind == Kind.MoveBy ? from + v : v;

		if (kind == Kind.Move && args["path"] != null) {
			List<Vector3> nodes = new List<Vector3>();
			// movetopath (default true): first move from where the object is to the path's start.
			if (!(args["movetopath"] is bool m) || m) nodes.Add(from);
			nodes.AddRange((Vector3[])args["path"]);
			path = nodes.ToArray();
		} else if (kind == Kind.Fade) {
			float alpha = F("a", 0f);
			foreach (Graphic g in GetComponentsInChildren<Graphic>()) {
				Graphic gg = g;
				float a0 = g.color.a;
				fade += f => gg.color = WithAlpha(gg.color, a0 + (alpha - a0) * f);
			}
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
				SpriteRenderer sr = r as SpriteRenderer;
				Material m = r.material;
				float a0 = sr ? sr.color.a : m.color.a;
				fade += f => {
					if (sr) sr.color = WithAlpha(sr.color, a0 + (alpha - a0) * f);
					else m.color = WithAlpha(m.color, a0 + (alpha - a0) * f);
				};
			}
		} else if (kind == Kind.Value) {
			valueFrom = Convert.ToSingle(args["from"]);
			valueTo = Convert.ToSingle(args["to"]);
		}
	}

	void Apply(float p) {
		float f = Ease(p);
		switch (kind) {
		case Kind.Scale:
			transform.localScale = from + (to - from) * f;
			break;
		case Kind.Rotate:
			Vector3 r = new Vector3(Angle(from.x, to.x, f), Angle(from.y, to.y, f), Angle(from.z, to.z, f));
			transform.eulerAngles = r;
			break;
		case Kind.Fade:
			if (fade != null) fade(f);
			break;
		case Kind.Shake:
			// Random offsets within the amount, shrinking to none: the shake ends where it began.
			Vector3 s = p < 1f ? new Vector3(to.x * Rnd(), to.y * Rnd(), to.z * Rnd()) * (1f - p) : Vector3.zero;
			SetPos(Pos() - shake + s);
			shake = s;
			break;
		case Kind.Value:
			Send("onupdate", valueFrom + (valueTo - valueFrom) * f);
			break;
		default:
			SetPos(path != null ? OnPath(f) : from + (to - from) * f);
			break;
		}
	}

	// Sends the callback named by args[name] to args[name + "target"] (default: the tweened object).
	void Send(string name, object arg) {
		string method = args[name] as string;
		if (method == null) return;
		GameObject target = args[name + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (arg == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	Vector3 Pos() { return local ? transform.localPosition : transform.position; }

	void SetPos(Vector3 p) {
		if (local) transform.localPosition = p; else transform.position = p;
	}

	// The point at fraction f of the path's length (straight lines between the nodes).
	Vector3 OnPath(float f) {
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float d = Mathf.Clamp01(f) * total;
		for (int i = 1; i < path.Length; i++) {
			float s = Vector3.Distance(path[i - 1], path[i]);
			if (s > 0f && d <= s) return path[i - 1] + (path[i] - path[i - 1]) * (d / s);
			d -= s;
		}
		return path[path.Length - 1];
	}

	static Color WithAlpha(Color c, float a) {
		c.a = a;
		return c;
	}

	static float Rnd() { return UnityEngine.Random.Range(-1f, 1f); }

	// Shortest way from angle a to angle b.
	static float Angle(float a, float b, float f) { return a + (((b - a) % 360f + 540f) % 360f - 180f) * f; }

	float Ease(float t) {
		const float s = 1.70158f;
		switch (ease) {
		case EaseType.linear: return t;
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInOutElastic:
			if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
			t = t * 2f - 1f;
			float w = Mathf.Sin((t - 0.1125f) * 2f * Mathf.PI / 0.45f);
			return t < 0f ? -0.5f * Mathf.Pow(2f, 10f * t) * w : 0.5f * Mathf.Pow(2f, -10f * t) * w + 1f;
		default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
