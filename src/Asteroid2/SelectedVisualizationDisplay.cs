using UnityEngine;
using UnityEngine.UI;

// Names the visualization currently colouring the map.
public class SelectedVisualizationDisplay : MonoBehaviour
{
	[SerializeField] private Text _nameText;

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
