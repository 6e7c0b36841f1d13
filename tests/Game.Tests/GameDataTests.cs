/*
 * Tests read and write TTGameData, the saved results per level and mode, through the shared
 * UIController after a Boot from GameTestSetup. They register level completions and then check the
 * best scores, cheese counts, level and puzzle-mode locks, set unlock status and golden finishes.
 * Restart checks that these results come back after a new start, and a cloud dictionary in the
 * saved shape is merged in to check which values win. Set and Level pick sets and levels by
 * position in the set-level data.
 */
using System.Collections.Generic;
using RenleDex;
using Xunit;

public class GameDataTests : GameTestSetup
{
	static TTGameData Data { get { return UIController.shared.dataCenter.gameData; } }
	static TTSet Set(int index) { return UIController.shared.setLevelData.GetSetAtIndex(index); }
	static TTLevel Level(int set, int level) { return Set(set).GetLevelAtIndex(level); }

	[Fact]
	public void LevelCompleteStoresOnlyImprovements()
	{
		Boot();
		// Score and cheese are separate bests: 9000 with 2 sets both, 12000 beats 9000 though 1
		// cheese does not beat 2, and 3 cheese beats 2 though 5000 does not beat 12000.
		LevelCompletionResponse r = Data.RegisterLevelComplete(2, 9000, Level(1, 0), GameMode.Casual);
		Assert.True(r.highScore && r.highNumCheese);
		r = Data.RegisterLevelComplete(1, 12000, Level(1, 0), GameMode.Casual);
		Assert.True(r.highScore && !r.highNumCheese);
		r = Data.RegisterLevelComplete(3, 5000, Level(1, 0), GameMode.Casual);
		Assert.True(!r.highScore && r.highNumCheese);

		// The kept bests come from different runs, 12000 and 3; puzzle mode keeps its own record,
		// here still 0.
		Assert.Equal(12000, Data.ScoreForLevel(Level(1, 0), GameMode.Casual));
		Assert.Equal(3, Data.NumCheesesForLevel(Level(1, 0), GameMode.Casual));
		Assert.Equal(0, Data.NumCheesesForLevel(Level(1, 0), GameMode.Puzzle));
		Assert.Equal(3, Data.totalCheeseCount);
	}

	[Fact]
	public void LocksPuzzleModeAndGoldenFinishSurviveARestart()
	{
		Boot();
		// Only a set's first level starts open.
		Assert.False(Data.IsLevelLocked(Level(1, 0), GameMode.Casual));
		Assert.True(Data.IsLevelLocked(Level(1, 1), GameMode.Casual));
		Assert.True(Data.IsPuzzleModeLocked(Set(1)));
		// Finishing levels 0 and 1 does not unlock puzzle mode; the first completion of level 2,
		// the set's third, does, and repeating it reports no new unlock.
		for (int i = 0; i < 2; i++) {
			Assert.False(Data.RegisterLevelComplete(3, 9000, Level(1, i), GameMode.Casual).didUnlockPuzzleMode);
		}
		Assert.True(Data.RegisterLevelComplete(1, 100, Level(1, 2), GameMode.Casual).didUnlockPuzzleMode);
		Assert.False(Data.RegisterLevelComplete(2, 200, Level(1, 2), GameMode.Casual).didUnlockPuzzleMode);
		// After the restart puzzle level 1 is open and level 2 is not, so this puzzle completion
		// opened only the next level.
		Data.RegisterLevelComplete(3, 8000, Level(1, 0), GameMode.Puzzle);
		Data.RegisterPuzzleGoldenFinishForLevel(Level(1, 0));

		Restart();
		Assert.Equal(9000, Data.ScoreForLevel(Level(1, 0), GameMode.Casual));
		// 11 = 3 + 3 from casual levels 0 and 1, + 2 from level 2 (best of 1 and 2), + 3 from
		// puzzle level 0, so puzzle cheese counts toward the total.
		Assert.Equal(11, Data.totalCheeseCount);
		Assert.False(Data.IsLevelLocked(Level(1, 2), GameMode.Casual));
		Assert.False(Data.IsLevelLocked(Level(1, 1), GameMode.Puzzle));
		Assert.True(Data.IsLevelLocked(Level(1, 2), GameMode.Puzzle));
		Assert.True(Data.IsLevelLocked(Level(2, 1), GameMode.Casual));
		Assert.False(Data.IsPuzzleModeLocked(Set(1)));
		Assert.True(Data.IsPuzzleModeLocked(Set(2)));
		Assert.True(Data.IsPuzzleGoldenFinish(Level(1, 0)));
		Assert.False(Data.IsPuzzleGoldenFinish(Level(1, 1)));
	}

	[Fact]
	public void SetUnlocksAtFortyCheesePerIndexOrWhenBought()
	{
		Boot();
		// 13 completions with 3 cheese each, spread over sets 0 to 4 by i / 3 and i % 3, make 39,
		// one short of the 40 set 1 needs.
		for (int i = 0; i < 13; i++) {
			Data.RegisterLevelComplete(3, 1, Level(i / 3, i % 3), GameMode.Casual);
		}
		SetUnlockStatus status = Data.GetSetUnlockStatus(Set(1));
		Assert.Equal(39, status.cheeseObtained);
		Assert.Equal(40, status.cheeseNeeded);
		Assert.False(status.isUnlocked);
		// Set 0 and the Halloween set are open without any cheese.
		Assert.True(Data.GetSetUnlockStatus(Set(0)).isUnlocked);
		Assert.True(Data.GetSetUnlockStatus(UIController.shared.setLevelData.GetHalloweenSet()).isUnlocked);

		// One puzzle cheese brings the count to 40 and opens set 1; set 2 needs 80, 40 per index.
		Data.RegisterLevelComplete(1, 1, Level(0, 0), GameMode.Puzzle);
		Assert.True(Data.GetSetUnlockStatus(Set(1)).isUnlocked);
		Assert.Equal(80, Data.GetSetUnlockStatus(Set(2)).cheeseNeeded);
		Assert.False(Data.GetSetUnlockStatus(Set(2)).isUnlocked);

		// Buying one set opens only that set; buying all sets then opens the others.
		Data.ProcessUnlockPurchaseForSetId(TTSetID.TTSetIDGameRoom);
		Assert.True(Data.GetSetUnlockStatus(Set(4)).isUnlocked);
		Assert.False(Data.GetSetUnlockStatus(Set(3)).isUnlocked);

		Data.ProcessUnlockPurchaseForAllSets();
		Assert.True(Data.GetSetUnlockStatus(Set(2)).isUnlocked && Data.GetSetUnlockStatus(Set(3)).isUnlocked);
	}

	[Fact]
	public void CloudMergeKeepsTheBestOfEachLevel()
	{
		Boot();
		// Local level 0 has 2 cheese and 5000 while the cloud has 1 and 9000, so the merge takes
		// each best from a different side.
		Data.RegisterLevelComplete(2, 5000, Level(0, 0), GameMode.Casual);
		string set0 = TTSetLevelData.GetSetKeyForSetIndex(0);
		var cloud = new Dictionary<string, object> {
			{ GDConstants.kGDRegularModeKey, new Dictionary<string, object> { { set0, new Dictionary<string, object> {
				{ TTSetLevelData.GetLevelKeyForLevelIndex(0), Result(1, 9000, false) },
				{ TTSetLevelData.GetLevelKeyForLevelIndex(1), Result(3, 7000, false) } } } } },
			{ GDConstants.kGDPuzzleModeKey, new Dictionary<string, object> { { set0, new Dictionary<string, object> {
				{ TTSetLevelData.GetLevelKeyForLevelIndex(0), Result(3, 6000, true) } } } } },
		};

		Data.IncorporateNewCloudData(cloud);

		Assert.Equal(2, Data.NumCheesesForLevel(Level(0, 0), GameMode.Casual));
		Assert.Equal(9000, Data.ScoreForLevel(Level(0, 0), GameMode.Casual));
		Assert.True(Data.IsLevelFinished(Level(0, 1), GameMode.Casual));
		Assert.False(Data.IsLevelLocked(Level(0, 2), GameMode.Casual));
		Assert.True(Data.IsPuzzleGoldenFinish(Level(0, 0)));
		// 8 = 2 kept locally + 3 for cloud level 1 + 3 for cloud puzzle level 0; 22000 = 9000 +
		// 7000 + 6000.
		Assert.Equal(8, Data.totalCheeseCount);
		Assert.Equal(22000, Data.totalScore);
	}

	/// <summary>
	/// One level's result in the saved shape, always marked finished.
	/// </summary>
	static Dictionary<string, object> Result(int cheese, int score, bool golden)
	{
		return new Dictionary<string, object> {
			{ GDConstants.kGDNumCheesesKey, cheese }, { GDConstants.kGDScoreKey, score },
			{ GDConstants.kGDIsFinishedKey, true }, { GDConstants.kGDGoldenFinishKey, golden } };
	}
}
