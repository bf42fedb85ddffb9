// The host's building blocks: make scene objects the way a scene file would hold them (serialized fields filled,
// inspector references set, animation clips with their events), for the scene builders and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>A new object named <paramref name="name"/> under <paramref name="parent"/> (null: a root), carrying the given components.</summary>
	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) Add(go, t);
		return go;
	}

	/// <summary>A new root object, inactive until <see cref="Activate"/>: a scene's objects all exist before any of them wakes.</summary>
	public static GameObject Root(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) Add(go, t);
		return go;
	}

	/// <summary>Wakes the roots in this order (each Awake can find the roots woken before it).</summary>
	public static void Activate(params GameObject[] roots)
	{
		foreach (GameObject go in roots) if (go != null) go.SetActive(true);
	}

	/// <summary>The object at <paramref name="path"/> below <paramref name="root"/>, made (plain) where missing.</summary>
	public static GameObject Path(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string part in path.Split('/'))
		{
			Transform c = t.Find(part);
			if (c == null) c = Obj(part, t).transform;
			t = c;
		}
		return t.gameObject;
	}

	/// <summary>The object at <paramref name="path"/> below <paramref name="root"/> with a component of type T (added if missing).</summary>
	public static T At<T>(GameObject root, string path) where T : Component
	{
		GameObject go = Path(root, path);
		return Get<T>(go);
	}

	/// <summary>The component of type T on <paramref name="go"/>, added (with its serialized fields filled) if missing.</summary>
	public static T Get<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		if (c == null) c = (T)Add(go, typeof(T));
		return c;
	}

	/// <summary>Adds a component and fills its serialized fields as a scene file would.</summary>
	public static Component Add(GameObject go, Type type)
	{
		Component c;
		if (type == typeof(RectTransform) || type == typeof(Transform))
		{
			c = go.GetComponent(type);
			if (c != null) return c;
		}
		c = go.AddComponent(type);
		Serialized(c);
		return c;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

	/// <summary>
	/// Unity's serializer never leaves a serialized field of an array, list, string or [Serializable] class null:
	/// a loaded object has empty arrays, empty strings and fresh instances there. This does the same for the null
	/// ones (public or [SerializeField], not [NonSerialized]), recursively through the serializable classes.
	/// </summary>
	public static void Serialized(object target)
	{
		Serialized(target, 0);
	}

	static void Serialized(object target, int depth)
	{
		if (target == null || depth > 6) return;
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
		{
			if (t.Assembly == typeof(GameObject).Assembly && t != target.GetType()) break;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (NotSerialized(f) || f.IsInitOnly) continue;
				if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (ft == typeof(string))
				{
					if (v == null) f.SetValue(target, "");
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					if (v == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (IsPlainSerializable(ft.GetElementType()))
						foreach (object e in (Array)v) Serialized(e, depth + 1);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (v == null) f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (IsPlainSerializable(ft))
				{
					if (v == null)
					{
						v = Activator.CreateInstance(ft);
						f.SetValue(target, v);
					}
					Serialized(v, depth + 1);
				}
			}
		}
	}

	// [NonSerialized] (the flag is marked obsolete only for the formatter; Unity's serializer honours it too)
	static bool NotSerialized(FieldInfo f)
	{
#pragma warning disable SYSLIB0050
		return f.IsNotSerialized;
#pragma warning restore SYSLIB0050
	}

	static bool IsPlainSerializable(Type t)
	{
		return t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& t.GetConstructor(Type.EmptyTypes) != null && t.Assembly != typeof(GameObject).Assembly && !t.IsArray;
	}

	/// <summary>
	/// Gives every null inspector reference of <paramref name="holder"/> (fields of a GameObject or component type, and
	/// null slots of arrays of them) a new child object under <paramref name="under"/> named after the field, carrying
	/// that component: the widgets a scene would have wired there. Fields named in <paramref name="skip"/> stay as
	/// they are (references the script fills itself). Returns the objects made, by field name.
	/// </summary>
	public static Dictionary<string, GameObject> FillWidgets(Component holder, Transform under, params string[] skip)
	{
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		for (Type t = holder.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (NotSerialized(f) || Array.IndexOf(skip, f.Name) >= 0) continue;
				Type ft = f.FieldType;
				if (ft.IsArray)
				{
					Type et = ft.GetElementType();
					if (!IsWidgetType(et)) continue;
					Array arr = (Array)f.GetValue(holder);
					if (arr == null) continue;
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) == null || !(UnityEngine.Object)arr.GetValue(i)) arr.SetValue(Widget(et, f.Name + " " + i, under, made), i);
				}
				else if (IsWidgetType(ft))
				{
					object v = f.GetValue(holder);
					if (v == null || !(UnityEngine.Object)v) f.SetValue(holder, Widget(ft, f.Name, under, made));
				}
			}
		}
		return made;
	}

	static bool IsWidgetType(Type t)
	{
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
	}

	static object Widget(Type type, string name, Transform under, Dictionary<string, GameObject> made)
	{
		GameObject go = Obj(name, under);
		made[name] = go;
		if (type == typeof(GameObject)) return go;
		if (type == typeof(Transform)) return go.transform;
		if (type == typeof(RectTransform))
		{
			// a bare rect in a canvas is a panel or a portrait frame: it shows an Image
			RectTransform rt = Add<RectTransform>(go);
			Add<UnityEngine.UI.Image>(go);
			return rt;
		}
		Component c = Add(go, type);
		PortraitListUgui list = c as PortraitListUgui;
		if (list != null && list.portraitList.Length == 0) list.portraitList = Sprites(64, name);
		return c;
	}

	/// <summary><paramref name="count"/> blank sprites (assets), as a portrait or icon list holds.</summary>
	public static Sprite[] Sprites(int count, string name)
	{
		Sprite[] r = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			int n = i;
			r[i] = EngineHost.Asset(() =>
			{
				Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
				s.name = name + " " + n;
				return s;
			});
		}
		return r;
	}

	/// <summary>A blank clip of <paramref name="length"/> seconds carrying events (function name, time) as the asset would.</summary>
	public static AnimationClip Clip(string name, float length, params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		for (int i = 0; i + 1 < events.Length; i += 2)
		{
			AnimationEvent e = new AnimationEvent();
			e.functionName = (string)events[i];
			e.time = Convert.ToSingle(events[i + 1]);
			clip.AddEvent(e);
		}
		return clip;
	}

	/// <summary>The clip, set to loop (idle and walk cycles).</summary>
	public static AnimationClip Loop(AnimationClip clip)
	{
		clip.wrapMode = WrapMode.Loop;
		return clip;
	}

	/// <summary>An Animation on <paramref name="go"/> holding the clips (the first one plays automatically, as set in a scene).</summary>
	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation anim = Get<Animation>(go);
		foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
		if (clips.Length > 0) anim.clip = clips[0];
		return anim;
	}
}
