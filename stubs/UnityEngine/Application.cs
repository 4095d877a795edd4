// Stand-in for the Unity engine: the application (level loads without scene data, data folders, URLs).
using System.IO;

namespace UnityEngine {
	public static class Application {
		static string s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		internal static bool s_LoadPending;
		internal static int s_PendingLevel;
		internal static string s_PendingName;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		// Both folders are the one set through EngineHost.SetDataPath; made on first use.
		public static string persistentDataPath { get { return Directory.CreateDirectory(s_DataPath).FullName; } }
		public static string temporaryCachePath { get { return Directory.CreateDirectory(s_DataPath).FullName; } }
		internal static void SetDataPath(string folder) { s_DataPath = folder; }

		// At the end of the frame every object not kept by DontDestroyOnLoad is destroyed and the level recorded.
		public static void LoadLevel(int index) { Load(index, ""); }
		public static void LoadLevel(string name) { Load(-1, name); }
		static void Load(int index, string name) {
			s_LoadPending = true;
			s_PendingLevel = index;
			s_PendingName = name;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
