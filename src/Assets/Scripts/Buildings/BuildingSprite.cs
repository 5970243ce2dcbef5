/*
 * Wraps the sprite renderer that shows a building. It exposes the renderer's sprite and sorting
 * layer, tints it, and moves it between the stencil and building layers. Awake caches the animator
 * and the parent Building for subclasses, then sorts the renderer by position.
 */
using UnityEngine;

public class BuildingSprite : MonoBehaviour
{
	[SerializeField]
	protected SpriteRenderer _buildingSpriteRenderer;

	protected Animator _animator;

	protected Building _building;

	public Sprite Sprite
	{
		get
		{
			return _buildingSpriteRenderer.sprite;
		}
	}

	public int SortingLayerID
	{
		get
		{
			return _buildingSpriteRenderer.sortingLayerID;
		}
	}

	public virtual void Awake()
	{
		_animator = GetComponent<Animator>();
		_building = GetComponentInParent<Building>();
		_buildingSpriteRenderer.SortByPosition();
	}

	public void SetColour(Color colour)
	{
		_buildingSpriteRenderer.color = colour;
	}

	/// <summary>
	/// True puts the renderer's object on the stencil layer; false returns it to the ordinary
	/// building layer.
	/// </summary>
	public void SetStencilDrawing(bool drawOnStencilLayer)
	{
		if (drawOnStencilLayer)
		{
			_buildingSpriteRenderer.gameObject.layer = Layer.Stencil;
		}
		else
		{
			_buildingSpriteRenderer.gameObject.layer = Layer.Building;
		}
	}
}
