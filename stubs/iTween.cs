// Stand-in for the iTween plug-in: each call adds a tween component that moves or turns the object in
// Update, eased over "time" seconds, then removes itself and sends "oncomplete" to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeInOutCubic }

	enum Kind { MoveTo, MoveBy, RotateTo }

	Kind kind;
	Hashtable args;
	float time, elapsed, done;
	Vector3 startPosition;
	Quaternion startRotation;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.startPosition = target.transform.position;
		tween.startRotation = tween.IsLocal ? target.transform.localRotation : target.transform.rotation;
	}

	bool IsLocal { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
			default: return t;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time > 0 ? Mathf.Lerp(0, 1, elapsed / time) : 1;
		// With no easeType given, the stub eases linearly, while iTween's default is easeOutExpo;
		// the key is only read as an EaseType value here, where iTween also takes the ease's name
		// as a string.
		float e = Ease(args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.linear, p);
		if (kind == Kind.MoveTo)
		{
			// Only the x, y and z keys set the goal; iTween's "position" key is not read by this
			// stub.
			Vector3 target = new Vector3(Get("x", startPosition.x), Get("y", startPosition.y), Get("z", startPosition.z));
			transform.position = Vector3.Lerp(startPosition, target, e);
		}
		else if (kind == Kind.MoveBy)
		{
			transform.Translate(new Vector3(Get("x", 0), Get("y", 0), Get("z", 0)) * (e - done));
		}
		else
		{
			Quaternion target = Quaternion.Euler((Vector3)args["rotation"]);
			Quaternion turned = Quaternion.Slerp(startRotation, target, e);
			if (IsLocal) transform.localRotation = turned; else transform.rotation = turned;
		}
		done = e;
		if (p < 1) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}
}
