using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextDisplay : MonoBehaviour
{
	[SerializeField]
	private GameObject _floatingTextPrefab;
	[SerializeField]
	private float _duration = 1.5f;
	// World units per second
	[SerializeField]
	private float _riseSpeed = 0.5f;

	private class FloatingText
	{
		public Text Text;
		public Color Colour;
		public Vector3 WorldPosition;
		public float Age;
	}

	private ChildPool<Text> _texts;
	private List<FloatingText> _floatingTexts = new List<FloatingText>();

	private void Awake()
	{
		_texts = new ChildPool<Text>(transform, _floatingTextPrefab);
	}

	public void ShowText(string text, Color colour, Vector3 worldPosition)
	{
		FloatingText floatingText = new FloatingText { Text = _texts.Add(), Colour = colour, WorldPosition = worldPosition };
		floatingText.Text.text = text;
		_floatingTexts.Add(floatingText);
		Place(floatingText);
	}

	private void Update()
	{
		// Iterates backwards so RemoveAt doesn't skip the next entry.
		for (int i = _floatingTexts.Count - 1; i >= 0; i--)
		{
			FloatingText floatingText = _floatingTexts[i];
			// Unscaled time keeps texts rising and fading while the game is paused or sped up.
			floatingText.Age += Time.unscaledDeltaTime;
			if (floatingText.Age >= _duration)
			{
				_texts.Remove(floatingText.Text);
				_floatingTexts.RemoveAt(i);
			}
			else
			{
				Place(floatingText);
			}
		}
	}

	/// <summary>
	/// Rises _riseSpeed × Age world units and fades linearly: at 0.75 s of 1.5 s it is 0.375 units
	/// up at half alpha.
	/// </summary>
	private void Place(FloatingText floatingText)
	{
		floatingText.Text.transform.position = GameCamera.Instance.WorldToScreenPoint(floatingText.WorldPosition + new Vector3(0f, _riseSpeed * floatingText.Age));
		floatingText.Text.color = floatingText.Colour.WithAlpha(1f - floatingText.Age / _duration);
	}
}
