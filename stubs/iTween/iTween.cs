// Stands in for the iTween animation plug-in: each tween is a script on the animated object that
// moves a value, position, scale or rotation to its target over the given time on the engine clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInExpo,
		easeOutExpo,
	}

	public enum LoopType
	{
		none,
		pingPong,
	}

	private enum Kind
	{
		Value,
		Move,
		Scale,
		Shake,
	}

	/// <summary>
	/// The tweens running now, so a new one can stop those of its kind on the same object.
	/// </summary>
	private static List<iTween> _running = new List<iTween>();

	private Kind _kind;
	private string _name;
	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private float _percent;
	private EaseType _easeType;
	private LoopType _loopType;
	private bool _local;
	private string _onUpdate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd trailing argument is silently dropped here, while iTween's own Hash logs an error
		// and returns null when given an odd number of arguments.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// Sends the eased number from "from" to "to" to the object's "onupdate" method each frame.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Value);
		tween._from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
		tween._to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
		tween._onUpdate = (string)args["onupdate"];
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		tween._from = tween.Position;
		tween._to = (Vector3)args["position"];
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		tween._from = tween.Position;
		tween._to = tween._from + (Vector3)args["amount"];
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Scale);
		tween._from = target.transform.localScale;
		tween._to = (Vector3)args["scale"];
	}

	/// <summary>
	/// Shakes the rotation by up to "amount" degrees, fading out, then restores it.
	/// </summary>
	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Shake);
		tween._from = target.transform.localEulerAngles;
		tween._to = (Vector3)args["amount"];
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in _running.ToArray())
			if (tween.gameObject == target && tween._name == name)
				tween.Stop();
	}

	private static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		foreach (iTween running in _running.ToArray())
			if (running.gameObject == target && running._kind == kind)
				running.Stop();

		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._name = (string)args["name"];
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween._easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween._loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween._local = args.ContainsKey("islocal") && (bool)args["islocal"];
		_running.Add(tween);
		return tween;
	}

	private Vector3 Position
	{
		get { return _local ? transform.localPosition : transform.position; }
		set
		{
			if (_local)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	private void Stop()
	{
		enabled = false;
		Destroy(this);
		_running.Remove(this);
	}

	private void OnDestroy()
	{
		_running.Remove(this);
	}

	private void Update()
	{
		_percent += _time > 0f ? Time.deltaTime / _time : 1f;
		if (_percent < 1f)
		{
			Apply(_percent);
			return;
		}

		Apply(1f);
		if (_loopType == LoopType.pingPong)
		{
			Vector3 from = _from;
			_from = _to;
			_to = from;
			_percent -= 1f;
		}
		else
		{
			Stop();
		}
	}

	private void Apply(float percent)
	{
		float eased = percent >= 1f ? 1f : Ease(percent);
		Vector3 value = _from + (_to - _from) * eased;
		switch (_kind)
		{
			case Kind.Value:
				gameObject.SendMessage(_onUpdate, value.x);
				break;
			case Kind.Move:
				Position = value;
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			case Kind.Shake:
				float fade = 1f - percent;
				transform.localEulerAngles = percent >= 1f ? _from : _from + new Vector3(
					_to.x * fade * UnityEngine.Random.Range(-1f, 1f),
					_to.y * fade * UnityEngine.Random.Range(-1f, 1f),
					_to.z * fade * UnityEngine.Random.Range(-1f, 1f));
				break;
		}
	}

	private float Ease(float t)
	{
		switch (_easeType)
		{
			case EaseType.easeOutQuad:
				return -t * (t - 2f);
			case EaseType.easeInExpo:
				return Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo:
				return 1f - Mathf.Pow(2f, -10f * t);
			default:
				return t;
		}
	}
}
