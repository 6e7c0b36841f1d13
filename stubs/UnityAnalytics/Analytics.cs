// Stand-in for Unity Analytics: events and the user id are logged and answered Ok.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		/// <summary>
		/// Logs only, always Ok; Unity Analytics sends the event and may return errors.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Debug.Log("Unity Analytics event " + customEventName);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? string.Empty : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("Unity Analytics event " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult SetUserId(string userId)
		{
			Debug.Log("Unity Analytics user id " + userId);
			return AnalyticsResult.Ok;
		}
	}
}
