// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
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

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		/// <summary>
		/// Two different destroyed objects compare equal here, while Unity compares them by
		/// instance and gives false.
		/// </summary>
		public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || (object)a == b && !Dead(a);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object obj, float t = 0)
		{
			if (Dead(obj)) return;
			Host.ScheduleDestroy(obj, Time.time + t);
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// Only a GameObject or a Component is copied here; any other Object, such as a
			// Material or ScriptableObject, ends in a NullReferenceException, where Unity copies
			// it.
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = source.Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.ActivateTree();
			return original is GameObject ? clone as T : clone.GetComponent(original.GetType()) as T;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) return c;
			}
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the instance here; Unity also calls its Awake and OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			all.Add(this);
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public string tag { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (was == activeInHierarchy) return;
			if (value) ActivateTree(); else DeactivateTree();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree()) yield return g;
		}

		// Awake and OnEnable for the scripts that have just become active in the hierarchy.
		internal void ActivateTree()
		{
			foreach (GameObject g in Tree().ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) (c as MonoBehaviour)?.Activate();
			}
		}

		void DeactivateTree()
		{
			foreach (GameObject g in Tree().ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour m && m.awoken) { Host.StopCoroutines(m); if (m.enabled) m.Call("OnDisable"); }
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// RequireComponent attributes are not read here, so no required component is added,
			// unlike Unity.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) (c as MonoBehaviour)?.Activate();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject g in Tree())
			{
				if (!g.activeInHierarchy) continue;
				T c = g.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Host.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) =>
			all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		/// <summary>
		/// Only the object's own name is matched here, so a path with slashes finds nothing, while
		/// Unity follows such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour m && m.awoken)
				{
					Host.StopCoroutines(m);
					if (wasActive && m.enabled) m.Call("OnDisable");
					m.Call("OnDestroy");
				}
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}

		// A copy of this object with its components and children; references inside the copied
		// hierarchy are pointed at their copies, as Unity does.
		internal GameObject Clone(Dictionary<object, object> map)
		{
			bool top = map == null;
			map ??= new Dictionary<object, object>();
			GameObject copy = new GameObject(name + (top ? "(Clone)" : "")) { tag = tag, active = active };
			if (top) copy.active = false;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.Copy();
				cc.gameObject = copy;
				if (cc is MonoBehaviour m) m.awoken = m.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(map).transform.SetParent(copy.transform, false);
			if (top)
			{
				foreach (object o in map.Values.ToArray())
					if (o is Component c && !(c is Transform)) Remap(c, map);
				copy.active = active;
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "<gameObject>k__BackingField") continue;
					object v = f.GetValue(c);
					if (v != null && map.TryGetValue(v, out object copy)) f.SetValue(c, copy);
				}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		/// <summary>
		/// MemberwiseClone copies every field, serialized or not, where Unity's Instantiate copies
		/// only serialized fields; and Remap repoints only fields that hold a copied object
		/// directly, not entries in lists or arrays, which Unity also repoints.
		/// </summary>
		internal Component Copy() => (Component)MemberwiseClone();

		internal override void DestroyNow()
		{
			// Nothing stops a Transform from being removed here, which Unity refuses.
			if (destroyed) return;
			// As in the engine, a joint keeps the Rigidbody it needs on its object.
			if (this is Rigidbody && GetComponent<Joint>() != null)
			{
				Debug.LogError("Can't remove Rigidbody because " + GetComponent<Joint>().GetType().Name + " depends on it");
				return;
			}
			if (this is MonoBehaviour m && m.awoken)
			{
				Host.StopCoroutines(m);
				if (gameObject.activeInHierarchy && m.enabled) m.Call("OnDisable");
				m.Call("OnDestroy");
			}
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					m.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Activate()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && gameObject.activeInHierarchy && !destroyed) Call("OnEnable");
		}

		internal object Call(string method)
		{
			MethodInfo m = Host.FindMethod(GetType(), method, true);
			return m?.Invoke(this, null);
		}

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) => Host.StopCoroutines(this, c => c.methodName == methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal float resumeAt;
		internal int frame;
		internal object waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
