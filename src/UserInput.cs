/*
 * Builds and runs the in-level touch HUD. Init must receive the GameStateManager before use; it
 * lays out the helmet button, three cheese slots and the pause, reload and jumps-left items
 * against the screen edges. EasyTouch events subscribed in Awake turn touches on the turbo button
 * or gameplay collider into calls on userInputReceiver, which also gets helmet and pause notices.
 * In puzzle mode a jumps-left counter becomes a countdown ring once jumps hit zero, redrawn by
 * UpdateWithDelta. Opening the store pauses play; TransitionInComplete later resumes it and runs
 * the caller's callback.
 */
using UnityEngine;
using System;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TMPro;
using Opencoding.CommandHandlerSystem;
using DG.Tweening;
using RenleDex;

public class UserInput : TransitionableLayer
{
    public IUserInputReceiver userInputReceiver;
    public GameObject turboTracker;
    public SpriteRenderer turboShine;
    public GameObject gamePlayInputCollider;
    public GameObject jumpButton;
    public SpriteRenderer jumpButtonSR;
    public SpriteRenderer jumpShine;
    public GameObject jumpsLeftBg;
    public TextMeshPro jumpsLeftLabel;
    public GameObject orangeBg;
    public CircularProgress jumpsEndedCountdownProgress;
    /// <summary>
    /// Last value written to the jumps-left label; new values are compared with it so the label
    /// changes only on a new count and the zero animation starts once.
    /// </summary>
    public int lastDisplayedJumpsLeft;
    
    public HelmetButton helmetButton;
    /// <summary>
    /// Filled-cheese objects, each a child of an empty-cheese sprite and created at zero scale, so
    /// a slot looks empty until AddCheeseWithAnimation grows it.
    /// </summary>
    private GameObject[] cheeses = new GameObject[3];
    
    public Sprite emptyCheeseSprite;
    public Sprite filledCheeseSprite;
    
    public SpriteRenderer whiteLayer;

    public SpriteRenderer pauseButtonRenderer;
    public SpriteRenderer reloadButtonRenderer;
    public SpriteRenderer jumpsLeftBgRenderer;
    
    /// <summary>
    /// Multiplied by the HD factor in Awake; gives the pressed and resting sizes of the turbo and
    /// jump buttons.
    /// </summary>
    private float pressedButtonScale = 0.94f;
    private float unpressedButtonScale = 1.0f;
    
    private GameStateManager gsm;
    
    private bool userInputEnabled = true;
    
    /// <summary>
    /// Set once the orange zero-jumps background has finished growing; from then on each
    /// UpdateWithDelta shows the countdown ring.
    /// </summary>
    private bool displayJumpsFinishedCountdown;
    
    public SpriteRenderer GetTurboButtonSpriteRenderer()
    {
        SpriteRenderer turboButtonSpriteRenderer = null;
        if (turboTracker != null)
        {
            turboButtonSpriteRenderer = turboTracker.GetComponent<SpriteRenderer>();
        }
        return turboButtonSpriteRenderer;
    }
    
    public void Init(GameStateManager aGsm)
    {
        gsm = aGsm;

        var helmetsDisabled = gsm.helmetsDisabled;

        float cheeseRowStartX;
        float cheeseRowStartY;
        
        var orthoScreenSize = Device.orthoScreenSize;
        
        var helmetSize = helmetButton.GetSize();
        if (!helmetsDisabled)
        {
            // The helmet sits in the top-left corner with a 0.08 margin, or the device's left
            // inset on iPhone X; the vertical offset also uses the helmet's width.
            var helmetButtonPosX = (-orthoScreenSize.x * 0.5f) + 0.08f + helmetSize.x * 0.5f;
            if (Device.IsIPhoneX()) {
                helmetButtonPosX = (-orthoScreenSize.x * 0.5f) + Device.leftInset + helmetSize.x * 0.5f;
            }
            helmetButton.transform.localPosition = new Vector3(helmetButtonPosX, orthoScreenSize.y * 0.5f - 0.08f - helmetSize.x * 0.5f);
            cheeseRowStartX = helmetButton.transform.localPosition.x + helmetSize.x * 0.5f + 0.36f;
            cheeseRowStartY = helmetButton.transform.localPosition.y;
        }
        else
        {
            helmetButton.gameObject.SetActive(false);
            cheeseRowStartX = -orthoScreenSize.x * 0.5f + 0.42f;
            if (Device.IsIPhoneX()) {
                cheeseRowStartX = -orthoScreenSize.x * 0.5f + Device.leftInset + emptyCheeseSprite.bounds.size.x * 0.5f;
            }
            
            cheeseRowStartY = orthoScreenSize.y * 0.5f - 0.14f - emptyCheeseSprite.bounds.size.y * 0.5f;
        }
        

        if (gsm.gameMode != GameMode.Puzzle)
        {
            jumpsLeftBg.SetActive(false);
        }
		
		// Slots are spaced by sprite width plus 0.08: with a 0.5-wide sprite the three centres sit
		// at start, start+0.58 and start+1.16.
		for(int i = 0; i < cheeses.Length; i++)
		{
            var emptyCheeseGO = RenleDex.Utils.GameObjectWithSprite(emptyCheeseSprite, transform);
			emptyCheeseGO.transform.localPosition = new Vector3(cheeseRowStartX + i * ((0.08f + emptyCheeseSprite.bounds.size.x)), cheeseRowStartY, -0.01f);
            cheeses[i] = RenleDex.Utils.GameObjectWithSprite(filledCheeseSprite, emptyCheeseGO.transform);
			cheeses[i].transform.parent = emptyCheeseGO.transform;
			cheeses[i].transform.localPosition = new Vector3(0,0,-0.01f);
			cheeses[i].transform.localScale = new Vector3(0,0, 1);
		}
        
        helmetButton.InitWithSet(UIController.shared.activeSet, () => HelmetButtonPressed());
        
        Vector2 pauseButtonSize = pauseButtonRenderer.sprite.bounds.size;
        Vector2 reloadButtonSize = reloadButtonRenderer.sprite.bounds.size;
        Vector2 jumpsLeftBgSize = jumpsLeftBgRenderer.sprite.bounds.size;
        
        // Right-side items hang from the top-right corner: pause is flush with rightX, reload is
        // 0.72 further left and the jumps-left background 1.40 further left, all top-aligned 0.18
        // below the screen top.
        float topY = Device.orthoScreenHeight * 0.5f - 0.18f;
        float rightX = Device.orthoScreenWidth * 0.5f - 0.2f;
        if (Device.IsIPhoneX()) {
            rightX = Device.orthoScreenWidth * 0.5f - Device.rightInset;
        }
        pauseButtonRenderer.transform.localPosition = new Vector3(rightX - pauseButtonSize.x * 0.5f, topY - pauseButtonSize.y * 0.5f, -0.1f);
        reloadButtonRenderer.transform.localPosition = new Vector3(rightX - 0.72f - reloadButtonSize.x * 0.5f, topY - reloadButtonSize.y * 0.5f, -0.1f);

        jumpsLeftBgRenderer.transform.localPosition = new Vector3(rightX - 1.44f + 0.04f - jumpsLeftBgSize.x * 0.5f, topY - jumpsLeftBgSize.y * 0.5f, -0.1f);
    }

    private void OnAndroidBackButtonPressedWithNoPopUp()
    {
        // The back button pauses only while input is enabled, so it does nothing after
        // SetUserInputEnabled(false).
        if(userInputEnabled)
        {
            PauseButtonPressed();
        }
    }
    
    void HelmetButtonPressed()
    {
        userInputReceiver.HelmetButtonPressed();
    }
    
    public void PlayHelmetAnimation()
    {
        whiteLayer.gameObject.SetActive(true);
        var sequence = DOTween.Sequence();
        whiteLayer.color = new Color(1f, 1f, 1f, 0f);
        // The flash lasts 0.08 seconds in total; the layer is left active at zero alpha.
        sequence.Append(whiteLayer.DOFade(1f, 0.04f).SetEase(Ease.Linear));
        sequence.Append(whiteLayer.DOFade(0f, 0.04f).SetEase(Ease.Linear));
        sequence.Play();
    }

	public void AddCheeseWithAnimation(int cheeseIndex)
	{
		// cheeseIndex must be 0, 1 or 2, the slots made in Init; the elastic ease with period 0.4
		// makes the filled cheese pop in over one second.
		var cheese = cheeses[cheeseIndex];
		cheese.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).easePeriod = 0.4f;
	}

    public void UpdatePuzzleJumpsLeft(int numJumpsLeft)
    {
        jumpsLeftBg.SetActive(true);
        // Zero or less shows "0" and grows the orange background only if the previous value was
        // positive, so repeated zeros do nothing: 2, 1, 0, 0 shows "2", "1", then "0" with one
        // animation.
        if (numJumpsLeft <= 0)
        {
            if (lastDisplayedJumpsLeft > 0)
            {
                jumpsLeftLabel.text = "0";
                orangeBg.SetActive(true);
                orangeBg.transform.localScale = new Vector3(0, 0, 1);
                orangeBg.transform.DOScale(Vector3.one, Constants.kTimeDelayBeforePuzzleJumpsFinishedCountdown)
                    .SetEase(Ease.Linear)
                    .OnComplete(StartPuzzleJumpsFinishedCountdown);
            }
        }
        else if (lastDisplayedJumpsLeft != numJumpsLeft)
        {
            jumpsLeftLabel.text = numJumpsLeft.ToString();
        }
        lastDisplayedJumpsLeft = numJumpsLeft;
    }

    void StartPuzzleJumpsFinishedCountdown()
    {
        displayJumpsFinishedCountdown = true;
    }

    public void UpdateWithDelta(float delta)
    {
        if (displayJumpsFinishedCountdown)
        {
            jumpsEndedCountdownProgress.gameObject.SetActive(true);
            // The ratio is read from the GameStateManager on every update; this class only
            // displays it.
            jumpsEndedCountdownProgress.UpdateProgress(gsm.PuzzleJumpsLeftCountdownRatio());
        }
    }

    #region turbo button
    private bool _turboMode;
    public bool turboMode
    {
        get
        {
            return _turboMode;
        }
    }

    bool _turboDisabled;

    private void SetTurboMode(bool newTurboMode)
    {
        // The receiver is told only on a real change, so repeated touch starts or ends send no
        // duplicate start or end calls.
        if (_turboMode != newTurboMode)
        {
            _turboMode = newTurboMode;
            if (_turboMode)
            {
                userInputReceiver.TurboStarted();
                turboTracker.transform.localScale = new Vector3(pressedButtonScale, pressedButtonScale, 1);
            }
            else
            {
                userInputReceiver.TurboEnded();
                turboTracker.transform.localScale = new Vector3(unpressedButtonScale, unpressedButtonScale, 1);
            }
        }
    }
    
    public void DisableTurboButton()
    {
        _turboDisabled = true;
        turboTracker.SetActive(false);
    }

    public void EnableTurboButton()
    {
        _turboDisabled = false;
        turboTracker.SetActive(true);
    }

    public void SetJumpButtonHighlight(bool shouldBeHighlighted)
    {
        if (shouldBeHighlighted)
        {
            jumpButton.transform.localScale = new Vector3(pressedButtonScale, pressedButtonScale, 1);
        }
        else
        {
            jumpButton.transform.localScale = new Vector3(unpressedButtonScale, unpressedButtonScale, 1);
        }
    }

    Sequence turboShineSequence;
    
    public void ShineTurboButton(int times)
    {
        StopShiningTurboButton();
        turboShine.gameObject.SetActive(true);
        turboShine.color = new Color(1f, 1f, 1f, 0f);
        
        turboShineSequence = DOTween.Sequence();
        turboShineSequence.Append(turboShine.DOFade(1.0f, 0.5f).SetEase(Ease.Linear));
        turboShineSequence.Append(turboShine.DOFade(0f, 0.5f).SetEase(Ease.Linear));
        // Each loop is one second, fading in then out; a positive count hides the shine when done,
        // while zero or less loops forever until StopShiningTurboButton.
        if (times > 0)
        {
			turboShineSequence.SetLoops(times);
            turboShineSequence.OnComplete(() => StopShiningTurboButton());
        }
        else
        {
            turboShineSequence.SetLoops(-1);
        }
        turboShineSequence.Play();
    }

    public void StopShiningTurboButton()
    {
        if (turboShineSequence != null)
        {
            // Killing without completing skips OnComplete, so this method isn't re-entered from
            // its own callback.
            turboShineSequence.Kill(false);
            turboShineSequence = null;
        }
        turboShine.gameObject.SetActive(false);
    }

    public void LevelWillEnd()
    {
        StopShiningTurboButton();
    }
    #endregion
    
    public void HideJumpButton()
    {
        jumpButton.SetActive(false);
    }

    public void ShowJumpButton()
    {
        jumpButton.SetActive(true);
    }
    
    public void FadeInJumpButton()
    {
        jumpButton.gameObject.SetActive(true);
        jumpButtonSR.color = new Color(1f, 1f, 1f, 0f);
        // SetUpdate(true) runs the fade on unscaled time, so it still plays while Time.timeScale
        // is zero.
        jumpButtonSR.DOFade(1.0f, 0.5f).SetUpdate(true);
    }
    
    public void SetUserInputEnabled(bool enabled)
    {
        // EasyTouch is toggled on every call, but turbo is forced off only when input changes to
        // disabled, which sends TurboEnded if turbo was held.
        EasyTouch.SetEnabled(enabled);
        if (enabled != userInputEnabled)
        {
            userInputEnabled = enabled;
            if (!enabled)
            {
                SetTurboMode(false);
            }
        }
    }
    
    #region MonoBehavior events
    void Awake()
    {
        Subscribe();
        if (Device.HD_MODE)
        {
            // Runs before Init and any touch, so every later button resize uses the HD-adjusted
            // values.
            pressedButtonScale *= RenleDex.Constants.iPadScaleMultiplier;
            unpressedButtonScale *= RenleDex.Constants.iPadScaleMultiplier;
        }
    }

    void OnDestroy()
    {
        UnSubscribe();
    }
    #endregion
    
    #region Input handling
    void Subscribe()
    {
        // These events are static; the removals in OnDestroy keep them from calling a destroyed
        // object.
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Cancel += On_TouchCancel;
        
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressedWithNoPopUp;
    }

    void UnSubscribe()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Cancel -= On_TouchCancel;
        
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressedWithNoPopUp;
    }

    // At the touch beginning
    void On_TouchStart(Gesture gesture)
    {
        // A press on turbo starts it and a press on the gameplay collider sends a tap; other
        // objects are ignored.
        if (gesture.pickedObject == turboTracker)
        {
            SetTurboMode(true);
        }
        else if (gesture.pickedObject == gamePlayInputCollider)
        {
            userInputReceiver.ScreenTapped();
        }
    }

	// At the down touch
    void On_TouchDown(Gesture gesture)
    {
        // pickedObject is where the touch began; if the finger slides off the turbo button while
        // turbo is on, turbo ends though the touch goes on.
        if (gesture.pickedObject == turboTracker && _turboMode)
        {
            if (gesture.GetCurrentPickedObject(false) != turboTracker)
            {
                SetTurboMode(false);
                return;
            }
        }
    }

	// At the touch end
    void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == turboTracker)
        {
            SetTurboMode(false);
        }
        // The jump highlight is cleared on every touch end, whatever was touched.
        SetJumpButtonHighlight(false);
    }

	// At the touch cancel
	void On_TouchCancel(Gesture gesture)
    {
        if (gesture.pickedObject == turboTracker)
        {
            SetTurboMode(false);
        }
        SetJumpButtonHighlight(false);
    }
    #endregion
    
    private StoreLayer storeLayer;
    public GameObject storeLayerPrefab;
    System.Action storeReturnAction;
    
    public void OpenStoreLayer(System.Action aStoreReturnAction)
    {
        // A second open while a store exists is only logged; the old reference is then replaced.
        if (storeLayer != null)
        {
            Debug.LogError("OpenStoreLayer called with store layer not null");
        }
        userInputReceiver.InternalPause();
        storeReturnAction = aStoreReturnAction;
        // The store starts inactive and takes over through its own transition; the way back
        // arrives in TransitionInComplete.
        storeLayer = GameObject.Instantiate(storeLayerPrefab).GetComponent<StoreLayer>();
        storeLayer.gameObject.SetActive(false);
		storeLayer.TransitionFromOwner(this);
    }
    
    public override void TransitionInWillBegin()
    {
        
    }
    
    public override void TransitionInComplete()
    {
        // Only a return from the store acts here: the store is destroyed, play resumes, then the
        // callback runs once and is cleared.
        if (storeLayer != null)
        {
            GameObject.Destroy(storeLayer.gameObject);
            storeLayer = null;
            userInputReceiver.InternalResume();
            if (storeReturnAction != null)
            {
                storeReturnAction();
                storeReturnAction = null;
            }
        }
    }

    void PauseButtonPressed()
    {
        userInputReceiver.PauseButtonPressed();
    }
    
    void ReloadButtonPressed()
    {
        userInputReceiver.ReloadButtonPressed();
    }
}
