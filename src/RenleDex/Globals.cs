/*
 * Shared game-wide definitions: string conversion for GameMode, base and value types for level
 * objects, collisions and per-level progress, tuning constants, scene numbers, easing curves and
 * direction reversal. Nearly every member is static and stateless apart from public static fields,
 * which are not readonly and so can be reassigned at runtime. LevelPlayerStatus sends every mode
 * other than Casual to its puzzle fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

namespace RenleDex
{
	#region Classes
	public static class GameModeExt
	{
		/// <summary>
		/// Factory-code to get access to the GameMode enum more easily from String.
		/// </summary>
		public static GameMode FromString(string str)
		{
			// Matching is exact and case-sensitive; any other text, including "None", "casual" or
			// null, falls through to GameMode.None.
			if(str == "Casual")
			{
				return GameMode.Casual;
			}
			else if(str == "Puzzle")
			{
				return GameMode.Puzzle;
			}
			else
			{
				return GameMode.None;
			}
		}

		/// <summary>
		/// Factory-code to get access to the GameMode enum more easily from enum to string.
		/// </summary>
		public static string ConvertToString(GameMode gameMode)
		{
			// Inverse of FromString for Casual and Puzzle; a value with no case here also yields
			// "None".
			switch(gameMode)
			{
			case GameMode.Casual: return "Casual";
			case GameMode.Puzzle: return "Puzzle";
			case GameMode.None:   return "None";
			}

			return "None";
		}
	}

	/// <summary>
	/// Base for loadable level objects; each subclass must supply all three abstract members, two
	/// of which return a TTObject.
	/// </summary>
	public abstract class TTObject : MonoBehaviour
	{
		public string identifier;
		public TTObjectType type;

		public abstract TTObject Init(IDictionary objectDictionary, TTObjectType aType);
		public abstract TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary);
		public abstract void Prepare();
	}

	/// <summary>
	/// Value type pairing the two objects of one contact with an integer sub tag for each side.
	/// </summary>
	public struct TTCollision
	{
		public TTGameObject objectA;
		public TTGameObject objectB;
		public int subTagA;
		public int subTagB;

		public TTCollision(TTGameObject anObjectA, TTGameObject anObjectB, int aSubTagA, int aSubTagB)
		{
			this.objectA = anObjectA;
			this.objectB = anObjectB;
			this.subTagA = aSubTagA;
			this.subTagB = aSubTagB;
		}
	}

	/// <summary>
	/// Per-level progress for both modes; the accessors below pick the field for a given mode.
	/// </summary>
	public struct LevelPlayerStatus
	{
		public int levelIndex;
		public bool lockedForCasualMode;
		public bool lockedForPuzzleMode;

		public int numCheeseForCasualMode;
		public int numCheeseForPuzzleMode;

		public bool goldenFinish;

		public int NumCheeseForMode(GameMode mode)
		{
			// Any mode other than Casual, GameMode.None included, reads the puzzle count.
			if(mode == GameMode.Casual)
			{
				return numCheeseForCasualMode;
			}
			else
			{
				return numCheeseForPuzzleMode;
			}
		}

		public bool LockedForMode(GameMode mode)
		{
			if(mode == GameMode.Casual)
			{
				return lockedForCasualMode;
			}
			else
			{
				return lockedForPuzzleMode;
			}
		}

		public bool GoldenFinishForMode(GameMode mode)
		{
			// Casual always reports false whatever the field holds, so only puzzle mode can show a
			// golden finish.
			if(mode == GameMode.Casual)
			{
				return false;
			}
			else
			{
				return goldenFinish;
			}
		}

		/// <summary>
		/// Builds a status for the given index with random lock flags and cheese counts.
		/// </summary>
		public static LevelPlayerStatus RandomLevelStatus(int levelIndex)
		{
			LevelPlayerStatus status = new LevelPlayerStatus();

			status.levelIndex = levelIndex;

			status.lockedForPuzzleMode = Utils.RandomBool();
			status.lockedForCasualMode = Utils.RandomBool();

			if(!status.lockedForPuzzleMode)
			{
				// Unity's integer Random.Range excludes its upper bound, so counts fall in 0 to 3;
				// a locked mode always gets 0.
				status.numCheeseForPuzzleMode = UnityEngine.Random.Range(0, 4);
			}
			else
			{
				status.numCheeseForPuzzleMode = 0;
			}

			if(!status.lockedForCasualMode)
			{
				status.numCheeseForCasualMode = UnityEngine.Random.Range(0, 4);
			}
			else
			{
				status.numCheeseForCasualMode = 0;
			}

			// goldenFinish is drawn only for a full puzzle count of 3; otherwise it keeps the
			// default false, so a puzzle count of 2 always yields false.
			if(status.numCheeseForPuzzleMode == 3)
			{
				status.goldenFinish = Utils.RandomBool();
			}

			return status;
		}
	}
	#endregion

	#region Constants
	public static class Constants
	{
		public static float kConcaveQuarterCircleRadius = 0.1f;
		public static float kConvexQuarterCircleRadius = 0.3f;

		public static float kConvexCornerSpeedMultiplier = 0.8f;
		public static float kConcaveCornerSpeedMultiplier = 0.7f;

		public static float kCommonSpeed = 2.8f;
		public static float kMobilePlatformSpeed = 1.6f;

		public static float kPortalCollisionDistance = 1f;

		public static float kJumpMaxDistance = 1.6f;
		public static float kJumpLeap = 0.6f;
		public static float kJumpDuration = 0.1f;
		public static float kJumpTryTime = 0.25f;

		public static float kTimeAfterPuzzleJumpsFinished = 5f;
		public static float kTimeDelayBeforePuzzleJumpsFinishedCountdown = 0.5f;

		#region Level max viable touch distance for touch queries - initial tuning
		/// <summary>
		/// Compared as squared distances; 0.0256 equals 0.16 squared.
		/// </summary>
		public static float setsLayerMaxViableTouchDistanceSq = 0.0256f;
		public static float levelsLayerMaxViableTouchDistanceSq = 0.0256f;
		#endregion

		public static float PixelsPerUnit = 100f;

		/// <summary>
		/// Channels are divided by 255 to fit Unity's 0 to 1 Color range; alpha is fully opaque.
		/// </summary>
		public static Color TTOrange = new Color(242f / 255, 175f / 255, 63f / 255, 1f);
		public static Color TTYellow = new Color(251f / 255, 217f / 255, 29f / 255, 1f);
		public static Color TTWhite = new Color(1f, 1f, 1f, 1f);
		public static Color TTSickGreen = new Color(120f / 255f, 230f / 255f, 60f / 255f, 1f);

		public static string TTOrangeColorTag = "<#F2AF3F>";
		public static string TTYellowColorTag = "<#FBD91D>";
		public static string TTWhiteColorTag = "<#FFFFFF>";

		#region Mouse mood
		public static float kMouseMoodEnemyScaredDistance = 2.8f;
		public static float kMouseMoodExitHappyDistance = 2.8f;
		public static float kMouseMoodMouthOpenDistance = 2.8f;
		#endregion

		#region Delay for the sick sound effect to avoid repeating when it is still playing (especially in parties with viruses)
		public static float kSickSoundEffectDelay = 0.3f;
		#endregion

		public static int kHelmetAwardLevelIndex = 14; // Corresponds to custom level index 15.

		#region Level unlock by default (with helmet)
		public static int kHelmetUnlockLevelIndex = 2; // Corresponds to custom level index 3.
		#endregion

		#region Scaling for iPad and iPhoneX
		/// <summary>
		/// TTPopUp and SpecialAdBadge apply the iPad value directly as a scale in HD mode;
		/// SpecialAdBadge uses the reciprocal of the iPhone X value, 1 / 1.22 ≈ 0.82.
		/// </summary>
		public static float iPadScaleMultiplier = 0.83334f;
		public static float iPhoneXScaleMultiplier = 1.22f;
		#endregion
	}
	#endregion

	#region Animators
	public static class AnimatorVariables
	{
		public static string BOOL_RUNNING = "Running";
	}
	#endregion

	#region Special tags
	public static class SpecialTags
	{
		public static string TouchBlocker = "TouchBlocker";
	}
	#endregion

	#region Scenes
	/// <summary>
	/// Scene numbers kept as assignable static ints rather than constants.
	/// </summary>
	public class Scenes
	{
		public static int MainMenuScene = 0;
		public static int TransitionScene = 1;
		public static int SetSelectScene = 2;
		public static int LevelSelectScene = 3;
		public static int GameScene = 4;
		public static int FinaleScene = 5;
		public static int FullScreenVideoScene = 6;
		public static int PartyScene = 7;
	}
	#endregion

	#region Custom easing for transitions, etc.
	public class CustomEase
	{
		#region Source
		// Cocos2d: - https://github.com/cocos2d/cocos2d-x/blob/3.x/cocos/2d/CCActionEase.cpp
		#endregion

		public static float CCEaseIn(float t, float duration, float overshootOrAmplitude, float period)
		{
			// Dividing by duration turns elapsed time into a fraction before raising it to period;
			// with period 2, half the duration gives 0.5² = 0.25.
			t /= duration;
			return Mathf.Pow(t, period);
		}

		public static float CCEaseOut(float t, float duration, float overshootOrAmplitude, float period)
		{
			t /= duration;
			// The 1/period exponent bends the curve the other way; with period 2, half the
			// duration gives √0.5 ≈ 0.707.
			return Mathf.Pow(t, 1 / period);
		}

		public static float CCEaseInOut(float t, float duration, float overshootOrAmplitude, float period)
		{
			// Time is doubled so each half of the curve spans 0 to 2, with the switch at 1.
			t /= duration;
			t *= 2;

			if(t < 1)
			{
				// First half eases in, scaled into 0 to 0.5; with period 2, a quarter of the
				// duration gives t = 0.5 and 0.5 × 0.25 = 0.125.
				return 0.5f * Mathf.Pow(t, period);
			}
			else
			{
				// Second half mirrors the first into 0.5 to 1; at three quarters t = 1.5, giving 1
				// − 0.5 × 0.5² = 0.875.
				return 1 - 0.5f * Mathf.Pow(2 - t, period);
			}
		}
	}
	#endregion

	#region Direction helper extensions
	internal static class TTDirectionMethods
	{
		/// <summary>
		/// Maps each of the eight directions to its opposite; TTUndefined and any unlisted value
		/// give TTUndefined.
		/// </summary>
		public static TTDirection Reverse(this TTDirection dir)
		{
			switch(dir)
			{
			case TTDirection.TTLeft: return TTDirection.TTRight;
			case TTDirection.TTLeftUp: return TTDirection.TTRightDown;
			case TTDirection.TTUp: return TTDirection.TTDown;
			case TTDirection.TTRightUp: return TTDirection.TTLeftDown;
			case TTDirection.TTRight: return TTDirection.TTLeft;
			case TTDirection.TTRightDown: return TTDirection.TTLeftUp;
			case TTDirection.TTDown: return TTDirection.TTUp;
			case TTDirection.TTLeftDown: return TTDirection.TTRightUp;
			case TTDirection.TTUndefined: 
			default: return TTDirection.TTUndefined;
			}
		}
	}
	#endregion
}
