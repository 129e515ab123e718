// Stand-in for Unity's uGUI components the game sets (Graphic, Image, Text, Slider): plain values that the host
// shows. Drawing, layout and events are the host's part.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
	}

	public class Slider : MonoBehaviour
	{
		[SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
	}
}

namespace UnityEngine.UI
{
	/// <summary>uGUI Button: a press and release of the pointer on its rectangle (RectTransform.sizeDelta)
	/// calls the method that the scene set as its onClick, as a persistent listener.</summary>
	public class Button : MonoBehaviour
	{
		[System.Serializable]
		public class ButtonClickedEvent
		{
			public Object target;
			public string methodName;
			public void Invoke()
			{
				if (target is MonoBehaviour m && m != null) Engine.Call(m, methodName);
			}
		}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		bool pressed;

		void Update()
		{
			if (Input.GetMouseButtonDown(0)) pressed = Over();
			if (Input.GetMouseButtonUp(0))
			{
				if (pressed && Over()) onClick.Invoke();
				pressed = false;
			}
		}
		bool Over()
		{
			Camera cam = Camera.main;
			RectTransform rect = transform as RectTransform;
			if (cam == null || rect == null) return false;
			Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition), c = transform.position, s = transform.lossyScale;
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(rect.sizeDelta.x * s.x) / 2 && Mathf.Abs(p.y - c.y) <= Mathf.Abs(rect.sizeDelta.y * s.y) / 2;
		}
	}
}
