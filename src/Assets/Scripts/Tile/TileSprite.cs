/*
 * Draws a tile's base sprite and its optional top sprite, sorting both by position on Awake. Each
 * frame it shakes both sprites once the parent tile is within 120 seconds of crumbling. It also
 * offers setters for the stencil layer and the sprite colours, and a way to reparent the top
 * sprite.
 */
using UnityEngine;

public class TileSprite : MonoBehaviour
{
    [SerializeField] SpriteRenderer _topSpriteRenderer;

    SpriteRenderer _baseSpriteRenderer;
    Tile _tile;

    void Awake()
    {
        _baseSpriteRenderer = GetComponent<SpriteRenderer>();
        _tile = GetComponentInParent<Tile>();


        _baseSpriteRenderer.SortByPosition();
        if (_topSpriteRenderer != null)
        {
            _topSpriteRenderer.SortByPosition();
        }
    }

	void Update()
	{
        if (_tile != null && _tile.TimeTillCrumble < 120f)
        {
            // The shake radius grows linearly from 0 at 120 s to 0.02 at 0 s; with 60 s left, the
            // offset is at most 0.01.
            Vector2 screenShakeVector = UnityEngine.Random.insideUnitCircle * Mathf.Lerp(0.02f, 0f, _tile.TimeTillCrumble / 120f);
            if (_topSpriteRenderer != null)
            {
                _topSpriteRenderer.transform.localPosition = screenShakeVector;
            }
            _baseSpriteRenderer.transform.localPosition = screenShakeVector;
        }
	}

    /// <summary>
    /// Stencil drawing moves both sprites to the stencil layer; turning it off restores the Tile
    /// layer for the base sprite and TileTop for the top sprite.
    /// </summary>
    public void SetStencilDrawing(bool drawOnStencilLayer)
    {
        if (drawOnStencilLayer)
        {
            _baseSpriteRenderer.gameObject.layer = Layer.Stencil;
            if (_topSpriteRenderer != null)
            {
                _topSpriteRenderer.gameObject.layer = Layer.Stencil;
            }
        }
        else
        {
            _baseSpriteRenderer.gameObject.layer = Layer.Tile;
            if (_topSpriteRenderer != null)
            {
                _topSpriteRenderer.gameObject.layer = Layer.TileTop;
            }
        }
    }

    public void SetTopSpriteColour(Color colour)
    {
        if (_topSpriteRenderer != null)
        {
            _topSpriteRenderer.color = colour;
        }
    }

    public void SetBaseSpriteColour(Color colour)
    {
        _baseSpriteRenderer.color = colour;
    }

    public void StealTopSprite()
    {
        if (_topSpriteRenderer != null)
        {
            // Makes the top sprite a direct child of this object.
            _topSpriteRenderer.transform.parent = transform;
        }
    }
}
