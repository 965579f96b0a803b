// Stand-in for the Unity engine: legacy animation, named states with a length and a time that advances. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Once = 1, Loop = 2, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum PlayMode { StopAll = 4 }

	public sealed class AnimationState {
		internal string name;
		internal float fadeOut = -1f;
		internal List<Transform> mixing = new List<Transform>();

		internal AnimationState() {}

		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float time { get; internal set; }
		public float speed { get; set; } = 1f;
		public float length { get; internal set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public float normalizedTime {
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed {
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		public void AddMixingTransform(Transform mix) { mixing.Add(mix); }

		public static implicit operator bool(AnimationState exists) { return exists != null; }

		internal void Start() {
			enabled = true;
			weight = 1f;
			fadeOut = -1f;
		}

		internal void Stop() {
			enabled = false;
			time = 0f;
			fadeOut = -1f;
		}

		internal void Advance(float dt) {
			time += dt * speed;
			if(wrapMode == WrapMode.Loop) {
				if(length > 0f && (time >= length || time < 0f))
					time -= (float) Math.Floor(time / length) * length;
			} else if(wrapMode == WrapMode.ClampForever) {
				time = Math.Max(0f, Math.Min(time, length));
			} else if(speed >= 0f ? time >= length : time <= 0f) {
				Stop();
			}
			if(fadeOut >= 0f && enabled) {
				fadeOut -= dt;
				if(fadeOut <= 0f)
					Stop();
			}
		}
	}

	public sealed class Animation : Behaviour {
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal List<AnimationState> order = new List<AnimationState>();
		internal string clip;
		internal bool autoPlayed;
		WrapMode wrap;

		// How the clips wrap; setting it sets every state's wrap mode too.
		public WrapMode wrapMode {
			get { return wrap; }
			set {
				wrap = value;
				foreach(AnimationState s in order)
					s.wrapMode = value;
			}
		}

		public bool playAutomatically { get; set; } = true;

		public AnimationState this[string name] {
			get { AnimationState s; return name != null && states.TryGetValue(name, out s) ? s : null; }
		}

		// Host setup: a clip of the given length (seconds) that wraps as the animation does; the first clip added is the default one.
		internal void AddClip(string name, float length) {
			AnimationState s = this[name];
			if(s == null) {
				s = new AnimationState { name = name };
				states[name] = s;
				order.Add(s);
			}
			s.length = length;
			s.wrapMode = wrap;
			if(clip == null)
				clip = name;
		}

		internal bool isPlaying {
			get {
				foreach(AnimationState s in order)
					if(s.enabled)
						return true;
				return false;
			}
		}

		public bool Play(string animation) { return Play(animation, 0); }

		// Plays the state at once; the others of its layer (all of them with StopAll) stop.
		public bool Play(string animation, PlayMode mode) {
			AnimationState s = this[animation];
			if(s == null)
				return false;
			foreach(AnimationState o in order)
				if(o != s && (mode == PlayMode.StopAll || o.layer == s.layer))
					o.Stop();
			s.Start();
			return true;
		}

		public void Stop() {
			foreach(AnimationState s in order)
				s.Stop();
		}

		public void Stop(string name) {
			AnimationState s = this[name];
			if(s != null)
				s.Stop();
		}

		public void Rewind(string name) {
			AnimationState s = this[name];
			if(s != null)
				s.time = 0f;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, 0); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, 0); }

		// Starts the state; the others of its layer (all with StopAll) keep playing until fadeLength has passed.
		public void CrossFade(string animation, float fadeLength, PlayMode mode) {
			AnimationState s = this[animation];
			if(s == null)
				return;
			foreach(AnimationState o in order)
				if(o != s && o.enabled && (mode == PlayMode.StopAll || o.layer == s.layer)) {
					if(fadeLength <= 0f)
						o.Stop();
					else if(o.fadeOut < 0f)
						o.fadeOut = fadeLength;
				}
			s.Start();
		}

		// Starts the state; the others keep playing.
		public void Blend(string animation) {
			AnimationState s = this[animation];
			if(s != null)
				s.Start();
		}

		// Once a frame for each enabled Animation on an active object: enabled states advance by dt * speed.
		internal static void Step(float dt) {
			foreach(Animation a in Engine.Active<Animation>()) {
				if(!a.enabled)
					continue;
				if(!a.autoPlayed) {
					a.autoPlayed = true;
					if(a.playAutomatically && a.clip != null && !a.isPlaying)
						a.Play(a.clip);
				}
				foreach(AnimationState s in a.order)
					if(s.enabled)
						s.Advance(dt);
			}
		}
	}
}
