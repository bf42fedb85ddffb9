// Stands in for the Unity Analytics service (namespaces UnityAnalytics and UnityAnalyticsHeatmap): signed out, records nothing.
using System.Collections.Generic;

namespace UnityAnalytics
{
	public enum AnalyticsResult
	{
		Ok,
		NotInitialized
	}

	public static class UnityAnalytics
	{
		// The service was never started, so the event is dropped.
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			return AnalyticsResult.NotInitialized;
		}
	}
}

namespace UnityAnalyticsHeatmap
{
	public static class HeatmapEvent
	{
		public static void Send(string eventName, UnityEngine.Vector3 position)
		{
		}
	}
}
