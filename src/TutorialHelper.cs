/*
 * Drives the in-game tutorial overlays for the first casual level set. TutorialHelper.Init looks
 * at the game mode and level index, creates at most one tutorial prefab as activeTutorial, and
 * records whether it should begin when the game scene starts or when the player first moves. The
 * public entry points then begin or finish that tutorial: GameSceneStarted, TurboModeStarted,
 * UpdateWithDelta and ResumeFromJumpPrompt. Each TutorialBase reports back through
 * TutorialFinished so the helper drops its reference, then fades itself out and destroys its own
 * GameObject. Init must run first, because the turbo-button and input helpers use the game
 * controller it stores.
 */
using UnityEngine;
using TMPro;
using RenleDex;
using DG.Tweening;

/// <summary>
/// Lifecycle is Init, then Begin, then Finish, which fades the overlay out and ends in Remove
/// destroying the GameObject.
/// </summary>
public class TutorialBase : MonoBehaviour
{    
    /// <summary>
    /// Seconds after Begin until Finish is called automatically; zero or less means the tutorial
    /// stays until something else calls Finish.
    /// </summary>
    public float duration;

    public bool didBegin = false;
    public bool didFinish = false;
    protected TutorialHelper tutorialHelper;
    /// <summary>
    /// Read by TutorialHelper.TurboModeStarted; starting turbo mode finishes this tutorial only
    /// while this is true.
    /// </summary>
    public bool canBeDismissedWithTurbo = false;
    /// <summary>
    /// Seconds the fade-out in Finish takes before the object is destroyed.
    /// </summary>
    public float fadeDuration = 0.25f;
    
    #region MonoBehaviour METHODS
    /// <summary>
    /// Must run before Finish, which reports to the helper stored here.
    /// </summary>
    public virtual void Init (TutorialHelper aTutorialHelper)
    {
        tutorialHelper = aTutorialHelper;
    }
    #endregion
    
    #region PUBLIC METHODS
    public virtual void Begin ()
    {
        // Repeat calls are ignored, so the auto-finish timer is scheduled at most once.
        if(!didBegin)
        {
            didBegin = true;
            
            if(duration > 0)
            {
                // A sequence holding only a wait; e.g. duration 6 calls Finish six seconds after
                // Begin.
                Sequence aSequence = DOTween.Sequence();
                aSequence.AppendInterval(duration);
                aSequence.AppendCallback(Finish);
                aSequence.SetEase(Ease.Linear);
                aSequence.Play();
            }
        }
        //END_IF(didBegin)
    }
    
    public virtual void Finish ()
    {
        if(!didFinish)
        {
            didFinish = true;
            // The helper is told first, so its activeTutorial is cleared at once while the fade is
            // still running.
            tutorialHelper.TutorialFinished(this);
            
            Sequence aSequence = DOTween.Sequence();
            aSequence.Append(
                DOTween.To ((val) => {
                    Utils.RecursiveSetAlphaForSpriteAndLabels(gameObject, val);
                },1,0,fadeDuration));
            aSequence.AppendCallback(Remove);
            aSequence.SetEase(Ease.Linear);
            aSequence.Play();
        }
        //END_IF(didFinish)
    }
    
    public virtual void Remove ()
    {
        // Destroys the whole tutorial GameObject; subclasses with looping tweens kill them before
        // calling this.
        Destroy(gameObject);
    }
    //END_PUBLIC_METHODS
    #endregion
}

public class TutorialHelper : MonoBehaviour
{
    TTLevel currentLevel;
    GameStateManager gsm;
    GameController gameController;
    
    /// <summary>
    /// The one tutorial the helper currently drives; TutorialFinished clears it, so it is null as
    /// soon as that tutorial starts fading.
    /// </summary>
    public TutorialBase activeTutorial;
    
    #region TUTORIAL_PREFABS
    [Header ("Linked Tutorials")]
    public GameObject tutorialTurboModePrefab;
    public GameObject tutorialTapToJumpPrefab;
    public GameObject tutorialTapToStartPrefab;
    public GameObject tutorialJumpDetailsPrefab;
    public GameObject tutorialUTurn;
    #endregion
    
    #region TUTORIAL_FLAGS
    /// <summary>
    /// Copied into the GameStateManager at the end of Init; only the level 10 branch sets it true
    /// here.
    /// </summary>
    public bool waitForPlayerStartStartLevel;
    /// <summary>
    /// Set for levels below 10 of the first set; it also keeps levels 2 to 9 out of the repeat
    /// turbo tutorial in the last branch of Init.
    /// </summary>
    public bool initDisableTurboButton;
    public bool showExitAfterThreeCheeseCollected;
    /// <summary>
    /// Turned off when tap-to-start hands over to the jump prompt and back on when the prompt
    /// appears; TutorialTurboMode also toggles it.
    /// </summary>
    public bool screenTapAllowed = true;
    public bool playingTapToJumpTutorial = false;
    bool playingTapToStartTutorial = false;
    bool waitingForTapToJumpTutorial = false;
    /// <summary>
    /// Seconds left before the tap-to-jump prompt appears, counted down by UpdateWithDelta.
    /// </summary>
    float jumpPromptTimer = 0;
    bool beginActiveTutorialOnPlayerMoveStart = false;
    bool beginActiveTutorialOnGameSceneStart = false;
    /// <summary>
    /// True from StartTapToJumpTutorial until ResumeFromJumpPrompt, the span in which the game
    /// controller is paused for the prompt.
    /// </summary>
    public bool pausedForJumpPrompt;
    #endregion
    
    #region MonoBehaviour METHODS
    /// <summary>
    /// Sets up tutorials only in casual mode on set index 0; in every case the wait flag is still
    /// passed to the manager at the end.
    /// </summary>
    public void Init (TTLevel level, GameStateManager gameStateManager, GameController aGameController)
    {
        currentLevel = level;
        gsm = gameStateManager;
        gameController = aGameController;
        
        // Handle initialization tutorials 
        if(gsm.gameMode == GameMode.Casual && currentLevel.parentSet.setIndex == 0)
        {
            // Levels 1 to 3 show the jump indicator.
            if(currentLevel.levelIndex > 0 && currentLevel.levelIndex < 4)
            {
                gameController.SetDisplayJumpIndicator(true); // showing indicator for 'jump again' semantic
            }
            
            if(currentLevel.levelIndex < 10)
            {
                initDisableTurboButton = true;
            }
            
            if(currentLevel.levelIndex == 0) // first casual level
            {
                showExitAfterThreeCheeseCollected = true;
                beginActiveTutorialOnGameSceneStart = true;
                // Level 0 opens with tap-to-start; OnPlayerMoveWillStart finishes it when the
                // player first moves. OnDestroy removes the handlers added below.
                StartTapToStartTutorial();
                gameController.gameEventManager.OnLevelWillStart += OnLevelWillStart;
                gameController.gameEventManager.OnPlayerMoveWillStart += OnPlayerMoveWillStart;
                gameController.userInput.HideJumpButton(); // first casual level user doesn't need to see it
            }
            else if(currentLevel.levelIndex == 1) //second casual level - jump practice
            {
                beginActiveTutorialOnPlayerMoveStart = true;
                // Jump practice overlay: it begins on the first move and finishes itself 6 seconds
                // later with a 1.5 second fade.
                TutorialJumpDetails tutorialView = Instantiate(tutorialJumpDetailsPrefab).GetComponent<TutorialJumpDetails>();
                tutorialView.Init(this);
                tutorialView.duration = 6;
                tutorialView.fadeDuration = 1.5f;
                activeTutorial = tutorialView;
                gameController.gameEventManager.OnPlayerMoveWillStart += OnPlayerMoveWillStart;
            }
            else if(currentLevel.levelIndex == 10)
            {
                // Full-version turbo tutorial: the level waits for the player and the tutorial
                // begins with the game scene.
                TutorialTurboMode tutorialView = Instantiate(tutorialTurboModePrefab).GetComponent<TutorialTurboMode>();
                tutorialView.Init(this,true,gameController.userInput.GetTurboButtonSpriteRenderer());
                activeTutorial = tutorialView;
                
                waitForPlayerStartStartLevel = true;
                beginActiveTutorialOnGameSceneStart = true;
            }
            else if(currentLevel.levelIndex == 12)
            {
                // Begins on the first move and finishes itself 18 seconds later with a 1.6 second
                // fade.
                TutorialBase tutorialView = Instantiate(tutorialUTurn).GetComponent<TutorialBase>();
                tutorialView.fadeDuration = 1.6f;
                tutorialView.duration = 18;
                tutorialView.Init(this);
                activeTutorial = tutorialView;
                beginActiveTutorialOnPlayerMoveStart = true;
                gameController.gameEventManager.OnPlayerMoveWillStart += OnPlayerMoveWillStart;
            }
            else if(activeTutorial == null && UIController.shared.dataCenter.numGamesWithoutTurbo >= 5  
                     && !initDisableTurboButton){
                var tutorialView = Instantiate(tutorialTurboModePrefab).GetComponent<TutorialTurboMode>();
                tutorialView.Init(this, false, gameController.userInput.GetTurboButtonSpriteRenderer());
                activeTutorial = tutorialView;
                waitForPlayerStartStartLevel = false;
                beginActiveTutorialOnGameSceneStart = true;
            } 
        }

        // The OR-assignment can only set the manager's flag, never clear one it already holds.
        gsm.waitForPlayerStartStartLevel |= waitForPlayerStartStartLevel;
    }

    #endregion
    
    #region LOCAL METHODS
    void OnLevelWillStart()
    {
        
    }

    /// <summary>
    /// Handles move events for levels 0, 1 and 12. On level 0 it ends tap-to-start and arms the 5.3
    /// second countdown to the tap-to-jump prompt. On levels 1 and 12 it begins the pending
    /// tutorial once, because the flag is cleared before Begin.
    /// </summary>
    void OnPlayerMoveWillStart()
    {
        if(playingTapToStartTutorial)
        {
            playingTapToStartTutorial = false;
            activeTutorial.Finish();
            activeTutorial = null;
            jumpPromptTimer = 5.3f; // grace period so the other tutorial isn't so close on the heels of the start-level tutorial
            waitingForTapToJumpTutorial = true;
            // Screen taps stay off until UpdateWithDelta shows the jump prompt.
            screenTapAllowed = false;
        }
        
        if(beginActiveTutorialOnPlayerMoveStart && activeTutorial != null)
        {
            beginActiveTutorialOnPlayerMoveStart = false;
            activeTutorial.Begin();
        }
    }

    void OnDestroy()
    {
        // gameController is only set by Init; removing a handler that was never added leaves the
        // event unchanged.
        if(gameController != null && gameController.gameEventManager != null)
        {
            gameController.gameEventManager.OnPlayerMoveWillStart -= OnPlayerMoveWillStart;
            gameController.gameEventManager.OnLevelWillStart -= OnLevelWillStart;
        }
    }
    #endregion
    
    #region PUBLIC METHODS
    public void GameSceneStarted()
    {
        // The flag is left set, so a repeat call reaches Begin again; TutorialBase.Begin ignores
        // repeats through didBegin.
        if(beginActiveTutorialOnGameSceneStart && activeTutorial != null)
        {
            activeTutorial.Begin();
        }
    }
    
    public void TurboModeStarted()
    {
        // TutorialTurboMode sets canBeDismissedWithTurbo only once its arrow shows, so turbo used
        // before that leaves the tutorial up.
        if(activeTutorial != null && activeTutorial.canBeDismissedWithTurbo)
        {
            activeTutorial.Finish();
        }
    }
    
    public void TutorialFinished(TutorialBase tutorial)
    {
        // Compares instances, so a fading older tutorial cannot clear a newer activeTutorial.
        if(activeTutorial == tutorial)
        {
            activeTutorial = null;
        }
    }

    public void TutorialHideTurboButton()
    {
        gameController.userInput.DisableTurboButton();
    }

    public void TutorialEnableTurboButton()
    {
        gameController.userInput.EnableTurboButton();
    }

    public void TutorialShineTurboButton()
    {
        gameController.userInput.ShineTurboButton(-1);
    }

    public void TutorialStopShiningTurboButton()
    {
        gameController.userInput.StopShiningTurboButton();
    }
    
    public void TutorialSetUserInputEnabled(bool enabled)
    {
        gameController.userInput.SetUserInputEnabled(enabled);
    }

    // at the start of the first casual level, this overrides control until the player starts moving
    void StartTapToStartTutorial()
    {
        // Read by OnPlayerMoveWillStart to hand over to the jump prompt.
        playingTapToStartTutorial = true;
        TutorialTapToStart tutorialView = Instantiate(tutorialTapToStartPrefab).GetComponent<TutorialTapToStart>();
        tutorialView.Init(this);
        activeTutorial = tutorialView;

        // centering the graphic onscreen
        Vector2 orthoSize = Device.orthoScreenSize;
        // Halfway between the right screen edge and x = 2.2; e.g. screen width 10 gives 5 - (5 -
        // 2.2) / 2 = 3.6.
        float xPerCenter = orthoSize.x / 2f - (orthoSize.x / 2f - 2.2f) / 2f;
        // Furthest right the centre may sit while the widest part stays 0.08 inside the edge; e.g.
        // width 10 and tutorialWidth 3 give 5 - 1.5 - 0.08 = 3.42, which replaces 3.6.
        // tutorialWidth is measured in TutorialTapToStart.Init, so Init has to run first.
        float maxXPerCenter = orthoSize.x / 2f - tutorialView.tutorialWidth/2f - 0.08f;
        if(maxXPerCenter < xPerCenter) xPerCenter = maxXPerCenter;
        // Bottom edge of the orthographic screen.
        float yPerCenter = -orthoSize.y / 2f;

        if (Device.HD_MODE)
        {
            // The two-argument Vector3 sets z to 0, replacing the depth the tutorial's own Init
            // gave it.
            tutorialView.transform.position = new Vector3(xPerCenter, yPerCenter + 0.2f); 
        }
        else
        {
            tutorialView.transform.position = new Vector3(xPerCenter, yPerCenter); 
        }
    }
    
    /// <summary>
    /// Pauses the game, animates the jump indicator with fading off, fades in the jump button, then
    /// begins the tap-to-jump overlay at once; ResumeFromJumpPrompt undoes these steps.
    /// </summary>
    void StartTapToJumpTutorial()
    {
        JumpIndicator indicator = gameController.SetDisplayJumpIndicator(true);
        indicator.disableFade = true;
        indicator.Animate();
        gameController.PauseForJumpPrompt();
        gameController.userInput.FadeInJumpButton();
        pausedForJumpPrompt = true;
        
        TutorialTapToJump tutorialView = Instantiate(tutorialTapToJumpPrefab).GetComponent<TutorialTapToJump>();
        activeTutorial = tutorialView;
        tutorialView.Init(this);
        tutorialView.Begin ();
    }

    public void ResumeFromJumpPrompt()
    {
        // Fetches the indicator through SetDisplayJumpIndicator(true) as StartTapToJumpTutorial
        // did, then restores fading and stops its animation.
        JumpIndicator indicator = gameController.SetDisplayJumpIndicator(true);
        indicator.disableFade = false;
        indicator.StopAnimate(true);
        pausedForJumpPrompt = false;
        
        gameController.ResumeFromJumpPrompt();
        
        playingTapToJumpTutorial = false;
        
        // activeTutorial may already be null if the overlay finished on its own.
        if(activeTutorial != null)
        {
            activeTutorial.Finish();
        }
    }
    #endregion
    
    #region PUBLIC METHODS
    /// <summary>
    /// Takes the elapsed seconds per call. The prompt appears on the call that brings the timer to
    /// zero or below, e.g. about the 265th call for 5.3 seconds at 0.02 per call. After that the
    /// timer stays at or below zero, so it fires once.
    /// </summary>
    public void UpdateWithDelta (float delta)
    {
        if(waitingForTapToJumpTutorial && jumpPromptTimer > 0)
        {
            jumpPromptTimer -= delta;
            
            if(jumpPromptTimer <= 0)
            {
                playingTapToJumpTutorial = true;
                screenTapAllowed = true;
                StartTapToJumpTutorial();
            }
        }
        //END_IF(waitingForTapToJumpTutorial && jumpPromptTimer > 0)
    }
    #endregion
}
