/*
 * Rotate-left and rotate-right buttons for the island being placed. The preview is handed in with
 * SetIslandPreview and dropped with ClearIslandPreview, and the button listeners read the field at
 * click time, so they always act on the current preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class IslandPlacementControls : MonoBehaviour
{
	[SerializeField]
	private Button _rotateLeftButton;
	[SerializeField]
	private Button _rotateRightButton;

	private IslandPreview _islandPreview;

	private void Awake()
	{
		// false rotates left and true rotates right.
		_rotateLeftButton.onClick.AddListener(() => _islandPreview.RotateIsland(false));
		_rotateRightButton.onClick.AddListener(() => _islandPreview.RotateIsland(true));
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetIslandPreview(IslandPreview islandPreview)
	{
		_islandPreview = islandPreview;
	}

	public void ClearIslandPreview()
	{
		_islandPreview = null;
	}
}
