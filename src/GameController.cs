/*
 * Runs one level scene: it loads the level and its set's resources, wires the state manager, input
 * and tutorial together, and reacts to player input and to collisions. At Awake it picks or reuses
 * a GameResources object for the active set. At Start it loads the level and decides whether an
 * entry animation and an info pop up will run. Without pop ups the level starts as soon as the
 * scene transition ends; with pop ups it waits until both the transition and the entry animation
 * have finished. Each Update then advances the state manager, input and tutorial, and resolves
 * portals, jump retries, player collisions, treadmills and the mouse mood, all between
 * collisionManager.Lock and Unlock. A level ends through the exit door and its won sequence, or
 * through a fatal hit or the puzzle countdown, which reload the level.
 */
using System;
using UnityEngine;
using RenleDex;
using System.Linq;
using DG.Tweening;


//   GameController mainly deals with human input.
public class GameController : MonoBehaviour, IUserInputReceiver {

    /// <summary>
    /// Assigned in Awake to the newest controller; OnDestroy does not clear it.
    /// </summary>
    public static GameController Instance = null;

    // Game object references
    private TTLevel activeLevel;
    /// <summary>
    /// Set to true by the loss paths and as soon as the player enters an open exit door;
    /// ScreenTapped, HelmetButtonPressed and ReloadLevel also ignore input once it is set.
    /// </summary>
    public bool gameOver;       // The scene can keep running after this, but no game logic updates happen.
    /// <summary>
    /// Set only in OnTransitionInEnded; until then Update returns before doing anything and
    /// shouldUpdateGameObjects stays false.
    /// </summary>
    public bool sceneTransitionEnded;
    public LevelContainer levelContainer;
    public LevelDataReader levelDataReader;
    public GameResources gameResources;
    public SpriteRenderer background;
    public GameEntryLayer entryLayer;
    public GameEventManager gameEventManager;

    public CollisionManager collisionManager;
    public GameStateManager gsm;
    public UserInput userInput;
    
    public TutorialHelper tutorialHelper;
    public TutorialBase activeTutorial;

    [Header("Sounds")]
    public AudioClip puzzleModeTicTocSound;

    /// <summary>
    /// Reset in Update just before the collision loop and set by CheeseEaten, so the mood
    /// parameters only report cheese eaten during the current frame.
    /// </summary>
    private bool didEatCheeseInCurrentFrame;


    [Header("Level resource prefabs")]
    public GameObject kitchenResources;
    public GameObject livingRoomResources;
    public GameObject fitnessRoomResources;
    public GameObject garageResources;
    public GameObject gameRoomResources;
    public GameObject halloweenResources;
    public GameObject christmasResources;
    public GameObject valentinesResources;
    public GameObject summerResources;

    [Header("Other prefabs")]
    public GameObject cheeseCollectedPrefab;

    [Header("Game End")]
    public GameEndLayer gameEndLayer;
    public HelmetCrashAnimation helmetCrashAnimation;

    #region pop up state variables

    /// <summary>
    /// True only for the first attempt at the first puzzle level of the first set;
    /// EntryAndTransitionInEnded then shows the info pop up before the level starts.
    /// </summary>
    private bool showPuzzleInfoPopUp;
    /// <summary>
    /// True while the entry animation runs; EntryComplete clears it, and until then
    /// EntryAndTransitionInEnded is not reached.
    /// </summary>
    private bool willPlayLevelStartAnimation;
    /// <summary>
    /// When true, OnTransitionInEnded does not start the level; EntryAndTransitionInEnded starts it
    /// after the pop ups instead. Start also disables user input while it is set.
    /// </summary>
    private bool preventAutoLevelStartForPopUps;
    /// <summary>
    /// True when the level start animation was suppressed; such an attempt never gets the puzzle
    /// info pop up.
    /// </summary>
    private bool repeatAttempt;

    #endregion

    #region puzzle mode state variables

    /// <summary>
    /// Guards against scheduling the delayed tic toc twice; only StopPuzzleCountDownTicToc clears
    /// it, so once set the sound is not rescheduled until stopped.
    /// </summary>
    private bool playingTicTocSound;
    /// <summary>
    /// Once set, Update still advances the state manager, input and tutorial but skips portals,
    /// collisions, treadmills and mood; nothing in this class clears it.
    /// </summary>
    private bool disableEverythingButMovement;

    #endregion
    
    /// <summary>
    /// All three conditions are needed: no game over, the transition has ended, and the level has
    /// left GameStateNotStarted (which StartLevel and the state manager move past).
    /// </summary>
    public bool shouldUpdateGameObjects {
        get { return !gameOver && sceneTransitionEnded && gsm.gameState != GameState.GameStateNotStarted; }
    }

    /// <summary>
    /// Registers this controller as the input receiver before any Start runs, so input callbacks
    /// reach TurboStarted, ScreenTapped and the button handlers.
    /// </summary>
    void Awake() {
        Instance = this;
        userInput.userInputReceiver = this;

        // Resource loading
        gameResources = FindObjectOfType<GameResources>();
        // A GameResources object already in the scene takes precedence, replacing the inspector
        // value; otherwise the prefab matching the active set is instantiated, and any unlisted
        // set falls back to the kitchen resources.
        if (gameResources == null) {
            switch (UIController.shared.activeSet.setID) {
                case TTSetID.TTSetIDKitchen:
                    gameResources = Instantiate(kitchenResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDLivingRoom:
                    gameResources = Instantiate(livingRoomResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDFitnessRoom:
                    gameResources = Instantiate(fitnessRoomResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDGarage:
                    gameResources = Instantiate(garageResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDGameRoom:
                    gameResources = Instantiate(gameRoomResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDValentine:
                    gameResources = Instantiate(valentinesResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDHalloween:
                    gameResources = Instantiate(halloweenResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIDChristmas:
                    gameResources = Instantiate(christmasResources).GetComponent<GameResources>();
                    break;
                case TTSetID.TTSetIdSummer:
                    gameResources = Instantiate(summerResources).GetComponent<GameResources>();
                    break;
                default:
                    gameResources = Instantiate(kitchenResources).GetComponent<GameResources>();
                    break;
            }
        }

        // The snow effect exists only if the chosen resources provide a prefab for it.
        if (gameResources.snowEffectPrefab != null) {
            Instantiate(gameResources.snowEffectPrefab);
        }

        // Both conditions are needed: the Valentine set with a rose prefab makes the door require
        // a key, which pairs with the DoorKey collision in Update that gives the player a rose and
        // opens the door.
        if ((UIController.shared.activeSet.setID == TTSetID.TTSetIDValentine) &&
            (gameResources.rosePrefab != null)) {
            gsm.doorRequiresKey = true;
        }

        UIController.shared.audioManager.StartGameBackgroundMusic();
    }
    
	// Use this for initialization
	void Start () {
		// The background is sized to the orthographic screen size while keeping its aspect ratio.
		background.sprite = gameResources.backgroundImage;
		Vector2 screenSize = Device.orthoScreenSize;
		Utils.AspectFit(background, screenSize);
        
        // The level must be loaded in start since it will actually create objects. The awake cannot be used
        // since it's order of execution is scrambled.
        activeLevel = UIController.shared.activeLevel;
        levelDataReader.LoadLevel(activeLevel);
        
        // The game state needs to be initialized before the tutorialHelper, otherwise the current level
        // values may be wrong.
        gsm.Init (levelContainer);
        // userInput.Init receives gsm, so it runs after gsm.Init.
        userInput.Init(gsm);
        
        // The puzzle jump counter is shown from the start; PlayerDidJump refreshes it after each
        // jump.
        if (gsm.gameMode == GameMode.Puzzle) {
            userInput.UpdatePuzzleJumpsLeft(gsm.puzzleJumpsLeft);
        }
        
        tutorialHelper.Init(activeLevel, gsm, this);
        // The tutorial may ask for the turbo button to start disabled, which is why this check
        // follows tutorialHelper.Init.
        if (tutorialHelper.initDisableTurboButton) {
            userInput.DisableTurboButton();
        }

        // wearingHelmet lives on UIController and survives reloads: AddHelmetAfterCanUse sets it
        // and a helmet crash in Update clears it, so a helmet still worn carries over into the
        // next attempt.
        if (UIController.shared.wearingHelmet) {
            levelContainer.player.AddHelmet(false, 0.0f);
        }
        
        // See if we will play the entry animation. This is checked \after the level is loaded since the puzzle
        // level will load the gravity data in its init method.
        if (UIController.shared.PopSuppressLevelStartAnimationStatus()) {
            // With the animation suppressed, willPlayLevelStartAnimation stays false, so the end
            // of the scene transition alone is enough to reach EntryAndTransitionInEnded.
            entryLayer.DisableGameEntryAnimation();
            repeatAttempt = true;
        } else {
            // The entry layer receives this controller, and EntryComplete clears the flag when the
            // animation is over.
            willPlayLevelStartAnimation = true;
            repeatAttempt = false;
            entryLayer.StartGameEntryAnim(levelContainer.player, this);
        }

        // Pop up state variables
        if (!repeatAttempt && gsm.gameMode == GameMode.Puzzle && activeLevel.levelIndex == 0 &&
            activeLevel.parentSet.setIndex == 0) {
            // For example setIndex 0, levelIndex 0, puzzle mode and no suppressed animation sets
            // both flags, so the level waits for the info pop up.
            preventAutoLevelStartForPopUps = true;
            showPuzzleInfoPopUp = true;
        }

        // Some tutorials can require no user input initially.
        if (preventAutoLevelStartForPopUps) {
            // Input stays off until EntryAndTransitionInEnded turns it back on.
            userInput.SetUserInputEnabled(false);
        }

        // Event subscription
        if (UIController.shared.numSceneTransitions > 0) {
            // With a transition running, the handler waits for its end event; otherwise it runs
            // right here inside Start. That is why the pop up flags above have to be decided
            // before this point.
            TTEventManager.OnSceneTransitionEnded += OnTransitionInEnded;
        } else {
            OnTransitionInEnded();
        }
        
        // Level Analytics
        try {

		    // The whole analytics block is in a try, so a failing analytics or data call only logs
		    // its message and does not abort Start.
		    TTDataCenter dataCenter = UIController.shared.dataCenter;
		    AnalyticsManager analyticsManager = UIController.shared.analyticsManager;
        // Only the first set reports tutorial events: an unfinished level 0 reports the tutorial
        // beginning and an unfinished level 1 reports its end.
        if (gsm.currentSet.setIndex == 0) {
            if (gsm.currentLevel.levelIndex == 0) {
                if (!dataCenter.gameData.IsLevelFinished(gsm.currentLevel ,gsm.gameMode)) {
                    analyticsManager.TutorialBegin();
                }
            } else if (gsm.currentLevel.levelIndex == 1) {
                if (!dataCenter.gameData.IsLevelFinished(gsm.currentLevel ,gsm.gameMode)) {
                    analyticsManager.TutorialEnd();
                }
            }
		}
        
		// Finished levels are reported with their stored score and cheese count; unfinished ones
		// as a new start.
		if (dataCenter.gameData.IsLevelFinished(gsm.currentLevel, gsm.gameMode)) {
			int levelScore = dataCenter.gameData.ScoreForLevel(gsm.currentLevel, gsm.gameMode);
			int cheesesCollected = dataCenter.gameData.NumCheesesForLevel(gsm.currentLevel, gsm.gameMode);
            analyticsManager.OldLevelStarted(
                gsm.currentSet.setIndex, gsm.currentLevel.levelIndex, gsm.gameMode,
                levelScore, cheesesCollected);
		} else {
			analyticsManager.NewLevelStarted(
                gsm.currentSet.setIndex, gsm.currentLevel.levelIndex, gsm.gameMode);
                }

            
        } catch (Exception ex) {
            Debug.LogError("Error reporting level start data: " + ex.Message);
        }
     }

     /// <summary>
     /// Unsubscribes itself so it runs once; removing a handler that was never added, as when Start
     /// calls it directly, has no effect.
     /// </summary>
     private void OnTransitionInEnded() {
        sceneTransitionEnded = true;
        TTEventManager.OnSceneTransitionEnded -= OnTransitionInEnded;
        if (!preventAutoLevelStartForPopUps) {
            TransitionInEndedAndNoMorePopUps();
        }

        // sceneTransitionEnded is already true here, so this only checks whether the entry
        // animation has finished too.
        if (sceneTransitionEnded && !willPlayLevelStartAnimation) {
            EntryAndTransitionInEnded();
        }
     }

    /// <summary>
    /// Mirrors the check in OnTransitionInEnded, so whichever of the two finishes last calls
    /// EntryAndTransitionInEnded. If the animation ends first, nothing happens here and the later
    /// transition end makes the call.
    /// </summary>
    public void EntryComplete() {
        willPlayLevelStartAnimation = false;
        if (sceneTransitionEnded && !willPlayLevelStartAnimation) {
            EntryAndTransitionInEnded();
        }
    }

    private void EntryAndTransitionInEnded() {
        // Without held back pop ups the level was already started in OnTransitionInEnded, so this
        // returns to avoid starting it twice.
        if (!preventAutoLevelStartForPopUps) {
            return;
        }

        PopUpManager popUpManager = UIController.shared.popUpManager;

        // Can interact now.
        userInput.SetUserInputEnabled(true);

        if (showPuzzleInfoPopUp) {
            // Time is frozen while the info pop up is open; the pop up callback restores it and
            // starts the level, whatever the result.
            Time.timeScale = 0;
            popUpManager.ShowCasualPuzzleInfoPopUp(result => {
                Time.timeScale = 1;
                TransitionInEndedAndNoMorePopUps();
            });
        } else {
            TransitionInEndedAndNoMorePopUps();
        }
    }

    // The pop ups don't stop this.
    private void TransitionInEndedAndNoMorePopUps() {
        // The tutorial is told the scene started before StartLevel runs.
        tutorialHelper.GameSceneStarted();

        // This can be due to a tutorial bringing up a force jump layer. If it's not the scene might not
        // be running at this point.
        StartLevel();      
    }

    /// <summary>
    /// Used before every reload and before the game end layer appears.
    /// </summary>
    private void StopLevelAudio() {
        UIController.shared.audioManager.ForceStopSFX();
    }

    void OnDestroy() {
        // Resets the time scale, so a scene left while paused by a pop up or a jump prompt does
        // not leave time frozen, and drops the subscription in case the transition never ended.
        Time.timeScale = 1.0f;
        TTEventManager.OnSceneTransitionEnded -= OnTransitionInEnded;
    }
    
    #region Pausing
    /// <summary>
    /// Paired with InternalResume in the pause and wrong jump pop up callbacks; each updates the
    /// state manager, the audio and the time scale.
    /// </summary>
    public void InternalPause() {
        gsm.SwitchToPausedState();
        UIController.shared.audioManager.Pause();
        Time.timeScale = 0;      
    }
    
    public void InternalResume() {
        gsm.ResumeFromPausedState();
        UIController.shared.audioManager.Resume();
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Freezes time without switching the state manager to paused, and blocks the pause button.
    /// Otherwise a pause pop up could open during the prompt, and its InternalResume would set the
    /// time scale back to 1 while the prompt is still showing.
    /// </summary>
    public void PauseForJumpPrompt() {
        Time.timeScale = 0.0f;
        levelContainer.player.DidPauseForJumpTutorial();
        gsm.pauseAllowed = false;
    }

    public void ResumeFromJumpPrompt() {
        Time.timeScale = 1.0f;
        levelContainer.player.ResumeFromPauseTutorial();
        gsm.pauseAllowed = true;
    }

    /// <summary>
    /// Passes the request to the player and returns its indicator.
    /// </summary>
    public JumpIndicator SetDisplayJumpIndicator(bool doDisplay) {
        return levelContainer.player.SetDisplayJumpIndicator(doDisplay);
    }

    #endregion

    #region Game state internal logic    
    private void StartLevel() {
        // A call in the wrong state is only logged; the code below still runs.
        if (gsm.gameState != GameState.GameStateNotStarted || gameOver) {
            Debug.LogError("StartLevel called in gameState: " + gsm.gameState + ", gameOver: " + gameOver);
        }
        
        // When the state manager waits for the player, the start is deferred:
        // PlayerShouldStartMoving clears the flag and calls this again.
        if (!gsm.waitForPlayerStartStartLevel) {
            gameEventManager.LevelWillStart();
            gsm.LevelWillStart();
        }
    }
    
    private void PlayerShouldStartMoving() {
        // Only the first start request does anything; after the player has started moving, later
        // calls return here.
        if (levelContainer.player.didStartMoving) {
            return;
        }
        
        gsm.NotePossiblePlayerStartTime();
        if (gsm.waitForPlayerStartStartLevel) {
            gsm.waitForPlayerStartStartLevel = false;
            StartLevel();
        }
        
        gameEventManager.PlayerMoveWillStart();
        
        PlayerDidStartMoving();
    }
    
    private void PlayerDidStartMoving() {
    }
    
    private void ActuallyStartTurbo() {
        // Start and end run in opposite order: the state manager first when turbo starts, the
        // player first when it ends.
        gsm.TurboStarted();
        levelContainer.player.StartTurbo();
    }
    
    private void ActuallyEndTurbo() {
        levelContainer.player.EndTurbo();
        gsm.TurboEnded();
    }

    #endregion
    
    #region Puzzle existing time related

    // The method will actually be called on the delayed call if the level isn't won.
    public void PlayPuzzleCountDownTicTocWithDelay(float delay) {
        // The sound is scheduled with Invoke, which counts scaled time, so pausing also delays it.
        if (!playingTicTocSound) {
            playingTicTocSound = true;
            Invoke("PlayPuzzleCountDownTicToc", delay);
        }
    }
    
    private void PlayPuzzleCountDownTicToc() {
        UIController.shared.audioManager.PlayStoppableSoundEffect(puzzleModeTicTocSound);
    }
    
    // Not only stops the sound but doesn't call the delayed method if it hasn't been called yet.
    public void StopPuzzleCountDownTicToc() {
        // Cancels a pending Invoke as well as stopping the sound; does nothing when no tic toc was
        // scheduled.
        if (playingTicTocSound) {
            CancelInvoke("PlayPuzzleCountDownTicToc");
            playingTicTocSound = false;
            UIController.shared.audioManager.StopStoppableSoundEffect(puzzleModeTicTocSound, false);
        }
    }
    
    #endregion
    
    #region IUserInputReceiver
    
    public void TurboStarted() {
        // A turbo press is also start input: the tutorial is told and the player may start moving
        // even when turbo is disabled or the level is not running.
        tutorialHelper.TurboModeStarted();
        
        PlayerShouldStartMoving();

        if (gsm.turboDisabled) {
            return;
        }
        
        if (gsm.turboMode) {
            return;
        }
        
        // Turbo begins only while the state is running, so a press that itself started the level
        // still gets no turbo unless the state is already running.
        if (gameOver || gsm.gameState != GameState.GameStateRunning) {
            return;
        }

        ActuallyStartTurbo();
    }
    
    public void TurboEnded() {
        // Releasing only matters when turbo is actually on.
        if (gsm.turboMode) {
            ActuallyEndTurbo();
        }
    }

    #endregion
    

    #region Reload level logic
    
    public void ReloadLevel(bool quickVersion) {
        // Does nothing after a win or loss; a loss reloads through ChangeSceneAfterLevelLost
        // instead.
        if (!gameOver) {
            gsm.LevelWillRefresh();
            StopLevelAudio();
            UIController.shared.adManager.LevelRestart();
            UIController.shared.ReloadLevel(UIController.shared.activeLevel, true);
        }
    }
    
    public void ReloadButtonPressedFromPausePopUp() {
        ReloadLevel(false);
    }
    
    public void ReloadButtonPressed() {
        ReloadLevel(true);
    }

    #endregion
    
    #region Screen input logic
    
    public void PauseButtonPressed() {
        // Pausing needs the running state and pauseAllowed, which PauseForJumpPrompt turns off;
        // the pop up callback resumes whatever its result.
        if (!gameOver && gsm.gameState == GameState.GameStateRunning && gsm.pauseAllowed) {
            InternalPause();
            UIController.shared.popUpManager.ShowPausePopUp(result => {
                InternalResume();
            });
        }
    }
    
    public void ScreenTapped() {
        // The tutorial can block taps entirely.
        if (!tutorialHelper.screenTapAllowed) {
            return;
        }
        
        if (!gameOver) {
            
            // In puzzle mode, taps are ignored once no jumps are left.
            if (gsm.gameMode == GameMode.Puzzle && gsm.puzzleJumpsLeft <= 0) {
                return;
            }
            
            // The first tap starts the player moving instead of jumping.
            if (!levelContainer.player.didStartMoving) {
                PlayerShouldStartMoving();
            } else {
                if (tutorialHelper.pausedForJumpPrompt) {
                    tutorialHelper.ResumeFromJumpPrompt();
                }
                
                userInput.SetJumpButtonHighlight(true);
                
                if (levelContainer.player.TryJump()) {
                    PlayerDidJump();
                }
                else {
                    // A jump that cannot happen yet opens a retry window; Update calls TryJump
                    // each frame until it succeeds or the window runs out and PlayerJumpFailed is
                    // called.
                    levelContainer.player.jumpTryTimeLeft = Constants.kJumpTryTime;
                }
            }
        }
    }
    
    #endregion
    
    #region object collision response logic
    
    public void PlayerDidGoThroughPortal() {
        gsm.PlayerDidGoThroughPortal();
    }
    
    public void PlayerDidJump() {
        gsm.PlayerDidJump();
        // Closing the retry window stops Update from trying the same jump again.
        levelContainer.player.jumpTryTimeLeft = 0;
        
        if (gsm.gameMode == GameMode.Puzzle) {
            userInput.UpdatePuzzleJumpsLeft(gsm.puzzleJumpsLeft);
        }
    }

    private void ShowWrongJumpPopUp() {
        InternalPause();
        UIController.shared.popUpManager.ShowWrongJumpPopUp(result => {
            InternalResume();
        });
    }

    private void PlayerJumpFailed() {
        // The wrong jump pop up appears only when the state manager answers with the image
        // response.
        if (gsm.PlayerJumpFailed() == JumpFailResponse.Image) {
            ShowWrongJumpPopUp();
        }
    }

    #endregion

    #region Helmet logic

    public void HelmetButtonPressed() {
        if (gameOver) {
            return;
        }
        
        // A second helmet is never added while one is worn.
        if (levelContainer.player.hasHelmet) {
            return;
        }
        
        TTDataCenter dataCenter = UIController.shared.dataCenter;
        
        // Without a usable helmet the store opens, and the helmet is added only if CanUseHelmet is
        // true by the time the store's callback runs.
        if (dataCenter.CanUseHelmet()) {
            AddHelmetAfterCanUse(false);
        } else {
            userInput.OpenStoreLayer(() => {
                if (UIController.shared.dataCenter.CanUseHelmet()) {
                    AddHelmetAfterCanUse(true);
                }
            });
        }
    }

    private void AddHelmetAfterCanUse(bool fromStore) {
        // The analytics below report whether the helmet came through the store.
        levelContainer.player.AddHelmet(true, 0.08f);
        userInput.PlayHelmetAnimation();
        
        UIController uiController = UIController.shared;
        TTDataCenter dataCenter = uiController.dataCenter;
        dataCenter.DidUseHelmet();
        // Makes the helmet carry over when Start runs for the next attempt.
        uiController.wearingHelmet = true;
        gsm.numHelmetsUsed++;
        uiController.analyticsManager.HelmetUsed(
            gsm.currentLevel.parentSet.setIndex, gsm.currentLevel.levelIndex, gsm.gameMode,
            gsm.numCheese, dataCenter.gameData.IsLevelFinished(gsm.currentLevel, gsm.gameMode),
            dataCenter.gameData.NumCheesesForLevel(gsm.currentLevel, gsm.gameMode), fromStore);
    }

    #endregion

    #region level won / lost response logic

    private void CheeseEaten(TTAttachableObject cheeseObject) {
        didEatCheeseInCurrentFrame = true;
        // The UI gets numCheese before gsm.DidCollectCheese is called.
        userInput.AddCheeseWithAnimation(gsm.numCheese);
        gsm.DidCollectCheese();

        // After collecting, a count of exactly 3 shows the exit arrow, but only when the tutorial
        // asks for it and the level has an exit door.
        if (gsm.numCheese == 3 && tutorialHelper.showExitAfterThreeCheeseCollected &&
            levelContainer.exitDoor != null) {
            levelContainer.exitDoor.ShowExitArrow(true);
        }

        // The bite effect is placed 0.2 units toward the piece's facing direction; for example a
        // cheese at (1, 2, 0) facing TTUp gives (1, 2.2, 0).
        GameObject cheeseBite = Instantiate<GameObject>(cheeseCollectedPrefab);

        var direction = cheeseObject.attachedPiece.facingDirection;
        float offset = 0.2f;
        Vector3 pos = cheeseObject.transform.position;

        // A flip flop cheese uses its collider position, and its direction is reversed once it has
        // flip flopped.
        if (cheeseObject.type == TTObjectType.FlipFlopCheese) {
            pos = ((FlipFlopCheese) cheeseObject).cheeseCollider.transform.position;
            if (((FlipFlopCheese) cheeseObject).flipFlopped) {
                direction = direction.Reverse();
            }
        }

        switch (direction) {
            case TTDirection.TTUp:
                pos.y += offset;
                break;
            case TTDirection.TTDown:
                pos.y -= offset;
                break;
            case TTDirection.TTRight:
                pos.x += offset;
                break;
            case TTDirection.TTLeft:
                pos.x -= offset;
                break;
            default:
                break;
        }
        // The world position is set after parenting to the level container, then the local z is
        // forced to -0.005 in that container's space.
        cheeseBite.transform.parent = levelContainer.transform;
        cheeseBite.transform.localScale = Vector3.one;
        cheeseBite.transform.position = pos;
        pos = cheeseBite.transform.localPosition;
        pos.z = -0.005f;
        cheeseBite.transform.localPosition = pos;
    }

    private void LevelWonPlayerWillExit() {
        // The tic toc stops as soon as the exit begins, so a pending delayed call cannot start it
        // during the exit.
        StopPuzzleCountDownTicToc();
    }
    
    private void LevelWonPlayerDidExit() {
        bool didShowHelmetReward = false;
        
        TTDataCenter dataCenter = UIController.shared.dataCenter;
        // The reward needs the award level and helmets not yet received, or the config flag that
        // forces it; the won sequence then waits for the pop up's callback.
        bool shouldGiveHelmetPresentReward = (gsm.currentLevel.levelIndex == Constants.kHelmetAwardLevelIndex) &&
                                             !dataCenter.didReceivePresentHelmets;
        if (TTConfig.ALWAYS_GIVE_HELMET_REWARD) {
            shouldGiveHelmetPresentReward = true;
        }

        if (shouldGiveHelmetPresentReward) {
            didShowHelmetReward = true;
            
            // Ensure that the helmet button doesn't get updated while waiting for the pop up to go away
            userInput.helmetButton.DisableAutoHelmetUpdate();
            // The helmets are awarded before the pop up is shown, not when it closes.
            dataCenter.AwardPresentHelmets();
            
            UIController.shared.popUpManager.ShowHelmetRewardPopUp(3, () => {
                StartLevelWonSequence();
            }, userInput.helmetButton);
        }

        if (!didShowHelmetReward) {
            StartLevelWonSequence();
        }
    }

    private void StartLevelWonSequence() {
        // The state manager records the win and returns the data the end layer displays.
        ShowGameEndLayer(gsm.ReportLevelWon());
    }

    private void ShowGameEndLayer(LevelCompletionData completionData) {
        StopLevelAudio();
        gameEndLayer.gameObject.SetActive(true);
        gameEndLayer.Show(activeLevel, completionData);
    }

    private void LevelLostFromPuzzleCountdownFinished() {
        // Invoked one second after Update sees the puzzle countdown finish.
        gsm.LevelLost(LevelLostReason.PuzzleJumpsAndTimeOver);
        gameOver = true;
        ChangeSceneAfterLevelLost();
    }
    
    /// <summary>
    /// Shared by the fatal hit callback and the puzzle countdown loss.
    /// </summary>
    private void ChangeSceneAfterLevelLost() {
        StopLevelAudio();
        UIController.shared.adManager.LevelRestart();
        UIController.shared.ReloadLevel(UIController.shared.activeLevel, false);
    }
    #endregion
    
    // Update is called once per frame
    void Update () {
        // The order of these returns matters: after game over, while paused, or before the
        // transition ends, nothing updates, not even the state manager.
        if (gameOver) {
            return;
        }
        
        if(gsm.paused) {
            return;
        }

        // Prevent starting the level when a pop up is shown.
        if (!sceneTransitionEnded) {
            return;
        }
        
        float deltaTime = Time.deltaTime;
        // These three advance even during the tap to jump tutorial and after
        // disableEverythingButMovement is set.
        gsm.UpdateWithDelta(deltaTime);
        userInput.UpdateWithDelta(deltaTime);
        tutorialHelper.UpdateWithDelta(deltaTime);
        
        // Don't do anything if we're playing a tap to jump tutorial.
        if (tutorialHelper.playingTapToJumpTutorial) {
            return;
        }
         
        // The flag presumably stays set, and this branch returns before the portal pass and the
        // collision lock. disableEverythingButMovement then blocks all later logic, so the loss
        // is queued once.
        if (gsm.puzzleJumpsGameOverCountdownFinished && !disableEverythingButMovement) {
            disableEverythingButMovement = true;
            Invoke("LevelLostFromPuzzleCountdownFinished", 1.0f);
            return;
        }
        
        if (disableEverythingButMovement) {
            return;
        }

        // Every path from here reaches GameControllerUpdateFinished, which unlocks; the returns
        // above come before the lock, so none of them leave it held.
        collisionManager.Lock();
        // Each frame, every teleportable attachable object closer to a portal than
        // kPortalCollisionDistance gets CollidingWithPortal, for every portal it is close to.
        foreach (TTGameObject obj in levelContainer.ttGameObjects) {
            if (obj.type == TTObjectType.Portal) {
                Portal portal = (Portal)obj;
                
                foreach (TTGameObject otherObj in levelContainer.ttGameObjects) {
                    if (otherObj.teleportable && otherObj is TTAttachableObject) {
                        TTAttachableObject teleportableAttachableObj = (TTAttachableObject)otherObj;
                        
                        float distance = portal.DistanceToAttachableObject(teleportableAttachableObj);
                        if (distance < Constants.kPortalCollisionDistance) {
                            teleportableAttachableObj.CollidingWithPortal(portal);
                        }
                    }
                }
            }
        }
        
        Player player = levelContainer.player;
        // Retry countdown: with 0.05 s left and a 0.016 s frame, 0.034 s remains and TryJump runs
        // again; once it reaches zero or below, it is clamped to 0 and the jump fails.
        if (player.jumpTryTimeLeft > 0) {
            player.jumpTryTimeLeft -= deltaTime;
            
            if (player.jumpTryTimeLeft <= 0) {
                player.jumpTryTimeLeft = 0;
                PlayerJumpFailed();
            }
            else {
                if (player.TryJump()) {
                    PlayerDidJump();
                }
            }
        }
        
        // A new set of mood parameters is built every frame.
        MoodParameters moodSettings = new MoodParameters();
        didEatCheeseInCurrentFrame = false;
        
        foreach (TTCollision collision in collisionManager.collisions) {
            TTGameObject objA = collision.objectA;
            TTGameObject objB = collision.objectB;
            
            // Collisions whose objects have already been destroyed are skipped.
            if (objA == null || objB == null) {
                continue;
            }
            
            // Only collisions that involve the player are handled in this loop.
            if (objA.type == TTObjectType.Player || objB.type == TTObjectType.Player) {
                
                Player hitPlayer;
                TTGameObject otherObject;
                int otherObjectSubTag;
                
                if (objA.type == TTObjectType.Player) {
                    hitPlayer = (Player)objA;
                    otherObject = objB;
                    otherObjectSubTag = collision.subTagB;
                } else {
                    hitPlayer = (Player)objB;
                    otherObject = objA;
                    otherObjectSubTag = collision.subTagA;
                }

                // A worn helmet absorbs the hit, crashes and destroys the fatal object; without
                // one, a hit the player accepts marks the level lost, and the scene reloads later
                // in the player's callback.
                if (otherObject.fatal) {
                    if (player.hasHelmet) {
                        player.LoseHelmet(otherObject);
                        helmetCrashAnimation.PlayCrashAnimation(player.helmetCrashFrontBodyRotation, player.helmetCrashPos);
                        UIController.shared.wearingHelmet = false;
                        // WillRemove runs before Destroy, and Unity destroys the object only at
                        // the end of the frame.
                        otherObject.WillRemove();
                        if (otherObject.type == TTObjectType.MovingEnemy) {
                            gsm.DidHelmetDestroyCat();
                        }
                        Destroy(otherObject.gameObject);
                    } else if (hitPlayer.GotHitByFatalObject(otherObject, () => {
                        ChangeSceneAfterLevelLost();
                    })) {
                        gsm.LevelLost(LevelLostReason.PlayerGotHit);
                        gameOver = true;
                    }
                    
                     // These counters update whether or not a helmet absorbed the hit.
                     switch (otherObject.type) {
                        case TTObjectType.ElectricWire:
                            gsm.DidHitElectricWire();
                            break;
                        case TTObjectType.Trap:
                        case TTObjectType.VerticalTrap:
                        case TTObjectType.MovingTrap:
                            gsm.DidHitTrap();
                            break;
                        case TTObjectType.MovingEnemy:
                            gsm.DidHitCat();
                            break;
                    }
                    
                } else if (otherObject.type == TTObjectType.ExitDoor || otherObject.type == TTObjectType.MovingExitDoor) {
                    // Entering a closed door does nothing. An open door sets gameOver at once, so
                    // later frames stop, and LevelWonPlayerDidExit runs when the exit animation
                    // calls back.
                    if (gsm.IsDoorOpen()) {
                        gameOver = true;
                        gsm.PlayerExiting();
                        
                        TTAttachableObject otherAttachableObject = (TTAttachableObject)otherObject;
                        
                        if (otherObject.type == TTObjectType.ExitDoor) {
                            ExitDoor exitDoor = (ExitDoor)otherObject;
                            exitDoor.Open();
                            exitDoor.PlayerWillStartExit();
                        } else if (otherObject.type == TTObjectType.MovingExitDoor) {
                            MovingExitDoor exitDoor = (MovingExitDoor)otherObject;
                            exitDoor.Open();
                        }
                        
                        LevelWonPlayerWillExit();
                        levelContainer.player.ExitFromDoor(otherAttachableObject, () => {
                            LevelWonPlayerDidExit();
                        });
                    }
                } else if (otherObject.type == TTObjectType.Cheese) {
                    Cheese cheeseObject = (Cheese)otherObject;
                    // Each cheese kind decides for itself whether this contact eats it.
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.MovingCheese) {
                    MovingCheese cheeseObject = (MovingCheese)otherObject;
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.DirectionalCheese) {
                    DirectionalCheese cheeseObject = (DirectionalCheese)otherObject;
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.DirectionSwitch) {
                    DirectionSwitch directionSwitchObject = (DirectionSwitch)otherObject;
                    // A switch can change the player's direction only when it points the other way
                    // and agrees to the change.
                    if (directionSwitchObject.clockwiseDirection != hitPlayer.clockwiseDirection) {
                        if (directionSwitchObject.WillChangePlayerDirection()) {
                            hitPlayer.clockwiseDirection = directionSwitchObject.clockwiseDirection;
                            gsm.DidChangeDirection();
                        }
                    } else {
                        directionSwitchObject.PlayerCollideInSameDirection();
                    }
                } else if(otherObject.type == TTObjectType.GlassCheese) {
                    GlassCheese cheeseObject = (GlassCheese)otherObject;
                    cheeseObject.PlayerCollisionStarted(hitPlayer);
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.FlipFlopCheese) {
                    FlipFlopCheese cheeseObject = (FlipFlopCheese)otherObject;
                    // A flip flop cheese is judged by the sub tag of the part the player touched,
                    // not by the player.
                    if (cheeseObject.CheeseEatenForCollisionWithSubTag(otherObjectSubTag)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.StackedCheese) {
                    StackedCheese cheeseObject = (StackedCheese)otherObject;
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.TimedCheese) {
                    TimedCheese cheeseObject = (TimedCheese)otherObject;
                    if (cheeseObject.CheeseEatenForCollision(hitPlayer)) {
                        CheeseEaten(cheeseObject);
                    }
                } else if (otherObject.type == TTObjectType.DoorKey) {
                    DoorKey doorKey = (DoorKey) otherObject;
                    // A key is collected, in the Valentine set gives the player a rose, and opens
                    // the level's exit door if there is one.
                    doorKey.DidGetCollected();
                    
                    gsm.DidCollectKey();

                    if (gsm.currentSet.setID == TTSetID.TTSetIDValentine) {
                        player.SetRose(true);
                    }
                    
                    ExitDoor exitDoor = levelContainer.exitDoor;
                    if (exitDoor != null) {
                        exitDoor.Open();
                    }
                }
            }
        }
        
        // Move objects affected by movement modifiers
        foreach (TTGameObject obj in levelContainer.ttGameObjects) {
            // A treadmill with coordinate 5 and length 2 picks up objects on its platform between
            // 4 and 6 exclusive, and drops them beyond 6 or 4 or when they leave its platform; at
            // exactly 4 or 6 an object is not picked up, but one already on stays.
            if (obj.affectedByMovementModifiers && obj is TTMovingAttachableObject) {
                TTMovingAttachableObject movingObj = (TTMovingAttachableObject)obj;
                
                if (movingObj.treadmill == null) {
                    // Search for a treadmill with the same platform and +- 1/2 treadmill length
                    foreach (TTGameObject maybeTreadmill in levelContainer.ttGameObjects) {
                        if (maybeTreadmill.type == TTObjectType.Treadmill) {
                            Treadmill treadmill = (Treadmill)maybeTreadmill;
                            if (movingObj.attachedPlatform == treadmill.attachedPlatform &&
                                Mathf.Abs((float)(movingObj.platformCoordinate - treadmill.platformCoordinate)) < treadmill.length / 2.0f) {
                                movingObj.GotOnTreadmill(treadmill);
                                // The first matching treadmill wins.
                                break;
                            }
                        }
                    }
                    
                } else {
                    if (movingObj.attachedPlatform == movingObj.treadmill.attachedPlatform) {
                        if (Mathf.Abs((float)(movingObj.platformCoordinate - movingObj.treadmill.platformCoordinate)) > movingObj.treadmill.length / 2.0f) {
                            movingObj.GotOffTreadmill(movingObj.treadmill);
                        }
                    } else {
                        movingObj.GotOffTreadmill(movingObj.treadmill);
                    }
                }
            }
        }
        
        // Update mood system
        
        float catDistance = Constants.kMouseMoodEnemyScaredDistance;
        // Each distance starts at its mood threshold, so only closer objects lower it, while the
        // seen flags below are set whatever the distance.
        float doorDistance = Constants.kMouseMoodExitHappyDistance;
        float cheeseDistance = Constants.kMouseMoodMouthOpenDistance;

        bool seenCat = false;
        bool seenDoor = false;
        bool seenCheese = false;

        foreach (TTGameObject obj in levelContainer.ttGameObjects) {
            // The player and objects that are not attachable are never mood targets.
            if (obj == player || !(obj is TTAttachableObject)) {
                continue;
            }
            
            TTAttachableObject attachableObj = (TTAttachableObject)obj;
            if (attachableObj.attachedPlatform == null) {
                continue;
            }
            
            // Only objects on the player's platform and piece, ahead in the direction of travel,
            // count: a greater coordinate when clockwise, a smaller one otherwise.
            if (attachableObj.attachedPlatform == player.attachedPlatform && attachableObj.attachedPiece == player.attachedPiece) {
                if (!player.clockwiseDirection && attachableObj.platformCoordinate < player.platformCoordinate ||
                    player.clockwiseDirection && attachableObj.platformCoordinate > player.platformCoordinate) {
                   
                    // Any fatal object counts as the danger distance, not just cats.
                    if (attachableObj.fatal) {
                        float objDistance = player.DistanceToAttachableObject(attachableObj);
                        if (objDistance < catDistance) {
                            catDistance = objDistance;
                        }
                        seenCat = true;
                    } else if (attachableObj.type == TTObjectType.ExitDoor || attachableObj.type == TTObjectType.MovingExitDoor) {
                        float objDistance = player.DistanceToAttachableObject(attachableObj);
                        if (objDistance < doorDistance) {
                            doorDistance = objDistance;
                        }
                        seenDoor = true;
                    } else if (attachableObj.type == TTObjectType.Cheese ||
                        attachableObj.type == TTObjectType.TimedCheese ||
                        attachableObj.type == TTObjectType.DirectionalCheese && ((DirectionalCheese)attachableObj).clockwiseDirection == player.clockwiseDirection ||
                        attachableObj.type == TTObjectType.GlassCheese && ((GlassCheese)attachableObj).glassBroken ||
                        attachableObj.type == TTObjectType.MovingCheese ||
                        attachableObj.type == TTObjectType.StackedCheese && ((StackedCheese)attachableObj).IsEdible()
                        ) {
                        if (attachableObj.IsEdible()) {
                            float objDistance = player.DistanceToAttachableObject(attachableObj);
                            if (objDistance < cheeseDistance) {
                                cheeseDistance = objDistance;
                            }
                            seenCheese = true;
                        }
                    }
                }
            }
        }
        
        moodSettings.didEatCheeseInCurrentFrame = didEatCheeseInCurrentFrame;

        // The smallest distance wins. For example cat 1.5, cheese 2 and door 3 gives inDanger;
        // equal winning distances set no flag.
        if (seenCheese || seenDoor || seenCat) {
            if (catDistance < cheeseDistance) {
                if (doorDistance < catDistance) {
                    moodSettings.exitNear = true;
                } else if (catDistance < doorDistance) {
                    moodSettings.inDanger = true;
                }
            } else {
                if (cheeseDistance < doorDistance) {
                    moodSettings.cheeseNear = true;
                    moodSettings.cheeseDistance = cheeseDistance;
                } else if (doorDistance < cheeseDistance) {
                    moodSettings.exitNear = true;
                }
            }
        }

        player.UpdateMoodParameters(moodSettings);

        // Switch directional cheese off
        foreach (TTCollision collision in collisionManager.endedCollisions) {
            // Ending contacts turn directional cheese back on and tell glass cheese the player has
            // left.
            TTGameObject objA = collision.objectA;
            TTGameObject objB = collision.objectB;
            
            if(objA == null || objB == null) {
                continue;
            }

            Player playerObjectInCollision = null;
            TTGameObject otherObject = null;
            
            if (objA.type == TTObjectType.Player) {
                playerObjectInCollision = (Player)objA;
                otherObject = objB;
            } else if (objB.type == TTObjectType.Player) {
                playerObjectInCollision = (Player)objB;
                otherObject = objA;
            }
            
            if (playerObjectInCollision == null) {
                continue;
            }
            
            if (otherObject.type == TTObjectType.DirectionalCheese) {
                ((DirectionalCheese)otherObject).TurnOn();
            }
            
            if (otherObject.type == TTObjectType.GlassCheese) {
                ((GlassCheese)otherObject).PlayerCollisionEnded(playerObjectInCollision);
            }
        }

        // Both lists are emptied after handling, while still locked, so the next frame sees only
        // new collisions.
        collisionManager.collisions.Clear();
        collisionManager.endedCollisions.Clear();
        
        GameControllerUpdateFinished();
    }
    
    /// <summary>
    /// Unlocks the collision manager locked earlier in Update.
    /// </summary>
    void GameControllerUpdateFinished() {
        collisionManager.Unlock();
    }
}
