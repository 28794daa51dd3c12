// Stand-in for the NGUI toolkit's tweens: enabled plays from the current factor to the end, linearly
// over duration; at the end the tween disables itself and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;

	protected abstract void Apply(float t);

	/// <summary>Back to the start.</summary>
	public void Reset()
	{
		factor = 0;
		Apply(0);
	}

	void Update()
	{
		// Mathf.Lerp clamps the sum to 1, so the tween ends exactly on its to value. This stub has
		// no Loop or PingPong style, which NGUI's UITweener offers, so every tween here plays
		// once.
		factor = duration > 0 ? Mathf.Lerp(0, 1, factor + Time.deltaTime / duration) : 1;
		Apply(factor);
		if (factor < 1) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value = 1f;

	protected override void Apply(float t) { value = Mathf.Lerp(from, to, t); }
}
