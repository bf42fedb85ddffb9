// Stand-in for part of the Unity engine: the object registry, lifecycle calls, messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Invocation
	{
		public MonoBehaviour target;
		public string method;
		public float time;
	}

	internal static class Engine
	{
		internal static int assetDepth, buildDepth;
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static List<Component> deferred = new List<Component>();

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// ---------- reflection ----------

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// every method of that name on the type and its base classes, most derived first
		static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> r = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Members))
					if (m.Name == name && !m.IsGenericMethodDefinition && !r.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) r.Add(m);
			found = r.ToArray();
			methodCache[key] = found;
			return found;
		}

		internal static MethodInfo NoArgMethod(Type type, string name)
		{
			foreach (MethodInfo m in Methods(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		// calls a method, catching and logging what it throws; a returned IEnumerator runs as a coroutine of the component
		internal static object Call(Component c, MethodInfo m, object[] args)
		{
			object result = null;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			catch (Exception e) { Debug.LogException(e); return null; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (result is IEnumerator && mb != null) return StartCoroutine(mb, (IEnumerator)result);
			return result;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = NoArgMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		// ---------- components and activation ----------

		internal static Component AttachComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.isAsset = go.isAsset;
			c.go = go;
			if (c is Transform) { go.components.Insert(0, c); go.SetTransform((Transform)c); }
			else go.components.Add(c);
			if (c is MonoBehaviour && !go.isAsset) behaviours.Add((MonoBehaviour)c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go.transform is RectTransform)) return SwapToRect(go);
				return go.transform;
			}
			Component c = AttachComponent(go, type);
			if (!go.isAsset)
			{
				if (buildDepth > 0) deferred.Add(c);
				else if (go.activeInHierarchy) Awaken(c);
			}
			return c;
		}

		static Component SwapToRect(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
			rt.isAsset = go.isAsset; rt.go = go;
			rt.CopyLocal(old);
			rt.parentTr = old.parentTr; rt.children = old.children;
			if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
			foreach (Transform ch in rt.children) ch.parentTr = rt;
			go.components[go.components.IndexOf(old)] = rt;
			go.SetTransform(rt);
			old.destroyed = true;
			return rt;
		}

		internal static void Awaken(Component c)
		{
			if (c.wasAwoken || c.destroyed) return;
			c.wasAwoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) { c.EngineAwake(); return; }
			CallLifecycle(mb, "Awake");
			if (!mb.destroyed && mb.isEnabled && mb.go.activeInHierarchy) CallLifecycle(mb, "OnEnable");
		}

		static void Activate(GameObject go)
		{
			if (buildDepth > 0)
			{
				// during a scene build an object switched on later wakes after those created active before it
				foreach (Component c in go.components)
					if (deferred.Remove(c)) deferred.Add(c);
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.wasAwoken) Awaken(c);
				else if (c is MonoBehaviour && ((MonoBehaviour)c).isEnabled) CallLifecycle((MonoBehaviour)c, "OnEnable");
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				StopCoroutines(mb);
				if (mb.wasAwoken && mb.isEnabled) CallLifecycle(mb, "OnDisable");
			}
		}

		internal static bool[] ActiveStates(Transform t)
		{
			List<Transform> all = t.AllBelow();
			bool[] r = new bool[all.Count];
			for (int i = 0; i < r.Length; i++) r[i] = all[i].gameObject.activeInHierarchy;
			return r;
		}

		internal static void ApplyActiveChanges(Transform t, bool[] before)
		{
			if (t.go.isAsset) return;
			List<Transform> all = t.AllBelow();
			for (int i = 0; i < all.Count && i < before.Length; i++)
			{
				GameObject g = all[i].gameObject;
				if (g.destroyed) continue;
				bool now = g.activeInHierarchy;
				if (now == before[i]) continue;
				if (now) Activate(g); else Deactivate(g);
			}
		}

		internal static void SetActive(GameObject go, bool value, bool recursive = false)
		{
			if (go.destroyed || (!recursive && go.selfActive == value)) return;
			bool[] before = ActiveStates(go.transform);
			if (recursive) foreach (Transform t in go.transform.AllBelow()) t.gameObject.selfActive = value;
			else go.selfActive = value;
			ApplyActiveChanges(go.transform, before);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value) return;
			b.isEnabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.isAsset || !mb.wasAwoken || !mb.go.activeInHierarchy) return;
			CallLifecycle(mb, value ? "OnEnable" : "OnDisable");
		}

		// awakes what a scene build (or a nested creation) left waiting, in creation order
		internal static void FlushDeferred()
		{
			while (deferred.Count > 0 && buildDepth == 0)
			{
				Component[] list = deferred.ToArray();
				deferred.Clear();
				foreach (Component c in list)
					if (!c.destroyed && c.go != null && !c.go.destroyed && c.go.activeInHierarchy) Awaken(c);
			}
		}

		// ---------- finding ----------

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			bool rootOnly = name.StartsWith("/");
			if (rootOnly) name = name.Substring(1);
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || go.name != first || (rootOnly && go.transform.parent != null)) continue;
				Transform t = slash < 0 ? go.transform : go.transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// ---------- messages ----------

		static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo[] ms = Methods(c.GetType(), methodName);
				if (ms.Length == 0) continue;
				found = true;
				MethodInfo m = null;
				object[] args = null;
				foreach (MethodInfo x in ms)
				{
					ParameterInfo[] ps = x.GetParameters();
					if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { m = x; args = new object[] { value }; break; }
				}
				if (m == null)
					foreach (MethodInfo x in ms)
					{
						ParameterInfo[] ps = x.GetParameters();
						if (ps.Length == 0) { m = x; break; }
						if (hasValue && ps.Length == 1 && value is IConvertible && ps[0].ParameterType.IsPrimitive)
						{
							try { args = new object[] { Convert.ChangeType(value, ps[0].ParameterType) }; m = x; break; }
							catch (Exception) { }
						}
					}
				if (m == null)
				{
					Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name + "\nCalling function " + methodName + (hasValue ? " with a parameter of the wrong type" : " with no parameters but the function requires one."));
					continue;
				}
				Call(c, m, args);
			}
			return found;
		}

		static void NoReceiver(GameObject go, string methodName, SendMessageOptions options)
		{
			if (options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (Object.IsNull(go)) return;
			if (!Deliver(go, methodName, value, hasValue)) NoReceiver(go, methodName, options);
		}

		internal static void BroadcastMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (Object.IsNull(go)) return;
			bool found = false;
			foreach (Transform t in go.transform.AllBelow())
				if (!t.destroyed && t.gameObject.activeInHierarchy && Deliver(t.gameObject, methodName, value, hasValue)) found = true;
			if (!found) NoReceiver(go, methodName, options);
		}

		// ---------- invokes ----------

		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			invokes.Add(new Invocation { target = mb, method = method, time = Time.time + time });
		}

		internal static void CancelInvokes(MonoBehaviour mb)
		{
			invokes.RemoveAll(i => i.target == (object)mb);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.time > Time.time) continue;
				if (Object.IsNull(i.target)) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				MethodInfo m = NoArgMethod(i.target.GetType(), i.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.target, m, null);
			}
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (Object.IsNull(mb) || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.IsNull(mb) ? "null" : mb.name) + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo m = null;
			object[] args = null;
			foreach (MethodInfo x in Methods(mb.GetType(), methodName))
			{
				int n = x.GetParameters().Length;
				if (hasValue && n == 1) { m = x; args = new object[] { value }; break; }
				if (n == 0 && m == null) m = x;
			}
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			return StartCoroutine(mb, routine);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)mb) co.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (Object.IsNull(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready()) co.Step();
			}
		}

		// ---------- instantiate ----------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).gameObject;
			if (src == null)
			{
				Object copy = original.CloneObject();
				copy.instanceId = new Object().instanceId;
				copy.isAsset = assetDepth > 0;
				copy.destroyed = false;
				copy.objName = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CloneTree(src.transform, map, pairs);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = position ?? src.transform.position;
			rt.localRotation = rotation ?? src.transform.rotation;
			rt.localScale = src.transform.localScale;
			foreach (Component[] p in pairs) Fields.Copy(p[0], p[1], map);
			foreach (Component[] p in pairs) p[1].AfterClone();
			if (!root.isAsset)
				foreach (Transform t in rt.AllBelow())
				{
					if (!t.gameObject.activeInHierarchy) continue;
					foreach (Component c in t.gameObject.components.ToArray())
						if (buildDepth > 0) deferred.Add(c); else Awaken(c);
				}
			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		static GameObject CloneTree(Transform src, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src.name, src is RectTransform);
			GameObject sgo = src.gameObject;
			go.selfActive = sgo.selfActive;
			go.tag = sgo.tag;
			go.layer = sgo.layer;
			go.transform.CopyLocal(src);
			map[sgo] = go;
			foreach (Component c in sgo.components)
			{
				if (c.destroyed) continue;
				Component copy = c is Transform ? go.transform : AttachComponent(go, c.GetType());
				if (c is Behaviour) ((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach (Transform child in src.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneTree(child, map, pairs);
				cc.transform.parentTr = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		// ---------- destroy ----------

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<Transform> all = go.transform.AllBelow();
			if (go.activeInHierarchy && !go.isAsset)
				foreach (Transform t in all) if (!t.destroyed) Deactivate(t.gameObject);
			foreach (Transform t in all)
				foreach (Component c in t.gameObject.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.wasAwoken && !mb.destroyed && !mb.isAsset) CallLifecycle(mb, "OnDestroy");
				}
			foreach (Transform t in all)
			{
				foreach (Component c in t.gameObject.components)
				{
					if (c is MonoBehaviour) { CancelInvokes((MonoBehaviour)c); StopCoroutines((MonoBehaviour)c); }
					c.destroyed = true;
				}
				t.gameObject.destroyed = true;
			}
			if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.isAsset)
			{
				if (mb.wasAwoken && mb.isEnabled && mb.go.activeInHierarchy) CallLifecycle(mb, "OnDisable");
				if (mb.wasAwoken) CallLifecycle(mb, "OnDestroy");
				CancelInvokes(mb);
				StopCoroutines(mb);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		static void RunPendingDestroys()
		{
			if (pendingDestroy.Count == 0) return;
			List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time);
			pendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		// ---------- the player loop ----------

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.wasStarted || !mb.isEnabled || !mb.go.activeInHierarchy) continue;
				CallLifecycle(mb, name);
			}
		}

		internal static void Frame()
		{
			Input.BeginFrame();
			Time.Advance();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.wasStarted || !mb.wasAwoken || !mb.isEnabled || !mb.go.activeInHierarchy) continue;
				mb.wasStarted = true;
				CallLifecycle(mb, "Start");
			}
			// This stub calls FixedUpdate exactly once per frame, while Unity calls it zero or
			// more times per frame to keep a fixed time step.
			Each("FixedUpdate");
			Each("Update");
			RunInvokes();
			RunCoroutines();
			Animation.TickAll();
			Each("LateUpdate");
			GUI.Labels.Clear(); GUI.Textures.Clear();
			// This stub calls OnGUI once per frame, while Unity calls it once for each GUI event,
			// so often several times per frame.
			Each("OnGUI");
			RunPendingDestroys();
			SceneLoader.RunPending();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			sceneObjects.RemoveAll(g => g.destroyed);
		}
	}
}
