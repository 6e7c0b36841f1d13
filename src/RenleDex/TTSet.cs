/*
 * Builds a set of levels from a dictionary and answers lookups and derived counts for it. Regular
 * sets take their index and ID from the data. Special-event sets get them from a TTSetMetaData,
 * which also overrides a regular set's values when given. Levels are stored in key order and
 * fetched by 1-based number or 0-based index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenleDex
{
    /// <summary>
    /// An immutable pair of set index and ID, handed to InitWithSetDictionary to force those
    /// values.
    /// </summary>
    public class TTSetMetaData
    {
        private int _setIndex;
        private TTSetID _setID;

        public TTSetMetaData(int aSetIndex, TTSetID aSetID)
        {
            _setIndex = aSetIndex;
            _setID = aSetID;
        }

        public int setIndex { get { return _setIndex; } }
        public TTSetID setID { get { return _setID; } }
    }

    public class TTSet {

        public TTSetID setID;
        public int setIndex;

        public TTSetType setType;

        public int numLevels;

        private List<TTLevel> levels = new List<TTLevel>();

        public string displayName { get { return TTLoc.LocalizedDisplayNameForSet(setID); } }

        /// <summary>
        /// A regular set with index 0 gives "1", the Halloween event set gives "H", and anything
        /// else gives a single space.
        /// </summary>
        public string shortDisplayName
        {
            get
            {
                if (setType == TTSetType.RegularSet)
                {
                    return (setIndex + 1).ToString();
                }
                else if (setType == TTSetType.SpecialEventSet && setID == TTSetID.TTSetIDHalloween)
                {
                    return "H";
                }
                else
                {
                    return " ";
                }
            }
        }

        public int numGoldenDoors { get { return numLevels; } }
        /// <summary>
        /// Three cheese per level, so a 20-level set has 60 cheese and a last index of 19.
        /// </summary>
        public int numCheese { get { return numLevels * 3; } }
        public int puzzleModeUnlockLevelIndex { get { return numLevels - 1; } }
        public int lastLevelIndex { get { return numLevels - 1; } }

        /// <summary>
        /// The first regular set and every special-event set can't be locked.
        /// </summary>
        public bool isLockable { get { return setIndex != 0 && !(setType == TTSetType.SpecialEventSet); } }

        public TTSet InitWithSetDictionary(IDictionary setDictionary, TTSetType aSetType, TTSetMetaData forcedSetMetadata = null) {
            setType = aSetType;

            if (setType == TTSetType.RegularSet)
            {
                setIndex = Convert.ToInt32(setDictionary["setIndex"]);
                setID = (TTSetID)setIndex;
            }
            else
            {
                // A missing metadata object is only logged, so a special set then keeps the
                // default setID and setIndex 0.
                if (forcedSetMetadata == null)
                {
                    UnityEngine.Debug.LogError("forcedSetMetadata is null for setType not TTSetType.RegularSet");
                }
            }

            if (forcedSetMetadata != null)
            {
                setID = forcedSetMetadata.setID;
                setIndex = forcedSetMetadata.setIndex;
            }

            IDictionary definedLevelsDictionary = (IDictionary)setDictionary["levels"];
            // Levels are read under keys "0" to count-1, so a key outside that range is never
            // read. A missing key in that range is logged and skipped, which leaves levels shorter
            // than numLevels.
            numLevels = definedLevelsDictionary.Keys.Count;

            for (int levelInd = 0; levelInd < numLevels; levelInd++)
            {
                string dictKey = levelInd.ToString();
                if (!definedLevelsDictionary.Contains(dictKey))
                {
                    UnityEngine.Debug.LogError("Can't find level with key: " + dictKey + "for set with id: " + setID.ToString());
                    continue;
                }

                IDictionary levelData = ((IDictionary)definedLevelsDictionary[dictKey]);

                TTLevel ttLevel = new TTLevel().Init(levelData);
                ttLevel.parentSet = this;
                ttLevel.levelIndex = levelInd;

                levels.Add(ttLevel);
            }

            return this;
        }

        public TTLevel GetLevelAtIndex(int levelIndex)
        {
            return this.GetLevel(levelIndex + 1);
        }

        /// <summary>
        /// levelNumber is 1-based: 1 returns levels[0]. Anything outside 1..levels.Count returns
        /// null.
        /// </summary>
        public TTLevel GetLevel(int levelNumber)
        {
            int levelIndex = levelNumber - 1;

            if (levelIndex >= 0 && levelIndex < levels.Count)
            {
                TTLevel requestedLevel = levels[levelIndex];
                return requestedLevel;
            }
            else {
                return null;
            }
        }
    }
}
