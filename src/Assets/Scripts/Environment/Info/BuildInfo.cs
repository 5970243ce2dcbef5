/*
 * Singleton asset holding build settings: the displayed version, a save format number and several
 * URLs, exposed as read-only properties.
 */
using UnityEngine;

public class BuildInfo : ScriptableObjectSingleton<BuildInfo>
{
	[SerializeField] string _versionPrefix;
	[SerializeField] int _majorVersion;
	[SerializeField] int _minorVersion;
	/// <summary>
	/// A separate number from the displayed major and minor versions.
	/// </summary>
	[SerializeField] int _saveFormatVersion;

	[SerializeField] string _iWouldBuyThisURL;
	[SerializeField] string _feedbackPageURL;
	[SerializeField] string _mailingListSingupURL;

	public int SaveFormatVersion { get { return _saveFormatVersion; } }
	public string FeedbackPageURL { get { return _feedbackPageURL; } }
	public string MailingListSingupURL { get { return _mailingListSingupURL; } }
	public string IWouldBuyThisURL { get { return _iWouldBuyThisURL; } }
	public int MajorVersion { get { return _majorVersion; } }
	public int MinorVersion { get { return _minorVersion; } }

	public string GetVersionString()
	{
		// The prefix is upper-cased, so prefix "beta" with versions 1 and 4 gives "BETA v1.4".
		return _versionPrefix.ToUpper() + " v" + _majorVersion + "." + _minorVersion;
	}
}
