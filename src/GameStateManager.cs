using UnityEngine;
using RenleDex;

public class GameStateManager : MonoBehaviour
{
	public GameMode gameMode = GameMode.Casual;
	
	private AchievementManager achievementManager;
	
	/// <summary>
	/// Set when turbo starts within the first second of game time and cleared when turbo ends
	/// before game over; ReportLevelWon awards ACH_FLASH if it is still set.
	/// </summary>
	private bool flashAchievementPossible;
	
	public RenleDex.TTSet currentSet;
	public TTLevel currentLevel;
	
	/// <summary>
	/// -1 means not started; PlayerDidJump arms it when the puzzle jumps run out, UpdateWithDelta
	/// counts it down, and on reaching zero it is pinned to 0 with the Finished flag raised.
	/// </summary>
	public float puzzleJumpsGameOverCountdown = -1f;	
	public bool puzzleJumpsGameOverCountdownFinished;
	
	public int _numKeys;
	public bool doorRequiresKey;
	
	int _numCheese;
	
	/// <summary>
	/// Consecutive failed jumps needed before PlayerJumpFailed returns Image; Init sets it to 1 on
	/// casual set 0, levels 1 and 2, and to 4 everywhere else.
	/// </summary>
	private int numFailsForWrongJumpPopUp = 4;
	
	public int numPortalUses;
	private bool isPortalLevel;
	
	public int _numJumps;
	public int numFailedJumpsSinceLastJump;
	
	public int numHelmetsUsed;
	
	/// <summary>
	/// Snapshot of gameTime from NotePossiblePlayerStartTime; ReportLevelWon subtracts at most 2
	/// seconds of it from the completion time.
	/// </summary>
	public float playerStartTime;
	public float gameTime = 0;
	
	private bool didUseTurboMode = false;
	
	private TTDataCenter _dataCenter;
	
	public bool turboDisabled;
	private bool _turboMode;
	
	public bool paused 
	{
		get {
			return gameState == GameState.GameStatePaused;
		}
	}
	
	public bool pauseAllowed = true;
	
	public bool waitForPlayerStartStartLevel = false;
	
	public GameState gameState = GameState.GameStateNotStarted;
	/// <summary>
	/// State saved by SwitchToPausedState and put back by ResumeFromPausedState.
	/// </summary>
	private GameState shelvedState;
	
	public bool IsDoorOpen()
	{
		// The door counts as open when no key is required or at least one key has been collected.
		return doorRequiresKey == false || _numKeys > 0;
	}
	
	public int numCheese
	{
		get {
			return _numCheese;
		}
	}
	
	public void DidCollectCheese()
	{
		_numCheese++;
		achievementManager.DidCollectCheese();

	}
	
	public void DidCollectKey()
	{
		_numKeys++;
	}
	
	public int numJumps
	{
		get {
			return _numJumps;
		}
	}
	
	public void PlayerDidJump()
	{
		_numJumps++;
		numFailedJumpsSinceLastJump = 0;
		
		// puzzleJumpsLeft is read after the increment, so the countdown starts on the jump that
		// uses the last allowance: with 5 allowed jumps, the fifth gives 5 - 5 = 0. Later jumps
		// make it negative, so the countdown is not restarted.
		if (gameMode == GameMode.Puzzle && puzzleJumpsLeft == 0)
		{
			// The start value includes the delay, so the tick-tock sound, started after that same
			// delay, lines up with the remaining kTimeAfterPuzzleJumpsFinished.
			puzzleJumpsGameOverCountdown = Constants.kTimeAfterPuzzleJumpsFinished + Constants.kTimeDelayBeforePuzzleJumpsFinishedCountdown;
			GameController.Instance.PlayPuzzleCountDownTicTocWithDelay(Constants.kTimeDelayBeforePuzzleJumpsFinishedCountdown);
		}
		
		achievementManager.DidJump();
		
		// Reported on the 20th jump and again on each later jump of the run.
		if (_numJumps >= 20)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_HYPERACTIVE);
		}
	}
	
	public JumpFailResponse PlayerJumpFailed()
	{
		this.numFailedJumpsSinceLastJump++;
		
		// Equality against the threshold, followed by the reset, means that with a threshold of 4
		// fails one to three return None and the fourth returns Image; the next Image needs four
		// more fails.
		if (numFailedJumpsSinceLastJump == this.numFailsForWrongJumpPopUp)
		{
			this.numFailedJumpsSinceLastJump = 0;
			return JumpFailResponse.Image;
		}
		else return JumpFailResponse.None;
	}
	
	public void PlayerDidGoThroughPortal()
	{
		numPortalUses++;
		achievementManager.DidUsePortal();
	}
	
	public float PuzzleJumpsLeftCountdownRatio()
	{
		// A negative countdown means it is not armed, so the ratio is 0.
		if (puzzleJumpsGameOverCountdown < 0) return 0;
		
		// The countdown starts at after-time plus delay, so t is negative during the delay and
		// clamps to 0, then rises to 1 as the countdown hits 0. With an after-time of 3 and a
		// delay of 1: 4 gives 0, 1.5 gives 0.5, and 0 gives 1.
		var t = (Constants.kTimeAfterPuzzleJumpsFinished - puzzleJumpsGameOverCountdown) / Constants.kTimeAfterPuzzleJumpsFinished;
		return Mathf.Clamp01(t);
	}
	
	public int puzzleJumpsLeft
	{
		get {
			// Goes negative once more jumps have been made than the level allows.
			return currentLevel.numJumpsForPuzzleMode - numJumps;
		}
	}
	
	public void DidHelmetDestroyCat()
	{
		achievementManager.DidHelmetDestroyCat();
	}
	
	public void DidHitElectricWire()
	{
		achievementManager.DidHitElectricWire();
	}
	
	public void DidHitTrap()
	{
		achievementManager.DidHitTrap();
	}
	
	public void DidHitCat()
	{
		achievementManager.DidHitCat();
	}
	
	public void DidChangeDirection() {
		achievementManager.DidChangeDirection();
	}
	
	public void TurboStarted()
	{
		didUseTurboMode = true;
		_turboMode = true;
		
		// Only turbo started within the first second of running time makes the flash achievement
		// possible.
		if (gameTime < 1)
		{
			flashAchievementPossible = true;
		}
	}
	
	public void TurboEnded()
	{
		_turboMode = false;
		
		// Skipped after game over, so turbo ending during the end of a level keeps the flag.
		if (gameState != GameState.GameStateGameOver) flashAchievementPossible = false;
	}
	
	private TTDataCenter dataCenter {
		get {
			// Fetched lazily on first use and cached.
			if (_dataCenter == null) _dataCenter = UIController.shared.dataCenter;
			return _dataCenter;
		}
	}
	
	/// <summary>
	/// Must run before any method that touches achievementManager or currentLevel. Keys, portal
	/// uses, turbo flags and the failed-jump count are not reset here.
	/// </summary>
	public void Init(LevelContainer levelContainer)
	{
		this.achievementManager = UIController.shared.achievementManager;
		
		currentLevel = UIController.shared.activeLevel;
		currentSet = currentLevel.parentSet;
		gameMode = UIController.shared.activeGameMode;
		
		_numCheese = 0;
		_numJumps = 0;
		numHelmetsUsed = 0;
		gameTime = 0;
		
		if (gameMode == GameMode.Casual && currentSet.setIndex == 0 && (currentLevel.levelIndex == 1 || currentLevel.levelIndex == 2))
		{
			this.numFailsForWrongJumpPopUp = 1;
		}
		else
		{
			this.numFailsForWrongJumpPopUp = 4;
		}

		this.isPortalLevel = levelContainer.isPortalLevel;
	}
	
	public void UpdateWithDelta(float delta)
	{
		// Pausing or game over freezes both gameTime and the puzzle countdown.
		if (gameState != GameState.GameStateRunning) return;
		gameTime += delta;
		// The > 0 test skips both -1 (not armed) and 0 (finished); pinning to 0 makes the finish
		// fire once.
		if (puzzleJumpsGameOverCountdown > 0)
		{
			puzzleJumpsGameOverCountdown -= delta;
			if (puzzleJumpsGameOverCountdown <= 0)
			{
				puzzleJumpsGameOverCountdownFinished = true;
				puzzleJumpsGameOverCountdown = 0;
			}
		}
	}
	
	public bool IsPuzzleModeLocked {
		get
		{
			return false;
		}
	}
	
	public bool helmetsDisabled {
		get {
			// Helmets are off for casual set 0 levels below kHelmetUnlockLevelIndex.
			if (gameMode == GameMode.Casual && currentSet.setIndex == 0 && currentLevel.levelIndex < Constants.kHelmetUnlockLevelIndex) return true;
			else return false;
		}
	}
	
	public bool turboMode {
		get {
			return _turboMode;
		}
	}
	
	public void NotePossiblePlayerStartTime()
	{
		this.playerStartTime = gameTime;
	}
	
	public void SwitchToPausedState()
	{
		// The guard stops a second pause from shelving Paused itself, which would leave the game
		// paused after resume.
		if (this.gameState != GameState.GameStatePaused)
		{
			this.shelvedState = gameState;
			this.gameState = GameState.GameStatePaused;
		}
	}
	
	public void ResumeFromPausedState()
	{
		this.gameState = shelvedState;
	}
	
	public void LevelWillStart()
	{
		this.gameState = GameState.GameStateRunning;
	}
	
	public void LevelWillRefresh()
	{
		// A refresh before any time has elapsed is not counted as a game in the turbo streak.
		if (gameTime > 0f) RecordTurboUse();
	}
	
	public void LevelLost(LevelLostReason reason)
	{
		gameState = GameState.GameStateGameOver;
		RecordTurboUse();
		
		if (reason == LevelLostReason.PlayerGotHit)
		{
			if (gameTime < 3)
			{
				achievementManager.DidCompleteAchievement(TTAch.ACH_BUSTED);
			}
			
			if (numCheese >= 3)
			{
				achievementManager.DidCompleteAchievement(TTAch.ACH_BAD_LUCK);
			}
		}
	}
	
	/// <summary>
	/// Keeps the streak of games played without turbo: any turbo use in this run resets it to 0,
	/// otherwise it grows by one. It is called from LevelWillRefresh, LevelLost and ReportLevelWon.
	/// </summary>
	void RecordTurboUse()
	{
		if (didUseTurboMode)
		{
			dataCenter.numGamesWithoutTurbo = 0;
		}
		else
		{
			dataCenter.numGamesWithoutTurbo++;
		}
	}
	
	public void PlayerExiting()
	{
		this.gameState = GameState.GameStateGameOver;
	}
	
	private void HandleGameProgressAchievements(bool earnedGoldenDoor)
	{
		// The set is finished when this level's index equals its parent set's last level index.
		bool finishedSet = this.currentLevel.levelIndex == this.currentLevel.parentSet.lastLevelIndex;
		
		// Entered when the set was finished (any mode) or three cheeses were taken in casual mode;
		// the set-finish switch runs only in the first case.
		if (finishedSet || (this._numCheese == 3 && this.gameMode == GameMode.Casual))
		{
			if (finishedSet)
			{
				switch(currentSet.setID)
				{
					case TTSetID.TTSetIDKitchen:
						if (gameMode == GameMode.Puzzle) achievementManager.DidCompleteAchievement(TTAch.ACH_CSI_KITCHEN);
						else achievementManager.DidCompleteAchievement(TTAch.ACH_CLEAN_KITCHEN);
						break;
					case TTSetID.TTSetIDLivingRoom:
						if (gameMode == GameMode.Puzzle) achievementManager.DidCompleteAchievement(TTAch.ACH_CSI_LIVING_ROOM);
						else achievementManager.DidCompleteAchievement(TTAch.ACH_STEALTH);
						break;
					case TTSetID.TTSetIDGameRoom:
						if (gameMode == GameMode.Puzzle) achievementManager.DidCompleteAchievement(TTAch.ACH_CSI_GAME_ROOM);
						else achievementManager.DidCompleteAchievement(TTAch.ACH_GAMER);
						break;
					case TTSetID.TTSetIDFitnessRoom:
						if (gameMode == GameMode.Puzzle) achievementManager.DidCompleteAchievement(TTAch.ACH_CSI_FITNESS_ROOM);
						else achievementManager.DidCompleteAchievement(TTAch.ACH_RUNNER);
						break;
					case TTSetID.TTSetIDGarage:
						if (gameMode == GameMode.Puzzle) achievementManager.DidCompleteAchievement(TTAch.ACH_CSI_GARAGE);
						else achievementManager.DidCompleteAchievement(TTAch.ACH_HIGH_VOLTAGE);
						break;
					default:
						break;
				}
				
				
				
			}
				
			if (gameMode == GameMode.Casual)
			{
				
				// ReportLevelWon calls this after RegisterLevelComplete, so this status already
				// includes the level just won.
				if (dataCenter.gameData.CompletionStatusForSet(currentSet, GameMode.Casual).isFinishedWithThreeCheeses)
				{
					
					switch(currentSet.setID)
					{
						case TTSetID.TTSetIDKitchen:
							achievementManager.DidCompleteAchievement(TTAch.ACH_PERFECT_TRIP);
							break;
						case TTSetID.TTSetIDLivingRoom:
							achievementManager.DidCompleteAchievement(TTAch.ACH_CAT_TRAINER);
							break;
						case TTSetID.TTSetIDGameRoom:
							achievementManager.DidCompleteAchievement(TTAch.ACH_WINNER);
							break;
						case TTSetID.TTSetIDFitnessRoom:
							achievementManager.DidCompleteAchievement(TTAch.ACH_GOLD_MEDAL);
							break;
						case TTSetID.TTSetIDGarage:
							achievementManager.DidCompleteAchievement(TTAch.ACH_WIZARD);
							break;
						default:
							break;
					}
				}
			}
		}
		
		// The golden set finish is checked only when this win earned a golden door, after it was
		// registered with the game data.
		if (gameMode == GameMode.Puzzle && earnedGoldenDoor)
		{
			if (dataCenter.gameData.CompletionStatusForSet(currentSet, GameMode.Puzzle).isFinishedWithGoldenDoors )
			{
				achievementManager.GoldenFinishForSet(currentSet);
			}
		}
		
	}
	
	/// <summary>
	/// Order matters: turbo use is recorded, the score is built and registered, then the golden
	/// door is registered, and only then are the progress achievements checked, so they see this
	/// level's result.
	/// </summary>
	public LevelCompletionData ReportLevelWon()
	{
		RecordTurboUse();
		
		LevelCompletionData data = new LevelCompletionData();
		
		data.numCheese = numCheese;
		data.numJumps = numJumps;
		// At most 2 seconds are subtracted: with gameTime 12 and playerStartTime 3.5,
		// completionTime is 12 - 2 = 10.
		data.completionTime = gameTime - Mathf.Min(2f, this.playerStartTime);
		
		switch(numCheese)
		{
			case 1:
				data.cheeseScore = 1000;
				break;
			case 2:
				data.cheeseScore = 4000; 
				break;
			case 3:
				data.cheeseScore = 7500; 
				break;
			default:
				data.cheeseScore = 0;
				break;
		}
		
		// The full-score limit is one below the puzzle allowance and the low limit is double that,
		// but at least 4. With numJumpsForPuzzleMode 6 the limits are 5 and 10; with 3 they are 2
		// and 4.
		int minJumpPointJumps = (currentLevel.numJumpsForPuzzleMode - 1);
		int minJumpPointJumpsLow = minJumpPointJumps * 2;
		minJumpPointJumpsLow = Mathf.Max(minJumpPointJumpsLow, 4);
		
		if (numJumps <= minJumpPointJumps)
		{
			data.jumpScore = 2000;
			
			if (numCheese == 3 && numHelmetsUsed == 0)
			{
				// With all cheese and no helmets, each jump under the limit adds 200: 3 jumps
				// against a limit of 5 gives 2000 + 400 = 2400.
				data.jumpScore += (minJumpPointJumps - numJumps) * 200;
			}
		}
		else if (numJumps >= minJumpPointJumpsLow)
		{
			data.jumpScore = 250;
		}
		else
		{
			int jumpsBetweenPoints = minJumpPointJumpsLow - minJumpPointJumps;
			if (jumpsBetweenPoints <= 0) jumpsBetweenPoints = 1;
			float jumpsAbovePointJumpFloat = numJumps - minJumpPointJumps;
			float jumpsBetweenPointsFloat = jumpsBetweenPoints;
			// Linear fall from 2000 toward 250 between the limits: with limits 5 and 10, 7 jumps
			// give 2000 - 1750 * 2 / 5 = 1300.
			data.jumpScore = (int)(2000f - 1750f * (jumpsAbovePointJumpFloat / jumpsBetweenPointsFloat));
		}
		
		if (numHelmetsUsed == 0)
		{
			// Using no helmets raises the jump score by a quarter, truncated: 1300 becomes 1625.
			data.jumpScore = (int)((float)data.jumpScore * 1.25f);
		}
		
		float caSecs = 10;
		float cbSecs = 60;
		if (data.completionTime <= caSecs)
		{
			data.timeScore = 2000;
		}
		else if (data.completionTime >= cbSecs)
		{
			data.timeScore = 250;
		}
		else
		{
			// Linear between 10 and 60 seconds: 35 s gives 250 + 25 / 50 * 1750 = 1125.
			data.timeScore = 250 + (int)((cbSecs - data.completionTime) / (cbSecs - caSecs) * 1750);
		}
		
		int completionScore = data.cheeseScore + data.jumpScore + data.timeScore;
		
		// The summed score goes to the game data, and the response carries high-score, high-cheese
		// and puzzle-unlock flags used below.
		LevelCompletionResponse response = dataCenter.gameData.RegisterLevelComplete(numCheese, completionScore, currentLevel, gameMode);

		bool goldenDoor = false;
		
		// A golden door needs puzzle mode, all three cheeses and at least one jump still unused.
		if (gameMode == GameMode.Puzzle && numCheese == 3 && puzzleJumpsLeft >= 1)
		{
			dataCenter.gameData.RegisterPuzzleGoldenFinishForLevel(currentLevel);
			goldenDoor = true;
		}

		data.levelCompletionResponse = response;
		data.goldenDoor = goldenDoor;
		data.didUnlockPuzzleMode = response.didUnlockPuzzleMode;
		
		if (gameTime < 5)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_BOLT);
		}
		
		if (numCheese == 0)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_HUNGRY);
		}
		
		if (numJumps == 3)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_LAZY);
		}
		
		if (numJumps == 11)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_SHARP);
		}
		
		if (this.isPortalLevel && numPortalUses == 0)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_THE_OLD_WAY);
		}
		
		if (gameMode == GameMode.Puzzle)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_DETECTIVE);
			
			if (goldenDoor)
			{
				if (currentLevel.parentSet.setID == TTSetID.TTSetIDLivingRoom && currentLevel.levelIndex == 8)
				{
					achievementManager.DidCompleteAchievement(TTAch.ACH_BRAINIAC);
				}
				else if (currentLevel.parentSet.setID == TTSetID.TTSetIDKitchen && currentLevel.levelIndex == 5)
				{
					achievementManager.DidCompleteAchievement(TTAch.ACH_PUZZLE_MASTER);
				}
			}
		}
		
		if (this.flashAchievementPossible)
		{
			achievementManager.DidCompleteAchievement(TTAch.ACH_FLASH);
		}
		
		// Set and total score achievements are reported only for regular sets and only when the
		// response flags a new record.
		if (currentLevel.parentSet != null && currentLevel.parentSet.setType == TTSetType.RegularSet)
		{
			if (response.highScore)
			{
				var totalSetScore = dataCenter.gameData.ScoreForSet(currentSet, gameMode);
				achievementManager.DidMakeNewScore(totalSetScore, currentSet, gameMode, dataCenter.gameData.totalScore);
			}
			
			if (response.highNumCheese)
			{
				achievementManager.DidMakeTotalCheeseCountScore(dataCenter.gameData.totalCheeseCount);
			}
		}

		HandleGameProgressAchievements(goldenDoor);
		
		return data;
	}
}
