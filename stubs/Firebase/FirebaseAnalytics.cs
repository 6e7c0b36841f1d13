// Stand-in for Firebase Analytics: events, user id and user properties are logged.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string text;

		public Parameter(string parameterName, string parameterValue)
		{
			// Keeps only "name=value" text for the log line, with numbers written in invariant
			// culture; the real Firebase Parameter hands its typed value to the native SDK.
			text = parameterName + "=" + parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			text = parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture);
		}

		public Parameter(string parameterName, double parameterValue)
		{
			text = parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class FirebaseAnalytics
	{
		public static string EventAppOpen { get { return "app_open"; } }
		public static string EventBeginCheckout { get { return "begin_checkout"; } }
		public static string EventEcommercePurchase { get { return "ecommerce_purchase"; } }
		public static string EventRemoveFromCart { get { return "remove_from_cart"; } }
		public static string EventTutorialBegin { get { return "tutorial_begin"; } }
		public static string EventTutorialComplete { get { return "tutorial_complete"; } }
		public static string ParameterCurrency { get { return "currency"; } }
		public static string ParameterItemId { get { return "item_id"; } }
		public static string ParameterValue { get { return "value"; } }

		public static void LogEvent(string name)
		{
			Debug.Log("Firebase Analytics event " + name);
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Debug.Log("Firebase Analytics event " + name + " {" + string.Join(", ", parameters.Select(p => p.text)) + "}");
		}

		public static void SetUserId(string userId)
		{
			Debug.Log("Firebase Analytics user id " + userId);
		}

		public static void SetUserProperty(string name, string property)
		{
			Debug.Log("Firebase Analytics user property " + name + " = " + property);
		}
	}
}
