// Stand-in for the Unity engine: immediate-mode GUI recorded per frame, skins, styles, textures, GUI elements. Plain, headless.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine {
	public class Texture : Object {
		internal Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture {
		internal Texture2D(string name, int width, int height) : base(name, width, height) {}
	}

	public class Material : Object {
		internal Material() {}
		internal Material(string name) { this.name = name; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset { get; set; }
	}

	public sealed class GUIContent {
		public GUIContent(string text) { this.text = text; }
		public string text { get; }
	}

	public sealed class GUIStyleState {
		internal GUIStyleState() {}
		public Texture2D background { get; internal set; }
	}

	public sealed class GUIStyle {
		internal string name;
		internal GUIStyle(string name) {
			this.name = name;
			normal = new GUIStyleState { background = new Texture2D(name, 64, 32) };
		}
		public GUIStyleState normal { get; }
		public float lineHeight { get; internal set; } = 16;
		public float CalcHeight(GUIContent content, float width) {
			// Unity measures text with the style's font. Here every character counts as 7 pixels
			// wide and lines wrap by character count, so heights only approximate Unity's.
			int perLine = Math.Max(1, (int)(width / 7));
			int lines = 0;
			foreach(string para in (content == null || content.text == null ? "" : content.text).Split('\n'))
				lines += Math.Max(1, (para.Length + perLine - 1) / perLine);
			return lines * lineHeight;
		}
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public sealed class GUISkin : Object {
		internal Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		internal GUISkin() {}
		public GUIStyle label { get { return GetStyle("label"); } }
		public GUIStyle GetStyle(string styleName) {
			GUIStyle s;
			// Unity warns about a style the skin lacks and returns a fallback style without adding
			// it. This stub silently creates a new style under that name and keeps it.
			if(!styles.TryGetValue(styleName, out s))
				styles[styleName] = s = new GUIStyle(styleName);
			return s;
		}
	}

	public sealed class Event {
		static readonly Event cur = new Event();
		Event() {}
		public static Event current { get { return cur; } }
		public Vector2 mousePosition { get { Vector2 o = GUI.Offset(); return new Vector2(Input.guiMouse.x - o.x, Input.guiMouse.y - o.y); } }
	}

	internal class GUIRecord {
		public string Kind, Text, Style, Value;
		public bool Image;
		public Rect Rect;
		public int Depth;

		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		public override string ToString() {
			string s = Kind + " " + (Image ? "<" + Text + ">" : "\"" + Text + "\"") + (Style != "" ? " [" + Style + "]" : "") + " ("
				+ F(Rect.x) + "," + F(Rect.y) + " " + F(Rect.width) + "x" + F(Rect.height) + ")";
			if(Value != null)
				s += " " + Value;
			if(Depth != 0)
				s += " depth=" + Depth;
			return s;
		}
	}

	public class GUI {
		internal GUI() {}
		internal class Area { public float w, y; }

		static GUISkin defaultSkin, currentSkin;
		static List<GUIRecord> drawing = new List<GUIRecord>();
		internal static List<GUIRecord> Recorded = new List<GUIRecord>();
		internal static List<Vector2> groups = new List<Vector2>();
		internal static List<Area> areas = new List<Area>();
		internal static Area root = new Area { w = Screen.width };
		static bool clickUsed, textUsed;

		internal static GUISkin DefaultSkin {
			get {
				if(defaultSkin == null)
					defaultSkin = new GUISkin { name = "DefaultSkin" };
				return defaultSkin;
			}
		}

		public static GUISkin skin {
			get { return currentSkin == null ? DefaultSkin : currentSkin; }
			set { currentSkin = value; }
		}
		public static Color color { get; set; } = new Color(1, 1, 1, 1);
		public static int depth { get; set; }

		internal static void BeginFrame() {
			drawing = new List<GUIRecord>();
			clickUsed = false;
			textUsed = false;
		}

		internal static void BeginScript() {
			depth = 0;
			groups.Clear();
			areas.Clear();
			root = new Area { w = Screen.width };
			color = new Color(1, 1, 1, 1);
			currentSkin = null;
		}

		internal static void EndFrame() {
			Recorded = drawing;
			drawing = new List<GUIRecord>();
		}

		internal static string Dump() {
			StringBuilder sb = new StringBuilder();
			foreach(GUIRecord r in Recorded)
				sb.Append(r).Append('\n');
			return sb.ToString();
		}

		internal static Vector2 Offset() {
			return groups.Count > 0 ? groups[groups.Count - 1] : new Vector2(0, 0);
		}

		internal static GUIRecord Record(string kind, string text, bool image, GUIStyle style, string defaultStyle, Rect position) {
			Vector2 o = Offset();
			GUIRecord r = new GUIRecord {
				Kind = kind, Text = text ?? "", Image = image, Style = style != null ? style.name : defaultStyle,
				Rect = new Rect(position.x + o.x, position.y + o.y, position.width, position.height), Depth = depth
			};
			drawing.Add(r);
			return r;
		}

		static bool Interactive(string kind) {
			return kind == "Button" || kind == "Toggle" || kind == "TextField";
		}

		internal static bool Click(GUIRecord r) {
			if(clickUsed || !Input.hasClick || !r.Rect.Contains(Input.click))
				return false;
			foreach(GUIRecord o in Recorded)
				if(o.Depth < r.Depth && Interactive(o.Kind) && o.Rect.Contains(Input.click))
					return false;
			clickUsed = true;
			return true;
		}

		static string TexName(Texture t) {
			return t == null ? "none" : t.name;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, false, style, "label", position); }
		public static void Box(Rect position, string text) { Record("Box", text, false, null, "box", position); }
		public static bool Button(Rect position, string text) { return Click(Record("Button", text, false, null, "button", position)); }
		public static bool Button(Rect position, Texture image) { return Click(Record("Button", TexName(image), true, null, "button", position)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Click(Record("Button", text, false, style, "button", position)); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", TexName(image), true, null, "", position); }

		public static bool Toggle(Rect position, bool value, string text) {
			GUIRecord r = Record("Toggle", text, false, null, "toggle", position);
			bool v = Click(r) ? !value : value;
			r.Value = v ? "on" : "off";
			return v;
		}

		public static string TextField(Rect position, string text) {
			string t = text ?? "";
			// Unity types only into the text field holding keyboard focus. Here the frame's queued
			// text and backspace go to the first TextField drawn that frame, whichever one it is.
			if(!textUsed && (Input.text != null || Input.GetKeyDown("backspace"))) {
				if(Input.GetKeyDown("backspace") && t.Length > 0)
					t = t.Substring(0, t.Length - 1);
				t += Input.text;
				textUsed = true;
			}
			Record("TextField", t, false, null, "textfield", position);
			return t;
		}

		public static void BeginGroup(Rect position) {
			Vector2 o = Offset();
			groups.Add(new Vector2(o.x + position.x, o.y + position.y));
		}

		public static void EndGroup() {
			if(groups.Count > 0)
				groups.RemoveAt(groups.Count - 1);
		}
	}

	public class GUILayout {
		internal GUILayout() {}
		internal const float ButtonHeight = 24;

		public static void BeginArea(Rect screenRect) {
			GUI.BeginGroup(screenRect);
			GUI.areas.Add(new GUI.Area { w = screenRect.width });
		}

		public static void EndArea() {
			if(GUI.areas.Count > 0)
				GUI.areas.RemoveAt(GUI.areas.Count - 1);
			GUI.EndGroup();
		}

		public static bool Button(string text) {
			GUI.Area a = GUI.areas.Count > 0 ? GUI.areas[GUI.areas.Count - 1] : GUI.root;
			float w = GUI.areas.Count > 0 ? a.w : (text ?? "").Length * 7 + 16;
			GUIRecord r = GUI.Record("Button", text, false, null, "button", new Rect(0, a.y, w, ButtonHeight));
			// Buttons stack a fixed 24 pixels apart with no margins, whereas Unity sizes each from
			// its style's content, padding and margins.
			a.y += ButtonHeight;
			return GUI.Click(r);
		}
	}

	public sealed class GUITexture : Behaviour {
		public Rect pixelInset { get; set; }
	}

	public sealed class GUIText : Behaviour {
		Material mat;
		public string text { get; set; }
		public Material material { get { if(mat == null) mat = new Material("GUIText"); return mat; } }
	}

	public sealed class GUILayer : Behaviour {
	}
}
