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

	private Color CalculateTintColour()
	{
		Color color = _material.GetColor("_fillColour");
		HSVColour hSV = color.ToHSV();
		hSV.S = color.a;
		hSV.V = 1f;
		hSV.A = 1f;
		return hSV.ToRGB();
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
