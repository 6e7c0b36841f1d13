// Stand-in for Google Play Games: a local player who signs in; scores and achievement progress are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>
	/// Authenticate signs the local player in and answers true at once. ReportScore and
	/// ReportProgress are recorded in ReportedScores / ReportedProgress and answered true on the
	/// next frame (as the service answers after the call has returned).
	/// </summary>
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		/// <summary>Every score reported: (leaderboard id, score), oldest first.</summary>
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
		/// <summary>Every achievement progress reported: (achievement id, progress in percent), oldest first.</summary>
		public static readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();

		bool authenticated;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("Google Play Games: activated");
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void Authenticate(Action<bool> callback, bool silent)
		{
			authenticated = true;
			Debug.Log("Google Play Games: local player signed in");
			if (callback != null)
				callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Google Play Games: achievements shown");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Google Play Games: leaderboards shown");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add(new KeyValuePair<string, long>(board, score));
			Debug.Log("Google Play Games: score " + score + " reported to " + board);
			Answer.NextFrame(callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
			Debug.Log("Google Play Games: achievement " + achievementID + " at " + progress + "%");
			Answer.NextFrame(callback);
		}
	}

	/// <summary>Answers true to the callbacks on the next frame, from a hidden object that outlives scenes.</summary>
	internal class Answer : MonoBehaviour
	{
		static Answer pump;
		static readonly List<Action<bool>> pending = new List<Action<bool>>();

		internal static void NextFrame(Action<bool> callback)
		{
			if (callback == null)
				return;
			if (pump == null)
			{
				var go = new GameObject("[PlayGames]");
				DontDestroyOnLoad(go);
				pump = go.AddComponent<Answer>();
			}
			pending.Add(callback);
		}

		void Update()
		{
			Action<bool>[] due = pending.ToArray();
			pending.Clear();
			foreach (Action<bool> callback in due)
				callback(true);
		}

		void OnDestroy()
		{
			pending.Clear();
		}
	}
}
