/*
 * Keeps the player's saved progress as nested string-keyed dictionaries and answers progress
 * questions from them. TTGameData holds one root dictionary split into casual mode, puzzle mode
 * and items data. Init or the cloud merge methods fill it, and each level query walks mode key,
 * then set key, then level key, down to a small per-level dictionary holding a golden finish flag,
 * a finished flag, a cheese count and a score. Missing entries read as zero or false through
 * GetIntFromDict and GetBoolFromDict, so an unplayed level needs no stored entry. The set list in
 * UIController.shared.setLevelData supplies how many sets exist and what each set holds, so it
 * must be loaded before any totals are computed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RenleDex
{

/// <summary>
/// Tally returned by the cheese queries: totalCheeses comes from the set definitions, while
/// obtainedCheeses, goldenDoors and totalScore come from saved level entries.
/// </summary>
public struct CheeseInfo
{
	public int totalCheeses;
	public int obtainedCheeses;
	public int goldenDoors;
	public int totalScore;

	/// <summary>
	/// Sets every field to zero, the same values a default struct has, so callers can add into the
	/// result straight away.
	/// </summary>
	public static CheeseInfo zero
	{
		get
		{
			CheeseInfo result = new CheeseInfo();
			result.totalCheeses = 0;
			result.obtainedCheeses = 0;
			result.goldenDoors = 0;
			result.totalScore = 0;
			return result;
		}
	}
}

/// <summary>
/// Returned by RegisterLevelComplete; each flag is true only when that call raised a stored best or
/// was the first casual finish of the set's puzzle unlock level.
/// </summary>
public struct LevelCompletionResponse
{
	public bool highScore;
	public bool highNumCheese;
	public bool didUnlockPuzzleMode;

	public static LevelCompletionResponse zero
	{
		get
		{
			LevelCompletionResponse result = new LevelCompletionResponse();
			result.highScore = false;
			result.highNumCheese = false;
			result.didUnlockPuzzleMode = false;
			return result;
		}
	}
}

public static class GDConstants
{
	/// <summary>
	/// Any mode other than Casual or Puzzle yields an empty string, which SetsDictForGameMode
	/// treats as a mode with no saved data.
	/// </summary>
	public static string KeyForGameMode(GameMode mode)
	{
		string result = String.Empty;
		switch (mode)
		{
		case GameMode.Casual:
			result = GDConstants.kGDRegularModeKey;
			break;
		case GameMode.Puzzle:
			result = GDConstants.kGDPuzzleModeKey;
			break;
		}
		return result;
	}

	/// <summary>
	/// Cheese needed per set step in GetSetUnlockStatus: set index 3 needs 3 × 40 = 120 cheese,
	/// counted over both modes.
	/// </summary>
	public static int unlockRequiredCheesePerSet = 40;

	//Game Data Keys
	public static string kGDRegularModeKey = "regularMode";
	public static string kGDPuzzleModeKey = "puzzleMode";
	public static string kGDItemsDataKey = "itemsData";
	public static string kGDPurchasedUnlocksKey = "purchasedUnlocks";
	public static string kGDAllSetsKey = "AllSets"; // Note: this is intentionally different from the "all sets" key found in kMSSetID
	public static string kGDIOSPaidUser = "v2_iOSPaidUser";
	//Data Within a Level
	public static string kGDGoldenFinishKey = "goldenFinish";
	public static string kGDNumCheesesKey = "numCheeses";
	public static string kGDIsFinishedKey = "isFinished";
	public static string kGDScoreKey = "score";

	//kSystemDataProvider Keys
	public static string kGameProgressDictionaryKey = "v2_setsData";
	public static string kCurrentGameModeKey = "v2_currentGameModeKey";
	public static string kMusicKey = "v2_musicKey";
	public static string kSoundKey = "v2_soundKey";
	public static string kCloudEnabledKey = "v2_kCloudEnabledKey";
	public static string kDidPerformInitialCloudDataCheck = "v2_didPerformInitialCloudDataCheck";
	public static string kDidHandleLegacyCloudData = "v2_didHandleLegacyCloudData";
	public static string kNumHelmetsKey = "v2_numHelmetsKey";
	public static string kInfiniteHelmetsKey = "v2_infiniteHelmetsKey";
	public static string kNoAdsKey = "v2_noAdsKey";
	public static string kDidReceivePresentHelmetsKey = "v2_didReceivePresentHelmetsKey";
	public static string kDidBuyChristmasPack = "v2_didBuyChristmasPack";
	public static string kDataCenterDidInitializeFirstRunKey = "v2_DataCenterDidInitializeFirstRunKey";
	public static string kUnlockDisplayedSetsKey = "v2_unlockDisplayedSetsKey";

	public static string kAchievementsDictionaryKeyPrefix = "v2_achievements";
	public static string kCountsDictionaryKeyPrefix = "v2_counts";

	public static string kNoMoreRateUsPrompts = "v2_noMoreRateUsPrompts";
	public static string kLastRatePopUpTimeKey = "v2_lastRatePopUpTime";
	public static string kLevelCompletesBeforeNextPopUp = "v2_levelCompletesBeforeNextPopUpKey";
}

/// <summary>
/// Print is the only member shown acting on these fields; it logs the counts, the scores and the
/// golden door flag but leaves out levelCompletionResponse and didUnlockPuzzleMode.
/// </summary>
public struct LevelCompletionData
{
	public int numCheese;
	public int numJumps;
	public float completionTime;
	public int cheeseScore;
	public int jumpScore;
	public int timeScore;
	public bool goldenDoor;
	public LevelCompletionResponse levelCompletionResponse;
	public bool didUnlockPuzzleMode;

	public void Print()
	{
		Debug.Log(string.Format("numCheese: {0}, numJumps: {1}, completionTime: {2}\n cheeseScore: {3}, jumpScore: {4}, timeScore: {5}\n goldenDoor: {6}",
			numCheese, numJumps, completionTime, cheeseScore, jumpScore, timeScore, goldenDoor));
	}
}

/// <summary>
/// Owns the progress store; Init has to run before the item and unlock methods, which expect the
/// items dictionary to exist.
/// </summary>
public class TTGameData
{
	/// <summary>
	/// Entitlement codes with the values 0, 1 and 2; the merger keeps whichever stored code is
	/// larger.
	/// </summary>
	private const int kUndeterminedEntitlements = 0;
	private const int kNoEntitlements = (1 << 0);
	private const int kHasEntitlements = (1 << 1);

	/// <summary>
	/// These are cached totals over both modes; RegisterLevelComplete keeps them in step.
	/// </summary>
	public int totalCheeseCount = 0;
	public int totalScore = 0;

	/// <summary>
	/// Root store keyed by kGDRegularModeKey, kGDPuzzleModeKey and kGDItemsDataKey;
	/// GetGameDataDictionary returns this same instance, so changes made through it show up here.
	/// </summary>
	private Dictionary<string,object> setsData = new Dictionary<string, object>();

	public TTGameData()
	{
	}

	/// <summary>
	/// Merges cloud data into setsData, then recomputes the cached totals, because a merge can
	/// raise stored cheese counts and scores without passing through RegisterLevelComplete.
	/// </summary>
	public void IncorporateLegacyCloudData( Dictionary<string, object> cloudData )
	{
		TTGameDataMerger.Merge(cloudData, setsData, TTGameDataMerger.MergeReason.PullFromLegacy);			
		UpdateTotalNumbers();
	}

	public void IncorporateNewCloudData( Dictionary<string, object> cloudData )
	{
		TTGameDataMerger.Merge(cloudData, setsData, TTGameDataMerger.MergeReason.PullFromNew);			
		UpdateTotalNumbers();
	}

	/// <summary>
	/// A null input is treated as empty, so each of the three keys gets a fresh dictionary;
	/// returning this lets construction and loading be chained.
	/// </summary>
	public TTGameData Init(Dictionary<string,object> dict)
	{
		if (dict == null) {
			dict = new Dictionary<string, object>(2);
		}

		InitialLoadSetsDataDict(GDConstants.kGDRegularModeKey, dict);
		InitialLoadSetsDataDict(GDConstants.kGDPuzzleModeKey, dict);
		InitialLoadSetsDataDict(GDConstants.kGDItemsDataKey, dict);

		UpdateTotalNumbers();

		return this;
	}

	/// <summary>
	/// After Init each of the three keys holds a dictionary, which the items methods rely on. A
	/// stored value that is not a Dictionary&lt;string, object&gt; throws InvalidCastException at
	/// the cast.
	/// </summary>
	private void InitialLoadSetsDataDict(string key, Dictionary<string,object> dict)
	{
		Dictionary<string, object> setsDict = null;
		if (dict.ContainsKey(key)) {
			setsDict = Utils.RecursiveCopyDict((Dictionary<string, object>)dict [key]);
		} else {
			setsDict = new Dictionary<string, object>(6);
		}

		setsData[key] = setsDict; //regularMode or puzzleMode
	}
		
	/// <summary>
	/// Rebuilds both totals from scratch by summing the casual and puzzle results, so it replaces
	/// any earlier value instead of adding to it.
	/// </summary>
	public void UpdateTotalNumbers()
	{
		CheeseInfo cheeseInfo = OverAllCheeseInfoForGameMode(GameMode.Casual);
		totalCheeseCount = cheeseInfo.obtainedCheeses;
		totalScore = cheeseInfo.totalScore;

		CheeseInfo cheeseInfoPuzzle = OverAllCheeseInfoForGameMode(GameMode.Puzzle);
		totalCheeseCount += cheeseInfoPuzzle.obtainedCheeses;
		totalScore += cheeseInfoPuzzle.totalScore;
	}

	public Dictionary<string, object> GetGameDataDictionary()
	{
		return setsData;
	}

	/// <summary>
	/// When the mode key is empty or absent, a new empty dictionary is returned that is not stored
	/// in setsData, so reads through it find nothing.
	/// </summary>
	Dictionary<string, object> SetsDictForGameMode(GameMode gameMode)
	{
		string key = GDConstants.KeyForGameMode(gameMode);
		if (string.IsNullOrEmpty(key) || !setsData.ContainsKey(key)) {
			return new Dictionary<string, object>(2);
		} else {
			return (Dictionary<string,object>)setsData[key];
		}
	}

	/// <summary>
	/// Returns null when no level of the set has been stored in that mode.
	/// </summary>
	Dictionary<string, object> GetSetDictionary(GameMode gameMode, int setIndex)
	{
		Dictionary<string, object> dataDict = SetsDictForGameMode(gameMode);
		string setID = GetSetIDForSetIndex(setIndex);
		if (dataDict.ContainsKey(setID)) return (Dictionary<string, object>)dataDict[setID];
		return null;
	}

	/// <summary>
	/// Walks the mode, set and level keys. With createIfNecessary false, any missing step returns
	/// null, which the Get*FromDict helpers read as zero or false. With true, the missing set and
	/// level dictionaries are created and attached, so the caller can write into the returned level
	/// entry.
	/// </summary>
	Dictionary<string, object> GetLevelDictionary(GameMode gameMode, int setIndex, int levelIndex, bool createIfNecessary)
	{
		Dictionary<string, object> dataDict = SetsDictForGameMode(gameMode);

		string setID = GetSetIDForSetIndex(setIndex);
		string levelID = GetLevelIDForLevelIndex(levelIndex);

		Dictionary<string, object> setLevelDict;
		if (!dataDict.ContainsKey(setID)) {
			if (createIfNecessary) {
				setLevelDict = new Dictionary<string, object>(20);
				dataDict[setID] = setLevelDict;
			} else {
				return null;
			}
		} else {
			setLevelDict = (Dictionary<string, object>)dataDict[setID];
		}

		Dictionary<string, object> levelDict;
		if (!setLevelDict.ContainsKey(levelID)) {
			if (createIfNecessary) {
				levelDict = new Dictionary<string, object>(2);
				setLevelDict[levelID] = levelDict;
			} else {
				return null;
			}
		} else {
			levelDict = (Dictionary<string, object>)setLevelDict[levelID];
		}

		return levelDict;
	}

	Dictionary<string, object> GetLevelDictionary(TTLevel level, GameMode gameMode, bool createIfNecessary)
	{
		return GetLevelDictionary(gameMode, level.parentSet.setIndex, level.levelIndex, createIfNecessary);
	}

	string GetSetIDForSetIndex(int setIndex)
	{
		return TTSetLevelData.GetSetKeyForSetIndex(setIndex);
	}

	string GetLevelIDForLevelIndex(int levelIndex)
	{
		return TTSetLevelData.GetLevelKeyForLevelIndex(levelIndex);
	}
		
	/// <summary>
	/// Returns kNoEntitlements whatever value SetHasIOSPaidUserEntitlements has stored.
	/// </summary>
	public int GetPaidIOSUserEntitlements()
	{
		return kNoEntitlements;
	}

	/// <summary>
	/// The code is kept in the items dictionary under kGDIOSPaidUser, where a cloud merge replaces
	/// it only with a larger value.
	/// </summary>
	public void SetHasIOSPaidUserEntitlements(int iosPaidUserEntitlements)
	{
		Dictionary<string, object> dict = GetItemsDict(); //itemsDict will be non-null because of InitialLoadSetsDataDict.
		dict[GDConstants.kGDIOSPaidUser] = iosPaidUserEntitlements;
	}


	/// <summary>
	/// Returns null only when setsData lacks the items key, which is the case before Init has run.
	/// </summary>
	private Dictionary<string, object> GetItemsDict()
	{
		if( setsData.ContainsKey(GDConstants.kGDItemsDataKey) )
		{
			return (Dictionary<string,object>)setsData[GDConstants.kGDItemsDataKey];
		}
		else
		{
			return null;
		}
	}
		
	/// <summary>
	/// The purchase is recorded under the set's index key, not under the TTSetID, so the id is
	/// first resolved to a set through GetSetWithSetID. The unlocks dictionary is created on the
	/// first purchase.
	/// </summary>
	public void ProcessUnlockPurchaseForSetId(TTSetID setId)
	{
		Dictionary<string, object> dict = GetItemsDict();
		Dictionary<string, object> unlocks = null;
		if (!dict.ContainsKey(GDConstants.kGDPurchasedUnlocksKey)) {
			unlocks = new Dictionary<string, object>();
			dict[GDConstants.kGDPurchasedUnlocksKey] = unlocks;
		} else {
			unlocks = (Dictionary<string, object>)dict[GDConstants.kGDPurchasedUnlocksKey];
		}

		TTSetLevelData setLevelData = UIController.shared.setLevelData;
		TTSet setForId = setLevelData.GetSetWithSetID(setId);
		unlocks[GetSetIDForSetIndex(setForId.setIndex)] = true;
	}


	/// <summary>
	/// Reads the same index key that ProcessUnlockPurchaseForSetId writes; returns false when the
	/// items dictionary, the unlocks dictionary or the entry is missing.
	/// </summary>
	public bool IsUnlockPurchasedForSet(TTSet forSet)
	{
		Dictionary<string, object> itemsDict = GetItemsDict();
		if (itemsDict == null || !itemsDict.ContainsKey(GDConstants.kGDPurchasedUnlocksKey)) return false;
		Dictionary<string, object> unlocks = (Dictionary<string, object>)itemsDict[GDConstants.kGDPurchasedUnlocksKey];
		string setId = GetSetIDForSetIndex(forSet.setIndex);
		return unlocks.ContainsKey(setId) && ((bool)unlocks[setId]);
	}

	/// <summary>
	/// The all-sets flag lives in the same purchased-unlocks dictionary as the per-set entries,
	/// under kGDAllSetsKey.
	/// </summary>
	public void ProcessUnlockPurchaseForAllSets()
	{
		Dictionary<string, object> dict = GetItemsDict();
		Dictionary<string, object> unlocks = null;
		if (!dict.ContainsKey(GDConstants.kGDPurchasedUnlocksKey)) {
			unlocks = new Dictionary<string, object>();
			dict[GDConstants.kGDPurchasedUnlocksKey] = unlocks;
		} else {
			unlocks = (Dictionary<string, object>)dict[GDConstants.kGDPurchasedUnlocksKey];
		}

		unlocks[GDConstants.kGDAllSetsKey] = true;
	}

	public bool IsUnlockPurchasedForAllSets()
	{
		Dictionary<string, object> itemsDict = GetItemsDict();
		if (itemsDict == null || !itemsDict.ContainsKey(GDConstants.kGDPurchasedUnlocksKey)) return false;
		Dictionary<string, object> unlocks = (Dictionary<string, object>)itemsDict[GDConstants.kGDPurchasedUnlocksKey];
		return unlocks.ContainsKey(GDConstants.kGDAllSetsKey) && ((bool)unlocks[GDConstants.kGDAllSetsKey]);
	}

	/// <summary>
	/// totalCheeses adds the numCheese of each defined set, while cheese and score add only stored
	/// levels, so a set with no saved data still counts toward the possible total. Only set indexes
	/// below numSets are read.
	/// </summary>
	public CheeseInfo OverAllCheeseInfoForGameMode(GameMode gameMode)
	{
		CheeseInfo cheeseInfo = CheeseInfo.zero;

		Dictionary<string, object> dataDict = SetsDictForGameMode(gameMode);

		TTSetLevelData setLevelData = UIController.shared.setLevelData;
		for (int i = 0; i < setLevelData.numSets; i++) {
			TTSet set = setLevelData.GetSetAtIndex(i);
			cheeseInfo.totalCheeses += set.numCheese;

			string setKey = TTSetLevelData.GetSetKeyForSetIndex(i);
			if (dataDict.ContainsKey(setKey)) {
				Dictionary<string, object> setDict = (Dictionary<string, object>)dataDict [setKey];
				foreach (string levelKey in setDict.Keys) {
					Dictionary<string, object> levelDict = (Dictionary<string, object>)setDict [levelKey];
					int numCheeseValue = GetIntFromDict (levelDict, GDConstants.kGDNumCheesesKey);
					int scoreValue = GetIntFromDict (levelDict, GDConstants.kGDScoreKey);
					cheeseInfo.obtainedCheeses += numCheeseValue;
					cheeseInfo.totalScore += scoreValue;
				}
			}
		}

		return cheeseInfo;
	}

	/// <summary>
	/// totalCheeses is summed over both modes, so each set's cheese counts twice: ten sets of 60
	/// cheese give 1200.
	/// </summary>
	public CheeseInfo CheeseInfoForCasualPlusPuzzleMode()
	{
		CheeseInfo cheeseInfo = OverAllCheeseInfoForGameMode(GameMode.Casual);
		CheeseInfo cheeseInfoPuzzle = OverAllCheeseInfoForGameMode(GameMode.Puzzle);
		cheeseInfo.goldenDoors += cheeseInfoPuzzle.goldenDoors;
		cheeseInfo.obtainedCheeses += cheeseInfoPuzzle.obtainedCheeses;
		cheeseInfo.totalCheeses += cheeseInfoPuzzle.totalCheeses;
		cheeseInfo.totalScore += cheeseInfoPuzzle.totalScore;

		return cheeseInfo;
	}

	/** Cheese info for a single set, over both casual and puzzle mode. Golden doors are summed across both modes. */
	public CheeseInfo CheeseInfoForCasualPlusPuzzleMode( TTSet forSet )
	{
		CheeseInfo cheeseInfo = CheeseInfoForSet(forSet, GameMode.Casual);
		CheeseInfo cheeseInfoPuzzle = CheeseInfoForSet(forSet, GameMode.Puzzle);
		cheeseInfo.goldenDoors += cheeseInfoPuzzle.goldenDoors;
		cheeseInfo.obtainedCheeses += cheeseInfoPuzzle.obtainedCheeses;
		cheeseInfo.totalCheeses += cheeseInfoPuzzle.totalCheeses;
		cheeseInfo.totalScore += cheeseInfoPuzzle.totalScore;

		return cheeseInfo;
	}

	/// <summary>
	/// totalCheeses is filled from the set definition before the lookup, so an unplayed set reports
	/// its possible cheese with nothing obtained.
	/// </summary>
	public CheeseInfo CheeseInfoForSet(TTSet forSet, GameMode gameMode)
	{
		CheeseInfo cheeseInfo = CheeseInfo.zero;
		cheeseInfo.totalCheeses = forSet.numCheese;

		Dictionary<string, object> dataDict = SetsDictForGameMode(gameMode);

		string setKey = GetSetIDForSetIndex(forSet.setIndex);
		if (!dataDict.ContainsKey(setKey)) {
			return cheeseInfo; //empty
		}

		// Set dictionary is keyed by level number. All the keys should be present in the dict so we can use Values here.		
		Dictionary<string,object> setDict = (Dictionary<string,object>)dataDict[setKey];
		// Each value is cast in the foreach, so a value that is not a dictionary throws
		// InvalidCastException.
		foreach ( Dictionary<string,object> levelDict in setDict.Values)
		{
			cheeseInfo.obtainedCheeses += GetIntFromDict(levelDict, GDConstants.kGDNumCheesesKey);
			if (GetBoolFromDict(levelDict, GDConstants.kGDGoldenFinishKey)) {
				cheeseInfo.goldenDoors++;
			}
		}

		return cheeseInfo;		
	}

	/// <summary>
	/// A level never stored in puzzle mode has no entry and reads as false.
	/// </summary>
	public bool IsPuzzleGoldenFinish( TTLevel level )
	{
		Dictionary<string, object> levelDict = GetLevelDictionary(level, GameMode.Puzzle, false);
		return GetBoolFromDict(levelDict, GDConstants.kGDGoldenFinishKey);
	}
	
	public void RegisterPuzzleGoldenFinishForLevel( TTLevel level )
	{
		Dictionary<string, object> levelDict = GetLevelDictionary(level, GameMode.Puzzle, true);
		levelDict[GDConstants.kGDGoldenFinishKey] = true;
	}

	/// <summary>
	/// Records a finished run and keeps only the best cheese count and the best score per level,
	/// moving the cached totals by the gain alone.
	/// </summary>
	public LevelCompletionResponse RegisterLevelComplete(int obtainedNumCheeses, int score, TTLevel level, GameMode gameMode)
	{		
		LevelCompletionResponse response = LevelCompletionResponse.zero;

		Dictionary<string, object> levelDict = GetLevelDictionary(level, gameMode, true);

		bool wasFinished = GetBoolFromDict(levelDict, GDConstants.kGDIsFinishedKey); 
		// The finish flag is set once. didUnlockPuzzleMode is reported only on the first casual
		// finish of the level at the set's puzzleModeUnlockLevelIndex, so replays never report it
		// again.
		if( !wasFinished )
		{
			levelDict[GDConstants.kGDIsFinishedKey] = true;

			//Did the set just unlock puzzle mode access? 
			if( gameMode == GameMode.Casual && level.levelIndex == level.parentSet.puzzleModeUnlockLevelIndex )
			{				
				response.didUnlockPuzzleMode = true;
			}
		}

		// Example: stored 2, this run got 3, so totalCheeseCount rises by 1, 3 is stored and
		// highNumCheese is true; a run with 1 changes nothing.
		int numCheeseValue = GetIntFromDict(levelDict, GDConstants.kGDNumCheesesKey);
		if( obtainedNumCheeses > numCheeseValue)
		{
			totalCheeseCount += (obtainedNumCheeses - numCheeseValue);
			levelDict[GDConstants.kGDNumCheesesKey] = obtainedNumCheeses;
			response.highNumCheese = true;
		}
		
		// Score follows the same rule: stored 900 and a new 1200 add 300 to totalScore and store
		// 1200.
		int scoreValue = GetIntFromDict(levelDict, GDConstants.kGDScoreKey);
		if (score > scoreValue)
		{
			totalScore += (score - scoreValue);
			levelDict[GDConstants.kGDScoreKey] = score;
			response.highScore = true;
		}

		return response;
	}

	public int ScoreForLevel(TTLevel level, GameMode gameMode)
	{
		Dictionary<string, object> levelDict = GetLevelDictionary(level, gameMode, false);
		return GetIntFromDict(levelDict, GDConstants.kGDScoreKey);
	}

	public int NumCheesesForLevel(TTLevel level, GameMode gameMode)
	{
		Dictionary<string, object> levelDict = GetLevelDictionary(level, gameMode, false);
		return GetIntFromDict(levelDict, GDConstants.kGDNumCheesesKey);
	}

	public bool IsLevelFinished(TTLevel level, GameMode gameMode)
	{
		Dictionary<string, object> levelDict = GetLevelDictionary(gameMode, level.parentSet.setIndex, level.levelIndex, false);
		return GetBoolFromDict(levelDict, GDConstants.kGDIsFinishedKey);
	}

	/// <summary>
	/// Checks run in order: the config override, then level 0, which is always open, then whether
	/// the previous level in the same set and mode is finished. Example: level 3 stays locked until
	/// level 2 has isFinished.
	/// </summary>
	public bool IsLevelLocked(TTLevel level, GameMode gameMode)
	{
		bool prevLevelFinished = false;

		if (TTConfig.UNLOCK_ALL_LEVELS) {
			return false;
		}

		if (level.levelIndex == 0) {
			return false;
		}

		Dictionary<string, object> prevLevelDict = GetLevelDictionary(gameMode, level.parentSet.setIndex, level.levelIndex - 1, false);
		prevLevelFinished = GetBoolFromDict(prevLevelDict, GDConstants.kGDIsFinishedKey);

		return !prevLevelFinished;
	}

	/// <summary>
	/// A set's puzzle mode opens once its last casual level is finished, unless the config flag
	/// forces it on.
	/// </summary>
	public bool IsPuzzleModeLocked( TTSet forSet )
	{
		if( TTConfig.FORCE_ENABLE_PUZZLE_MODE ) { return false; }
		return !IsSetFinished(forSet, GameMode.Casual);
	}

	/// <summary>
	/// cheeseObtained sums both modes. Example: set 2 needs 2 × 40 = 80, so with 75 obtained it
	/// opens only through a set purchase or the all-sets purchase.
	/// </summary>
	public SetUnlockStatus GetSetUnlockStatus(TTSet forSet)
	{
		SetUnlockStatus result = new SetUnlockStatus();
		int setIndex = forSet.setIndex;

		result.cheeseObtained = OverAllCheeseInfoForGameMode(GameMode.Casual).obtainedCheeses;
		result.cheeseObtained += OverAllCheeseInfoForGameMode (GameMode.Puzzle).obtainedCheeses;
		result.cheeseNeeded = setIndex * GDConstants.unlockRequiredCheesePerSet;
		result.isUnlocked = result.cheeseObtained >= result.cheeseNeeded || IsUnlockPurchasedForSet(forSet) || IsUnlockPurchasedForAllSets();
		// Set 0 always opens. The checks below override the earlier result: special event sets
		// open and show zero needed, and UNLOCK_ALL_SETS is applied last.
		if (setIndex == 0) result.isUnlocked = true;

		if (forSet.setType == TTSetType.SpecialEventSet) {
			result.isUnlocked = true;
			result.cheeseNeeded = 0;
		}

		if (TTConfig.UNLOCK_ALL_SETS) result.isUnlocked = true;

		return result;
	}

	public bool IsSetFinished(TTSet forSet, GameMode gameMode)
	{
		//The last level is the completion trigger for the whole set
		Dictionary<string, object> levelDict = GetLevelDictionary(gameMode, forSet.setIndex, forSet.lastLevelIndex, false);
		return GetBoolFromDict(levelDict, GDConstants.kGDIsFinishedKey);
	}

	/// <summary>
	/// The finish flag comes from the set's last level. The two other flags are checked only when
	/// the set is finished: three cheeses needs obtained of at least numCheese, golden doors needs
	/// a count exactly equal to numGoldenDoors.
	/// </summary>
	public SetCompletionStatus CompletionStatusForSet(TTSet forSet, GameMode gameMode)
	{
		SetCompletionStatus setCompletionStatus = new SetCompletionStatus();

		int numCheesePossible = forSet.numCheese;
		int numGoldenDoorsPossible = forSet.numGoldenDoors;

		Dictionary<string, object> levelDict = GetLevelDictionary(gameMode, forSet.setIndex, forSet.lastLevelIndex, false);
		if (GetBoolFromDict(levelDict, GDConstants.kGDIsFinishedKey)) {
			setCompletionStatus.isFinished = true;
		}

		if (setCompletionStatus.isFinished) {
			CheeseInfo cheeseInfo = CheeseInfoForSet(forSet, gameMode);
			if (cheeseInfo.obtainedCheeses >= forSet.numCheese) {
				setCompletionStatus.isFinishedWithThreeCheeses = true;
			}
			if (cheeseInfo.goldenDoors == forSet.numGoldenDoors) {
				setCompletionStatus.isFinishedWithGoldenDoors = true;
			}
		}

		return setCompletionStatus;
	}

	//Score for all levels in a full set
	public int ScoreForSet(TTSet forSet, GameMode gameMode)
	{
		// Sums the score of each stored level of the set, finished or not; a set with no data
		// gives 0.
		int score = 0;
		Dictionary<string, object> setDict = GetSetDictionary(gameMode, forSet.setIndex);
		if (setDict != null) {
			foreach (Dictionary<string, object> levelDict in setDict.Values) {
				score += GetIntFromDict(levelDict, GDConstants.kGDScoreKey);
			}
		}
		return score;
	}

	/// <summary>
	/// Returns the index of the first unfinished level, which is the highest one open. Example:
	/// levels 0 and 1 finished but not 2 gives 2; all finished gives numLevels; no stored set gives
	/// 0.
	/// </summary>
	public int HighestUnlockedLevelIndexForSet(TTSet forSet, GameMode gameMode)
	{		
		Dictionary<string, object> setDict = GetSetDictionary(gameMode, forSet.setIndex);
		if (setDict == null) return 0;
		
		int numLevels = forSet.numLevels;
		for (int i = 0; i < numLevels; i++ ) {
			string levelKey = GetLevelIDForLevelIndex(i);
			bool levelFinished = false;
			if (setDict.ContainsKey(levelKey)) {
				Dictionary<string, object> levelDict = (Dictionary<string, object>)setDict [levelKey];
				levelFinished = GetBoolFromDict (levelDict, GDConstants.kGDIsFinishedKey);
			}
			if (!levelFinished) {
				return i;
			}
		}

		return forSet.numLevels;
	}

	/// <summary>
	/// Both flags start true, and a level that is missing or has fewer than 3 cheeses clears that
	/// mode's flag; casual and puzzle are scanned the same way.
	/// </summary>
	public GameCompletionStatus GameCompletionStatus()
	{
		GameCompletionStatus status = new GameCompletionStatus();

		status.didFinishRegularModeWithThreeCheeses = true;
		status.didFinishPuzzleModeWithThreeCheeses = true;

		TTSetLevelData setLevelData = UIController.shared.setLevelData;
		int numSets = setLevelData.numSets;

		Dictionary<string, object> dataDict = SetsDictForGameMode(GameMode.Casual);		
		for (int i = 0; i < numSets; i++) {
			string setKey = GetSetIDForSetIndex(i);
			TTSet set = setLevelData.GetSetAtIndex(i);
			int numLevels = set.numLevels;
			if (dataDict.ContainsKey(setKey)) {
				Dictionary<string, object> setDict = (Dictionary<string, object>)dataDict[setKey];
				for (int j = 0; j < numLevels; j++) {
					string levelKey = GetLevelIDForLevelIndex(j);
					if (setDict.ContainsKey(levelKey)) {
						Dictionary<string, object> levelDict = (Dictionary<string, object>)setDict [levelKey];
						int numCheeses = GetIntFromDict (levelDict, GDConstants.kGDNumCheesesKey);
						if (numCheeses < 3) {
							status.didFinishRegularModeWithThreeCheeses = false;
							// Setting i to numSets before the break makes the outer loop condition
							// fail, ending the scan.
							i = numSets; //break outer loop
							break;
						}
					} else {
						status.didFinishRegularModeWithThreeCheeses = false;
						break;
					}
				}
			} else {
				status.didFinishRegularModeWithThreeCheeses = false;
				break;
			}
		}

		dataDict = SetsDictForGameMode(GameMode.Puzzle);		
		for (int i = 0; i < numSets; i++) {
			string setKey = GetSetIDForSetIndex(i);
			TTSet set = setLevelData.GetSetAtIndex(i);
			int numLevels = set.numLevels;
			if (dataDict.ContainsKey(setKey)) {
				Dictionary<string, object> setDict = (Dictionary<string, object>)dataDict[setKey];
				for (int j = 0; j < numLevels; j++) {
					string levelKey = GetLevelIDForLevelIndex(j);
					if (setDict.ContainsKey(levelKey)) {
						Dictionary<string, object> levelDict = (Dictionary<string, object>)setDict [levelKey];
						int numCheeses = GetIntFromDict (levelDict, GDConstants.kGDNumCheesesKey);
						if (numCheeses < 3) {
							status.didFinishPuzzleModeWithThreeCheeses = false;
							i = numSets; //break outer loop
							break;
						}
					} else {
						status.didFinishPuzzleModeWithThreeCheeses = false;
						break;
					}
				}
			} else {
				status.didFinishPuzzleModeWithThreeCheeses = false;
				break;
			}
		}
		
		return status;
	}

	/// <summary>
	/// A null dictionary or a missing key gives false; Convert.ToBoolean also accepts numbers, so
	/// the 1 and 0 forms of stored bools read correctly.
	/// </summary>
	bool GetBoolFromDict(Dictionary<string, object> dict, string key)
	{
		if ( (dict != null) && dict.ContainsKey(key) ) {
			return Convert.ToBoolean(dict [key]);
		}
		return false;
	}

	/// <summary>
	/// A null dictionary or a missing key gives 0; Convert.ToInt32 also converts other boxed
	/// numeric types, such as a long.
	/// </summary>
	int GetIntFromDict(Dictionary<string, object> dict, string key)
	{
		if ( (dict != null) && dict.ContainsKey(key) ) {
			return Convert.ToInt32(dict[key]);
		}
		return 0;
	}

}

}
