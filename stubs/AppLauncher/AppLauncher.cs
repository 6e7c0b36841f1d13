// Stand-in for the AppLauncher plugin: not an Android device, so nothing is launched and the callback hears of it.
using UnityEngine;

namespace AppLauncherPlugin
{
	public enum FacebookProfileType
	{
		PAGE
	}

	/// <summary>
	/// Each call is logged and answered as a launch that could not happen: the callback object
	/// named by callbackName gets OnError, as the plugin reports a failed launch.
	/// </summary>
	public class AppLauncher
	{
		public static void LaunchFacebookApp(string profileId, FacebookProfileType profileType, string callbackName)
		{
			Fail("Facebook app for " + profileId, callbackName);
		}

		public static void LaunchTwitter(string screenName, string callbackName)
		{
			Fail("Twitter app for " + screenName, callbackName);
		}

		static void Fail(string what, string callbackName)
		{
			Debug.Log("AppLauncher: not an Android device, " + what + " not launched");
			GameObject callback = callbackName == null ? null : GameObject.Find(callbackName);
			if (callback != null)
				callback.SendMessage("OnError", "not an Android device", SendMessageOptions.DontRequireReceiver);
		}
	}
}
