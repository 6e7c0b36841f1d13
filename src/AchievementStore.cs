/*
 * Keeps achievement completion values and general counters in two string-keyed dictionaries that
 * are loaded from and written back through LocalSaveManager. Init must run once before the
 * setters. The setters mark a dictionary dirty, and Save later writes only the dirty dictionaries
 * and syncs once. An achievement value of exactly 100 marks it complete but unsent, and
 * GetCompletedButUnsentAchievements collects those keys.
 */
using System.Collections.Generic;
using RenleDex;
using UnityEngine;

public class AchievementStore
{
    /// <summary>
    /// Compared by exact equality, so a stored 99 or 200 is never reported as pending.
    /// </summary>
    private const int COMPLETED_BUT_UNSENT_ACHIEVEMENT = 100;
	private const int SENT_ACHIEVEMENT = 200;

	// Stores the achievement name as key, and the value is the percentage of completion.
	// e.g. <TTAch.ACH_CHEESE_LOVER, 100>
	private Dictionary<string, object> achievementsDictionary;

	// Stores general counts.
	// e.g. <TTAch.kTTAJumpCountKey, X>
	private Dictionary<string, object> countsDictionary;

	/// <summary>
	/// Set by SetCount and SetAchievementCompletionPercentage. Save clears these only when it
	/// writes, so a change stays pending while the key is empty.
	/// </summary>
	private bool countsDirty = false;
	private bool achievementsDirty = false;

	private string achievementsDictionaryKey;
	private string countsDictionaryKey;

	bool didInit = false;

	public AchievementStore()
	{
	}

	#region Initialization
	public void Init()
	{
		// Repeated calls do nothing, so a second Init never reloads and discards unsaved values.
		if(!didInit)
		{
			didInit = true;

			achievementsDictionaryKey = GDConstants.kAchievementsDictionaryKeyPrefix;
			achievementsDictionary = LocalSaveManager.GetDictionary(achievementsDictionaryKey);
			if(achievementsDictionary == null){
				// A missing saved dictionary starts out empty, so the setters have a dictionary to
				// write into on a first launch.
				achievementsDictionary = new Dictionary<string, object>(2);
			}

			countsDictionaryKey = GDConstants.kCountsDictionaryKeyPrefix;
			countsDictionary = LocalSaveManager.GetDictionary(countsDictionaryKey);
			if(countsDictionary == null){
				countsDictionary = new Dictionary<string, object>(2);
			}
		}
	}
	#endregion

	#region Achievements
	public int GetAchievementCompletionPercentage(string key)
	{
		return Utils.GetIntFromDict(achievementsDictionary, key);
	}

	public void SetAchievementCompletionPercentage(string key, int value)
	{
		// Init must run first, because before it the dictionary is null and this assignment
		// throws.
		achievementsDictionary[key] = value;
		achievementsDirty = true;
	}

	/// <summary>
	/// Get the list of achievements which are marked complete but unsent.
	/// </summary>
	/// <returns>List of all completed but unsent achievements.</returns>
	public List<string> GetCompletedButUnsentAchievements()
	{
		if(achievementsDictionary == null){
			return null;
		}

		List<string> achievementList = new List<string>();
		foreach(string key in achievementsDictionary.Keys){
			if(Utils.GetIntFromDict(achievementsDictionary, key) == COMPLETED_BUT_UNSENT_ACHIEVEMENT){
				achievementList.Add(key);
			}
		}
		return achievementList;
	}
	#endregion

	#region Counts
	public int GetCount(string key)
	{
		return Utils.GetIntFromDict(countsDictionary, key);
	}

	public void SetCount(string key, int value)
	{
		countsDictionary[key] = value;
		countsDirty = true;
	}
	#endregion

	#region Save
	/// <summary>
	/// Commit achievements values to disk
	/// </summary>
	public void Save()
	{
		// Example: after only SetCount calls, counts are written, achievements are not, and Sync
		// runs once. With nothing dirty, no write and no Sync happen.
		bool countsSaveTriggered = false;
		bool achievementsSaveTriggered = false;

		if(countsDirty && !string.IsNullOrEmpty(countsDictionaryKey)){
			LocalSaveManager.SetDictionary(countsDictionaryKey, countsDictionary);
			countsSaveTriggered = true;
			countsDirty = false;
		}

		if(achievementsDirty && !string.IsNullOrEmpty(achievementsDictionaryKey)){
			LocalSaveManager.SetDictionary(achievementsDictionaryKey, achievementsDictionary);
			achievementsSaveTriggered = true;
			achievementsDirty = false;
		}

		if(countsSaveTriggered || achievementsSaveTriggered){
			LocalSaveManager.Sync();
		}
	}
	#endregion
}
