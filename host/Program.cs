// The start: registers the host's scenes, boots the game headless and runs an input script.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

static class Program {
	const int DefaultFrames = 300;
	static bool registered;

	static int Main(string[] args) {
		Start();
		if(args.Length > 0)
			Run(File.ReadAllLines(args[0]));
		else {
			Frames(DefaultFrames);
			Console.Write(GUI.Dump());
		}
		return 0;
	}

	// Sets up the device and boots the first scene (the one holding Loading).
	internal static void Start(string firstScene = MenuScenes.Boot, int seed = 1) {
		Screen.width = 480;
		Screen.height = 320;
		UnityEngine.Random.Seed(seed);
		if(!registered) {
			MenuScenes.Register();
			MapScenes.Register();
			registered = true;
		}
		Input.Reset();
		GUI.Reset();
		Engine.Boot(firstScene);
	}

	internal static void Frames(int n) {
		for(int i = 0; i < n; i++)
			Engine.Step();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs script lines, one command a line: frames, tap, click, drag, touch, key, type, shot, get, audio, orient, find, axis.
	internal static void Run(string[] lines) {
		foreach(string raw in lines) {
			string line = raw.Trim();
			if(line == "" || line.StartsWith("#"))
				continue;
			string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(a[0].Length).Trim();
			switch(a[0]) {
			case "frames": Frames(int.Parse(a[1])); break;
			case "tap": Tap(F(a[1]), F(a[2])); break;
			case "click": Click(rest); break;
			case "drag": Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
			case "touch":
				Input.QueueTouch(a[1] == "down" ? TouchPhase.Began : a[1] == "up" ? TouchPhase.Ended : TouchPhase.Moved, F(a[2]), F(a[3]));
				Frames(1);
				break;
			case "key": Input.QueueKey(rest); Frames(1); break;
			case "type": Input.QueueText(rest); Frames(1); break;
			case "shot": Console.WriteLine("-- screen at frame " + Time.frameCount + " --"); Console.Write(GUI.Dump()); break;
			case "get": Get(a[1].Replace('_', ' '), a[2]); break;
			case "orient": Input.deviceOrientation = (DeviceOrientation) Enum.Parse(typeof(DeviceOrientation), a[1]); Frames(1); break;
			case "audio": foreach(string l in AudioSource.log) Console.WriteLine("audio: " + l); AudioSource.log.Clear(); break;
			case "find": Find(rest); break;
			case "axis": Input.axes[a[1].Replace('_', ' ')] = F(a[2]); break;
			default: Console.WriteLine("?? unknown command: " + line); break;
			}
		}
	}

	static void Tap(float x, float y) {
		Input.QueueTap(x, y);
		Frames(2);
	}

	// Taps the centre of the first button or toggle of the last frame whose text or style is the given
	// name, else whose text starts with it (a selected "Map-Farm" draws "Map-Farm-Selected").
	static void Click(string name) {
		GUIRecord hit = GUI.Recorded.Find(r => Control(r) && (r.Text == name || r.Style == name))
			?? GUI.Recorded.Find(r => Control(r) && name != "" && r.Text.StartsWith(name));
		if(hit != null)
			Tap(hit.Rect.x + hit.Rect.width / 2, hit.Rect.y + hit.Rect.height / 2);
		else
			Console.WriteLine("?? click: no control named " + name);
	}

	// Prints a field or property of a component of the object at that path (spaces in names as '_'),
	// e.g. "get Player Player.HP", "get Player Transform.position", "get Player GameObject.active";
	// a number picks an element ("MeshFilter.mesh.vertices.0"); path "-" reads a class's static
	// member ("get - Screen.orientation", "get - Mode.currentGameMode").
	static void Get(string path, string member) {
		GameObject go = GameObject.Find(path);
		string[] m = member.Split('.');
		System.Type st = path == "-" ? typeof(Mode).Assembly.GetType(m[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + m[0]) : null;
		object o = go == null ? null : m[0] == "GameObject" ? (object) go : go.transform.GetComponent(m[0]);
		for(int i = 1; i < m.Length && (o != null || st != null); i++, st = null) {
			System.Type t = st ?? o.GetType();
			System.Reflection.MemberInfo[] found = null;
			for(; t != null && (found == null || found.Length == 0); t = t.BaseType)
				found = t.GetMember(m[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if(o is System.Collections.IList list && int.TryParse(m[i], out int k))
				o = k < list.Count ? list[k] : null;
			else
				o = found.Length == 0 ? null : found[0] is System.Reflection.FieldInfo f ? f.GetValue(o) : ((System.Reflection.PropertyInfo) found[0]).GetValue(o);
		}
		Console.WriteLine("get " + path + " " + member + " = " + (o ?? "null"));
	}

	// Prints how many active objects have the text in their name, then each one's name and position.
	static void Find(string text) {
		System.Collections.Generic.List<GameObject> found = Engine.Live.FindAll(go => go.isActive && !go.destroyed && go.name.Contains(text));
		Console.WriteLine("find " + text + " = " + found.Count);
		foreach(GameObject go in found)
			Console.WriteLine("  " + go.name + " " + go.transform.position);
	}

	static bool Control(GUIRecord r) { return r.Kind == "Button" || r.Kind == "Toggle"; }

	static void Drag(float x1, float y1, float x2, float y2) {
		const int moves = 6;
		Input.QueueTouch(TouchPhase.Began, x1, y1);
		Frames(1);
		for(int i = 1; i <= moves; i++) {
			Input.QueueTouch(TouchPhase.Moved, x1 + (x2 - x1) * i / moves, y1 + (y2 - y1) * i / moves);
			Frames(1);
		}
		Input.QueueTouch(TouchPhase.Ended, x2, y2);
		Frames(2);
	}
}
