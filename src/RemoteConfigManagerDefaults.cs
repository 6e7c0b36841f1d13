using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;

public partial class RemoteConfigManager {

	/// <summary>
	/// Sets the defaults of every key the getters read, starts a fetch (activated by FetchComplete
	/// when it succeeds) and marks the manager initialized, so the getters answer the defaults
	/// until fetched values are active.
	/// </summary>
	void InitRemoteConfig()
	{
		var defaults = new Dictionary<string, object>();
		defaults["news_item"] = string.Empty;
		defaults["show_dojo_badge"] = false;
		defaults["show_dojo_badge_link"] = string.Empty;
		FirebaseRemoteConfig.SetDefaults(defaults);

		// Values fetched within the last 12 hours are reused.
		FirebaseRemoteConfig.FetchAsync(TimeSpan.FromHours(12)).ContinueWith(FetchComplete);

		didInitRemoteConfigManager = true;
	}
}
