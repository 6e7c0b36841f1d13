/*
 * Exposes debug console commands that reach into the managers on UIController.shared and the
 * global TTConfig flags. They log cloud and rate-us info, complete a level, show ads and prompts,
 * log a test event, report achievement progress, open a pop-up or the video scene, and force a
 * crash. Each command is a static method and needs UIController.shared to exist when it is
 * invoked. None of them can be called until Start has registered the class.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using System;
using RenleDex;

public class ConsoleFunctions : MonoBehaviour
{

	#region Unity Functions

	static Action<int> ajs;

	void Start ()
	{
		// Hands the whole type to CommandHandlers so every static method marked with
		// CommandHandlerAttribute becomes a console command.
		CommandHandlers.RegisterCommandHandlers (typeof(ConsoleFunctions));
	}

	#endregion

	#region Test Commands

	[CommandHandlerAttribute (Description = "Print cloud debug info")]
	static void CloudDebugInfo ()
	{
		Debug.Log ("CloudDebugInfo");
		UIController.shared.dataCenter.PrintCloudDebugInfo ();
	}

	[CommandHandlerAttribute (Description = "Complete level")]
	static void CloudDebugInfo (int setIndex, int levelIndex, int numStars)
	{
		// Looks up the set first and then the level inside it, so both indices must be valid for
		// their collections.
		TTLevel level = UIController.shared.setLevelData.GetSetAtIndex (setIndex).GetLevelAtIndex (levelIndex);
		// Registers the level as completed in puzzle mode with the given star count and the fixed
		// value 1000.
		UIController.shared.dataCenter.gameData.RegisterLevelComplete (numStars, 1000, level, GameMode.Puzzle);
	}

	[CommandHandlerAttribute (Description = "RateUsDebugInfo")]
	static void RateUsDebugInfo ()
	{
		Debug.Log ("RateUsDebugInfo");
		UIController.shared.linkManager.PrintRateUsDebugInfo ();
	}

	[CommandHandlerAttribute (Description = "RateUsPrompt")]
	static void RateUsPrompt ()
	{
		Debug.Log ("RateUsPrompt");
		UIController.shared.linkManager.ForceShowRateUsPopUp ();
	}

	[CommandHandlerAttribute (Description = "Show Ad")]
	static void ShowAd ()
	{
		Debug.Log ("ConsoleFunctionsShowAd");
		UIController.shared.adManager.ForceShowAd ();
	}

	[CommandHandlerAttribute (Description = "Ignore Min Time")]
	public static void IgnoreMinTimeForAds ()
	{
		// The flag stays set until UnIgnoreMinTimeForAds clears it.
		TTConfig.IGNORE_MIN_TIME_FOR_ADS = true;
		Debug.Log ("Will show ads each time");
	}

	[CommandHandlerAttribute (Description = "Un-ignore Min Time")]
	public static void UnIgnoreMinTimeForAds ()
	{
		TTConfig.IGNORE_MIN_TIME_FOR_ADS = false;
		Debug.Log ("Will show ads after min time");
	}

	[CommandHandlerAttribute (Description = "Log Test Event")]
	static void LogFirebaseEvent ()
	{
		UIController.shared.analyticsManager.DebugLogEvent ();
	}

	[CommandHandlerAttribute (Description = "Load New Interstitial Ad")]
	static void LoadNewInterstitialAd ()
	{
		UIController.shared.adManager.LoadNewInterstitialAd ();
	}

	[CommandHandlerAttribute (Description = "Submit Achievement Progress")]
	static void SubmitAchievement (int percentage)
	{
		// Progress is always reported against ACH_CHEESE_LOVER, and the percentage is passed
		// through without range checks.
		UIController.shared.achievementManager.UpdateAchievementProgress (TTAch.ACH_CHEESE_LOVER, percentage);
	}

	[CommandHandlerAttribute (Description = "Open Puzzle Mode Unlocked PopUp")]
	static void ShowPuzzleModeUnlockedPopUp ()
	{
		// The pop-up's int callback is an empty delegate, so its result is discarded.
		UIController.shared.popUpManager.PuzzleModeUnlockedPopUp (delegate(int val) {});
	}

	[CommandHandlerAttribute (Description = "Cause Crash")]
	static void CauseCrash ()
	{
		// Calling a method through a null reference throws NullReferenceException, which is how
		// this command crashes the app.
		AdManager adManager = null;
		adManager.BackToMainMenu ();
	}

	[CommandHandlerAttribute (Description = "Open Video")]
	static void ShowVideo ()
	{
		Debug.Log (">>> willTryVideo");
		UIController.shared.SwitchToVideoScene ();
	}

	#endregion
}
