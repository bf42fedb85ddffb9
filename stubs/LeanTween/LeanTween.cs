// Stand-in for the LeanTween library: value and rotate tweens advanced each frame by one driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	static LeanTween driver;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(new LTDescr(gameObject, time) { from = from, to = to, onUpdate = callOnUpdate });
	}

	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, time) { rotate = true, to3 = to });
	}

	static LTDescr Add(LTDescr tween)
	{
		if (driver == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			driver = go.AddComponent(typeof(LeanTween)) as LeanTween;
		}
		// The list grows without limit, unlike LeanTween, which keeps a fixed pool of tween slots
		// sized by LeanTween.init.
		tweens.Add(tween);
		return tween;
	}

	public virtual void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.cancelled) continue;
			if (tween.gameObject == null) { tween.cancel(); continue; }
			if (tween.Step(Time.deltaTime)) tweens.Remove(tween);
		}
		tweens.RemoveAll(t => t.cancelled);
	}
}

public class LTDescr
{
	internal GameObject gameObject;
	internal float time, elapsed, from, to;
	internal Vector3 from3, to3;
	internal bool rotate, started, cancelled;
	internal Action<float> onUpdate;
	Action onComplete;

	internal LTDescr(GameObject gameObject, float time)
	{
		this.gameObject = gameObject;
		this.time = time;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public void cancel()
	{
		cancelled = true;
	}

	// Advances the tween; true when it has finished.
	internal bool Step(float dt)
	{
		if (!started)
		{
			started = true;
			if (rotate) from3 = gameObject.transform.eulerAngles;
		}
		elapsed += dt;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		if (rotate) gameObject.transform.eulerAngles = Vector3.Lerp(from3, to3, t);
		else if (onUpdate != null) onUpdate(Mathf.Lerp(from, to, t));
		if (t < 1f) return false;
		if (onComplete != null) onComplete();
		return true;
	}
}
