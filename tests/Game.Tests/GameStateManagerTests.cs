using RenleDex;
using UnityEngine;
using Xunit;

public class GameStateManagerTests : GameTestSetup
{
	// Level 0 of the kitchen: 8 puzzle jumps, so full jump points up to 7 jumps and the least from 14.
	static LevelCompletionData Win(GameMode mode, int cheese, int jumps, float seconds, int helmets)
	{
		UIController.shared.activeLevel = UIController.shared.setLevelData.GetSetAtIndex(0).GetLevelAtIndex(0);
		UIController.shared.activeGameMode = mode;
		GameStateManager gsm = new GameObject("gsm").AddComponent<GameStateManager>();
		gsm.Init(new GameObject("level").AddComponent<LevelContainer>());
		gsm.LevelWillStart();
		for (int i = 0; i < cheese; i++) gsm.DidCollectCheese();
		for (int i = 0; i < jumps; i++) gsm.PlayerDidJump();
		gsm.numHelmetsUsed = helmets;
		gsm.UpdateWithDelta(seconds);
		return gsm.ReportLevelWon();
	}

	[Fact]
	public void LevelEndScoreAddsCheeseJumpAndTimeParts()
	{
		Boot();
		TTLevel level = UIController.shared.setLevelData.GetSetAtIndex(0).GetLevelAtIndex(0);

		// Perfect run: 200 a jump under the limit, then a quarter more without helmets.
		LevelCompletionData d = Win(GameMode.Casual, 3, 5, 8, 0);
		Assert.Equal(new[] { 7500, 3000, 2000 }, new[] { d.cheeseScore, d.jumpScore, d.timeScore });
		Assert.Equal(12500, UIController.shared.dataCenter.gameData.ScoreForLevel(level, GameMode.Casual));

		// Between the points both parts fall linearly; a helmet takes the quarter away.
		d = Win(GameMode.Casual, 2, 10, 35, 1);
		Assert.Equal(new[] { 4000, 1250, 1125 }, new[] { d.cheeseScore, d.jumpScore, d.timeScore });
		d = Win(GameMode.Casual, 1, 14, 60, 0);
		Assert.Equal(new[] { 1000, 312, 250 }, new[] { d.cheeseScore, d.jumpScore, d.timeScore });
		Assert.Equal(12500, UIController.shared.dataCenter.gameData.ScoreForLevel(level, GameMode.Casual));

		// Puzzle: all cheese with a jump to spare is a golden door.
		d = Win(GameMode.Puzzle, 3, 7, 8, 0);
		Assert.True(d.goldenDoor && UIController.shared.dataCenter.gameData.IsPuzzleGoldenFinish(level));
		Assert.False(Win(GameMode.Puzzle, 2, 7, 8, 0).goldenDoor);
	}
}
