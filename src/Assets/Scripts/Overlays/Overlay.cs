/*
 * Serializable overlay with a name, a material and a showing flag that OnShow and OnHide toggle.
 * It also has a tint colour derived from the material's fill colour.
 */
using System;
using UnityEngine;

[Serializable]
public class Overlay
{
	[SerializeField]
	protected string _name;

	[SerializeField]
	protected Material _material;

	protected Color? _tintColour;

	protected bool _isShowing;

	public Material Material
	{
		get
		{
			return _material;
		}
	}

	public string Name
	{
		get
		{
			return _name;
		}
	}

	public bool IsShowing
	{
		get
		{
			return _isShowing;
		}
	}

	/// <summary>
	/// Outside the editor the tint is cached after the first read; in the editor it is recalculated
	/// on every read.
	/// </summary>
	public Color TintColour
	{
		get
		{
			if (!Runtime.IsEditor && _tintColour.HasValue)
			{
				return _tintColour.Value;
			}
			_tintColour = CalculateTintColour();
			return _tintColour.Value;
		}
	}

	/// <summary>
	/// The fill colour's alpha becomes saturation, with full value and opacity. A hue at alpha 0.5
	/// becomes a half-saturated, fully bright, opaque colour.
	/// </summary>
	private Color CalculateTintColour()
	{
		Color color = _material.GetColor("_fillColour");
		HSVColour hsv = color.ToHSV();
		hsv.S = color.a;
		hsv.V = 1f;
		hsv.A = 1f;
		return hsv.ToRGB();
	}

	public void OnHide()
	{
		_isShowing = false;
	}

	public void OnShow()
	{
		_isShowing = true;
	}
}
