/*
 * Button that opens the mailing-list signup URL from BuildInfo with Application.OpenURL.
 */
using UnityEngine;

public class JoinMailingListButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		Application.OpenURL(BuildInfo.Instance.MailingListSingupURL);
	}
}
