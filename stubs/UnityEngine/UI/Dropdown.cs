// Stand-in for the Unity engine's UI module: UnityEngine.UI.Dropdown (options and value; while open, a "Dropdown List" child exists).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[SerializeField] private List<OptionData> _options = new List<OptionData>();
		[SerializeField] private int _value;
		private readonly DropdownEvent _onValueChanged = new DropdownEvent();
		private GameObject _list;

		public DropdownEvent onValueChanged { get { return _onValueChanged; } }

		public int value
		{
			get { return _value; }
			set
			{
				int clamped = Mathf.Clamp(value, 0, _options.Count - 1);
				if (_options.Count > 0 && _value != clamped)
				{
					_value = clamped;
					_onValueChanged.Invoke(clamped);
				}
			}
		}

		public void ClearOptions()
		{
			_options.Clear();
			_value = 0;
		}

		public void AddOptions(List<string> options)
		{
			foreach (string option in options)
			{
				_options.Add(new OptionData(option));
			}
		}

		public void Show()
		{
			if (_list == null)
			{
				_list = new GameObject("Dropdown List");
				_list.transform.SetParent(transform, false);
			}
		}

		public void Hide()
		{
			if (_list != null)
			{
				Destroy(_list);
				_list = null;
			}
		}

		[System.Serializable]
		public class OptionData
		{
			[SerializeField] private string _text;

			public OptionData(string text)
			{
				_text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}
	}
}
