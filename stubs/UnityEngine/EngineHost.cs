// Stand-in for the Unity engine: the host hooks (not Unity API) that run frames and set up the world.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class EngineHost {
		internal static int s_Frame;
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();

		public static void Step(int frames) {
			for (int i = 0; i < frames; i++) Step();
		}

		// One frame of Time.fixedDeltaTime.
		public static void Step() {
			s_Frame++;
			Time.s_Time += Time.fixedDeltaTime;
			Input.s_Down.UnionWith(Input.s_Pressed);
			Input.s_Pressed.Clear();
			// Start for every live behaviour that has not had it, including those made during this pass.
			while (true) {
				List<MonoBehaviour> fresh = MonoBehaviour.s_All.FindAll(mb => mb.m_Live && !mb.m_Started);
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour mb in fresh) {
					if (!mb.m_Live || mb.m_Started) continue;
					mb.m_Started = true;
					// A Start that returns an IEnumerator runs as a coroutine.
					if (MonoBehaviour.Send(mb, "Start", null) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
				}
			}
			Broadcast("FixedUpdate", null);
			Guard(() => Physics.Step(Time.fixedDeltaTime));
			Broadcast("Update", null);
			MonoBehaviour.ResumeCoroutines(false);
			Broadcast("LateUpdate", null);
			Broadcast("OnPostRender", mb => mb.GetComponent<Camera>() is Camera cam && cam.isActiveAndEnabled);
			MonoBehaviour.ResumeCoroutines(true);
			// Destroys asked for while these run wait for the next frame.
			Object[] doomed = s_PendingDestroy.ToArray();
			s_PendingDestroy.Clear();
			foreach (Object obj in doomed) Guard(() => Object.DestroyImmediate(obj));
			if (Application.s_LoadPending) {
				Application.s_LoadPending = false;
				foreach (GameObject go in GameObject.s_All.ToArray()) {
					if (go.transform.m_Parent == null && go.inScene && !go.m_Keep) Guard(() => Object.DestroyImmediate(go));
				}
				Application.loadedLevel = Application.s_PendingLevel;
				Application.loadedLevelName = Application.s_PendingName;
			}
			Input.s_Down.Clear();
		}

		// Sends the message to every started live behaviour (that passes the filter).
		static void Broadcast(string message, Predicate<MonoBehaviour> filter) {
			foreach (MonoBehaviour mb in MonoBehaviour.s_All.ToArray()) {
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed && (filter == null || filter(mb))) MonoBehaviour.Send(mb, message, null);
			}
		}

		static void Guard(Action action) {
			try { action(); } catch (Exception e) { Debug.LogError(e); }
		}

		// Destroys every object (scene, kept and prefabs), clears pending work, time and the loaded level.
		public static void Reset() {
			// Objects that scripts make while being destroyed get a few more passes, then go without messages.
			for (int pass = 0; pass < 4 && GameObject.s_All.Count > 0; pass++) {
				foreach (GameObject go in GameObject.s_All.ToArray()) {
					if (go.transform.m_Parent == null) Guard(() => Object.DestroyImmediate(go));
				}
			}
			foreach (GameObject go in GameObject.s_All) {
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			MonoBehaviour.s_All.Clear();
			MonoBehaviour.s_Routines.Clear();
			s_PendingDestroy.Clear();
			Application.s_LoadPending = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Input.s_Pressed.Clear();
			Input.s_Down.Clear();
			Time.s_Time = 0;
			s_Frame = 0;
		}

		// Input.GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }

		// Makes the object and all under it an asset: no messages, not found, cloned into scene objects by Instantiate.
		public static void MarkPrefab(GameObject prefab) {
			prefab.m_Prefab = true;
			foreach (GameObject go in prefab.Tree()) {
				foreach (Component c in go.m_Components) {
					if (c is MonoBehaviour mb) {
						mb.m_Live = false;
						mb.StopAllCoroutines();
					}
				}
			}
		}

		// Points Application.persistentDataPath and temporaryCachePath at the folder (made).
		public static void SetDataPath(string folder) {
			Directory.CreateDirectory(folder);
			Application.SetDataPath(folder);
		}
	}
}
