/*
 * Checks the set and level tables that the booted game reads: lookups by index and by set ID, the
 * fixed indices of the event sets, and where stepping to the next level or the next set stops at
 * the ends.
 */
using RenleDex;
using Xunit;

public class SetLevelDataTests : GameTestSetup
{
	[Fact]
	public void UIControllerReadsSetsAndLevelsFromItsJson()
	{
		TTSetLevelData data = Boot().setLevelData;

		Assert.Equal(5, data.ttSets.Count);
		// The garage room set is at index 3, and the ID lookup must return that same object, not
		// an equal copy.
		TTSet garage = data.GetSetAtIndex(3);
		Assert.Equal(3, garage.setIndex);
		Assert.Equal(TTSetID.TTSetIDGarage, garage.setID);
		Assert.Same(garage, data.GetSetWithSetID(TTSetID.TTSetIDGarage));
		Assert.Equal(3, garage.numLevels);
		// GetLevel counts from 1, while levelIndex and GetLevelAtIndex count from 0. So
		// GetLevel(1) is index 0, and GetLevel(4) on a three-level set is null.
		TTLevel first = garage.GetLevel(1);
		Assert.Same(garage, first.parentSet);
		Assert.Equal(0, first.levelIndex);
		Assert.Equal(8, first.numJumpsForPuzzleMode);
		Assert.Same(first, garage.GetLevelAtIndex(0));
		Assert.Null(garage.GetLevel(4));
	}

	[Fact]
	public void EventSetsGetFixedIndicesOutsideTheRoomSets()
	{
		TTSetLevelData data = Boot().setLevelData;

		Assert.Equal(50, data.GetHalloweenSet().setIndex);
		Assert.Equal(TTSetID.TTSetIDHalloween, data.GetHalloweenSet().setID);
		Assert.Equal(52, data.GetChristmasSet().setIndex);
		Assert.Equal(TTSetID.TTSetIDChristmas, data.GetChristmasSet().setID);
		Assert.Equal(53, data.GetValentineSet().setIndex);
		Assert.Equal(TTSetID.TTSetIDValentine, data.GetValentineSet().setID);
		Assert.Equal(54, data.GetSummerSet().setIndex);
		Assert.Equal(TTSetID.TTSetIdSummer, data.GetSummerSet().setID);
		Assert.Equal(TTSetType.SpecialEventSet, data.GetSummerSet().setType);
		Assert.Equal(3, data.GetSummerSet().numLevels);
		// Event sets hold indices 50 and above, yet the ID lookup does not return them.
		Assert.Null(data.GetSetWithSetID(TTSetID.TTSetIDHalloween));
	}

	[Fact]
	public void NextLevelStaysInItsSetAndNextSetFollowsTheIndex()
	{
		TTSetLevelData data = Boot().setLevelData;
		TTSet kitchen = data.GetSetAtIndex(0);

		Assert.Same(kitchen.GetLevelAtIndex(1), data.GetNextLevel(kitchen.GetLevelAtIndex(0)));
		// Index 2 is the last kitchen level here, so there is no next level inside the set.
		Assert.Null(data.GetNextLevel(kitchen.GetLevelAtIndex(2)));
		Assert.Same(data.GetSetAtIndex(1), data.GetNextSet(kitchen));
		// Set 4 is the last of the five room sets, so it has no next set, and neither does an
		// event set.
		Assert.Null(data.GetNextSet(data.GetSetAtIndex(4)));
		Assert.Null(data.GetNextSet(data.GetHalloweenSet()));
	}
}
