// Stand-in of the Unity engine: UnityEngine.GameObject (components, active state, tags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeFlag = true;
		internal bool dontDestroy;
		internal bool isTemplate;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformComponent = new Transform();
			Attach(transformComponent);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag that is not defined in its
		/// tag list is set.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy {
			get {
				if (destroyed) return false;
				Transform p = transform.parent;
				if (p == null) return activeFlag && !isTemplate;
				return activeFlag && p.gameObject.activeInHierarchy;
			}
		}
		internal bool IsTemplate { get { return transform.root.gameObject.isTemplate; } }
		public bool CompareTag(string t) { return tagName == t; }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}
		/// <summary>Old API: sets this object and every child's own active flag.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			if (type == typeof(RectTransform) && !(transformComponent is RectTransform)) {
				RectTransform rt = new RectTransform();
				transformComponent.MoveTo(rt);
				components[components.IndexOf(transformComponent)] = rt;
				rt.owner = this;
				transformComponent = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy || IsTemplate) Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeFlag) return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform c in go.transform.children) Collect(c.gameObject, includeInactive, found);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) {
				Messages.NoReceiver(methodName);
			}
		}

		/// <summary>An active object of the scene (or of DontDestroyOnLoad) by name, or by a path "A/B" of names.</summary>
		public static GameObject Find(string name)
		{
			// A leading "/" leaves an empty first name that only a parent named "" can match,
			// whereas Unity reads a leading slash as anchoring the path at a root object.
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub (and null from
		/// FindGameObjectWithTag), unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(go => go.tagName == tag && go.activeInHierarchy).ToArray();
		}
	}
}
