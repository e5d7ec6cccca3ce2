// Stand-in for the iTween plug-in: MoveTo and the punches, each run by an iTween component on the
// object that it moves, which removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, linear }

	bool punch, scale, isLocal;
	Vector3 from, to;
	float time, elapsed;
	EaseType ease = EaseType.linear;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves to "position" (local with "islocal") over "time" seconds or at "speed" units a
	/// second, then sends "oncomplete" to the object.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.from = t.isLocal ? target.transform.localPosition : target.transform.position;
		t.to = (Vector3)args["position"];
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"])
			: Vector3.Distance(t.from, t.to) / Convert.ToSingle(args.ContainsKey("speed") ? args["speed"] : 1f);
		if (args.ContainsKey("easetype"))
			t.ease = (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString());
		t.oncomplete = args["oncomplete"] as string;
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Punch(target, true, new Vector3(Amount(args, "x"), Amount(args, "y"), Amount(args, "z")), Convert.ToSingle(args["time"]));
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time) { Punch(target, true, amount, time); }
	public static void PunchPosition(GameObject target, Vector3 amount, float time) { Punch(target, false, amount, time); }

	static float Amount(Hashtable args, string axis) { return args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : 0; }

	/// <summary>Swings by the amount and back, dying away, and ends where it started.</summary>
	static void Punch(GameObject target, bool scale, Vector3 amount, float time)
	{
		iTween t = target.AddComponent<iTween>();
		t.punch = true;
		t.scale = scale;
		t.isLocal = true;
		t.from = scale ? target.transform.localScale : target.transform.localPosition;
		t.to = amount;
		t.time = time;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Vector3 v;
		if (punch)
			v = from + to * ((float)Math.Sin(f * Math.PI * 2) * (1 - f));
		else
			v = Vector3.Lerp(from, to, ease == EaseType.easeInQuad ? f * f : ease == EaseType.easeOutQuad ? f * (2 - f) : f);
		if (scale)
			transform.localScale = v;
		else if (isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
		if (f < 1)
			return;
		Destroy(this);
		if (oncomplete != null)
			SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
	}
}
