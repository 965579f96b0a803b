// Stand-in for the Unity engine: the frame loop, lifetime, messages, invokes, coroutines, cloning and scenes. Plain, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		class Call { public MonoBehaviour b; public string method; public IEnumerator routine; public float at, repeat; public int frame; }

		internal static List<GameObject> Live = new List<GameObject>();
		internal static bool assetMode;
		internal static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> deferredAwake;
		static List<Call> invokes = new List<Call>(), routines = new List<Call>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void RegisterScene(string name, Action build) {
			if(!scenes.ContainsKey(name))
				sceneNames.Add(name);
			scenes[name] = build;
		}

		internal static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		internal static Object Resource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

		internal static T Asset<T>(Func<T> build) {
			bool was = assetMode;
			assetMode = true;
			try { return build(); } finally { assetMode = was; }
		}

		internal static IEnumerable<T> Active<T>() where T : Component {
			foreach(GameObject go in Live.ToArray())
				if(go.isActive && !go.destroyed)
					foreach(Component c in go.components.ToArray())
						if(c is T && !c.destroyed)
							yield return (T) c;
		}

		internal static void Boot(string firstScene) { LoadNow(firstScene); }

		internal static void Register(GameObject go) {
			if(!go.isAsset)
				Live.Add(go);
		}

		internal static void Added(Component c) {
			if(c.go.isAsset)
				return;
			if(deferredAwake != null)
				deferredAwake.Add(c);
			else if(c.go.isActive)
				Awake(c);
		}

		internal static void Activated(GameObject go) {
			if(go.isAsset)
				return;
			foreach(Component c in go.components.ToArray())
				if(!c.awoken && deferredAwake == null)
					Awake(c);
		}

		static void Awake(Component c) {
			if(c.awoken || c.destroyed)
				return;
			c.awoken = true;
			Send(c, "Awake", null);
		}

		internal static Type FindType(string name) {
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if(t != null)
					return t;
			}
			throw new ArgumentException("No component class named " + name);
		}

		static MethodInfo Method(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if(methods.TryGetValue(key, out m))
				return m;
			for(Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach(MethodInfo mi in t.GetMethods(Members))
					if(mi.Name == name && mi.GetParameters().Length <= 1) {
						m = mi;
						break;
					}
			methods[key] = m;
			return m;
		}

		// Calls a message on one component (private and inherited methods included); coroutines start.
		internal static bool Send(Component c, string name, object arg) {
			MethodInfo m = Method(c.GetType(), name);
			if(m == null)
				return false;
			object result = null;
			try {
				result = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			} catch(TargetInvocationException e) {
				Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
			}
			if(result is IEnumerator)
				StartRoutine((MonoBehaviour) c, (IEnumerator) result);
			return true;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.go.isActive && b.enabled; }

		static void Each(string name) {
			foreach(MonoBehaviour b in Active<MonoBehaviour>())
				if(b.started && Runs(b))
					Send(b, name, null);
		}

		internal static void Step() {
			Input.BeginFrame();
			Time.Advance();
			// Unity runs Start before a script's first FixedUpdate. Here FixedUpdate skips
			// behaviours that have not started yet, so a new behaviour misses the FixedUpdate of
			// its first frame and gets Start only after physics.
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			foreach(MonoBehaviour b in Active<MonoBehaviour>())
				if(!b.started && Runs(b)) {
					b.started = true;
					Send(b, "Start", null);
				}
			Each("Update");
			foreach(Call call in invokes.ToArray())
				if(Time.time >= call.at && call.b.go.isActive) {
					if(call.repeat > 0f)
						call.at += call.repeat;
					else
						invokes.Remove(call);
					Send(call.b, call.method, null);
				}
			foreach(Call call in routines.ToArray())
				if(call.frame != Time.frameCount && Time.time >= call.at)
					Resume(call);
			Animation.Step(Time.deltaTime);
			Each("LateUpdate");
			Renderer.UpdateVisibility();
			GUI.BeginFrame();
			// Unity calls OnGUI several times a frame, once for each GUI event such as layout,
			// repaint and input. This stub calls it once, after LateUpdate and the visibility
			// pass.
			foreach(MonoBehaviour b in Active<MonoBehaviour>())
				if(b.started && Runs(b) && Method(b.GetType(), "OnGUI") != null) {
					GUI.BeginScript();
					Send(b, "OnGUI", null);
				}
			GUI.EndFrame();
			foreach(KeyValuePair<Object, float> d in doomed.ToArray())
				if(Time.time >= d.Value) {
					doomed.Remove(d);
					Kill(d.Key);
				}
			if(pendingLevel != null)
				LoadNow(pendingLevel);
			Input.EndFrame();
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) {
			invokes.Add(new Call { b = b, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour b) { invokes.RemoveAll(c => c.b == b); }

		internal static void StartRoutine(MonoBehaviour b, IEnumerator routine) {
			Call call = new Call { b = b, routine = routine };
			routines.Add(call);
			Resume(call);
		}

		static void Resume(Call call) {
			if(call.b.destroyed || !call.b.go.isActive) {
				routines.Remove(call);
				return;
			}
			call.frame = Time.frameCount;
			bool more;
			try {
				more = call.routine.MoveNext();
			} catch(Exception e) {
				Console.WriteLine("Exception in coroutine of " + call.b.GetType().Name + ": " + e);
				more = false;
			}
			if(!more) {
				routines.Remove(call);
				return;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, a nested
			// coroutine or an end-of-frame wait included, resumes it on the next frame, where
			// Unity would wait for the nested routine to finish or for that point in the frame.
			WaitForSeconds wait = call.routine.Current as WaitForSeconds;
			call.at = wait != null ? Time.time + wait.seconds : 0f;
		}

		internal static void QueueDestroy(Object obj, float t) {
			if(!Object.IsNull(obj))
				doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void Kill(Object obj) {
			if(Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if(go != null) {
				foreach(Transform child in go.transform.children.ToArray())
					Kill(child.go);
				foreach(Component c in go.components.ToArray())
					Kill(c);
				go.destroyed = true;
				if((object)go.transform.par != null)
					go.transform.par.children.Remove(go.transform);
				Live.Remove(go);
			} else if(comp != null) {
				if(comp.awoken)
					Send(comp, "OnDestroy", null);
				comp.destroyed = true;
				invokes.RemoveAll(c => c.b == comp);
				routines.RemoveAll(c => c.b == comp);
				if(!(comp is Transform))
					comp.go.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		internal static void LoadLevel(string name) {
			if(!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it is not added to the build settings.");
				return;
			}
			pendingLevel = name;
		}

		static void LoadNow(string name) {
			pendingLevel = null;
			foreach(GameObject go in Live.ToArray())
				if((object)go.transform.par == null && !go.kept)
					Kill(go);
			Console.WriteLine("== scene " + name + " ==");
			deferredAwake = new List<Component>();
			try {
				scenes[name]();
			} finally {
				List<Component> built = deferredAwake;
				deferredAwake = null;
				foreach(Component c in built)
					if(c.go.isActive)
						Awake(c);
			}
			int index = sceneNames.IndexOf(name);
			foreach(GameObject go in Live.ToArray())
				foreach(Component c in go.components.ToArray())
					if(!c.destroyed && c is MonoBehaviour)
						Send(c, "OnLevelWasLoaded", index);
		}

		// Instantiate: clones the whole hierarchy with its components and their serialized fields; references
		// inside the hierarchy point at the clone.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject ?? (original is Component ? ((Component) original).go : null);
			if(src == null)
				return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject clone = CloneTree(src, null, map, pairs);
			clone.name = src.name + "(Clone)";
			foreach(Component[] pair in pairs)
				CopyFields(pair[0], pair[1], pair[0].GetType(), map);
			if(place) {
				clone.transform.lp = position;
				clone.transform.lr = rotation;
			}
			foreach(Component[] pair in pairs)
				Added(pair[1]);
			return (Object) map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.isActive = src.isActive;
			Transform t = go.transform;
			t.lp = src.transform.lp;
			t.lr = src.transform.lr;
			t.ls = src.transform.ls;
			if((object)parent != null) {
				t.par = parent;
				parent.children.Add(t);
			}
			map[src] = go;
			map[src.transform] = t;
			foreach(Component c in src.components) {
				if(c is Transform || c.destroyed)
					continue;
				Component copy = (Component) Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new[] { c, copy });
			}
			foreach(Transform child in src.transform.children)
				CloneTree(child.go, t, map, pairs);
			return go;
		}

		static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map) {
			if(from is Behaviour)
				((Behaviour) to).enabled = ((Behaviour) from).enabled;
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(Members)) {
					bool engine = EngineType(t);
					// Unity also serializes private fields marked SerializeField. This stub copies
					// only public fields of game types, so such fields keep their constructor
					// values in the clone.
					if(f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || (!engine && !f.IsPublic))
						continue;
					bool ok;
					object v = CopyValue(f.GetValue(from), f.FieldType, map, engine, out ok);
					if(ok)
						f.SetValue(to, v);
				}
		}

		static object CopyValue(object v, Type type, Dictionary<object, object> map, bool engine, out bool ok) {
			ok = true;
			// Delegates are copied as references still bound to the original's targets, whereas
			// Unity does not serialize plain delegate fields, so its clone does not carry them
			// over.
			if(v == null || v is string || type.IsValueType || v is Type || v is Delegate)
				return v;
			object mapped;
			if(map.TryGetValue(v, out mapped))
				return mapped;
			if(v is Object)
				return v;
			Type vt = v.GetType();
			if(v is Array) {
				Array src = (Array) v;
				Array a = Array.CreateInstance(vt.GetElementType(), src.Length);
				for(int i = 0; i < src.Length; i++)
					a.SetValue(CopyValue(src.GetValue(i), vt.GetElementType(), map, engine, out ok), i);
				ok = true;
				return a;
			}
			if(v is IDictionary && engine) {
				IDictionary d = (IDictionary) Activator.CreateInstance(vt), s = (IDictionary) v;
				foreach(DictionaryEntry e in s)
					d[e.Key] = CopyValue(e.Value, typeof(object), map, engine, out ok);
				ok = true;
				return d;
			}
			if(v is IList && vt.IsGenericType) {
				IList l = (IList) Activator.CreateInstance(vt);
				foreach(object e in (IList) v)
					l.Add(CopyValue(e, vt.GetGenericArguments()[0], map, engine, out ok));
				ok = true;
				return l;
			}
			if(engine || vt.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(vt, true);
				// Unity serializes plain serializable classes by value, so two fields sharing one
				// object get separate copies in the clone. Mapping the copy here keeps them shared
				// instead.
				map[v] = copy;
				CopyFields(v, copy, vt, map);
				return copy;
			}
			ok = false;
			return null;
		}
	}
}
