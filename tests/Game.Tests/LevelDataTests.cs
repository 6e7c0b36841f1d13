using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using RenleDex;
using Xunit;

namespace Game.Tests
{
	public class LevelDataTests
	{
		/// <summary>
		/// Every level of src/Data loads in the game scene with all its objects, a player and a way
		/// out; between them the first set's levels hold every kind of level object.
		/// </summary>
		[Fact]
		public void EveryLevelLoadsWithItsObjectsAndTheFirstSetUsesEveryKind()
		{
			Start.Boot();
			var ui = UIController.shared;
			var data = ui.setLevelData;
			var sets = data.ttSets.Concat(new[] { data.GetHalloweenSet(), data.GetChristmasSet(), data.GetValentineSet(), data.GetSummerSet() });
			var kinds = new HashSet<TTObjectType>();
			foreach (var set in sets)
			{
				for (int i = 1; i <= set.numLevels; i++)
				{
					ui.activeSet = set;
					ui.StartLevel(i);
					Host.Wait(1.5f);
					var level = ui.activeLevel;
					var loaded = GameController.Instance.levelDataReader.levelObjects.Values;
					Assert.Equal(level.levelObjectDicts.Count, loaded.Count);
					Assert.Single(loaded, o => o.type == TTObjectType.Player);
					Assert.Single(loaded, o => o.type == TTObjectType.ExitDoor || o.type == TTObjectType.MovingExitDoor);
					Assert.True(level.numJumpsForPuzzleMode > 0);
					if (set.setIndex == 0)
						kinds.UnionWith(loaded.Select(o => o.type));
				}
			}
			Assert.Equal(Enum.GetValues(typeof(TTObjectType)).Cast<TTObjectType>().OrderBy(k => k), kinds.OrderBy(k => k));
		}
	}
}
