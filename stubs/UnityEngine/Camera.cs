// Stand-in for the Unity engine: camera projection, renderers and their visibility, meshes, particles. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		internal float fieldOfView = 60f;
		internal float nearClipPlane = 0.3f;

		public float depth { get; set; }

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main {
			get {
				if(Time.frameCount == cachedFrame && Fits(cached))
					return cached;
				cached = null;
				foreach(Camera c in Engine.Active<Camera>())
					if(Fits(c)) {
						cached = c;
						cachedFrame = Time.frameCount;
						break;
					}
				return cached;
			}
		}

		static Camera cached;
		static int cachedFrame = -1;

		static bool Fits(Camera c) { return !Object.IsNull(c) && c.enabled && !c.go.destroyed && c.go.active && c.go.tag == "MainCamera"; }

		float TanHalf { get { return (float) Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0); } }
		float Aspect { get { return Screen.height > 0 ? (float) Screen.width / Screen.height : 1f; } }

		public Ray ScreenPointToRay(Vector3 position) {
			float w = Math.Max(Screen.width, 1), h = Math.Max(Screen.height, 1);
			return ViewportPointToRay(new Vector3(position.x / w, position.y / h, 0));
		}

		public Ray ViewportPointToRay(Vector3 position) {
			float t = TanHalf;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * t * Aspect, (position.y - 0.5f) * 2f * t, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = local.z, t = TanHalf;
			float d = Math.Abs(z) < 1e-6f ? 1e-6f : z;
			return new Vector3(0.5f + local.x / (d * t * Aspect) * 0.5f, 0.5f + local.y / (d * t) * 0.5f, z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		internal bool Sees(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}
	}

	public class Renderer : Component {
		internal Material[] materials = new Material[0];
		bool visible;

		public bool enabled { get; set; } = true;

		public Material material {
			// Unity's material getter returns a copy of the first shared material made for this
			// renderer alone. This stub returns the stored material itself, so changes to it also
			// show in sharedMaterials, and it creates a new blank Material only when the first
			// slot is empty.
			get {
				if(materials.Length == 0 || (object)materials[0] == null)
					material = new Material();
				return materials[0];
			}
			set {
				if(materials.Length == 0)
					materials = new Material[1];
				materials[0] = value;
			}
		}

		public Material[] sharedMaterials { get { return (Material[]) materials.Clone(); } }

		// World box: the unit cube of the object's space.
		public Bounds bounds { get { return Physics.Box(transform, Vector3.zero, Vector3.one); } }

		public bool isVisible { get { return visible && !destroyed; } }

		static HashSet<Renderer> shown = new HashSet<Renderer>();

		// Once a frame: a renderer is visible when enabled and its bounds centre is in front of Camera.main, inside
		// the viewport; OnBecameVisible/OnBecameInvisible on change. Destroyed or inactive ones just stop being visible.
		internal static void UpdateVisibility() {
			Camera cam = Camera.main;
			HashSet<Renderer> now = new HashSet<Renderer>();
			List<Renderer> changed = new List<Renderer>();
			foreach(Renderer r in Engine.Active<Renderer>()) {
				// Unity counts a renderer as visible when any camera, the scene view's included,
				// could draw any part of its bounds. Here only Camera.main and the single bounds
				// centre decide.
				bool v = r.enabled && (object)cam != null && cam.Sees(r.bounds.center);
				if(v)
					now.Add(r);
				if(v != r.visible) {
					r.visible = v;
					changed.Add(r);
				}
			}
			foreach(Renderer r in shown)
				if(!now.Contains(r))
					r.visible = false;
			shown = now;
			foreach(Renderer r in changed)
				if(!r.destroyed && r.go.active)
					r.go.SendMessage(r.visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public sealed class MeshRenderer : Renderer {
	}

	public sealed class Mesh : Object {
		internal Vector3[] vertices = new Vector3[0];
		internal List<int[]> triangles = new List<int[]> { new int[0] };

		internal Mesh() {}

		public int subMeshCount { get { return triangles.Count; } }
	}

	public sealed class MeshFilter : Component {
		Mesh m;

		/// <summary>
		/// In Unity, the first read of mesh duplicates the shared mesh for this filter. Here mesh
		/// and sharedMesh are the same object, and sharedMesh cannot be set from game code as it
		/// can in Unity.
		/// </summary>
		public Mesh mesh { get { return m; } set { m = value; } }
		public Mesh sharedMesh { get { return m; } internal set { m = value; } }
	}

	public class ParticleEmitter : Component {
		bool on = true;

		public bool emit {
			get { return on; }
			set { on = value; ParticleAnimator a = GetComponent<ParticleAnimator>(); if((object)a != null) a.Check(); }
		}
	}

	public sealed class ParticleAnimator : Component {
		bool auto, doomed;

		// With autodestruct set and nothing emitting, the object goes a second later (its particles die out).
		public bool autodestruct { get { return auto; } set { auto = value; Check(); } }

		void Awake() { Check(); }

		internal void Check() {
			if(!auto || doomed || !awoken || destroyed || go.isAsset)
				return;
			ParticleEmitter e = GetComponent<ParticleEmitter>();
			if((object)e != null && e.emit)
				return;
			doomed = true;
			Destroy(gameObject, 1f);
		}
	}
}
