using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>What a scene file holds, made in code: objects, their components and inspector values, blank art.</summary>
	static class Make
	{
		/// <summary>A blank sprite named after what it shows.</summary>
		public static Sprite Art(string name, float width = 100, float height = 100) { return new Sprite(name, width, height); }

		public static Sprite[] Arts(string prefix, int count, float width = 100, float height = 100)
		{
			Sprite[] s = new Sprite[count];
			for (int i = 0; i < count; i++) s[i] = Art(prefix + i, width, height);
			return s;
		}

		/// <summary>An object at a local position under a parent.</summary>
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
		{
			GameObject g = new GameObject(name);
			if (tag != null) g.tag = tag;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, 0);
			return g;
		}

		/// <summary>An object that shows a sprite; with a collider of the sprite's size when tappable.</summary>
		public static GameObject Spr(string name, Transform parent, float x, float y, string sprite, float width = 100, float height = 100, bool collider = false, int order = 0)
		{
			return Show(Obj(name, parent, x, y), sprite, width, height, collider, order);
		}

		/// <summary>A prefab that shows a sprite (and can be tapped), with what else it carries.</summary>
		public static GameObject SprPrefab(string name, string sprite, float width, float height, int order, Action<GameObject> build = null, bool collider = false)
		{
			return Prefab(name, g =>
			{
				Show(g, sprite, width, height, collider, order);
				build?.Invoke(g);
			});
		}

		static GameObject Show(GameObject g, string sprite, float width, float height, bool collider, int order)
		{
			SpriteRenderer r = g.AddComponent<SpriteRenderer>();
			r.sprite = Art(sprite, width, height);
			r.sortingOrder = order;
			if (collider) g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
			return g;
		}

		/// <summary>A uGUI object (RectTransform) under a canvas parent.</summary>
		public static GameObject Ui(string name, Transform parent, float x, float y, float width = 100, float height = 100)
		{
			GameObject g = new GameObject(name, typeof(RectTransform));
			g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, 0);
			((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
			return g;
		}

		public static Image Img(GameObject g, string sprite)
		{
			Image i = g.AddComponent<Image>();
			i.sprite = Art(sprite);
			return i;
		}

		public static Text Txt(GameObject g, string text)
		{
			Text t = g.AddComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>A uGUI Button whose onClick calls a method of a component, as the scene wires it.</summary>
		public static Button Click(GameObject g, MonoBehaviour target, string method)
		{
			Button b = g.AddComponent<Button>();
			b.onClick.target = target;
			b.onClick.methodName = method;
			return b;
		}

		public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
		{
			T c = g.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		/// <summary>A prefab: a template outside the scene that the game instantiates.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build) { return Engine.Prefab(name, build); }
	}
}
