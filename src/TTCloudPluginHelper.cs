/*
 * Provides one persistent component for cloud-save calls, reached through Instance. Instance finds
 * the scene object lazily and keeps it across scene loads, while Awake registers the first copy
 * and destroys later duplicates. The data and update-flag methods either do nothing or return
 * fixed empty answers, and some of them log a warning. ThereIsDataToPull passes an incoming notice
 * on to TTEventManager.
 */
using UnityEngine;

using RenleDex.Levels;

/// <summary>
/// On Android these cloud calls are empty: getters return null or false, and setters do nothing.
/// </summary>
public class TTCloudPluginHelper : MonoBehaviour
{
#region Properties

	static private TTCloudPluginHelper _Instance = null;

	public static TTCloudPluginHelper Instance
	{
		get
		{
			if (_Instance == null)
			{
				// This lazy path runs only when Awake has not yet set _Instance; it calls
				// InternalInit too, so either path keeps the object across scene loads.
				_Instance = FindObjectOfType<TTCloudPluginHelper>();
				_Instance.InternalInit();
	        }
	        return _Instance;
		}
	}

#endregion
	
#region Instance methods
	
	// This method is called on SendMessage from Java.
	public void ThereIsDataToPull(string dummy)
	{
        // The string argument is ignored; the call only signals that data is waiting.
        TTEventManager.ThereIsDataToPull();
        Debug.Log(">>>> ThereIsDataToPull");
	}
    
    public void PrintDebugInfo()
    {
    }
    
	public void InitPlugin()
	{
	}
    
    public string GetLegacyCloudData(){
    	Debug.LogWarning("Unnecessary call on Android");
    	return null;
    }

   public string GetCloudData()
    {
        return null;
    }

	public void SetCloudData(string dataString)
	{
	}
	
	public bool AreLegacyUpdatesToPull()
	{
		Debug.LogWarning("Unnecessary call on Android");
        return false;
	}

	public bool AreUpdatesToPull()
	{
		return false;
	}
	
	public void SetUpdatesToPull(bool updatesToPull)
	{
	}
	
	public void SetLegacyUpdatesToPull(bool legacyUpdatesToPull)
	{
	}
	
	public void SetLegacyDataHandled(bool legacyDataHandled)
	{
		Debug.LogWarning("Unnecessary call for Android");
	}
	
	public bool AreLegacyDataHandled()
	{
		Debug.LogWarning("Unnecessary call for Android");
        return false;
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
}
