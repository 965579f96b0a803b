// Stand-in for the Unity engine: audio sources, clips and the listener; nothing is heard, state is kept. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		// Seconds; 0 means unknown, so a played clip counts as playing until stopped.
		internal float length;

		internal AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
	}

	public sealed class AudioListener : Behaviour {
	}

	public sealed class AudioSource : Behaviour {
		// What would have been heard, newest last.
		internal static List<string> log = new List<string>();
		AudioClip c;
		float vol = 1f, started;
		bool playing;

		public float volume { get { return vol; } set { vol = Math.Max(0f, Math.Min(1f, value)); } }

		// Changing the clip stops the one playing.
		public AudioClip clip {
			get { return c; }
			set {
				if((object)value != c)
					playing = false;
				c = value;
			}
		}

		public bool isPlaying {
			get { return playing && !Object.IsNull(c) && (c.length <= 0f || Time.time - started < c.length); }
		}

		public void Play() {
			playing = !Object.IsNull(c);
			started = Time.time;
			if(playing)
				log.Add("Play " + c.name + " on " + name + " volume " + vol);
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip) {
			if(!Object.IsNull(clip))
				log.Add("PlayOneShot " + clip.name + " on " + name + " volume " + vol);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			if(!Object.IsNull(clip))
				log.Add("PlayClipAtPoint " + clip.name + " at " + position + " volume " + volume);
		}
	}
}
