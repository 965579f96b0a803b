// Stand-in for the Unity engine: colliders as world axis-aligned boxes, ray casts, rigidbodies, character controllers, trigger and collision messages, layers. Plain, headless.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse = 1 }

	public struct LayerMask {
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "Ground", 8 },
			{ "Characters", 9 }, { "ZombieHitBox", 10 }, { "AimPlane", 11 }, { "Touchable", 12 }, { "PlayerHitBox", 13 },
			{ "Obstacle", 14 }, { "NoZombieSpawn", 15 }, { "NoCollision", 16 }
		};

		/// <summary>
		/// Looks names up in the fixed table above, unlike Unity, which reads the project's layer
		/// settings; an unknown or null name gives -1 in both.
		/// </summary>
		public static int NameToLayer(string layerName) {
			int l;
			return layerName != null && layers.TryGetValue(layerName, out l) ? l : -1;
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public class Collision {
		internal Collision(Collider collider) { this.collider = collider; }
		internal Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class ControllerColliderHit {
		internal ControllerColliderHit(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
	}

	public class Collider : Component {
		internal bool isTrigger;

		public Bounds bounds { get { return Compute(); } }

		public Rigidbody attachedRigidbody {
			get {
				for(Transform t = transform; (object)t != null; t = t.par) {
					Rigidbody r = t.go.GetComponent<Rigidbody>();
					if((object)r != null)
						return r;
				}
				return null;
			}
		}

		internal virtual Bounds Compute() { return Physics.Box(transform, Vector3.zero, Vector3.one); }
	}

	public sealed class BoxCollider : Collider {
		internal Vector3 center;
		internal Vector3 size = Vector3.one;

		internal override Bounds Compute() { return Physics.Box(transform, center, size); }
	}

	public sealed class CharacterController : Collider {
		internal float radius = 0.5f;
		internal float height = 2f;
		internal Vector3 center;
		bool grounded;

		public bool isGrounded { get { return grounded; } }

		internal override Bounds Compute() {
			Vector3 s = transform.lossyScale;
			float sx = Math.Max(Math.Abs(s.x), Math.Abs(s.z)), sy = Math.Abs(s.y);
			float d = 2f * radius * sx;
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(d, Math.Max(height * sy, d), d));
		}

		/// <summary>
		/// Returns nothing, unlike Unity, which returns CollisionFlags; there is no step offset or
		/// slope limit here, so any box in the way blocks that axis of motion.
		/// </summary>
		public void Move(Vector3 motion) {
			if(destroyed)
				return;
			List<Collider> solids = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>(), fixedBoxes = new List<Bounds>();
			foreach(Collider c in Engine.Active<Collider>())
				if(!c.isTrigger && Physics.CanTouch(this, c) && !Physics.Related(transform, c.transform)) {
					solids.Add(c);
					boxes.Add(c.bounds);
					if(!(c is CharacterController) && (object)c.attachedRigidbody == null)
						fixedBoxes.Add(boxes[boxes.Count - 1]);
				}
			Bounds me = bounds;
			Vector3 push = Physics.Depenetrate(me, fixedBoxes);
			me.center = me.center + push;
			List<Collider> hits = new List<Collider>();
			int blocked;
			Vector3 done = Physics.Sweep(new List<Bounds> { me }, boxes, solids, motion, hits, out blocked);
			transform.position = transform.position + push + done;
			me.center = me.center + done;
			grounded = (motion.y < 0f && (blocked & 2) != 0) || (motion.y <= 0f && Physics.Hits(Physics.Shift(me, new Vector3(0, -0.01f, 0)), me, boxes));
			foreach(Collider c in hits)
				if(!Object.IsNull(c) && !destroyed)
					go.SendMessage("OnControllerColliderHit", new ControllerColliderHit(c), SendMessageOptions.DontRequireReceiver);
		}
	}

	public sealed class Rigidbody : Component {
		internal Vector3 velocity, force;

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		/// <summary>
		/// Adds to an accumulated force that the next physics step turns into velocity as force
		/// times dt with no mass, so this acts like Unity's ForceMode.Force on a body of mass 1.
		/// </summary>
		public void AddForce(Vector3 force) {
			if(!isKinematic)
				this.force = this.force + force;
		}

		/// <summary>
		/// Only ForceMode.Impulse exists here, and it is added straight to velocity as for a body
		/// of mass 1, whereas Unity divides an impulse by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			if(!isKinematic && mode == ForceMode.Impulse)
				velocity = velocity + force;
		}

		// Nothing here turns a body, so torque has no effect.
		public void AddRelativeTorque(Vector3 torque) { }
	}

	public class Physics {
		internal Physics() {}
		internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal const float skin = 0.01f;
		static HashSet<long> ignored = new HashSet<long>();
		static HashSet<long> ignoredLayers = new HashSet<long>();
		static Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		// The NoCollision layer touches nothing.
		static Physics() {
			for(int l = 0; l < 32; l++)
				ignoredLayers.Add(Key(16, l));
		}

		static long Key(int a, int b) { return a < b ? ((long) a << 32) | (uint) b : ((long) b << 32) | (uint) a; }

		public static void IgnoreCollision(Collider collider1, Collider collider2) {
			if(!Object.IsNull(collider1) && !Object.IsNull(collider2))
				ignored.Add(Key(collider1.id, collider2.id));
		}

		// Two different colliders that may interact at all: not ignored by pair or by layer.
		internal static bool CanTouch(Collider a, Collider b) {
			return (object)a != b && !ignored.Contains(Key(a.id, b.id)) && !ignoredLayers.Contains(Key(a.go.layer, b.go.layer));
		}

		internal static bool Related(Transform a, Transform b) {
			for(Transform t = a; (object)t != null; t = t.par)
				if((object)t == b)
					return true;
			for(Transform t = b; (object)t != null; t = t.par)
				if((object)t == a)
					return true;
			return false;
		}

		// World axis-aligned box around a local box (center, size) of the transform, rotation and scale included.
		internal static Bounds Box(Transform t, Vector3 center, Vector3 size) {
			Matrix4x4 m = t.localToWorldMatrix;
			Vector3 h = size * 0.5f;
			Vector3 e = new Vector3(
				Math.Abs(m.m00) * h.x + Math.Abs(m.m01) * h.y + Math.Abs(m.m02) * h.z,
				Math.Abs(m.m10) * h.x + Math.Abs(m.m11) * h.y + Math.Abs(m.m12) * h.z,
				Math.Abs(m.m20) * h.x + Math.Abs(m.m21) * h.y + Math.Abs(m.m22) * h.z);
			return new Bounds(m.MultiplyPoint3x4(center), e * 2f);
		}

		internal static Bounds Shift(Bounds b, Vector3 d) { b.center = b.center + d; return b; }

		// Strict overlap: boxes that only touch do not overlap.
		internal static bool Overlap(Bounds a, Bounds b) {
			Vector3 al = a.min, ah = a.max, bl = b.min, bh = b.max;
			return al.x < bh.x && ah.x > bl.x && al.y < bh.y && ah.y > bl.y && al.z < bh.z && ah.z > bl.z;
		}

		// True when box overlaps one of boxes that it did not already overlap at from.
		internal static bool Hits(Bounds box, Bounds from, List<Bounds> boxes) {
			foreach(Bounds b in boxes)
				if(Overlap(box, b) && !Overlap(from, b))
					return true;
			return false;
		}

		// Smallest push that takes box out of every box it overlaps (one axis each); a controller or body that starts
		// inside static colliders (e.g. spawned into the ground) is pushed out first.
		internal static Vector3 Depenetrate(Bounds box, List<Bounds> boxes) {
			Vector3 total = Vector3.zero;
			foreach(Bounds b in boxes) {
				Bounds cur = Shift(box, total);
				if(!Overlap(cur, b))
					continue;
				Vector3 cl = cur.min, ch = cur.max, bl = b.min, bh = b.max;
				float[] pen = { bh.x - cl.x, ch.x - bl.x, bh.y - cl.y, ch.y - bl.y, bh.z - cl.z, ch.z - bl.z };
				int best = 2;
				for(int i = 0; i < 6; i++)
					if(pen[i] < pen[best])
						best = i;
				float d = (best % 2 == 0 ? 1f : -1f) * (pen[best] + 0.0001f);
				total = total + Axis(best / 2, d);
			}
			return total;
		}

		static Vector3 Axis(int axis, float d) { return axis == 0 ? new Vector3(d, 0, 0) : axis == 1 ? new Vector3(0, d, 0) : new Vector3(0, 0, d); }
		static float Comp(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		// Moves the boxes axis by axis (x, z, then y) as far as the solid boxes allow (stopping a hair short, so
		// rounding never leaves a box inside what stopped it); blocked has bit 1 << axis set for each blocked axis;
		// colliders met are added to hits. Solids a box already overlaps at the start do not block it.
		internal static Vector3 Sweep(List<Bounds> movers, List<Bounds> boxes, List<Collider> solids, Vector3 motion, List<Collider> hits, out int blocked) {
			blocked = 0;
			Vector3 done = Vector3.zero;
			foreach(int axis in new[] { 0, 2, 1 }) {
				float d = Comp(motion, axis);
				if(d == 0f)
					continue;
				if(!Blocked(movers, boxes, done, Axis(axis, d))) {
					done = done + Axis(axis, d);
					continue;
				}
				float lo = 0f, hi = 1f;
				for(int i = 0; i < 14; i++) {
					float mid = (lo + hi) * 0.5f;
					if(Blocked(movers, boxes, done, Axis(axis, d * mid)))
						hi = mid;
					else
						lo = mid;
				}
				Vector3 step = Axis(axis, d * hi);
				for(int s = 0; s < boxes.Count; s++)
					foreach(Bounds m in movers)
						if(Overlap(Shift(m, done + step), boxes[s]) && !Overlap(Shift(m, done), boxes[s]) && !hits.Contains(solids[s]))
							hits.Add(solids[s]);
				float travel = d * lo;
				travel -= Math.Sign(travel) * Math.Min(Math.Abs(travel), 0.0001f);
				done = done + Axis(axis, travel);
				blocked |= 1 << axis;
			}
			return done;
		}

		static bool Blocked(List<Bounds> movers, List<Bounds> boxes, Vector3 done, Vector3 step) {
			foreach(Bounds m in movers)
				if(Hits(Shift(m, done + step), Shift(m, done), boxes))
					return true;
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// Nearest box hit along the ray among live active colliders on the masked layers (triggers too); a ray
		// starting inside a box does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			float best = distance;
			Vector3 o = ray.origin, d = ray.direction;
			foreach(Collider c in Engine.Active<Collider>()) {
				int layer = c.go.layer;
				if(layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
					continue;
				Bounds b = c.bounds;
				double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
				bool miss = false;
				for(int i = 0; i < 3 && !miss; i++) {
					double oi = Comp(o, i), di = Comp(d, i), l = Comp(b.min, i), h = Comp(b.max, i);
					if(Math.Abs(di) < 1e-12) {
						miss = oi < l || oi > h;
						continue;
					}
					double t1 = (l - oi) / di, t2 = (h - oi) / di;
					if(t1 > t2) { double t = t1; t1 = t2; t2 = t; }
					if(t1 > tmin) tmin = t1;
					if(t2 < tmax) tmax = t2;
					miss = tmin > tmax;
				}
				if(miss || tmin < 0 || tmin > best)
					continue;
				if(found && tmin == best)
					continue;
				found = true;
				best = (float) tmin;
				hitInfo.collider = c;
				hitInfo.point = o + d * best;
			}
			return found;
		}

		static bool HasBody(Collider c) { return c is CharacterController || (object)c.attachedRigidbody != null; }

		static bool SameBody(Collider a, Collider b) {
			if((object)a.go == b.go)
				return true;
			Rigidbody ra = a.attachedRigidbody;
			return (object)ra != null && (object)ra == b.attachedRigidbody;
		}

		// One fixed step: rigidbodies move (gravity, forces) and collide, then trigger pairs update.
		internal static void Step(float dt) {
			List<Collider> all = new List<Collider>(Engine.Active<Collider>());
			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach(long k in new List<long>(contacts.Keys))
				if(!live.Contains(contacts[k][0]) || !live.Contains(contacts[k][1]))
					contacts.Remove(k);
			foreach(Rigidbody rb in new List<Rigidbody>(Engine.Active<Rigidbody>()))
				if(!rb.destroyed && !rb.isKinematic)
					Move(rb, dt, all);
			UpdateTriggers(all);
		}

		static void Move(Rigidbody rb, float dt, List<Collider> all) {
			if(rb.useGravity)
				rb.velocity = rb.velocity + gravity * dt;
			rb.velocity = rb.velocity + rb.force * dt;
			rb.force = Vector3.zero;
			List<Collider> own = new List<Collider>();
			foreach(Collider c in all)
				if(!c.destroyed && !c.isTrigger && (object)c.attachedRigidbody == rb)
					own.Add(c);
			Vector3 motion = rb.velocity * dt;
			if(own.Count == 0) {
				rb.transform.position = rb.transform.position + motion;
				return;
			}
			List<Bounds> movers = new List<Bounds>();
			foreach(Collider c in own)
				movers.Add(c.bounds);
			List<Collider> solids = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>(), fixedBoxes = new List<Bounds>();
			foreach(Collider c in all)
				if(!c.destroyed && !c.isTrigger && (object)c.attachedRigidbody != rb && !Related(rb.transform, c.transform)) {
					bool touch = true;
					foreach(Collider m in own)
						touch &= CanTouch(m, c);
					if(touch) {
						solids.Add(c);
						boxes.Add(c.bounds);
						if(!(c is CharacterController) && (object)c.attachedRigidbody == null)
							fixedBoxes.Add(boxes[boxes.Count - 1]);
					}
				}
			Vector3 push = Vector3.zero;
			foreach(Bounds m in movers)
				push = push + Depenetrate(Shift(m, push), fixedBoxes);
			for(int i = 0; i < movers.Count; i++)
				movers[i] = Shift(movers[i], push);
			int blocked;
			Vector3 done = Sweep(movers, boxes, solids, motion, new List<Collider>(), out blocked);
			rb.transform.position = rb.transform.position + push + done;
			Vector3 v = rb.velocity;
			// Resting on something below: friction stops it sliding.
			bool grounded = (blocked & 2) != 0 && v.y <= 0;
			rb.velocity = new Vector3((blocked & 1) != 0 || grounded ? 0 : v.x, (blocked & 2) != 0 ? 0 : v.y, (blocked & 4) != 0 || grounded ? 0 : v.z);
			HashSet<Collider> mine = new HashSet<Collider>(own);
			HashSet<long> before = new HashSet<long>();
			foreach(long k in new List<long>(contacts.Keys))
				if(mine.Contains(contacts[k][0])) {
					before.Add(k);
					contacts.Remove(k);
				}
			List<Collider[]> fresh = new List<Collider[]>();
			for(int i = 0; i < own.Count; i++) {
				Bounds grown = Shift(movers[i], done);
				grown.Expand(2f * skin);
				for(int s = 0; s < solids.Count; s++)
					if(Overlap(grown, boxes[s])) {
						long k = Key(own[i].id, solids[s].id);
						if(contacts.ContainsKey(k))
							continue;
						Collider[] pair = { own[i], solids[s] };
						contacts[k] = pair;
						if(!before.Contains(k))
							fresh.Add(pair);
					}
			}
			// Any new contact zeroes the whole velocity with no bounce or mass-based response,
			// unlike Unity, whose solver resolves contacts by mass and material.
			if(fresh.Count > 0)
				rb.velocity = Vector3.zero;
			// Only OnCollisionEnter is sent; this stub never sends OnCollisionStay or
			// OnCollisionExit, which Unity also sends.
			foreach(Collider[] p in fresh) {
				if(!Object.IsNull(p[0]) && !Object.IsNull(p[1]))
					p[0].go.SendMessage("OnCollisionEnter", new Collision(p[1]), SendMessageOptions.DontRequireReceiver);
				if(!Object.IsNull(p[0]) && !Object.IsNull(p[1]))
					p[1].go.SendMessage("OnCollisionEnter", new Collision(p[0]), SendMessageOptions.DontRequireReceiver);
			}
		}

		static void UpdateTriggers(List<Collider> all) {
			List<Bounds> boxes = new List<Bounds>();
			List<bool> body = new List<bool>();
			foreach(Collider c in all) {
				boxes.Add(c.bounds);
				body.Add(HasBody(c));
			}
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for(int i = 0; i < all.Count; i++)
				for(int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if(!(a.isTrigger || b.isTrigger) || !(body[i] || body[j]) || !Overlap(boxes[i], boxes[j]) || !CanTouch(a, b) || SameBody(a, b))
						continue;
					now[Key(a.id, b.id)] = a.id < b.id ? new[] { a, b } : new[] { b, a };
				}
			Dictionary<long, Collider[]> old = triggers;
			triggers = now;
			foreach(KeyValuePair<long, Collider[]> p in now)
				Pair(p.Value, old.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach(KeyValuePair<long, Collider[]> p in old)
				if(!now.ContainsKey(p.Key) && live.Contains(p.Value[0]) && live.Contains(p.Value[1]))
					Pair(p.Value, "OnTriggerExit");
		}

		static void Pair(Collider[] p, string message) {
			if(!Object.IsNull(p[0]) && !Object.IsNull(p[1]) && p[0].go.active)
				p[0].go.SendMessage(message, p[1], SendMessageOptions.DontRequireReceiver);
			if(!Object.IsNull(p[0]) && !Object.IsNull(p[1]) && p[1].go.active)
				p[1].go.SendMessage(message, p[0], SendMessageOptions.DontRequireReceiver);
		}
	}
}
