// Stand-in for the Unity player loop: the part of the engine that a host program drives. It keeps the scene's
// objects, runs one frame at a time (pointer events, Start/Update, coroutines and Invoke, deferred Destroy, scene
// loads), dispatches messages by name and clones prefabs. Not a Unity API: the host (host/) and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timed> invokes = new List<Timed>();
		internal static readonly List<Timed> coroutines = new List<Timed>();
		static readonly List<Object> toDestroy = new List<Object>();
		internal static bool loading, buildingAsset;
		static GameObject over, pressed;
		static bool held, wasHeld;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static int pendingScene = -1;

		/// <summary>Where the game's prints (sounds, opened addresses, stand-in plug-ins) go.</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>Where Debug.Log goes.</summary>
		public static TextWriter Log = Console.Error;
		/// <summary>Builds the scene of a build index (Application.LoadLevelAsync asks for it).</summary>
		public static Action<int> SceneBuilder;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool QuitRequested;
		public static int ActiveScene;

		public class Timed
		{
			internal MonoBehaviour owner;
			internal string method;
			internal IEnumerator routine;
			internal float due;
			internal Timed(MonoBehaviour owner, string method, IEnumerator routine, float due)
			{
				this.owner = owner; this.method = method; this.routine = routine; this.due = due;
			}
		}

		/// <summary>Forgets every object and all state: a new run of the player.</summary>
		public static void Reset()
		{
			objects.Clear(); invokes.Clear(); coroutines.Clear(); toDestroy.Clear();
			over = pressed = null; held = wasHeld = false; keysDown.Clear(); pendingScene = -1;
			QuitRequested = false; ActiveScene = 0; Time.time = 0; Time.deltaTime = 0;
			Input.mousePosition = Vector3.zero;
			loading = buildingAsset = false;
		}

		/// <summary>Scene objects, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Builds prefab templates: objects made inside it are assets, outside the scene.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { GameObject g = new GameObject(name); build(g); return g; }
			finally { buildingAsset = was; }
		}

		/// <summary>Builds a scene: Awake runs once everything is made, as a scene load does.</summary>
		public static void LoadScene(int index, Action build)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.dontDestroy) Remove(g);
			ActiveScene = index;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) AwakeTree(g);
		}

		/// <summary>The pointer as the host sets it for the next frame (screen pixels; held = button 0 down).</summary>
		public static void SetPointer(Vector3 screenPosition, bool buttonHeld)
		{
			Input.mousePosition = screenPosition;
			held = buttonHeld;
		}
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Runs one frame.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.down = held && !wasHeld;
			Input.up = !held && wasHeld;
			Input.held = held;
			Input.keys = new HashSet<KeyCode>(keysDown);
			keysDown.Clear();
			wasHeld = held;

			// as the player loop: the Start of what came last frame, the mouse events, then Start of what they made, and Update
			Starts(Live());
			PointerEvents();
			List<MonoBehaviour> live = Live();
			Starts(live);
			foreach (MonoBehaviour m in live)
				if (m.started && !m.destroyed && m.enabled && m.go.activeInHierarchy) Call(m, "Update");

			foreach (Timed t in coroutines.ToArray())
				if (Time.time >= t.due) Step(t);
			coroutines.RemoveAll(t => t.routine == null || t.owner == null);
			foreach (Timed t in invokes.ToArray())
				if (Time.time >= t.due)
				{
					invokes.Remove(t);
					if (t.owner != null && t.owner.go.activeInHierarchy) Call(t.owner, t.method);
				}

			foreach (Object o in toDestroy.ToArray()) Remove(o);
			toDestroy.Clear();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index, () => SceneBuilder(index));
			}
			PlayerPrefs.Flush();
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour m && m.awoken && m.enabled) live.Add(m);
			return live;
		}
		static void Starts(List<MonoBehaviour> live)
		{
			foreach (MonoBehaviour m in live)
				if (!m.started && !m.destroyed && m.go.activeInHierarchy) { m.started = true; Call(m, "Start"); }
		}

		/// <summary>Sends a message to every behaviour of every scene object (OnApplicationQuit, OnApplicationPause).</summary>
		public static void SendToAll(string method, params object[] args)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour m && m.awoken) Call(m, method, args);
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		/// <summary>The topmost enabled box collider under a screen point, as the engine's pointer picking sees it.</summary>
		public static Collider2D Pick(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 p = cam.ScreenToWorldPoint(screen);
			Collider2D best = null;
			foreach (Collider2D c in Hits(new Vector2(p.x, p.y)))
				if (best == null || Above(c, best)) best = c;
			return best;
		}
		static bool Above(Collider2D a, Collider2D b)
		{
			float za = a.transform.position.z, zb = b.transform.position.z;
			if (za != zb) return za < zb;
			int oa = Order(a), ob = Order(b);
			if (oa != ob) return oa > ob;
			return a.go.id > b.go.id;
		}
		static int Order(Component c)
		{
			Renderer r = c.GetComponent<Renderer>();
			return r == null ? int.MinValue : r.sortingOrder;
		}

		internal static List<Collider2D> Hits(Vector2 point)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is BoxCollider2D b && b.enabled && !b.destroyed && b.Contains(point)) hits.Add(b);
			hits.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
			return hits;
		}

		static void PointerEvents()
		{
			Collider2D hitCollider = Pick(Input.mousePosition);
			GameObject hit = hitCollider == null ? null : hitCollider.go;
			if (over != null && over != hit) Notify(over, "OnMouseExit");
			if (Input.down && hit != null) { Notify(hit, "OnMouseDown"); pressed = hit; }
			if (hit != null) Notify(hit, "OnMouseOver");
			if (Input.up && pressed != null)
			{
				GameObject p = pressed;
				pressed = null;
				Notify(p, "OnMouseUp");
				if (p == hit) Notify(p, "OnMouseUpAsButton");
			}
			over = hit;
		}
		static void Notify(GameObject g, string method)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, method);
		}

		// ---- messages

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message method, as the engine does: an exception is logged and the frame goes on.</summary>
		internal static bool Call(MonoBehaviour target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			int count = m.GetParameters().Length;
			if (count > args.Length)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": it requires " + count + " parameter(s)");
				return true;
			}
			try { m.Invoke(target, count == 0 ? null : new[] { args[0] }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(name + ": " + e.Message); }
			return true;
		}

		internal static bool Dispatch(GameObject g, string method, object value)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed)
					received |= value == null ? Call(m, method) : Call(m, method, value);
			return received;
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform.children.ToArray())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
		}
		internal static void AwakeTree(GameObject root)
		{
			if (root.isAsset) return;
			foreach (GameObject g in new List<GameObject>(Tree(root)))
				if (g.activeInHierarchy && !g.destroyed)
					foreach (Component c in g.components.ToArray()) Awake(c);
		}

		internal static void Step(Timed t)
		{
			if (t.owner == null || !t.owner.go.activeInHierarchy) { t.routine = null; return; }
			bool more;
			try { more = t.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (!more) { t.routine = null; return; }
			// Only WaitForSeconds delays here; any other yielded value, AsyncOperation and
			// Coroutine included, resumes on the next frame, whereas Unity waits for the operation
			// or inner coroutine to finish.
			t.due = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0);
		}

		// ---- destroy

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null) return;
			if (now) Remove(obj);
			else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}
		/// <summary>
		/// Destroying a Transform is silently ignored in this stub, whereas Unity refuses it with
		/// an error.
		/// </summary>
		static void Remove(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (GameObject d in new List<GameObject>(Tree(g)))
				{
					d.destroyed = true;
					foreach (Component c in d.components) c.destroyed = true;
					objects.Remove(d);
				}
				if (g.transform.parent_ != null) g.transform.parent_.children.Remove(g.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			invokes.RemoveAll(t => t.owner.destroyed);
			coroutines.RemoveAll(t => t.owner.destroyed);
		}

		internal static void MoveToAsset(GameObject root, bool asset)
		{
			foreach (GameObject g in Tree(root))
			{
				g.isAsset = asset;
				if (asset) objects.Remove(g);
				else if (!objects.Contains(g)) objects.Add(g);
			}
		}

		// ---- instantiate

		internal static T Instantiate<T>(T original, Tuple<Vector3, Quaternion> place) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasAsset = buildingAsset;
			buildingAsset = false;
			GameObject clone;
			try { clone = Clone(source, map); }
			finally { buildingAsset = wasAsset; }
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			t.m_LocalPosition = place == null ? source.transform.position : place.Item1;
			t.m_LocalRotation = place == null ? source.transform.rotation : place.Item2.Normalized();
			t.m_LocalScale = source.transform.lossyScale;
			if (!loading) AwakeTree(clone);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.tag = source.tag;
			g.activeSelf_ = source.activeSelf_;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = Clone(child.gameObject, map);
				cg.transform.parent_ = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && CopyValue(f.GetValue(from), f.FieldType, map, out object v)) f.SetValue(to, v);
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null) return typeof(Object).IsAssignableFrom(type) || type.IsArray || typeof(IList).IsAssignableFrom(type) || type == typeof(string);
			if (value is Object o) { copy = map.TryGetValue(o, out Object m) ? m : o; return true; }
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal) return true;
			if (value is Array a)
			{
				Type et = vt.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), et, map, out object e)) n.SetValue(e, i);
				copy = n;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value) n.Add(CopyValue(item, et, map, out object e) ? e : null);
				copy = n;
				return true;
			}
			if (vt.IsValueType) return true;
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object n = Activator.CreateInstance(vt, true);
				CopyFields(value, n, map);
				copy = n;
				return true;
			}
			return false;
		}
	}
}
