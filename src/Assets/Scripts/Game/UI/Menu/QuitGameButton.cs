/*
 * Button that quits the application through Application.Quit.
 */
using UnityEngine;

public class QuitGameButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		Application.Quit();
	}
}
