// Stand-in for Firebase Remote Config: only the game's defaults; a fetch brings nothing new.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public struct ConfigValue
	{
		readonly string value;

		internal ConfigValue(string value)
		{
			this.value = value;
		}

		/// <summary>The value as text; empty for a key with no value.</summary>
		public string StringValue
		{
			get { return value ?? string.Empty; }
		}

		/// <summary>True for "true", "1", "yes" or "on" (any case).</summary>
		public bool BooleanValue
		{
			get
			{
				string v = StringValue.Trim().ToLowerInvariant();
				return v == "true" || v == "1" || v == "yes" || v == "on";
			}
		}
	}

	public enum LastFetchStatus
	{
		Success,
		Pending
	}

	public class ConfigInfo
	{
		internal ConfigInfo(LastFetchStatus status)
		{
			LastFetchStatus = status;
		}

		public LastFetchStatus LastFetchStatus { get; private set; }
	}

	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
		static LastFetchStatus lastFetchStatus = LastFetchStatus.Pending;

		public static ConfigInfo Info
		{
			get { return new ConfigInfo(lastFetchStatus); }
		}

		/// <summary>The game's default for the key (no fetched value ever overrides it).</summary>
		public static ConfigValue GetValue(string key)
		{
			string value;
			defaults.TryGetValue(key, out value);
			return new ConfigValue(value);
		}

		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			foreach (KeyValuePair<string, object> pair in defaults)
			{
				object v = pair.Value;
				FirebaseRemoteConfig.defaults[pair.Key] = v is bool ? ((bool)v ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>A completed fetch that found nothing new; LastFetchStatus is Success after it.</summary>
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			lastFetchStatus = LastFetchStatus.Success;
			UnityEngine.Debug.Log("Firebase Remote Config: fetched, no new values");
			return Task.CompletedTask;
		}

		/// <summary>False: there are never fetched values to activate.</summary>
		public static bool ActivateFetched()
		{
			return false;
		}
	}
}
