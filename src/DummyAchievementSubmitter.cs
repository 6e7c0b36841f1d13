/*
 * Implements AchievementSubmitter with no service behind it. Its methods have no effect,
 * IsAuthenticated is always false and each submit returns false, so callers treat nothing as sent.
 */
using UnityEngine;

public class DummyAchievementSubmitter : MonoBehaviour, AchievementSubmitter
{
	#region AchievementSubmitter implementation

	public void Init ()
	{
	}
	
    public void Authenticate (bool silent)
    {
    }

	public bool IsAuthenticated ()
	{
        return false;
	}

	public void ShowLeaderboards ()
	{
	}

    public void ShowAchievements()
    {
    }

    public void ShowGameCenter()
    {
    }

    public bool SubmitScore (string category, long score)
	{
		return false;
	}

	public bool SubmitAchievementComplete (string achievementKey)
	{
		return false;
	}

	public bool SubmitAchievementProgress (string achievementKey, int val)
	{
		return false;
	}

	#endregion
}
