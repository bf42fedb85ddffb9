// Stands in for UnityEngine.UI.Slider: holds a value kept within minValue..maxValue; a change invokes onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;

		[SerializeField]
		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == newValue) return;
				m_Value = newValue;
				onValueChanged.Invoke(newValue);
			}
		}
	}
}
