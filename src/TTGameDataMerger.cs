/*
 * Combines a source progress dictionary into a destination one, keeping the better result for each
 * level. Merge takes only the casual, puzzle and items keys from the source. A key the destination
 * lacks is taken whole, a mode key present on both sides goes to MergeSetLevelData, and the items
 * data keeps the larger paid-user code. An exception inside one mode or the items data is logged
 * and does not stop the other keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenleDex;

	public class TTGameDataMerger
	{
		public enum MergeReason
		{
			PullFromLegacy,
			PullFromNew,
			PushToNew
		}

		public TTGameDataMerger ()
		{
		}

		/// <summary>
		/// A null source or destination throws UnityException before anything is changed.
		/// </summary>
		public static void Merge(Dictionary<string,object> source, Dictionary<string,object> dest, MergeReason mergeReason) 
		{
			// Source keys outside levelDictKeys are skipped; only the two mode keys are merged
			// level by level.
			List<string> levelDictKeys = new List<string>() { GDConstants.kGDRegularModeKey, GDConstants.kGDPuzzleModeKey, GDConstants.kGDItemsDataKey };
			List<string> setLevelDictKeys = new List<string>() { GDConstants.kGDRegularModeKey, GDConstants.kGDPuzzleModeKey };

			if (source == null) throw new UnityException("Source cannot be null in Merge");
			if (dest == null) throw new UnityException("Dest cannot be null in Merge");


			foreach ( string levelDictKey in source.Keys )
			{
				if ( !levelDictKeys.Contains(levelDictKey) ) {
					continue;
				}

				// Dictionary values are passed through Utils.RecursiveCopyDict before being
				// stored; other values are stored as they are.
				if ( !dest.ContainsKey(levelDictKey) )
				{
					if (source [levelDictKey] is Dictionary<string, object>) {
						dest [levelDictKey] = Utils.RecursiveCopyDict ((Dictionary<string, object>)source [levelDictKey]);
					} else {
						dest [levelDictKey] = source [levelDictKey];
					}
				}
				else if ( setLevelDictKeys.Contains(levelDictKey) )
				{
					try
					{
						MergeSetLevelData((Dictionary<string,object>)source[levelDictKey], (Dictionary<string,object>)dest[levelDictKey]);
					}
					catch(Exception e)
					{
						Debug.LogError("Caught exception merging setLevelData dictionary for: " + levelDictKey + ", " + e.Message);
					}
				}
				else if ( levelDictKey == GDConstants.kGDItemsDataKey )
				{
					try
					{
						Dictionary<string,object> srcItemsDict = (Dictionary<string,object>)source[levelDictKey];

						Dictionary<string,object> dstItemsDict = null;
						if( dest.ContainsKey(levelDictKey) ) {
							dstItemsDict = (Dictionary<string,object>)dest[levelDictKey]; 
						} else {
							dstItemsDict = new Dictionary<string, object>();
							dest[levelDictKey] = dstItemsDict;
						}
						
						// The larger code wins: a source value of 2 replaces a stored 1, and a
						// smaller source value is ignored.
						int srcPaidIOSEntitled = Utils.GetIntFromDict(srcItemsDict, GDConstants.kGDIOSPaidUser);
						int dstPaidIOSEntitled = Utils.GetIntFromDict(dstItemsDict, GDConstants.kGDIOSPaidUser);
						if( srcPaidIOSEntitled > dstPaidIOSEntitled) {
							dstItemsDict[GDConstants.kGDIOSPaidUser] = srcPaidIOSEntitled;
						}
					}
					catch(Exception e)
					{
						Debug.LogError("Caught exception merging items data dictionary for: " + levelDictKey + ", " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Merges one mode set by set and level by level. A set or level missing from dest is
		/// assigned by reference from src, so both then share that dictionary.
		/// </summary>
		private static void MergeSetLevelData(Dictionary<string,object> src, Dictionary<string,object> dest)
		{
			// src: e.g. regularMode
			// src 		regularMode: (
			//			    "Set 1": {
			//			        "Level 1": {
			//			            goldenFinish = 0;  bools become 1/0
			//			            isFinished = 1;
			//			            numCheeses = 3;
			//			            score = 11960;
			//			        };
			//			        "Level 2": {
			//			            goldenFinish = 0;
			//			        };
			//			    });
			// 
			// 			also
			// 			puzzleMode
			// 			same structure as above level
 
			foreach (string setKey in src.Keys) {

				//Just copy over the set from the source if dest doesn't have the set yet
				if (!dest.ContainsKey(setKey)) {
					dest[setKey] = src[setKey];
					continue;
				}
					
				Dictionary<string,object> srcSetDict = (Dictionary<string,object>)src[setKey];
				Dictionary<string,object> dstSetDict = (Dictionary<string,object>)dest[setKey];


				foreach( string levelKey in srcSetDict.Keys)
				{
					Dictionary<string,object> srcLevelDict = (Dictionary<string,object>)srcSetDict[levelKey];

					//If the dest doesn't have the key then just copy it over
					if( !dstSetDict.ContainsKey(levelKey))
					{
						dstSetDict[levelKey] = srcLevelDict;
						continue;
					}
						
					//Merge
					Dictionary<string,object> dstLevelDict = (Dictionary<string,object>)dstSetDict[levelKey]; 											
					//bool
					dstLevelDict[GDConstants.kGDGoldenFinishKey] = 	 Utils.GetBoolFromDict(srcLevelDict,GDConstants.kGDGoldenFinishKey) 	|| Utils.GetBoolFromDict(dstLevelDict,GDConstants.kGDGoldenFinishKey); 
					
					//int
					dstLevelDict[GDConstants.kGDNumCheesesKey] = Mathf.Max( Utils.GetIntFromDict(srcLevelDict, GDConstants.kGDNumCheesesKey), Utils.GetIntFromDict(dstLevelDict, GDConstants.kGDNumCheesesKey));
					// For a level present on both sides, flags are ORed and counts take the larger
					// value: src with 2 cheeses and score 500 against dest with 3 and 400 gives 3
					// and 500.
					dstLevelDict[GDConstants.kGDScoreKey] = Mathf.Max( Utils.GetIntFromDict(srcLevelDict, GDConstants.kGDScoreKey), Utils.GetIntFromDict(dstLevelDict, GDConstants.kGDScoreKey));

					//bool
					dstLevelDict[GDConstants.kGDIsFinishedKey] = 	 Utils.GetBoolFromDict(srcLevelDict,GDConstants.kGDIsFinishedKey) 	|| Utils.GetBoolFromDict(dstLevelDict,GDConstants.kGDIsFinishedKey);
				}
			}
		}
	}
