// Stand-in for part of the Unity engine: the field copy Instantiate does (Unity's serialization rules, references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Fields
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static void Copy(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			{
				bool engineLevel = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (f.IsLiteral || f.IsInitOnly && !engineLevel) continue;
					if (!engineLevel && !Serialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engineLevel, 0));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
			return IsSer(t) && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static bool IsSer(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engineLevel, int depth)
		{
			// A null field holding a serializable class stays null in this stub. Unity gives the
			// copy a new default instance instead.
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 7) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, engineLevel, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, r = (IList)Activator.CreateInstance(t);
				foreach (object e in src) r.Add(CopyValue(e, map, engineLevel, depth + 1));
				return r;
			}
			if (t.IsValueType || !IsSer(t) || t.GetConstructor(Type.EmptyTypes) == null && !engineLevel) return v;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			// Every field of a nested serializable object is copied here, including private and
			// non-serialized ones, and the object keeps its own runtime type. Unity copies only
			// the serialized fields, as the field's declared type.
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Members))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, engineLevel, depth + 1));
			return copy;
		}
	}
}
