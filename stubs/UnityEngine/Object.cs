// Stand-in for the Unity engine: objects, game objects, components, transforms and messages. Plain, headless.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public string name {
			get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if((object)c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).go;
			go.transform.Root().go.kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.Live.ToArray()) {
				if(!go.active)
					continue;
				if(type.IsInstanceOfType(go))
					found.Add(go);
				foreach(Component c in go.components)
					if(!c.destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for(int i = 0; i < found.Count; i++)
				a.SetValue(found[i], i);
			return (Object[]) a;
		}

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		internal Object Copy() { return (Object) MemberwiseClone(); }

		public static bool operator ==(Object x, Object y) {
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		/// <summary>
		/// Uses the type's short name, unlike Unity, which prints the namespace-qualified type, as
		/// in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isAsset, kept, isActive = true;
		Transform t;

		public GameObject(string name) {
			this.name = name;
			isAsset = Engine.assetMode;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return t; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		/// <summary>
		/// Any integer is stored here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; internal set; } = "Untagged";

		public bool active {
			get { return isActive; }
			set {
				if(isActive == value)
					return;
				isActive = value;
				if(value)
					Engine.Activated(this);
			}
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach(Transform child in t.children.ToArray())
				child.go.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type) {
			foreach(Component c in components)
				if(!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			Collect(type, found);
			Array a = Array.CreateInstance(type, found.Count);
			for(int i = 0; i < found.Count; i++)
				a.SetValue(found[i], i);
			return (Component[]) a;
		}

		internal void Collect(Type type, List<Component> found) {
			if(!isActive)
				return;
			foreach(Component c in components)
				if(!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			foreach(Transform child in t.children)
				child.go.Collect(type, found);
		}

		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component AddComponent(Type componentType) {
			Component c = (Component) Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		internal void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach(Component c in components.ToArray())
				if(!c.destroyed)
					received |= Engine.Send(c, methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			string[] parts = name.TrimStart('/').Split('/');
			foreach(GameObject go in Engine.Live) {
				if(!go.isActive || go.name != parts[0] || (parts.Length > 1 && (object)go.t.par != null))
					continue;
				Transform found = parts.Length > 1 ? go.t.Find(name.TrimStart('/').Substring(parts[0].Length + 1)) : go.t;
				if((object)found != null && found.go.isActive)
					return found.go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing and gives null here, unlike Unity, which
		/// throws for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach(GameObject go in Engine.Live)
				if(go.isActive && go.tag == tag)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public Component GetComponent(string type) {
			foreach(Component c in go.components)
				if(!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			Component[] all = go.GetComponentsInChildren(typeof(T));
			return all.Length > 0 ? (T) all[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public bool useGUILayout { get; set; } = true;
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this); }
		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine handle that can be yielded on
		/// or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
	}

	public class Transform : Component {
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = new Vector3(1, 1, 1);
		internal Transform par;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		internal Vector3 lossyScale { get { return (object)par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Vector3 position {
			get { return (object)par == null ? lp : par.localToWorldMatrix.MultiplyPoint3x4(lp); }
			set { lp = (object)par == null ? value : par.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation {
			get { return (object)par == null ? lr : par.rotation * lr; }
			set { lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}

		public Transform parent {
			get { return par; }
			// World position and rotation are kept across the change, but local scale is left as
			// it was, so world scale follows the new parent, unlike Unity, which also keeps world
			// scale where it can.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if((object)par != null)
					par.children.Remove(this);
				par = value;
				if((object)value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
				return (object)par == null ? m : par.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.Inverse(); } }

		internal Transform Root() { return (object)par == null ? this : par.Root(); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public void Translate(float x, float y, float z) { position = position + TransformDirection(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 forward = worldPosition - position;
			if(forward.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(forward, worldUp);
		}

		public Transform Find(string name) {
			Transform cur = this;
			foreach(string part in name.Split('/')) {
				Transform next = null;
				foreach(Transform child in cur.children)
					if(child.go.name == part) {
						next = child;
						break;
					}
				if((object)next == null)
					return null;
				cur = next;
			}
			return cur;
		}

		public void DetachChildren() {
			foreach(Transform child in children.ToArray())
				child.parent = null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
