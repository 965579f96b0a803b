// Stand-in for the Unity engine: touches, mouse, keys, screen and device orientation fed by the host. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { LandscapeLeft, LandscapeRight }
	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }

	public struct Touch {
		// One finger here, so always 0.
		public int fingerId { get; }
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
		/// <summary>
		/// Fixed at 480 by 320 here and not settable, while Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get; } = 480;
		public static int height { get; } = 320;
		public static bool showCursor { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public sealed class Input {
		Input() {}

		internal class QueuedTouch { public TouchPhase phase; public float x, y; }
		internal class Frame {
			public QueuedTouch touch;
			public List<string> keys = new List<string>();
			public string text;
			public bool hasClick;
			public Vector2 click;
		}

		static List<Frame> queue = new List<Frame>();
		// Where the finger rests while it is down.
		static Vector2? held;
		static List<Touch> touches = new List<Touch>();
		static List<string> keys = new List<string>();
		static Vector3 mouse;
		internal static string text;
		internal static bool hasClick;
		internal static Vector2 click;
		internal static Vector2 guiMouse = new Vector2(0, Screen.height);

		public static int touchCount { get { return touches.Count; } }
		public static bool anyKey { get { return keys.Count > 0 || touches.Count > 0; } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.LandscapeLeft;
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		// Axis values the host holds until it changes them (mouse, scroll wheel, arrow keys, modifier buttons).
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>
		/// Unity's GetButtonUp reports the release of a virtual button named in the input settings.
		/// This stub only checks whether that name was queued as a key this frame, the same test
		/// GetKeyDown uses.
		/// </summary>
		public static bool GetButtonUp(string buttonName) { return keys.Contains(buttonName); }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }

		static Frame At(int k) {
			while(queue.Count <= k)
				queue.Add(new Frame());
			return queue[k];
		}

		static bool TouchFree(int k) {
			return k >= queue.Count || queue[k].touch == null;
		}

		internal static void QueueTouch(TouchPhase phase, float x, float yFromTop) {
			int k = 0;
			while(!TouchFree(k))
				k++;
			At(k).touch = new QueuedTouch { phase = phase, x = x, y = yFromTop };
		}

		internal static void QueueTap(float x, float yFromTop) {
			int k = 0;
			while(!TouchFree(k) || !TouchFree(k + 1) || (k < queue.Count && queue[k].hasClick))
				k++;
			Frame f = At(k);
			f.touch = new QueuedTouch { phase = TouchPhase.Began, x = x, y = yFromTop };
			f.hasClick = true;
			f.click = new Vector2(x, yFromTop);
			At(k + 1).touch = new QueuedTouch { phase = TouchPhase.Ended, x = x, y = yFromTop };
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
			QueuedTouch q = f.touch;
			if(q != null) {
				Vector2 pos = new Vector2(q.x, Screen.height - q.y);
				Vector2 delta = q.phase != TouchPhase.Began && held != null ? new Vector2(pos.x - held.Value.x, pos.y - held.Value.y) : new Vector2(0, 0);
				touches.Add(new Touch { position = pos, deltaPosition = delta, phase = q.phase });
				if(q.phase == TouchPhase.Ended || q.phase == TouchPhase.Canceled)
					held = null;
				else
					held = pos;
			} else if(held != null)
				touches.Add(new Touch { position = held.Value, deltaPosition = new Vector2(0, 0), phase = TouchPhase.Stationary });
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
	}
}
