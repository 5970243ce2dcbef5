/*
 * Button that returns to the previous menu through MenuManager.GoBack, which needs a non-empty
 * back stack.
 */
using UnityEngine;

public class GoBackButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		MenuManager.Instance.GoBack();
	}
}
