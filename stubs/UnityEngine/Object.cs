// Stand-in for the Unity engine: the base object (destroyed objects equal null), cloning, destroying and finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Clones a GameObject with its hierarchy, a component's GameObject (giving the clone's component), or copies a plain object.
		public static Object Instantiate(Object original) { return Clone(original, null, default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, default(Quaternion)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				// This is a shallow copy: reference-typed fields are shared with the original,
				// unlike Unity, which clones such objects through serialization so that serialized
				// arrays and lists are new.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
			foreach (var pair in map) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			root.m_Active = src.m_Active;
			MonoBehaviour.Refresh(root);
			return map[original];
		}

		// Builds the clone inactive (no messages) with fresh components of the same types.
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name);
			go.m_Active = parent != null && src.m_Active;
			go.layer = src.layer;
			go.tag = src.tag;
			if (src.transform is RectTransform rt) go.AddComponent<RectTransform>().sizeDelta = rt.sizeDelta;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components) {
				if (c is Transform) continue;
				map[c] = go.Attach(c.GetType(), false);
			}
			foreach (Transform child in src.transform.m_Children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		// Public and [SerializeField] fields declared below Component/Behaviour/MonoBehaviour (delegates are not serialized).
		static List<FieldInfo> CopiedFields(Type type) {
			if (s_Fields.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Any public field is copied, whatever its type, unlike Unity, whose
					// Instantiate copies only serialized data, so fields of types it cannot
					// serialize, such as dictionaries, start from their defaults there.
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			return s_Fields[type] = list;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b) ((Behaviour)to).m_Enabled = b.m_Enabled;
			foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// References into the cloned hierarchy point at the clone's counterparts; lists and arrays are copied.
		static object Remap(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) copy.Add(Remap(e, map));
				return copy;
			}
			// Other reference values, such as instances of plain serializable classes, are shared
			// between original and clone here, unlike Unity, which gives the clone its own copies
			// of serialized nested objects.
			return v;
		}

		// Destroys at the end of the frame.
		public static void Destroy(Object obj) {
			if (!IsNull(obj)) EngineHost.s_PendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.gameObject.DestroyComponent(c);
			else obj.m_Destroyed = true;
		}

		// Keeps the root of the object's hierarchy through level loads.
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_Keep = true;
		}

		/// <summary>
		/// Only components are searched here, so asking for GameObject gives null, unlike Unity,
		/// which also finds active GameObjects by this call.
		/// </summary>
		public static Object FindObjectOfType(Type type) {
			foreach (Component c in FindAll(type)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			var found = new List<T>();
			foreach (Component c in FindAll(typeof(T))) found.Add((T)(Object)c);
			return found.ToArray();
		}

		// Components of the type on active scene objects; behaviours only when enabled.
		static IEnumerable<Component> FindAll(Type type) {
			foreach (GameObject go in GameObject.s_All.ToArray()) {
				if (go.m_Destroyed || !go.inScene || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray()) {
					if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.m_Enabled)) yield return c;
				}
			}
		}
	}
}
