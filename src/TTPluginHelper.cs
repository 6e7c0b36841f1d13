/*
 * Bridges game code to a native Android plugin class for legacy data, sending email and native
 * alert dialogs. It uses the same persistent singleton pattern: Instance finds and persists the
 * scene object lazily, and Awake keeps the first copy and destroys any others. ShowAlert stores
 * the caller's callback and then opens the dialog. OnAlertFinish later maps the returned string to
 * a UserPromptResponse and calls that callback once.
 */
using System;
using UnityEngine;

public class TTPluginHelper : MonoBehaviour
{
	public enum UserPromptResponse
	{
		Accept,
		Reject,
		Neutral
	}

	/// <summary>
	/// Holds a single pending callback; a second ShowAlert made before the first is answered
	/// overwrites it, so only the latest caller gets the result.
	/// </summary>
	private Action<UserPromptResponse> userPromptResponse;

#region Properties

	static private TTPluginHelper _Instance = null;

	public static TTPluginHelper Instance
	{
		get
		{
			if (_Instance == null)
			{
	            _Instance = FindObjectOfType<TTPluginHelper>();
				_Instance.InternalInit();
	        }
	        return _Instance;
		}
	}

#endregion
#region Lifecycle

	private void InternalInit()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	protected void Awake()
	{
		if (_Instance == null)
		{
			_Instance = this;
			InternalInit();
		}
		else if (_Instance != this)
		{
			DestroyImmediate(gameObject);
		}
	}

#endregion

	public void GetOriginalAppVersion()
	{
		//Android does not have an original version like on iOS. On iOS between PayWall and No PayWall version.
	}

	public string GetLegacyPlist()
	{
		// The editor has no Android activity to hand the plugin, so null is returned there.
		if(Application.isEditor)
		{
			return null;
		}

        // Each plugin call fetches Unity's current activity and passes it as the first argument.
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaClass pluginClass = new AndroidJavaClass ("dalvelor.com.ttunityplugin.TTPluginClass");
		return pluginClass.CallStatic<string> ("GetLegacyPlist", new object[]{activity});
	}

    public void SendEmail(string subject, string body)
    {
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaClass pluginClass = new AndroidJavaClass ("dalvelor.com.ttunityplugin.TTPluginClass");
        // The bool returned by the plugin is discarded, so callers get no result.
        pluginClass.CallStatic<bool> ("sendEmail", new object[]{activity, "support@games.example", subject, body});
    }

	public bool ShowAlert(string title, string message, string accept, string neutral, string reject, Action<UserPromptResponse> callback) 
	{
		// Stays false if any step throws; the exception is logged, and the stored callback remains
		// set.
		bool returnValue = false;
		try 
		{
			userPromptResponse = callback;
	
			AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
	        AndroidJavaClass pluginClass = new AndroidJavaClass ("dalvelor.com.ttunityplugin.TTPluginClass");
	        returnValue = pluginClass.CallStatic<bool> ("showAlert", new object[]{activity, title, message, accept, neutral, reject});
		} 
		catch (Exception ex) 
		{
			Debug.LogException(ex);
		}
        return returnValue;
	}

    private void OnAlertFinish(string response)
    {
        if (userPromptResponse != null) 
        {
        	// Any string other than accept or reject, including null, falls back to Neutral.
        	UserPromptResponse promptResponse = UserPromptResponse.Neutral;
	        if (response == "accept") 
	        {
				promptResponse = UserPromptResponse.Accept;
	        } 
	        else if (response == "reject") 
	        {
				promptResponse = UserPromptResponse.Reject;
	        }
	        else if (response == "neutral") 
	        {
				promptResponse = UserPromptResponse.Neutral;
	        }
	        // Cleared before use so each alert answers only once and an alert shown from the
	        // callback keeps its own.
	        Action<UserPromptResponse> callback = userPromptResponse;
	        userPromptResponse = null;
	        callback(promptResponse);
        }
    }

    //This method is called when running on iOS.
    private void OnIOSOriginalVersionReceived(string version)
    {
    }
}
