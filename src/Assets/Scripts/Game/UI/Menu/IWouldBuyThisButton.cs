/*
 * Button that sends a Unity Analytics custom event and then opens a URL taken from BuildInfo.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class IWouldBuyThisButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		Analytics.CustomEvent("IWouldBuyThisClicked");
		Application.OpenURL(BuildInfo.Instance.IWouldBuyThisURL);
	}
}
