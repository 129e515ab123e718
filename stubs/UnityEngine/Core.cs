// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts call, with the semantics they rely on.
// The frame loop, messages and cloning live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[SerializeField] string m_Name = "";
		internal bool destroyed;
		internal readonly long id = ++lastId;
		static long lastId;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return id.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Instantiate(original, Tuple.Create(position, rotation));
		}
		public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
		public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity applies this only to root objects and warns about others; this stub instead
			// marks the root of the given object, so the whole tree survives scene loads.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool isAsset;
		internal bool dontDestroy;
		internal bool pendingDestroy;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform t = rect ? new RectTransform() : new Transform();
			t.go = this;
			this.components.Add(t);
			isAsset = Engine.buildingAsset;
			if (!isAsset) Engine.objects.Add(this);
			foreach (Type c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool InScene { get { return !isAsset && !destroyed; } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf_ = value;
			// Only Awake is sent on activation. Unlike Unity, neither SetActive nor
			// Behaviour.enabled ever sends OnEnable or OnDisable in this stub.
			if (!was && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (!Engine.loading && !isAsset && activeInHierarchy) Engine.Awake(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, whereas Unity's Find also reads a name containing
			// slashes as a path through the hierarchy.
			foreach (GameObject g in Engine.objects) if (g.name == name && !g.destroyed && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.tag == tag && !g.destroyed && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Engine.Dispatch(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Engine.Tree(this))
				if (g.activeInHierarchy && Engine.Dispatch(g, methodName, parameter)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timed(this, methodName, null, Time.time + time)); }
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Timed c = new Engine.Timed(this, null, routine, 0);
			Engine.Step(c);
			if (c.routine != null) Engine.coroutines.Add(c);
			// Unlike Unity, the returned Coroutine is an empty token: a coroutine that yields it
			// waits one frame, not until this routine ends.
			return new Coroutine();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		[SerializeField] internal Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value.Normalized(); } }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public Vector3 lossyScale { get { return parent_ == null ? m_LocalScale : Vector3.Scale(parent_.lossyScale, m_LocalScale); } }

		public Vector3 position
		{
			get { return parent_ == null ? m_LocalPosition : parent_.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? m_LocalRotation : parent_.rotation * m_LocalRotation; }
			set { m_LocalRotation = (parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value).Normalized(); }
		}
		public Transform parent { get { return parent_; } set { SetParent(value, true); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return parent_ == null ? local : parent_.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 p = parent_ == null ? world : parent_.InverseTransformPoint(world);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = p;
			if (p != null)
			{
				p.children.Add(this);
				if (p.gameObject.isAsset != gameObject.isAsset) Engine.MoveToAsset(gameObject, p.gameObject.isAsset);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		public Transform FindChild(string name)
		{
			// Looks only at direct children by exact name, whereas Unity's version also follows
			// slash-separated paths.
			foreach (Transform c in children) if (c.name == name && !c.destroyed) return c;
			return null;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute(int lines) { }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute() { }
		public TextAreaAttribute(int minLines, int maxLines) { }
	}
}
