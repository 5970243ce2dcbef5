// Stand-in for the Unity engine's UI module: UnityEngine.UI.Dropdown (options and value; nothing opens its list headless).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[SerializeField] private List<string> _options = new List<string>();
		[SerializeField] private int _value;

		public int value
		{
			get { return _value; }
			set
			{
				if (_options.Count > 0)
				{
					_value = Mathf.Clamp(value, 0, _options.Count - 1);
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
			_options.AddRange(options);
		}

		// Closes the open list: headless no click ever opens one.
		public void Hide()
		{
		}
	}
}
