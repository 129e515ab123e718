// Stand-in for Unity's built-in components and assets the game uses: Camera (an orthographic pixel camera of
// 640x1136), Sprite (a name and a size, no pixels), SpriteRenderer, BoxCollider2D and Physics2D (point tests
// on the box), AudioSource and AudioClip (nothing is heard: what plays is printed), Font.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public const float Width = 640, Height = 1136;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy && !g.destroyed && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Width / 2, c.y + p.y - Height / 2, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Width / 2, p.y - c.y + Height / 2, p.z - c.z);
		}
	}

	public sealed class Sprite : Object
	{
		/// <summary>Not a Unity constructor: a blank sprite of a name and a size in pixels.</summary>
		public Sprite(string name, float width = 100, float height = 100)
		{
			this.name = name;
			size = new Vector2(width, height);
		}
		public Vector2 size;
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public override Bounds bounds
		{
			get
			{
				Vector2 s = m_Sprite == null ? Vector2.zero : m_Sprite.size;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0));
			}
		}
	}

	public class Collider2D : Behaviour { }

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = new Vector2(100, 100);
		[SerializeField] Vector2 m_Offset;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		internal bool Contains(Vector2 point)
		{
			Vector3 center = transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0));
			Vector3 scale = transform.lossyScale;
			return Mathf.Abs(point.x - center.x) <= Mathf.Abs(m_Size.x * scale.x) / 2
				&& Mathf.Abs(point.y - center.y) <= Mathf.Abs(m_Size.y * scale.y) / 2;
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point) { return Engine.Hits(point).ToArray(); }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Not a Unity constructor: a silent clip known by its name.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = m_Clip != null;
			if (isPlaying) Engine.Out.WriteLine("music " + m_Clip.name);
		}
		public void Stop()
		{
			if (isPlaying) Engine.Out.WriteLine("music stops");
			isPlaying = false;
		}
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Engine.Out.WriteLine("sound " + clip.name);
		}
	}

	public sealed class Font : Object
	{
		/// <summary>Not a Unity constructor: a font known by its name.</summary>
		public Font(string name) { this.name = name; }
	}
}
