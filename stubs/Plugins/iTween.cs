// Stand-in for iTween (third-party Unity tweening library): MoveTo, RotateTo, ValueTo, Stop, StopByName and Hash
// as the game calls them. Each tween is an iTween component on its target that really runs over the frames
// (scaled time, or real time with "ignoretimescale") and calls its onupdate/oncomplete methods by SendMessage.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Launch copies the arguments with lowercased keys into a new component, and each frame Update
/// waits out the delay, calls Begin once to read the start values, then applies the eased fraction
/// of elapsed over total time, and at the end sends oncomplete and either removes itself or loops;
/// Stop and StopByName remove matching components at once. Only float ValueTo tweens are handled,
/// where iTween also tweens vectors, colours and rects, and the ease list here lacks iTween's
/// spring, circular, bounce, back and elastic curves, so their names fall back to easeOutExpo.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		linear
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Value }

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, runningTime, lastRealTime;
	EaseType easeType;
	LoopType loopType;
	bool isLocal, ignoreTimeScale, started, reverse, stopped;
	Vector3 fromVector, toVector;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	public static void StopByName(GameObject target, string name)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.tweenName == name) tween.Dispose();
	}

	static void Launch(GameObject target, Hashtable source, Kind kind)
	{
		if (target == null) return;
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry entry in source)
			args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		tween.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		tween.isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"], CultureInfo.InvariantCulture);
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"], CultureInfo.InvariantCulture);
		tween.easeType = ToEnum(args["easetype"], EaseType.easeOutExpo);
		tween.loopType = ToEnum(args["looptype"], LoopType.none);
		tween.lastRealTime = Time.realtimeSinceStartup;
	}

	static float ToFloat(object value)
	{
		return Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	static T ToEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		float dt = Time.deltaTime;
		if (ignoreTimeScale)
		{
			dt = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		}

		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
		}
		if (!started) Begin();

		runningTime += dt;
		if (time > 0f && runningTime < time)
		{
			Apply(reverse ? 1f - runningTime / time : runningTime / time);
			return;
		}

		Apply(reverse ? 0f : 1f);
		if (stopped) return;
		Callback("oncomplete", args["oncompleteparams"]);
		if (stopped) return;
		if (loopType == LoopType.none)
		{
			Dispose();
			return;
		}
		runningTime = time > 0f ? Mathf.Max(0f, runningTime - time) : 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	// Captures the start values when the delay is over; a new move or rotation replaces one of its kind already running.
	void Begin()
	{
		started = true;
		if (kind != Kind.Value)
		{
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.kind == kind && other.started && !other.stopped) other.Dispose();
		}

		Transform t = transform;
		switch (kind)
		{
			case Kind.Move:
				fromVector = isLocal ? t.localPosition : t.position;
				toVector = ToVector(args["position"], fromVector, false);
				if (args.Contains("speed"))
				{
					float speed = ToFloat(args["speed"]);
					time = speed > 0f ? Vector3.Distance(fromVector, toVector) / speed : 0f;
				}
				break;
			case Kind.Rotate:
				fromVector = isLocal ? t.localEulerAngles : t.eulerAngles;
				toVector = ToVector(args["rotation"], fromVector, true);
				// Each angle turns the short way round.
				toVector = new Vector3(fromVector.x + ShortAngle(fromVector.x, toVector.x),
					fromVector.y + ShortAngle(fromVector.y, toVector.y), fromVector.z + ShortAngle(fromVector.z, toVector.z));
				break;
			default:
				fromValue = args.Contains("from") ? ToFloat(args["from"]) : 0f;
				toValue = args.Contains("to") ? ToFloat(args["to"]) : 0f;
				break;
		}
	}

	Vector3 ToVector(object value, Vector3 fallback, bool angles)
	{
		Transform other = value as Transform;
		if (other != null)
		{
			if (angles) return isLocal ? other.localEulerAngles : other.eulerAngles;
			return isLocal ? other.localPosition : other.position;
		}
		return value is Vector3 ? (Vector3)value : fallback;
	}

	static float ShortAngle(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return delta;
	}

	void Apply(float percentage)
	{
		float e = Ease(easeType, percentage);
		Transform t = transform;
		switch (kind)
		{
			case Kind.Move:
				Vector3 position = fromVector + (toVector - fromVector) * e;
				if (isLocal) t.localPosition = position; else t.position = position;
				Callback("onupdate", args["onupdateparams"]);
				break;
			case Kind.Rotate:
				Vector3 angles = fromVector + (toVector - fromVector) * e;
				if (isLocal) t.localEulerAngles = angles; else t.eulerAngles = angles;
				Callback("onupdate", args["onupdateparams"]);
				break;
			default:
				Callback("onupdate", fromValue + (toValue - fromValue) * e);
				break;
		}
	}

	// Sends the named callback to its target object (the tweened object unless "<key>target" names another).
	void Callback(string key, object parameter)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
	}

	// Robert Penner's easing equations, as fractions of the way from start (0) to end (1).
	static float Ease(EaseType type, float t)
	{
		t = Mathf.Clamp01(t);
		if (type == EaseType.linear) return t;
		int family = (int)type / 3, mode = (int)type % 3;
		Func<float, float> easeIn;
		switch (family)
		{
			case 0: easeIn = x => x * x; break;
			case 1: easeIn = x => x * x * x; break;
			case 2: easeIn = x => x * x * x * x; break;
			case 3: easeIn = x => x * x * x * x * x; break;
			case 4: easeIn = x => 1f - Mathf.Cos(x * Mathf.PI / 2f); break;
			default: easeIn = x => x <= 0f ? 0f : Mathf.Pow(2f, 10f * (x - 1f)); break;
		}
		if (mode == 0) return easeIn(t);
		if (mode == 1) return 1f - easeIn(1f - t);
		return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
	}
}
