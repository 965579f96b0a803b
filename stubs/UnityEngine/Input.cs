// Stand-in for the Unity engine: touches, mouse, keys, screen and device orientation fed by the host. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { LandscapeLeft, LandscapeRight }
	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public struct Touch {
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public struct Resolution {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Screen {
		Screen() {}
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 320;
		public static bool showCursor { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public sealed class Input {
		Input() {}

		internal class QueuedTouch { public TouchPhase phase; public float x, y; public int finger; }
		internal class Frame {
			public List<QueuedTouch> touches = new List<QueuedTouch>();
			public List<string> keys = new List<string>();
			public string text;
			public bool hasClick;
			public Vector2 click;
		}

		static List<Frame> queue = new List<Frame>();
		static SortedDictionary<int, Vector2> held = new SortedDictionary<int, Vector2>();
		static List<Touch> touches = new List<Touch>();
		static List<string> keys = new List<string>();
		static Vector3 mouse;
		internal static string text;
		internal static bool hasClick;
		internal static Vector2 click;
		internal static Vector2 guiMouse;

		public static int touchCount { get { return touches.Count; } }
		public static bool anyKey { get { return keys.Count > 0 || touches.Count > 0; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.LandscapeLeft;
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		// Axis values the host holds until it changes them (mouse, scroll wheel, arrow keys, modifier buttons).
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetButtonUp(string buttonName) { return keys.Contains(buttonName); }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }

		static Frame At(int k) {
			while(queue.Count <= k)
				queue.Add(new Frame());
			return queue[k];
		}

		static bool FingerFree(int k, int finger) {
			return k >= queue.Count || !queue[k].touches.Exists(t => t.finger == finger);
		}


		internal static void QueueTouch(TouchPhase phase, float x, float yFromTop, int fingerId = 0) {
			int k = 0;
			while(!FingerFree(k, fingerId))
				k++;
			At(k).touches.Add(new QueuedTouch { phase = phase, x = x, y = yFromTop, finger = fingerId });
		}

		internal static void QueueTap(float x, float yFromTop, int fingerId = 0) {
			int k = 0;
			while(!FingerFree(k, fingerId) || !FingerFree(k + 1, fingerId) || (k < queue.Count && queue[k].hasClick))
				k++;
			Frame f = At(k);
			f.touches.Add(new QueuedTouch { phase = TouchPhase.Began, x = x, y = yFromTop, finger = fingerId });
			f.hasClick = true;
			f.click = new Vector2(x, yFromTop);
			At(k + 1).touches.Add(new QueuedTouch { phase = TouchPhase.Ended, x = x, y = yFromTop, finger = fingerId });
		}

		internal static void QueueKey(string key) {
			int k = 0;
			while(k < queue.Count && queue[k].keys.Count > 0)
				k++;
			At(k).keys.Add(key);
		}

		internal static void QueueText(string text) {
			int k = 0;
			while(k < queue.Count && queue[k].text != null)
				k++;
			At(k).text = text;
		}

		internal static void BeginFrame() {
			Frame f = queue.Count > 0 ? queue[0] : new Frame();
			if(queue.Count > 0)
				queue.RemoveAt(0);
			touches.Clear();
			keys.Clear();
			keys.AddRange(f.keys);
			text = f.text;
			hasClick = f.hasClick;
			click = f.click;
			HashSet<int> seen = new HashSet<int>();
			foreach(QueuedTouch q in f.touches) {
				Vector2 pos = new Vector2(q.x, Screen.height - q.y);
				Vector2 prev;
				Vector2 delta = q.phase != TouchPhase.Began && held.TryGetValue(q.finger, out prev) ? new Vector2(pos.x - prev.x, pos.y - prev.y) : new Vector2(0, 0);
				touches.Add(new Touch { fingerId = q.finger, position = pos, deltaPosition = delta, phase = q.phase });
				seen.Add(q.finger);
				if(q.phase == TouchPhase.Ended || q.phase == TouchPhase.Canceled)
					held.Remove(q.finger);
				else
					held[q.finger] = pos;
			}
			foreach(KeyValuePair<int, Vector2> h in held)
				if(!seen.Contains(h.Key))
					touches.Add(new Touch { fingerId = h.Key, position = h.Value, deltaPosition = new Vector2(0, 0), phase = TouchPhase.Stationary });
			touches.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
			if(hasClick)
				mouse = new Vector3(click.x, Screen.height - click.y, 0);
			else if(touches.Count > 0)
				mouse = new Vector3(touches[0].position.x, touches[0].position.y, 0);
			guiMouse = new Vector2(mouse.x, Screen.height - mouse.y);
		}

		internal static void EndFrame() {
			keys.Clear();
			text = null;
			hasClick = false;
		}

		internal static void Reset() {
			queue.Clear();
			held.Clear();
			touches.Clear();
			keys.Clear();
			axes.Clear();
			text = null;
			hasClick = false;
			mouse = new Vector3(0, 0, 0);
			guiMouse = new Vector2(0, Screen.height);
			deviceOrientation = DeviceOrientation.LandscapeLeft;
		}
	}
}
