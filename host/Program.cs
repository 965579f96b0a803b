// The start: registers the host's scenes, boots the game headless and runs an input script.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program {
	const int DefaultFrames = 300;

	// host [script [scene]]: the scene, when given, is started straight instead of the boot scene.
	static int Main(string[] args) {
		Start(args.Length > 1 ? args[1] : MenuScenes.Boot);
		if(args.Length > 0)
			Run(File.ReadAllLines(args[0]));
		else {
			Frames(DefaultFrames);
			Console.Write(GUI.Dump());
		}
		return 0;
	}

	// Registers the scenes and boots the first one (the one holding Loading); the device and the random seed are the stand-in's.
	static void Start(string firstScene) {
		MenuScenes.Register();
		MapScenes.Register();
		Engine.Boot(firstScene);
	}

	static void Frames(int n) {
		for(int i = 0; i < n; i++)
			Engine.Step();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Runs script lines, one command a line: frames, tap, click, drag, touch, key, type, shot, get, set, audio, orient, find, axis.
	static void Run(string[] lines) {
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
			case "set": Set(a[1].Replace('_', ' '), a[2], a[3]); break;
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

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static MemberInfo Member(System.Type type, string name) {
		MemberInfo[] found = null;
		for(System.Type t = type; t != null && (found == null || found.Length == 0); t = t.BaseType)
			found = t.GetMember(name, Members);
		return found.Length == 0 ? null : found[0];
	}

	static object Parse(string s, System.Type t) {
		return t.IsEnum ? System.Enum.Parse(t, s) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// Walks the first n names of "Component.member.member" from the object at that path (spaces in names as '_');
	// a "[key]" after a name indexes it and a number picks a list element, e.g. "Player.HP", "GameObject.active",
	// "Animation[Idle].enabled", "MeshFilter.mesh.vertices.0"; path "-" starts from a class's statics ("Mode.currentGameMode").
	static object Walk(string path, string[] m, int n) {
		GameObject go = path == "-" ? null : GameObject.Find(path);
		System.Type st = path == "-" ? typeof(Mode).Assembly.GetType(m[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + m[0]) : null;
		object o = go;
		for(int i = 0; i < n && (o != null || st != null); i++) {
			string name = m[i], key = null;
			if(name.EndsWith("]")) {
				key = name.Substring(name.IndexOf('[') + 1).TrimEnd(']');
				name = name.Substring(0, name.IndexOf('['));
			}
			if(i == 0)
				o = st != null ? null : name == "GameObject" ? o : go.transform.GetComponent(name);
			else if(o is System.Collections.IList list && int.TryParse(name, out int k))
				o = k < list.Count ? list[k] : null;
			else {
				MemberInfo f = Member(st ?? o.GetType(), name);
				o = f is FieldInfo fi ? fi.GetValue(o) : f is PropertyInfo p ? p.GetValue(o) : null;
				st = null;
			}
			if(key != null && o != null) {
				PropertyInfo item = o.GetType().GetProperty("Item");
				o = item.GetValue(o, new[] { Parse(key, item.GetIndexParameters()[0].ParameterType) });
			}
		}
		return o;
	}

	// Prints a field or property of a component (private too), e.g. "get Player Player.HP".
	static void Get(string path, string member) {
		string[] m = member.Split('.');
		Console.WriteLine("get " + path + " " + member + " = " + (Walk(path, m, m.Length) ?? "null"));
	}

	// Sets a field or property of a component as the editor's inspector would, e.g. which items a map's DropItems
	// may drop: "set DropItems DropItems.spawnFrag False".
	static void Set(string path, string member, string value) {
		string[] m = member.Split('.');
		object o = Walk(path, m, m.Length - 1);
		MemberInfo f = o == null ? null : Member(o.GetType(), m[m.Length - 1]);
		if(f is FieldInfo fi)
			fi.SetValue(o, Parse(value, fi.FieldType));
		else if(f is PropertyInfo p)
			p.SetValue(o, Parse(value, p.PropertyType));
		else
			Console.WriteLine("?? set: no " + member + " at " + path);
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
