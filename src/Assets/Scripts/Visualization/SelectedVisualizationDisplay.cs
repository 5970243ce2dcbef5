using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Label naming the selected visualization; it is visible only between Show and Hide.
/// </summary>
public class SelectedVisualizationDisplay : MonoBehaviour
{
	[SerializeField]
	private Text _nameText;

	public void Show(Visualization visualization)
	{
		gameObject.SetActive(true);
		_nameText.text = visualization.Name;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
