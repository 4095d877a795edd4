// Stand-in for the Unity engine: player preferences (a JSON file in persistentDataPath) and resources (no asset database).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		// The prefs of the current persistentDataPath, read from its file on first use.
		static Dictionary<string, object> Prefs {
			get {
				string folder = Application.persistentDataPath;
				if (prefs != null && loadedFrom == folder) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = folder;
				string path = Path.Combine(folder ?? "", FileName);
				if (File.Exists(path)) {
					var saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
					foreach (var pair in saved) {
						if (pair.Value.ValueKind == JsonValueKind.Number) prefs[pair.Key] = pair.Value.GetInt32();
						else if (pair.Value.ValueKind == JsonValueKind.String) prefs[pair.Key] = pair.Value.GetString();
					}
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			object value;
			return Prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save() {
			Dictionary<string, object> all = Prefs;
			Directory.CreateDirectory(loadedFrom);
			File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonSerializer.Serialize(all));
		}
	}

	public static class Resources {
		public static Object Load(string path) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static void UnloadUnusedAssets() { }
	}
}
