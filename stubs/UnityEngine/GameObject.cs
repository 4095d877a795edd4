// Stand-in for the Unity engine: game objects (components, activation, messages, finding by name).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		// Every live GameObject, scene and prefab, in creation order.
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true, m_Prefab, m_Keep;
		Transform m_Transform;

		/// <summary>
		/// Any int is taken here, unlike Unity, whose layer setter logs an error for a value
		/// outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			s_All.Add(this);
			Attach(typeof(Transform), false);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.gameObject.m_Active) return false;
				return !m_Destroyed;
			}
		}
		// False for prefabs (marked through EngineHost.MarkPrefab) and everything under them.
		internal bool inScene {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (t.gameObject.m_Prefab) return false;
				return true;
			}
		}

		public void SetActive(bool value) {
			if (m_Active == value) return;
			m_Active = value;
			MonoBehaviour.Refresh(this);
		}

		/// <summary>
		/// Only an exact match against the whole name is made here, unlike Unity, where a name
		/// containing '/' is followed as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in s_All) if (go.name == name && go.inScene && go.activeInHierarchy) return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// Adds the required components first; a MonoBehaviour gets Awake and OnEnable at once when the object is in the scene and active.
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			return Attach(type, true);
		}

		internal Component Attach(Type type, bool wake) {
			if (type == typeof(RectTransform) && m_Transform is RectTransform) return m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform t) {
				// A RectTransform takes the place of the plain Transform, keeping parent, children and pose.
				Transform old = m_Transform;
				m_Transform = t;
				if (old != null) {
					t.m_LocalPosition = old.m_LocalPosition;
					t.m_LocalRotation = old.m_LocalRotation;
					t.m_Parent = old.m_Parent;
					if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
					t.m_Children.AddRange(old.m_Children);
					foreach (Transform child in t.m_Children) child.m_Parent = t;
					m_Components[0] = t;
					old.m_Destroyed = true;
					return t;
				}
			}
			m_Components.Add(c);
			if (c is MonoBehaviour mb) {
				MonoBehaviour.s_All.Add(mb);
				if (wake) MonoBehaviour.Refresh(mb);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (c is T x) found.Add(x);
			foreach (Transform child in m_Transform.m_Children) child.gameObject.Collect(found, includeInactive);
		}

		// Calls the named method on every MonoBehaviour of this active object.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A method that no behaviour has is skipped silently here, unlike Unity, whose default
		/// SendMessage logs an error that the message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) return;
			foreach (Component c in m_Components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.m_Destroyed) MonoBehaviour.Send(mb, methodName, value);
			}
		}

		// This object and all under it, parents first.
		internal List<GameObject> Tree(List<GameObject> list = null) {
			list = list ?? new List<GameObject>();
			list.Add(this);
			foreach (Transform child in m_Transform.m_Children) child.gameObject.Tree(list);
			return list;
		}

		// OnDisable for the live behaviours, then OnDestroy for the awoken ones, then removal.
		internal void DestroyNow() {
			if (m_Destroyed) return;
			List<GameObject> tree = Tree();
			foreach (GameObject go in tree) {
				foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) mb.Disable();
			}
			foreach (GameObject go in tree) {
				foreach (Component c in go.m_Components.ToArray()) {
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) MonoBehaviour.Send(mb, "OnDestroy", null);
				}
			}
			m_Transform.m_Parent?.m_Children.Remove(m_Transform);
			foreach (GameObject go in tree) {
				go.m_Destroyed = true;
				s_All.Remove(go);
				foreach (Component c in go.m_Components) {
					c.m_Destroyed = true;
					if (c is MonoBehaviour mb) MonoBehaviour.s_All.Remove(mb);
				}
			}
		}

		internal void DestroyComponent(Component c) {
			if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
			if (c is MonoBehaviour mb) {
				mb.Disable();
				if (mb.m_Awoken && !mb.m_Destroyed) MonoBehaviour.Send(mb, "OnDestroy", null);
				MonoBehaviour.s_All.Remove(mb);
			}
			m_Components.Remove(c);
			c.m_Destroyed = true;
		}
	}
}
