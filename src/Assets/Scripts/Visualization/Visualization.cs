using UnityEngine;

/// <summary>
/// A named tile colouring. Subclasses decide which tiles it affects and their colour; the hooks do
/// nothing by default.
/// </summary>
public abstract class Visualization
{
	private string _name;

	public string Name { get { return _name; } }

	protected Visualization(string name)
	{
		_name = name;
	}

	public abstract bool IsTileAffected(Tile tile);

	public abstract Color GetTileColour(Tile tile);

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
	}

	public virtual void OnStartRendering()
	{
	}

	public virtual void OnFinishRendering()
	{
	}
}
