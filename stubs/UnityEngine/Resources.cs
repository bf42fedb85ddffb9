// Stand-in for part of the Unity engine: Resources (what the host registered, else a blank placeholder asset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Func<Object>> makers = new Dictionary<string, Func<Object>>();
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			foreach (Object o in cache.Values) Engine.DestroyNow(o);
			makers.Clear();
			cache.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// A path with nothing registered yields a placeholder here, where Unity's Load returns
		/// null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!cache.TryGetValue(path, out o) || Object.IsNull(o))
			{
				Func<Object> make;
				o = EngineHost.Asset(makers.TryGetValue(path, out make) ? make : () => Placeholder(path, systemTypeInstance));
				cache[path] = o;
			}
			if (systemTypeInstance.IsInstanceOfType(o)) return o;
			if (o is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)o).GetComponent(systemTypeInstance);
			return null;
		}

		static Object Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name);
				if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type)) go.AddComponent(type);
				return go;
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		/// <summary>
		/// This stub unloads nothing and returns an already finished operation, while Unity frees
		/// assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
