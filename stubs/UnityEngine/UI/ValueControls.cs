// Stand-in for the Unity engine's UI module: UnityEngine.UI.Toggle, Slider and InputField (state; setting a value raises onValueChanged when it changes; onEndEdit is raised by whoever ends the edit).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[SerializeField] private bool _isOn;
		private readonly ToggleEvent _onValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return _onValueChanged; } }

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn != value)
				{
					_isOn = value;
					_onValueChanged.Invoke(value);
				}
			}
		}

		public class ToggleEvent : UnityEvent<bool>
		{
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] private float _minValue;
		[SerializeField] private float _maxValue = 1f;
		[SerializeField] private bool _wholeNumbers;
		[SerializeField] private float _value;
		private readonly SliderEvent _onValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return _onValueChanged; } }

		public float value
		{
			get { return _value; }
			set
			{
				float clamped = Mathf.Clamp(value, _minValue, _maxValue);
				if (_wholeNumbers)
				{
					clamped = Mathf.RoundToInt(clamped);
				}
				if (_value != clamped)
				{
					_value = clamped;
					_onValueChanged.Invoke(clamped);
				}
			}
		}

		public class SliderEvent : UnityEvent<float>
		{
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] private string _text = string.Empty;

		private readonly SubmitEvent _onEndEdit = new SubmitEvent();

		/// <summary>
		/// Setting text here only stores it, unlike Unity, whose InputField raises onValueChanged
		/// when the new text differs.
		/// </summary>
		public string text { get { return _text; } set { _text = value; } }
		public SubmitEvent onEndEdit { get { return _onEndEdit; } }

		public class SubmitEvent : UnityEvent<string>
		{
		}
	}
}
