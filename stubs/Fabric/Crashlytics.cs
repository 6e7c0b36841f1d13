// Stand-in for Fabric Crashlytics: the user and key-value calls are only logged.
using UnityEngine;

namespace Fabric.Crashlytics
{
	public class Crashlytics
	{
		public static void SetUserIdentifier(string identifier)
		{
			Debug.Log("Crashlytics user identifier: " + identifier);
		}

		public static void SetKeyValue(string key, string value)
		{
			Debug.Log("Crashlytics key " + key + " = " + value);
		}
	}
}
