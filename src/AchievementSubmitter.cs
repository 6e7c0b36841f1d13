/// <summary>
/// Declares a game-service contract: set up, authenticate (optionally silently), open its screens,
/// and submit scores and achievement progress, each submission returning a bool.
/// </summary>
public interface AchievementSubmitter
{
	void Init();
	void Authenticate(bool silent);
	bool IsAuthenticated();
	void ShowLeaderboards();
	void ShowAchievements();
	void ShowGameCenter();
	bool SubmitScore(string category, long score);
	bool SubmitAchievementComplete(string achievementKey);
	bool SubmitAchievementProgress(string achievementKey, int val);
}
