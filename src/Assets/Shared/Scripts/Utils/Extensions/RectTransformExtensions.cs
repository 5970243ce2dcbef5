/*
 * Reads and sets a RectTransform's height, vertical position and side margins, and reads its
 * screen rectangle, all from its corners. Every call shares one four-corner buffer to avoid
 * allocating, so each result is taken from the buffer before the next call.
 */
using UnityEngine;

public static class RectTransformExtensions
{
	private static readonly Vector3[] _corners = new Vector3[4];

	public static float GetLocalHeight(this RectTransform rectTransform)
	{
		rectTransform.GetLocalCorners(_corners);
		// Local corners run bottom-left, top-left, top-right, bottom-right, so corner 1 minus
		// corner 0 is the height.
		return _corners[1].y - _corners[0].y;
	}

	// Resizes around the pivot, whatever the anchors.
	public static void SetLocalHeight(this RectTransform rectTransform, float height)
	{
		Vector2 sizeDelta = rectTransform.sizeDelta;
		// Adding the difference to sizeDelta changes the height by exactly that amount: going from
		// 100 to 150 adds 50.
		rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y + height - rectTransform.GetLocalHeight());
	}

	public static void SetLocalY(this RectTransform rectTransform, float y)
	{
		Vector3 localPosition = rectTransform.localPosition;
		rectTransform.localPosition = new Vector3(localPosition.x, y, localPosition.z);
	}

	// Distance of the left edge from the left anchor (offsetMin.x), keeping the right edge.
	public static void SetLeftMargin(this RectTransform rectTransform, float margin)
	{
		Vector2 sizeDelta = rectTransform.sizeDelta;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		// This is the current left edge relative to the anchor. With pivot 0.5, width 100 and
		// position 0 it is -50, so a margin of 10 gives a change of 60, width 40 and position 30.
		float change = margin - (anchoredPosition.x - sizeDelta.x * rectTransform.pivot.x);
		rectTransform.sizeDelta = new Vector2(sizeDelta.x - change, sizeDelta.y);
		rectTransform.anchoredPosition = new Vector2(anchoredPosition.x + change * (1f - rectTransform.pivot.x), anchoredPosition.y);
	}

	// Distance of the right edge from the right anchor (-offsetMax.x), keeping the left edge.
	public static void SetRightMargin(this RectTransform rectTransform, float margin)
	{
		Vector2 sizeDelta = rectTransform.sizeDelta;
		Vector2 anchoredPosition = rectTransform.anchoredPosition;
		// Pivot 0.5, width 100 and position 0 put the right edge at 50. A margin of 10 then gives
		// a change of -60, width 40, position -30 and a right edge of -10.
		float change = -margin - (anchoredPosition.x + sizeDelta.x * (1f - rectTransform.pivot.x));
		rectTransform.sizeDelta = new Vector2(sizeDelta.x + change, sizeDelta.y);
		rectTransform.anchoredPosition = new Vector2(anchoredPosition.x + change * rectTransform.pivot.x, anchoredPosition.y);
	}

	// Bottom-left corner in screen pixels.
	public static Vector2 GetScreenSpacePosition(this RectTransform rectTransform)
	{
		rectTransform.GetWorldCorners(_corners);
		return _corners[0];
	}

	public static float GetScreenSpaceWidth(this RectTransform rectTransform)
	{
		rectTransform.GetWorldCorners(_corners);
		// World corner 2 is the top-right and corner 0 the bottom-left, so their x difference is
		// the width.
		return _corners[2].x - _corners[0].x;
	}

	public static float GetScreenSpaceHeight(this RectTransform rectTransform)
	{
		rectTransform.GetWorldCorners(_corners);
		return _corners[1].y - _corners[0].y;
	}
}
