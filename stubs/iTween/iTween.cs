// Stands in for the tween plug-in that the game calls as iTween: value, move and scale tweens that run over the frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	string type;
	Hashtable args;
	float delay, time, elapsed;
	bool started, done;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	static void Launch(GameObject target, string type, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	bool local { get { return args.Contains("islocal") && (bool)args["islocal"]; } }

	void Begin() {
		started = true;
		if (type == "value") {
			from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
			to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
			return;
		}
		// A newer tween of the same kind stops the running one.
		foreach (iTween t in GetComponents<iTween>())
			if (t != this && t.started && !t.done && t.type == type) { t.done = true; Destroy(t); }
		if (type == "scale") {
			from = transform.localScale;
			to = (Vector3)args["scale"];
		} else {
			from = local ? transform.localPosition : transform.position;
			to = (Vector3)args["position"];
		}
	}

	void Update() {
		if (done) return;
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		if (!started) Begin();
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		// The plug-in's default ease curve, easeOutExpo; the last frame lands exactly on the end value.
		Vector3 v = p < 1f ? from + (to - from) * (1f - Mathf.Pow(2f, -10f * p)) : to;
		if (type == "value") {
			gameObject.SendMessage((string)args["onupdate"], v.x, SendMessageOptions.DontRequireReceiver);
		} else if (type == "scale")
			transform.localScale = v;
		else if (local)
			transform.localPosition = v;
		else
			transform.position = v;
		if (p >= 1f) { done = true; Destroy(this); }
	}
}
