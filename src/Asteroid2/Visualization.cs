using UnityEngine;

// A way of colouring the map by some metric; VisualizationManager renders the current one each frame.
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
