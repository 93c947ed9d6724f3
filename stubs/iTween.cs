// Stand-in for iTween, which can't be had here: MoveBy and RotateAdd as linear tweens. Each tween
// is a component on its object, so it runs on scaled frame time and waits while the object is
// inactive; a new tween of the same kind takes over from the one before it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none }

	Vector3 amount;
	bool rotate;
	float time, delay, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash.Add(args[i], args[i + 1]);
		}
		return hash;
	}

	public static void Init(GameObject target)
	{
		//iTween warms itself up here; a stand-in has nothing to warm up
	}

	//"amount" in the object's own space, at "speed" units a second
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 amount = (Vector3)args["amount"];
		// A missing "delay" or "speed" throws here; iTween treats both as optional.
		Launch(target, amount, false, amount.magnitude / (float)args["speed"], (float)args["delay"]);
	}

	//"z" degrees in "time" seconds
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, new Vector3(0, 0, (float)args["z"]), true, (float)args["time"], (float)args["delay"]);
	}

	static void Launch(GameObject target, Vector3 amount, bool rotate, float time, float delay)
	{
		target.components.RemoveAll(c => c is iTween earlier && earlier.rotate == rotate);
		iTween tween = target.AddComponent<iTween>();
		tween.amount = amount;
		tween.rotate = rotate;
		tween.time = time;
		tween.delay = delay;
	}

	void Update()
	{
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		float part = Math.Min(Time.deltaTime, time - elapsed) / time;
		elapsed += part * time;
		if (rotate) {
			transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + amount.z * part);
		} else {
			transform.Translate(amount * part);
		}
	}
}
