// Stand-in for the Unity engine: application, resources, player prefs, time, debug log and device settings. Plain, headless.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, LinuxPlayer }
	public enum iPhoneGeneration { Unknown }

	public sealed class Application {
		internal static string dataDir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "zombie-game");

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		public static string persistentDataPath { get { Directory.CreateDirectory(dataDir); return dataDir; } }
		public static bool isEditor { get { return false; } }
		public static int levelCount { get { return Engine.sceneNames.Count; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Console.WriteLine("[device] would open " + url); }
	}

	public sealed class Resources {
		public static Object Load(string path) { return Engine.Resource(path); }

		public static Object Load(string path, Type systemTypeInstance) {
			Object o = Engine.Resource(path);
			if(o is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return ((GameObject) o).GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which frees assets no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public sealed class PlayerPrefs {
		static Dictionary<string, string> values;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if(values == null) {
					values = new Dictionary<string, string>();
					if(System.IO.File.Exists(File))
						foreach(string line in System.IO.File.ReadAllLines(File)) {
							int tab = line.IndexOf('\t');
							if(tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value) {
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> kv in values)
				lines.Add(kv.Key + "\t" + kv.Value);
			// Every set rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory until Save or quit.
			System.IO.File.WriteAllLines(File, lines);
		}

		public static int GetInt(string key, int defaultValue) {
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public sealed class Time {
		internal const float step = 1f / 30f;
		public static float time { get; private set; }
		/// <summary>
		/// deltaTime is a fixed 1/30 second times timeScale, unlike Unity, which measures each
		/// frame; timeScale can't be set by game code here.
		/// </summary>
		public static float deltaTime { get { return step * timeScale; } }
		public static float timeScale { get; internal set; } = 1f;
		public static float maximumDeltaTime { get; set; }
		public static int frameCount { get; private set; }

		internal static void Advance() {
			frameCount++;
			time += deltaTime;
		}
	}

	public sealed class Debug {
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public sealed class iPhoneSettings {
		public static string name { get { return "headless"; } }
		public static string model { get { return "Desktop"; } }
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}
}
