/*
 * Selectable button that pulses its colour towards white to draw attention until it is clicked or
 * selected. StartPulsing sets a flag and runs a coroutine that rewrites the button's colour block
 * every frame. Clearing the flag ends that loop, which then restores the colours captured in
 * Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class PulsingSelectableButtonBehaviour : SelectableButtonBehaviour
{
	private const float PULSE_RATE = 3f;

	private bool _isPulsing;
	private ColorBlock _normalColours;

	public override void Awake()
	{
		base.Awake();
		// Captured once; the coroutine writes this block back when pulsing ends, replacing any
		// colours set since.
		_normalColours = _button.colors;
	}

	private void OnEnable()
	{
		// Coroutines stop while the button is hidden
		if (_isPulsing)
			StartCoroutine(Pulse());
	}

	public void StartPulsing()
	{
		if (!_isPulsing)
		{
			_isPulsing = true;
			// A hidden button starts the coroutine later, in OnEnable.
			if (isActiveAndEnabled)
				StartCoroutine(Pulse());
		}
	}

	protected override void OnClick()
	{
		base.OnClick();
		// Only the flag is cleared; the coroutine notices on its next frame and restores the
		// colours.
		_isPulsing = false;
	}

	public override void OnSelected()
	{
		base.OnSelected();
		_isPulsing = false;
	}

	private IEnumerator Pulse()
	{
		ColorBlock pulsingColours = _normalColours;
		while (_isPulsing)
		{
			// The absolute sine at rate 3 repeats about every 1.05 s (π/3). It uses unscaled time
			// so the pulse keeps going while the game is paused with timeScale 0.
			pulsingColours.normalColor = Color.Lerp(_normalColours.normalColor, Color.white, Mathf.Abs(Mathf.Sin(Time.unscaledTime * PULSE_RATE)));
			// The highlighted colour is matched so hovering does not hide the pulse.
			pulsingColours.highlightedColor = pulsingColours.normalColor;
			_button.colors = pulsingColours;
			yield return null;
		}

		_button.colors = _normalColours;
	}
}
