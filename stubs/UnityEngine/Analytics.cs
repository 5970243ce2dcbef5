// Stand-in for the Unity engine's Analytics module: events are printed, one line each, to the host's output.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			return CustomEvent(customEventName, new Dictionary<string, object>());
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			HeadlessHost.Output.WriteLine("analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(pair => pair.Key + ": " + pair.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
