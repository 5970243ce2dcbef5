/*
 * Button that opens the feedback page URL from BuildInfo with Application.OpenURL.
 */
using UnityEngine;

public class GiveFeedbackButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		Application.OpenURL(BuildInfo.Instance.FeedbackPageURL);
	}
}
