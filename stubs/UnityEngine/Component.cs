// Stand-in for the Unity engine: components, behaviours, MonoBehaviour messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		internal bool m_Enabled = true;

		// Toggling a MonoBehaviour sends OnEnable/OnDisable.
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) MonoBehaviour.Refresh(mb);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		// Every MonoBehaviour on a live GameObject, in order of adding.
		internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		// Awake was sent; OnEnable was sent (and OnDisable not since); Start was sent.
		internal bool m_Awoken, m_Live, m_Started;

		// The most derived declaration of the named method with at most one parameter, private and base-class ones included.
		internal static MethodInfo FindMethod(Type type, string name) {
			if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
				}
			}
			return s_Methods[(type, name)] = found;
		}

		// Calls a message; an exception is logged, as the engine does.
		internal static object Send(MonoBehaviour mb, string name, object arg) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			try {
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			} catch (Exception e) {
				Debug.LogError(e);
			}
			return null;
		}

		internal static void Refresh(GameObject go) {
			foreach (GameObject g in go.Tree()) {
				foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
			}
		}

		// Brings the messages up to date: Awake at the first activation in the scene, then OnEnable or OnDisable.
		internal static void Refresh(MonoBehaviour mb) {
			if (mb.m_Destroyed) return;
			GameObject go = mb.gameObject;
			if (!mb.m_Awoken && go.inScene && go.activeInHierarchy) {
				mb.m_Awoken = true;
				Send(mb, "Awake", null);
			}
			bool live = mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed && go.inScene && go.activeInHierarchy;
			if (live && !mb.m_Live) {
				mb.m_Live = true;
				Send(mb, "OnEnable", null);
			} else if (!live) mb.Disable();
		}

		internal void Disable() {
			if (m_Live) {
				m_Live = false;
				Send(this, "OnDisable", null);
			}
			if (m_Destroyed || !gameObject.activeInHierarchy) StopAllCoroutines();
		}

		// Runs the routine to its first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = this, m_Routine = routine };
			co.Advance();
			if (!co.m_Done) s_Routines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName, object value = null) {
			MethodInfo m = FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}

		public void StopAllCoroutines() {
			foreach (Coroutine co in s_Routines) if (co.m_Owner == this) co.m_Done = true;
		}

		// Resumes the waiting coroutines whose wait is over: the frame pass, or the end-of-frame pass.
		internal static void ResumeCoroutines(bool endOfFrame) {
			foreach (Coroutine co in s_Routines.ToArray()) {
				if (co.m_Owner.m_Destroyed) co.m_Done = true;
				if (!co.m_Done && co.Ready(endOfFrame)) co.Advance();
			}
			s_Routines.RemoveAll(co => co.m_Done);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal object m_Wait;
		internal int m_Frame;
		internal double m_ResumeAt;

		internal bool Ready(bool endOfFrame) {
			if (m_Wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (m_Wait is WaitForSeconds) return Time.s_Time + 1e-4 >= m_ResumeAt;
			if (m_Wait is WWW www) return www.isDone;
			if (m_Wait is Coroutine co) return co.m_Done;
			return m_Frame < EngineHost.s_Frame;
		}

		// Runs to the next yield and records what it waits for; a yielded IEnumerator runs as a nested coroutine.
		internal void Advance() {
			try {
				if (!m_Routine.MoveNext()) { m_Done = true; return; }
			} catch (Exception e) {
				m_Done = true;
				Debug.LogError(e);
				return;
			}
			m_Wait = m_Routine.Current is IEnumerator inner ? m_Owner.StartCoroutine(inner) : m_Routine.Current;
			m_Frame = EngineHost.s_Frame;
			if (m_Wait is WaitForSeconds s) m_ResumeAt = Time.s_Time + s.m_Seconds;
		}
	}
}
