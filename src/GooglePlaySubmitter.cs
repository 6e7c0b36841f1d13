/*
 * Implements AchievementSubmitter on the Google Play Games platform. Init activates the platform
 * once, Authenticate runs at most one sign-in at a time, and the show and submit methods check
 * authentication first. When the player is not signed in, the show methods start an interactive
 * sign-in instead of opening UI, and the submit methods return false without reporting. A true
 * return only means the request was handed to the platform.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using RenleDex;

public class GooglePlaySubmitter : AchievementSubmitter
{
	private bool didInit = false;
	private bool isAuthenticating = false;

	public bool IsAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public void Init()
	{
		if(!didInit)
		{
			PlayGamesPlatform.DebugLogEnabled = TTConfig.DEBUG_ACHIEVEMENTS;
			
			// Activate the Google Play Games platform
			PlayGamesPlatform.Activate();

			didInit = true;
		}
	}

	/// <summary>
	/// Authenticate to the user's game account.
	/// </summary>
	/// <param name="silent">If set to <c>true</c> silent.</param>
	public void Authenticate(bool silent)
	{
		// A call made while a sign-in is still running is dropped, not queued, so its silent flag
		// is ignored.
		if(isAuthenticating) return;
		isAuthenticating = true;
        
		PlayGamesPlatform.Instance.Authenticate((result) => {

			// Reset Flag
			isAuthenticating = false;

			// Raised whatever the result, so listeners must check IsAuthenticated themselves.
			TTEventManager.GCPlayerChanged();

		}, silent);
    }

	public void ShowAchievements()
	{
        // The UI is not opened after a successful sign-in, so the player must trigger it again.
        if (!IsAuthenticated())
        {
            Authenticate(false);
        } else
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboards ()
    {
        if (!IsAuthenticated ()) {
            Authenticate (false);
        } else {
            PlayGamesPlatform.Instance.ShowLeaderboardUI ();
        }
    }

    public void ShowGameCenter()
    {
        if (!IsAuthenticated())
        {
            Authenticate(false);
        }
        else
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public bool SubmitScore(string category, long score)
    {
		if(!IsAuthenticated()){
			Utils.TTLog(TTConfig.DEBUG_ACHIEVEMENTS, "SubmitScore called with no playerId");
			return false;
		}

		PlayGamesPlatform.Instance.ReportScore(score, category, null);
        return true;
    }

	public bool SubmitAchievementComplete(string achievementKey)
    {
		if(!IsAuthenticated()){
			Utils.TTLog(TTConfig.DEBUG_ACHIEVEMENTS, "SubmitAchievementComplete called with no playerId");
			return false;
		}

		// Completion is reported as 100 percent. The success event fires only from the callback,
		// after this method has already returned true.
		PlayGamesPlatform.Instance.ReportProgress(achievementKey, 100.0f, (result) =>
		{
            // handle result
            if (result)
            {
                TTEventManager.AchievementSubmittedWithSuccess(achievementKey);
            }
        });
        return true;
    }

	public bool SubmitAchievementProgress(string achievementKey, int val)
    {
		if(!IsAuthenticated()){
			Utils.TTLog(TTConfig.DEBUG_ACHIEVEMENTS, "SubmitAchievementProgress called with no playerId");
			return false;
		}

		PlayGamesPlatform.Instance.ReportProgress(achievementKey, val, null);
		return true;
	}
}
