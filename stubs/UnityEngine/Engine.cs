// Stand-in for the Unity engine's player loop: scene loading, Awake/Start/Update order,
// coroutines and Invoke on simulated time, Destroy at the end of the frame, Instantiate clones.
// EngineHost holds the few members the host (example/) uses to build scenes and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Builds the objects of the named scene, as the scene file would.</summary>
		public static Action<string> sceneBuilder;

		public static float time { get { return Engine.time; } }

		/// <summary>Runs build, then Awake on the components it made, as a scene load does.</summary>
		public static void Build(Action build) { Engine.Build(build); }

		/// <summary>One frame: a pending scene load, Start, Update, coroutines and Invoke, LateUpdate, Destroy.</summary>
		public static void Step(float deltaTime) { Engine.Step(deltaTime); }

		/// <summary>Ends every object and timer and forgets the loaded PlayerPrefs, as a restart of the app does.</summary>
		public static void Reset()
		{
			foreach (GameObject root in Engine.roots.ToList()) Engine.DestroyNow(root);
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.destroyQueue.Clear();
			Engine.pendingAwake.Clear();
			Engine.pendingScene = null;
			Engine.activeScene = "";
			Engine.time = 0;
			PlayerPrefs.values = null;
		}
	}

	static class Engine
	{
		internal class PendingInvoke { public MonoBehaviour owner; public string method; public float at; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static string activeScene = "", pendingScene;
		internal static float time;
		static int frame, building;

		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			AwakeAll();
		}

		internal static void Created(MonoBehaviour mb)
		{
			pendingAwake.Add(mb);
			AwakeAll();
		}

		/// <summary>Awake for the waiting components of active objects; none while a scene is being built.</summary>
		internal static void AwakeAll()
		{
			if (building > 0) return;
			foreach (MonoBehaviour mb in pendingAwake.ToList())
			{
				if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) continue;
				mb.awoken = true;
				pendingAwake.Remove(mb);
				Call(mb, "Awake", null);
			}
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		static void LoadNow(string name)
		{
			pendingScene = null;
			foreach (GameObject root in roots.ToList())
			{
				if (root.scene != null) DestroyNow(root);
			}
			activeScene = name;
			Build(() => EngineHost.sceneBuilder?.Invoke(name));
			// OnLevelWasLoaded always receives 0 in this stub, whereas Unity passes the loaded
			// scene's build index.
			foreach (Component c in AllComponents(true)) Call(c, "OnLevelWasLoaded", 0);
		}

		internal static void Step(float deltaTime)
		{
			frame++;
			if (pendingScene != null) LoadNow(pendingScene);
			StartAll();
			time += deltaTime;
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "Update", null);
			foreach (Coroutine c in coroutines.ToList()) Resume(c);
			coroutines.RemoveAll(c => c.done);
			foreach (PendingInvoke i in invokes.Where(i => i.at <= time).ToList())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method, null);
			}
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "LateUpdate", null);
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
		}

		static void StartAll()
		{
			List<MonoBehaviour> toStart;
			while ((toStart = Behaviours().Where(mb => mb.awoken && !mb.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour mb in toStart)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return AllComponents(true).OfType<MonoBehaviour>().Where(mb => mb.enabled).ToList();
		}

		internal static IEnumerable<Component> AllComponents(bool activeOnly)
		{
			List<Component> result = new List<Component>();
			foreach (GameObject root in roots.ToList()) Collect(root, activeOnly, result);
			return result;
		}

		static void Collect(GameObject go, bool activeOnly, List<Component> result)
		{
			if (go.destroyed || (activeOnly && !go.activeSelf)) return;
			result.AddRange(go.components.Where(c => !c.destroyed));
			foreach (Transform child in go.transform) Collect(child.gameObject, activeOnly, result);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (c.done) return;
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			if (c.waitFor == null && c.frame == frame) return;
			if (c.waitFor is WaitForSeconds && time < c.resumeAt) return;
			if (c.waitFor is WWW www && !www.isDone) return;
			if (c.waitFor is Coroutine inner && !inner.done) return;
			Advance(c);
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Debug.LogException(e); return; }
			c.frame = frame;
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds w) c.resumeAt = time + w.seconds;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))) return m;
				}
			}
			return null;
		}

		/// <summary>Calls a script's method by name, logging an exception as the engine does; false when it has none.</summary>
		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value);
			if (m == null || !(target is MonoBehaviour)) return false;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (o is Component c) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		/// <summary>Copies an object tree with its components and their serialized fields; references inside the tree point at the copies.</summary>
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Build(() => { foreach (Component c in map.Values.OfType<MonoBehaviour>()) pendingAwake.Add((MonoBehaviour)c); });
			return clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag };
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
			to.localScale = from.localScale;
			to.anchoredPosition = from.anchoredPosition;
			to.sizeDelta = from.sizeDelta;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.SetParent(go.transform);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// A field holding an instance of a plain serializable class ends up shared
					// with the copy here, whereas Unity's Instantiate gives the copy its own
					// instance. Lists and arrays are copied one level deep only.
					object value = f.GetValue(from);
					if (value is Object o && map.ContainsKey(o)) value = map[o];
					else if (value is UnityEventBase e) value = e.CopyPersistent();
					else if (value is Array a) value = a.Clone();
					else if (value is IList || value is IDictionary) value = Activator.CreateInstance(value.GetType(), value);
					f.SetValue(to, value);
				}
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public GameObject[] GetRootGameObjects() { string n = name; return Engine.roots.Where(r => r.scene == n).ToArray(); }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
