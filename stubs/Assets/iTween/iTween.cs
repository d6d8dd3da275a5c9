// Stand-in for iTween: MoveTo, MoveFrom and ValueTo with time, delay, x/y/z, islocal, ignoretimescale and the onupdate message; easing is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, easeInOutCubic }

	Hashtable args;
	bool isValue, local, started;
	Vector3 begin, end;
	float time, delay, t;

	// Keys are kept in lower case, so "isLocal" and "easeType" read as "islocal" and "easetype".
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i].ToString().ToLower()] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	// Jumps to the given point now and moves back to where the object is.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, false);
		Vector3 current = tween.Get();
		tween.Begin(tween.Destination(current), current);
		tween.Set(tween.begin);
	}

	// Sends "onupdate" the value going from "from" to "to".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, true);
		tween.Begin(new Vector3(F(args["from"]), 0f, 0f), new Vector3(F(args["to"]), 0f, 0f));
	}

	static iTween Launch(GameObject target, Hashtable args, bool isValue)
	{
		// A new tween of the same kind replaces the running one, as in iTween.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.isValue == isValue)
			{
				old.enabled = false;
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isValue = isValue;
		tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.delay = args.ContainsKey("delay") ? F(args["delay"]) : 0f;
		return tween;
	}

	static float F(object value)
	{
		return System.Convert.ToSingle(value);
	}

	void Begin(Vector3 from, Vector3 to)
	{
		begin = from;
		end = to;
		time = args.ContainsKey("time") ? F(args["time"]) : 1f;
		started = true;
	}

	Vector3 Get()
	{
		return local ? transform.localPosition : transform.position;
	}

	void Set(Vector3 position)
	{
		if (local)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	Vector3 Destination(Vector3 current)
	{
		Vector3 p = current;
		if (args.ContainsKey("x")) p.x = F(args["x"]);
		if (args.ContainsKey("y")) p.y = F(args["y"]);
		if (args.ContainsKey("z")) p.z = F(args["z"]);
		return p;
	}

	void Update()
	{
		float delta = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f)
		{
			delay -= delta;
			return;
		}
		if (!started)
		{
			Vector3 current = Get();
			Begin(current, Destination(current));
		}
		t = time > 0f ? Mathf.Min(1f, t + delta / time) : 1f;
		Vector3 v = Vector3.Lerp(begin, end, t);
		if (isValue)
		{
			Send("onupdate", v.x);
		}
		else
		{
			Set(v);
		}
		if (t >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}

	void Send(string key, object value)
	{
		if (!args.ContainsKey(key))
		{
			return;
		}
		GameObject target = args.ContainsKey(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		target.SendMessage((string)args[key], value);
	}
}
