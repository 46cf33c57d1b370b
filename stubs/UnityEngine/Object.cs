// Stand-in for the Unity engine's scripting API (UnityEngine.dll): objects, components, hierarchy.
// Only what the game's scripts, the example host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name, whereas Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.transform.root.gameObject.scene = null;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject clone = Engine.Clone(source);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (original is GameObject) return (T)(Object)clone;
			return (T)(Object)clone.GetComponent(original.GetType());
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives an empty array in this
			// stub, unlike Unity.
			return Engine.AllComponents(true).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal string scene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub, whereas Unity gives a plain
			// Transform to objects that are not UI.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			scene = Engine.activeScene;
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value && activeInHierarchy) Engine.AwakeAll();
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		/// <summary>
		/// Inactive children are searched too, unlike Unity's GetComponentInChildren, which by
		/// default returns nothing from inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Created(mb);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToList())
			{
				if (c is MonoBehaviour && Engine.Call(c, methodName, value)) received = true;
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.roots.ToList())
				{
					if (root.name != parts[0] || !root.activeSelf || root.destroyed) continue;
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject root in Engine.roots.ToList())
			{
				GameObject found = FindActive(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindActive(GameObject go, string name)
		{
			if (!go.activeSelf || go.destroyed) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform)
			{
				GameObject found = FindActive(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: switching it calls no OnDisable or OnEnable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, methodName, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, null, routine); }

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
		}

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, at = Engine.time + time }); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// position and localPosition are separate fields that never update each other, unlike
		/// Unity's Transform; the same holds for rotation and localRotation.
		/// </summary>
		public Vector3 position, localPosition;
		public Quaternion rotation = Quaternion.identity, localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// worldPositionStays is ignored and no position is recomputed on reparenting, unlike
		/// Unity.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays) { SetParent(newParent); }
		public void SetParent(Transform newParent)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			else { gameObject.scene = Engine.activeScene; Engine.roots.Add(gameObject); }
			if (!wasActive && gameObject.activeInHierarchy) Engine.AwakeAll();
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void SetAsLastSibling() { Sibling(true); }
		public void SetAsFirstSibling() { Sibling(false); }
		void Sibling(bool last)
		{
			List<Transform> list = parentTransform != null ? parentTransform.children : null;
			if (list == null) return;
			list.Remove(this);
			if (last) list.Add(this); else list.Insert(0, this);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta;
		/// <summary>
		/// The rect is centred on the pivot and sized by sizeDelta alone, which matches Unity only
		/// with a centred pivot and anchors at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float resumeAt;
		internal object waitFor;
	}
}
