using UnityEngine;

public static class RendererExtensions
{
	private const float SORTING_ORDERS_PER_UNIT = 100f;

	// Lower on screen draws in front, for the 2.5-D view; the offset orders renderers at the same height.
	public static void SortByPosition(this Renderer renderer, int sortingOffset = 0)
	{
		renderer.sortingOrder = Mathf.RoundToInt(-renderer.transform.position.y * SORTING_ORDERS_PER_UNIT) + sortingOffset;
	}
}
