// Stand-in for the iTween tweening script: the calls the game makes, tweened over frames on a component added to the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeInOutQuad, easeOutCubic }

	string method;
	Hashtable args;
	float time, elapsed;
	/// <summary>
	/// The ease is linear unless an easetype is given, whereas iTween's own default ease is
	/// easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.linear;
	bool started;
	Vector3 fromPos, toPos, shakeAmount;
	Quaternion fromRot, toRot;
	float fromVolume, toVolume, fromPitch, toPitch;
	AudioSource audioSource;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		// An odd trailing key is silently dropped here, whereas iTween's Hash logs an error and
		// returns null for an odd number of arguments.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		Launch(target, "look", Hash("looktarget", looktarget, "time", time));
	}

	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		Launch(target, "audio", Hash("volume", volume, "pitch", pitch, "time", time));
	}

	// Stops (removes) every running tween.
	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType(typeof(iTween))) Destroy(tween);
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents(typeof(iTween)))
			if (tween.args.ContainsKey("name") && (string)tween.args["name"] == name) Destroy(tween);
	}

	// Resumes every tween whose component was disabled.
	public static void Resume()
	{
		foreach (iTween tween in FindObjectsOfType(typeof(iTween))) tween.enabled = true;
	}

	static void Launch(GameObject target, string method, Hashtable args)
	{
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry entry in args) lower[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		// A new tween of the same kind replaces the one running on the object.
		foreach (iTween old in target.GetComponents(typeof(iTween)))
			if (old.method == method) Destroy(old);
		iTween tween = target.AddComponent(typeof(iTween)) as iTween;
		tween.method = method;
		tween.args = lower;
	}

	float Float(string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	/// <summary>
	/// Reads only time, easetype and each method's own keys; keys that iTween also honours, such as
	/// delay, looptype, islocal, onstart and onupdate, are ignored here.
	/// </summary>
	void Begin()
	{
		started = true;
		time = Float("time", 1f);
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			if (e is EaseType) ease = (EaseType)e;
			else Enum.TryParse(e.ToString(), true, out ease);
		}
		switch (method)
		{
			case "move":
				fromPos = transform.position;
				toPos = (Vector3)args["position"];
				if (args.ContainsKey("speed")) time = Vector3.Distance(fromPos, toPos) / Float("speed", 1f);
				break;
			case "shake":
				fromPos = transform.position;
				shakeAmount = new Vector3(Float("x", 0f), Float("y", 0f), Float("z", 0f));
				break;
			case "look":
				fromRot = transform.rotation;
				Vector3 dir = (Vector3)args["looktarget"] - transform.position;
				toRot = dir == Vector3.zero ? fromRot : Quaternion.LookRotation(dir, Vector3.up);
				break;
			case "audio":
				audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
				if (audioSource == null)
				{
					Debug.LogError("iTween Error: AudioTo requires an AudioSource.");
					Destroy(this);
					return;
				}
				fromVolume = audioSource.volume;
				fromPitch = audioSource.pitch;
				toVolume = Float("volume", fromVolume);
				toPitch = Float("pitch", fromPitch);
				break;
		}
	}

	public virtual void Update()
	{
		if (!started) Begin();
		if (method == null || (method == "audio" && audioSource == null)) return;
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(t, Ease(t));
		if (t >= 1f)
		{
			Destroy(this);
			Complete();
		}
	}

	void Apply(float t, float e)
	{
		switch (method)
		{
			case "move":
				transform.position = Vector3.Lerp(fromPos, toPos, e);
				break;
			case "shake":
				if (t >= 1f) transform.position = fromPos;
				else
				{
					float decay = 1f - t;
					transform.position = fromPos + new Vector3(
						UnityEngine.Random.Range(-shakeAmount.x, shakeAmount.x) * decay,
						UnityEngine.Random.Range(-shakeAmount.y, shakeAmount.y) * decay,
						UnityEngine.Random.Range(-shakeAmount.z, shakeAmount.z) * decay);
				}
				break;
			case "look":
				transform.rotation = Quaternion.Slerp(fromRot, toRot, e);
				break;
			case "audio":
				audioSource.volume = Mathf.Lerp(fromVolume, toVolume, e);
				audioSource.pitch = Mathf.Lerp(fromPitch, toPitch, e);
				break;
		}
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
			default: return t;
		}
	}

	void Complete()
	{
		if (!args.ContainsKey("oncomplete")) return;
		GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (target == null) return;
		if (args.ContainsKey("oncompleteparams")) target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}
}
