/*
 * Holds one level's raw object dictionaries and its puzzle-mode jump count, read from level data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenleDex {

	public class TTLevel {

        public TTSet parentSet;
        public string name;

        public int levelIndex;

        public IList levelObjectDicts;

        public int numJumpsForPuzzleMode;
        
        public List<PlatformData> platformDatas = new List<PlatformData>(2);

        public TTLevel Init(IDictionary levelData) {

            levelObjectDicts = (IList)levelData["levelObjects"];
            // The value is unboxed as long first, so the dictionary must hold a boxed long here; a
            // boxed int would throw InvalidCastException.
            numJumpsForPuzzleMode = (int)(long)levelData["numJumpsForPuzzleMode"];

			return this;
		}
	}
}
