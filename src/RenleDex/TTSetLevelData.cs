/*
 * Loads every regular set in key order, plus optional special-event sets kept in their own fields.
 * It also serves lookups across sets. Event sets are not added to ttSets, so index and ID lookups
 * over ttSets never return them. InitWithDictionary also fills static caches of "Set-n" and
 * "Level-n" key strings, which the static key getters read. It has to run before those getters are
 * called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenleDex
{
    public class TTSetLevelData
    {
        public List<TTSet> ttSets = new List<TTSet>(5);

        private TTSet halloweenSet;
        private TTSet christmasSet;
        private TTSet valentineSet;
        private TTSet summerSet;

        /// <summary>
        /// Comes from configuration, not from ttSets.Count.
        /// </summary>
        public int numSets { get{return TTConfig.NUM_SETS;} }

        public TTSet GetHalloweenSet() { return halloweenSet; }
        public TTSet GetChristmasSet() { return christmasSet; }
        public TTSet GetValentineSet() { return valentineSet; }
        public TTSet GetSummerSet() { return summerSet; }

        /// <summary>
        /// Each event appender reads only entry "0" and does nothing when it is absent. It builds
        /// the set with a fixed index and ID given as metadata. A later call replaces the stored
        /// set.
        /// </summary>
        public void AppendHalloweenEventDictionary(IDictionary specialEventData)
        {
            if (specialEventData.Contains("0"))
            {
                TTSet tempSet = new TTSet();

                TTSetMetaData tempSetMetaData = new TTSetMetaData(50, TTSetID.TTSetIDHalloween);

                tempSet.InitWithSetDictionary((IDictionary)specialEventData["0"], TTSetType.SpecialEventSet, tempSetMetaData);

                halloweenSet = tempSet;
            }
        }

        public void AppendChristmasEventDictionary(IDictionary specialEventData)
        {
            if (specialEventData.Contains("0"))
            {
                TTSet tempSet = new TTSet();
                TTSetMetaData tempSetMetaData = new TTSetMetaData(52, TTSetID.TTSetIDChristmas);

                tempSet.InitWithSetDictionary((IDictionary)specialEventData["0"], TTSetType.SpecialEventSet, tempSetMetaData);

                christmasSet = tempSet;
            }
        }

        public void AppendValentineEventDictionary(IDictionary specialEventData)
        {
            if (specialEventData.Contains("0"))
            {
                TTSet tempSet = new TTSet();
                TTSetMetaData tempSetMetaData = new TTSetMetaData(53, TTSetID.TTSetIDValentine);

                tempSet.InitWithSetDictionary((IDictionary)specialEventData["0"], TTSetType.SpecialEventSet, tempSetMetaData);

                valentineSet = tempSet;
            }
        }

        public void AppendSummerEventDictionary(IDictionary specialEventData)
        {
            if (specialEventData.Contains("0"))
            {
                TTSet tempSet = new TTSet();
                TTSetMetaData tempSetMetaData = new TTSetMetaData(54, TTSetID.TTSetIdSummer);

                tempSet.InitWithSetDictionary((IDictionary)specialEventData["0"], TTSetType.SpecialEventSet, tempSetMetaData);

                summerSet = tempSet;
            }
        }

        /// <summary>
        /// Sets are read under "0", "1", and so on, stopping at the first missing key. Keys 0, 1
        /// and 3 load only two sets.
        /// </summary>
        public void InitWithDictionary(IDictionary allData) {
            int setInd = 0;

            while (true)
            {
                string keyPath = setInd.ToString();
                if (allData.Contains(keyPath))
                {
                    TTSet ttSet = new TTSet();
                    ttSet.InitWithSetDictionary((IDictionary)allData[keyPath], TTSetType.RegularSet);

                    ttSets.Add(ttSet);

                    setInd += 1;
                }
                else
                {
                    break;
                }
            }

            // Because the caches are static and null-checked, they are built once per process.
            // They hold "Level-0" to "Level-19" and "Set-0" to "Set-9".
            if (levelKeys == null)
            {
                levelKeys = new List<string>(20);

                for (int i = 0; i < 20; i++)
                {
                    levelKeys.Add( string.Format("Level-{0}", new object[] { i } ) );
                }
            }

            if (setKeys == null)
            {
                setKeys = new List<string>(10);

                for (int i = 0; i < 10; i++)
                {
                    setKeys.Add(string.Format("Set-{0}", new object[] { i }));
                }
            }
        }

        private static List<string> setKeys;
        private static List<string> levelKeys = null;

        /// <summary>
        /// Indexes past the cache are formatted on demand, so 12 gives "Set-12". setKeys is
        /// assigned only in InitWithDictionary and is null before it runs.
        /// </summary>
        public static string GetSetKeyForSetIndex(int setIndex)
        {
            if (setIndex < setKeys.Count)
            {
                return setKeys[setIndex];
            }

            return string.Format("Set-{0}", new object[] { setIndex });
        }

        /// <summary>
        /// Same rule for levels: 25 gives "Level-25", built on demand rather than taken from the
        /// cache.
        /// </summary>
        public static string GetLevelKeyForLevelIndex(int levelIndex)
        {
            if (levelIndex < levelKeys.Count)
            {
                return levelKeys[levelIndex];
            }

            return string.Format("Level-{0}", new object[] { levelIndex });
        }

        public TTSet GetSetAtIndex(int index)
        {
            if (index < 0 || index >= ttSets.Count)
            {
                return null;
            }

            return ttSets[index];
        }

        public TTSet GetSetWithSetID(TTSetID setID)
        {
            foreach (var set in ttSets)
            {
                if (set.setID == setID)
                {
                    return set;
                }
            }

            return null;
        }

        /// <summary>
        /// Special-event sets have no next set. For regular sets this treats setIndex as the
        /// position in ttSets and returns null after the last set.
        /// </summary>
        public TTSet GetNextSet(TTSet ttSet) {

            if (ttSet.setType != TTSetType.RegularSet)
            {
                return null;
            }

            TTSet nextSet = GetSetAtIndex(ttSet.setIndex + 1);

            return nextSet;
        }

        /// <summary>
        /// Stays inside the level's own set and returns null after its last level, without moving
        /// on to the next set.
        /// </summary>
        public TTLevel GetNextLevel(TTLevel level) {

            TTLevel nextLevelSameSet = level.parentSet.GetLevelAtIndex(level.levelIndex + 1);

            return nextLevelSameSet;
        }
    }
}
