// Stand-in for iTween, the tweening library the scripts call, written here from its callers; not
// its code. A tween is a component on the tweened object that plays over game time; a new tween of
// the same kind on an object ends the one before, unless it asks for just the same. Eases: linear
// and easeOutElastic.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutElastic }

	string kind;
	Hashtable args;
	float elapsed, delay, time;
	bool begun;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>A point on a smooth (Catmull-Rom) curve through the points; percent is clamped to 0..1.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent) {
		int sections = path.Length - 1;
		if (sections < 1) return path[0];
		float t = Mathf.Clamp01(percent) * sections;
		int i = Math.Min((int)t, sections - 1);
		float u = t - i;
		Vector3 p1 = path[i], p2 = path[i + 1];
		Vector3 p0 = i > 0 ? path[i - 1] : 2 * p1 - p2;
		Vector3 p3 = i + 2 <= sections ? path[i + 2] : 2 * p2 - p1;
		return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent) => target.transform.position = PointOnPath(path, percent);

	/// <summary>Keys: position or x, y, z; time or speed; delay; easetype; oncomplete, oncompletetarget.</summary>
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	/// <summary>Keys: x, y, z; time; delay; easetype; oncomplete, oncompletetarget.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	/// <summary>Fades the alpha of the renderer's material colour to alpha, else to amount.</summary>
	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);

	static void Launch(GameObject target, string kind, Hashtable args) {
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.kind == kind && t.enabled).ToList()) {
			if (old.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(args[k], old.args[k]))) return;
			old.enabled = false;
			Destroy(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.delay = tween.Number("delay", 0);
	}

	float Number(string key, float fallback) => args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			from = kind == "move" ? transform.position : kind == "scale" ? transform.localScale : new Vector3(renderer.material.color.a, 0, 0);
			Vector3 v = args["position"] is Vector3 p ? p : from;
			to = kind == "fade" ? new Vector3(Number(args.Contains("alpha") ? "alpha" : "amount", 0), 0, 0)
				: new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
			time = args.Contains("speed") ? Vector3.Distance(from, to) / Number("speed", 1) : Number("time", 1);
		}
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		Vector3 now = from + (to - from) * Ease(t);
		if (kind == "move") transform.position = now;
		else if (kind == "scale") transform.localScale = now;
		else renderer.material.color.a = now.x;
		if (t < 1) return;
		enabled = false;
		Destroy(this);
		if (args["oncomplete"] is string message)
			(args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
	}

	float Ease(float t) {
		if (!(args["easetype"] is EaseType e) || e == EaseType.linear || t >= 1) return t;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
	}
}
