/*
 * Menu that writes the BuildInfo version string into its text label on Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : Menu
{
	[SerializeField] private Text _versionText;

	private void Start()
	{
		_versionText.text = BuildInfo.Instance.GetVersionString();
	}
}
