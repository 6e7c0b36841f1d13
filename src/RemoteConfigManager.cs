/*
 * Checks Firebase dependencies asynchronously and sets the shared UIController.canUseFirebase flag
 * on success. Update then starts remote config setup. Until both Firebase is usable and that setup
 * has run, the news and dojo badge getters return an empty string or false.
 */
using System.Threading.Tasks;
using Firebase;
using UnityEngine;
using Firebase.RemoteConfig;

public partial class RemoteConfigManager : MonoBehaviour {

	static bool didInitRemoteConfigManager = false;

	public void Init ()
	{
		// On failure the continuation only logs the error, so canUseFirebase stays false and every
		// getter keeps returning its fallback.
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
			var dependencyStatus = task.Result;
			if (dependencyStatus == DependencyStatus.Available)
			{
				UIController.canUseFirebase = true;
			}
			else
			{
				Debug.LogError("Could not resolve all Firebase dependencies");
			}
		});

	}

	private void Update()
	{
		// Polled every frame, so InitRemoteConfig is called on each frame after the flag is set
		// until didInitRemoteConfigManager becomes true.
		if (UIController.canUseFirebase && !didInitRemoteConfigManager)
		{
			InitRemoteConfig();
		}
	}

	private bool CanUseRemoteConfig()
	{
		return UIController.canUseFirebase && didInitRemoteConfigManager;
	}

	//news
	public string GetNewsItem()
	{
		if(!CanUseRemoteConfig())
		{
			return string.Empty;
		}
		return FirebaseRemoteConfig.GetValue("news_item").StringValue;
	}
	
	//dojo Badge
	public bool GetShouldShowDojoBadge()
	{
		if(!CanUseRemoteConfig())
		{
			return false;
		}
		return FirebaseRemoteConfig.GetValue("show_dojo_badge").BooleanValue;
	}

	public string GetShowDojoBadgeLink()
	{
		if(!CanUseRemoteConfig())
		{
			return string.Empty;
		}
		return FirebaseRemoteConfig.GetValue("show_dojo_badge_link").StringValue;
	}

	static void FetchComplete(Task fetchTask)
	{
		// Fetched values are activated only when the last fetch succeeded; otherwise nothing is
		// activated.
		if (FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success)
		{
			FirebaseRemoteConfig.ActivateFetched();
		}
	}

}
