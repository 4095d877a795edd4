// Stand-in for the Unity engine: UI components (Text, Image, Button, Slider); nothing is drawn.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		[field: SerializeField] public string text { get; set; } = "";
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class Image : Behaviour {
		[field: SerializeField] public Color color { get; set; } = Color.white;
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class Button : Behaviour {
		public bool IsActive() { return isActiveAndEnabled; }
	}

	// value stays within minValue..maxValue.
	public class Slider : Behaviour {
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
		public bool IsActive() { return isActiveAndEnabled; }
	}
}
