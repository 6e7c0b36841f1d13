/*
 * Drives the player's mouse. It rides platforms through the TTMovingAttachableObject base, jumps
 * between platform pieces, reacts to fatal objects, doors and helmets, and shows a mood on its
 * head sprite. Two bodies share the work: regularBody is shown while walking on a platform, and
 * animationBody is shown while jumping, dying, exiting or playing idle start animations. Most
 * state changes hide one body and show the other. Jumps are started by TryJump and advanced in
 * UpdateWithDelta by jumpTimer, and looped walk and run sounds are registered only when their
 * flags change.
 */
using System;
using UnityEngine;
using DG.Tweening;
using RenleDex;

public class Player : TTMovingAttachableObject {
	public PlayerAnimationBody animationBody;
	public PlayerRegularBody regularBody;
	public MouseHeadSprite headSprite;
	public bool hasHelmet;
	public float jumpTryTimeLeft;

	bool deathAnimationPlaying;
	float basePlayerSpeed;
	bool displayJumpIndicator;
	public JumpIndicator jumpIndicator;
	/// <summary>
	/// Seconds elapsed in the current jump. It is reset to 0 when a jump starts or is cut short by
	/// a door exit or a trap hit.
	/// </summary>
	float jumpTimer;
	/// <summary>
	/// Local positions of animationBody at the start and end of a jump, already shifted by half the
	/// jumping body size in TryJump. UpdateWithDelta interpolates between them.
	/// </summary>
	Vector2 jumpOrigin;
	Vector2 jumpDestination;
	bool _didStartMoving;
	bool turboSpeed;
	GameObject jumpPathIndicator;
	public GameObject jumpPathIndicatorPrefab;
	/// <summary>
	/// Stored on every death, but only the trap case reads it, through a delayed Invoke instead of
	/// an animation callback.
	/// </summary>
	Action dieAnimationEndAction;

	public AudioClip walkSound;
	public AudioClip runSound;
	public AudioClip jumpClip1;
	public AudioClip jumpClip2;
	public AudioClip jumpClip3;
	public AudioClip helmetBreakSound;
	public AudioClip collectBadCheeseSound;
	public AudioClip collectCheeseSound;
	public AudioClip exitWinSound;
	public AudioClip trapCrashSound;
	public AudioClip electrocuteSound;
	public AudioClip catFightSound;
	TTAudioManager audioManager;
	bool playingWalkSound;
	bool playingRunSound;

	MouseMood currentMood;
	MouseMood goalMood;
	/// <summary>
	/// The running DOTween tint tween, if any, kept so that a new tint can kill the old one first.
	/// </summary>
	Tweener tintAction;

	/// <summary>
	/// Toggles the indicator object only when the flag changes, and returns the indicator either
	/// way so the caller can configure it.
	/// </summary>
	public JumpIndicator SetDisplayJumpIndicator(bool value) {
		if (displayJumpIndicator != value) {
			displayJumpIndicator = value;
			jumpIndicator.gameObject.SetActive(value);
		}
		return jumpIndicator;
	}

	public void SetRose(bool hasRose) {
		if (regularBody.rose != null) {
			regularBody.rose.SetActive(hasRose);
		}
	}

	/// <summary>
	/// Ratio of elapsed jump time to kJumpDuration. After a normal landing it stays at 1 or above
	/// until the next jump resets jumpTimer.
	/// </summary>
	public float GetJumpProgress() {
		return jumpTimer / Constants.kJumpDuration;
	}

	public bool didStartMoving { get { return _didStartMoving; } }
	/// <summary>
	/// Reports the animation body's position because platform posture is applied to animationBody's
	/// transform, not to this object's own.
	/// </summary>
	public override Vector3 worldPosition { get { return animationBody.transform.position; } }

	protected override void SetObjectProperties() {
		base.SetObjectProperties();
		fatal = false;
		movementModifier = false;
		affectedByMovementModifiers = true;
		teleportable = true;
	}

	/// <summary>
	/// Starts on the regular body with zero speed. Handlers added here are removed in CleanUp, so
	/// any new subscription needs a matching removal there.
	/// </summary>
	public override void Prepare() {
		base.Prepare();
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		regularBody.Show();
		animationBody.Hide();

		nonModifiedSpeed = 0;

		gameController.gameEventManager.OnPlayerMoveWillStart += OnPlayerMoveWillStart;
		gameController.gameEventManager.OnLevelWillStart += OnLevelWillStart;
		regularBody.PrepareInitialWaitPosition();
	}

	void OnLevelWillStart () {
		// The first idle start animation plays one second after the level is about to start.
		Invoke("PlayRandomStartWaitAnim", 1);
	}

	void PlayRandomStartWaitAnim() {
		// Ends the idle loop once a helmet is on, the game is over or the mouse has begun moving,
		// so no further Invoke is scheduled.
		if (hasHelmet || gameController.gameOver || _didStartMoving) return;

		// A coin flip picks one of the two start animations, and each swaps back to the regular
		// body when it ends.
		if (UnityEngine.Random.Range(0f, 1f) < 0.5f) {
			animationBody.PlayStartAnimOne(() => {
				SwitchToRegularBody();
			});
		} else {
			animationBody.PlayStartAnimTwo(() => {
				SwitchToRegularBody();
			});
		}
		regularBody.Hide();
		animationBody.Show();
		// Reschedules itself every four seconds, and OnPlayerMoveWillStart cancels the pending
		// call.
		Invoke("PlayRandomStartWaitAnim", 4f);
	}

	public void ExitFromDoor(TTAttachableObject door, Action endCallback) {
		// Ends a jump in progress; otherwise UpdateWithDelta would keep interpolating the jump and
		// pull the body away from the door.
		if (attachmentState == TTAttachmentState.Jumping || attachmentState == TTAttachmentState.JumpAnimFinished) {
			attachmentState = TTAttachmentState.Attached;
			jumpTimer = 0;			
		}

		regularBody.Hide();
		animationBody.Show();

		// Takes over the door's platform and coordinate so that the exit animation is placed at
		// the door.
		attachedPlatform = door.attachedPlatform;
		SetPlatformCoordinateMod(door.platformCoordinate);
		UpdatePostureFromAttachement(animationBody.transform);

		animationBody.PlayExitSuccessAnimation(endCallback);

		if (displayJumpIndicator) {
			SetDisplayJumpIndicator(false);
		}

		UIController.shared.audioManager.PlayOneShotSFX(exitWinSound, 1);
		StopWalkAndRunSounds();
	}

	void Awake() {
		headSprite.player = this;
		audioManager = UIController.shared.audioManager;
	}

	void SwitchToRegularBody() {
		regularBody.Show();
		animationBody.Hide();
	}

	void SwitchToAnimationBody() {
		regularBody.Hide();
		animationBody.Show();
	}

	protected override void CleanUp() {
		if (gameController != null && gameController.gameEventManager != null) {
			gameController.gameEventManager.OnPlayerMoveWillStart -= OnPlayerMoveWillStart;
			gameController.gameEventManager.OnLevelWillStart -= OnLevelWillStart;
		}
	}

	/// <summary>
	/// Turbo runs at 1.5 times the base speed, so a base of 4 gives an unmodified speed of 6. The
	/// base class then applies its own modifiers.
	/// </summary>
	protected override void UpdatePlatformSpeed(){
		if (turboSpeed) {
			nonModifiedSpeed = basePlayerSpeed * 1.5f;
		} else {
			nonModifiedSpeed = basePlayerSpeed;
		}
		base.UpdatePlatformSpeed ();
	}

	void OnPlayerMoveWillStart() {
		// Until this runs, basePlayerSpeed is zero, so the mouse stands still before movement
		// starts.
		basePlayerSpeed = Constants.kCommonSpeed;
		UpdatePlatformSpeed();
		_didStartMoving = true;
		SetWalkSoundOn(true);
		animationBody.StopStartAnimations();
		regularBody.StartMoving();
		animationBody.Hide();
		regularBody.Show();
		// Cancels the pending idle animation so it cannot take over the body after movement
		// begins.
		CancelInvoke("PlayRandomStartWaitAnim");
	}

	public void DidPauseForJumpTutorial() {
		SetWalkSoundOn(false);

		// Parents an arrow prefab to the head sprite, slightly behind it on z and rotated -55
		// degrees, to show the jump path during the pause.
		jumpPathIndicator = Instantiate(jumpPathIndicatorPrefab);
		jumpPathIndicator.transform.parent = headSprite.transform;

		Vector3 size = headSprite.size;
		jumpPathIndicator.transform.localPosition = new Vector3(0, 0, 0.1f);
		jumpPathIndicator.transform.localEulerAngles = new Vector3(0, 0, -55);
	}

	public void ResumeFromPauseTutorial() {
		// Acts only when an arrow exists, so the walk sound comes back only after
		// DidPauseForJumpTutorial.
		if (jumpPathIndicator != null) {
			SetWalkSoundOn(true);

			jumpPathIndicator.SetActive(false);
			Destroy(jumpPathIndicator);
			jumpPathIndicator = null;
		}
	}

	public float helmetCrashFrontBodyRotation { get { return regularBody.helmetCrashFrontBodyRotation; } }
	public Vector3 helmetCrashPos { get { return regularBody.helmetCrashPos; } }

	/// <summary>
	/// Both bodies track the helmet flag. A running start animation is cut short because the idle
	/// loop only runs without a helmet.
	/// </summary>
	public void AddHelmet(bool withAnimation, float animationDelay) {
		hasHelmet = true;
		animationBody.hasHelmet = true;
		regularBody.AddHelmet(withAnimation, animationDelay);
		if (animationBody.playingStartAnim) {
			animationBody.StopStartAnimations();
			SwitchToRegularBody();
		}
	}

	public void LoseHelmet(TTGameObject enemy) {
		hasHelmet = false;
		regularBody.LoseHelmet();
		animationBody.hasHelmet = false;	

		UIController.shared.audioManager.PlayOneShotSFX(helmetBreakSound, 1);
	}

	public void StartTurbo() {
		// Turbo scales basePlayerSpeed, which is zero until movement starts, so the call is
		// refused before then.
		if (!didStartMoving) {
			Debug.LogError("Player - StartTurbo called with didStartMoving false");
			return;
		}
		if (turboSpeed) {
			return;
		}

		turboSpeed = true;
		UpdatePlatformSpeed();
		regularBody.StartTurboMode();

		SetWalkSoundOn(false);
		SetRunSoundOn(true);
	}

	public void EndTurbo() {
		if (!turboSpeed) {
			return;
		}

		turboSpeed = false;
		UpdatePlatformSpeed();
		regularBody.EndTurboMode();

		SetWalkSoundOn(true);
		SetRunSoundOn(false);
	}

	/// <summary>
	/// The transform argument is not used, and base positioning is always applied to animationBody.
	/// Body posture is only updated while attached to a platform.
	/// </summary>
	public override void UpdatePostureFromAttachement(Transform t) {
		if (attachedPlatform != null && attachmentState == TTAttachmentState.Attached) {
			regularBody.SetFacingClockwise(clockwiseDirection);
			base.UpdatePostureFromAttachement(animationBody.transform);
			regularBody.UpdateBodyPositions(platformCoordinate, attachedPlatform);
		}

		if (displayJumpIndicator) {
			if (attachedPlatform != null && attachmentState == TTAttachmentState.Attached) {
				// Uses the same vertical-then-horizontal check as TryJump, so the indicator marks
				// where a jump would land right now.
				JumpToPosition check = gameController.levelContainer.CheckVerticalJump(attachedPiece, animationBody.transform.localPosition, clockwiseDirection);
				bool verticalJump = true;
				if (check.piece == null) {
					check = gameController.levelContainer.CheckHorizontalJump(attachedPiece, animationBody.transform.localPosition, clockwiseDirection);
					verticalJump = false;
				}

				if (check.piece != null) {
					jumpIndicator.Show();
					jumpIndicator.UpdateAttachment(check.coord, check.piece);
					jumpIndicator.UpdatePostureFromAttachement(jumpIndicator.transform);
				} else {
					jumpIndicator.Hide();
				}
			} else {
				jumpIndicator.Hide();
			}
		}
	}

	/// <summary>
	/// Only an attached mouse on a non-circular piece can jump. The target platform, coordinate and
	/// reversed direction are set at the start, so afterwards only the visual position is
	/// interpolated.
	/// </summary>
	public virtual bool TryJump() {
		if (attachmentState != TTAttachmentState.Attached) {
			return false;
		}

		PlatformPiece piece = attachedPiece;
		if (piece == null || piece.isCircular) {
			return false;
		}

		GameController controller = GameController.Instance;
		// Vertical jumps are tried first, and a horizontal jump is only considered when none is
		// found.
		JumpToPosition check = controller.levelContainer.CheckVerticalJump(attachedPiece, animationBody.transform.localPosition, clockwiseDirection);
		bool verticalJump = true;
		if (check.piece == null) {
			check = controller.levelContainer.CheckHorizontalJump(attachedPiece, animationBody.transform.localPosition, clockwiseDirection);
			verticalJump = false;
		}

		if (check.piece != null) {
			JumpWillStart();
			attachmentState = TTAttachmentState.Jumping;
			attachedPlatform = check.piece.platform.platformObject;
			SetPlatformCoordinateMod(check.coord);
			clockwiseDirection = !clockwiseDirection;
			jumpOrigin = animationBody.transform.localPosition;
			jumpDestination = new Vector2(check.jumpToX, check.jumpToY);
			jumpTimer = 0;

			animationBody.Show();
			regularBody.Hide();

			// Origin and destination are pulled half a jumping body toward each other so the body
			// starts and ends flush with the platforms. Example: with a height of 0.92, an upward
			// jump from y 0 to y 5 runs from 0.46 to 4.54.
			if (verticalJump) {
				if (jumpDestination.y > jumpOrigin.y) {
					jumpDestination.y -= animationBody.jumpingBodySize.y / 2;
					jumpOrigin.y += animationBody.jumpingBodySize.y / 2;
				} else {
					jumpDestination.y += animationBody.jumpingBodySize.y / 2;
					jumpOrigin.y -= animationBody.jumpingBodySize.y / 2;
				}
			} else {
				if (jumpDestination.x > jumpOrigin.x) {
					jumpDestination.x -= animationBody.jumpingBodySize.x / 2;
					jumpOrigin.x += animationBody.jumpingBodySize.x / 2;
				} else {
					jumpDestination.x += animationBody.jumpingBodySize.x / 2;
					jumpOrigin.x -= animationBody.jumpingBodySize.x / 2;
				}
			}
			animationBody.PlayJumpAnim();

			return true;
		}

		return false;
	}

	void JumpWillStart() {
		AudioClip clip;
		// Integer Random.Range excludes 3, so each of the three clips has an equal chance.
		switch (UnityEngine.Random.Range(0, 3)) {
			case 0: clip = jumpClip1; break;
			case 1: clip = jumpClip2; break;
			case 2: clip = jumpClip3; break;
			default: clip = jumpClip1; break;
		}

		UIController.shared.audioManager.PlayOneShotSFX(clip, 1);
	}

	/// <summary>
	/// Returns true for cat fights, electric wires and the three trap types. Any other type returns
	/// false, but the mood reset, sound stop, body swap and rose removal above have already
	/// happened.
	/// </summary>
	public bool GotHitByFatalObject(TTGameObject enemy, Action endAction) {
		ImmediateSwitchToRegularMood();
		StopWalkAndRunSounds();

		dieAnimationEndAction = endAction;
		deathAnimationPlaying = true;

		animationBody.Show();
		regularBody.Hide();
		ReturnToDefaultZOrder();
		SetRose(false);

		if (enemy.type == TTObjectType.MovingEnemy) {
			enemy.SetVisible(false);
			// On a platform the cat fight is anchored a quarter up from the bottom; in the air it
			// is centred.
			if (attachmentState == TTAttachmentState.Attached) {
				animationBody.SetAnchorPoint(0.5f, 0.25f);
			} else {
				animationBody.SetAnchorPoint(0.5f, 0.5f);
			}
			animationBody.PlayCatFightAnim(endAction);
			UIController.shared.audioManager.PlayOneShotSFX(catFightSound, 1);
			return true;
		} else if (enemy.type == TTObjectType.ElectricWire) {
			// Only a piece facing up gets the full shock animation. Every other case, including a
			// mid-air hit, gets the short version.
			if (attachmentState == TTAttachmentState.Attached && attachedPiece != null && attachedPiece.facingDirection == TTDirection.TTUp) {
				animationBody.PlayElectricAnimation(true, endAction);
			} else {
				animationBody.PlayElectricAnimation(false, endAction);
			}
			UIController.shared.audioManager.PlayOneShotSFX(electrocuteSound, 1);
			return true;
		} else if (enemy.type == TTObjectType.MovingTrap || enemy.type == TTObjectType.Trap || enemy.type == TTObjectType.VerticalTrap) {
			// A mid-air trap hit drops the jump and snaps the mouse back onto its platform before
			// the regular body plays the crash.
			if (attachmentState != TTAttachmentState.Attached) {
				animationBody.SetAnchorPoint(0.5f, 0);
				attachmentState = TTAttachmentState.Attached;
				jumpTimer = 0;
				UpdatePostureFromAttachement(transform);
			}

			animationBody.Hide();
			regularBody.Show();
			regularBody.PlayTrapHitAnimation(clockwiseDirection);
			enemy.SetVisible(false);

			UIController.shared.audioManager.PlayOneShotSFX(trapCrashSound, 1);
			// The trap crash passes no callback for the end action, so the end action runs one
			// second later.
			Invoke("ExecuteDieAnimationEndAction", 1);
			return true;
		} else {
			return false;
		}
	}

	void ExecuteDieAnimationEndAction() {
		if (dieAnimationEndAction != null) {
			dieAnimationEndAction();
		}
	}

	/// <summary>
	/// While Jumping, the body moves linearly from jumpOrigin to jumpDestination, so at half of
	/// kJumpDuration it sits at the midpoint. Once the timer reaches the duration, the mouse is
	/// attached again, anchored at its feet, with the regular body back.
	/// </summary>
	protected override void UpdateWithDelta (float delta) {
		// determine actions
		if (attachmentState == TTAttachmentState.Jumping) {
			jumpTimer += delta;
			float progressValue = Mathf.Min (1, jumpTimer / Constants.kJumpDuration);
			animationBody.transform.localPosition = jumpOrigin  * (1 - progressValue) + jumpDestination * progressValue;
			animationBody.SetAnchorPoint(0.5f, 0.5f);
			if (jumpTimer >= Constants.kJumpDuration) {
				animationBody.SetAnchorPoint(0.5f, 0);
				attachmentState = TTAttachmentState.Attached;
				animationBody.Hide();
				regularBody.Show();
				UpdatePostureFromAttachement(transform);
			}
		} else if (attachmentState == TTAttachmentState.JumpAnimFinished) {
			attachmentState = TTAttachmentState.Attached;
			animationBody.Hide();
			regularBody.Show();
			UpdatePostureFromAttachement(transform);

		}

		// The base update runs after the jump handling, so it sees the attachment state set above.
		base.UpdateWithDelta(delta);

		regularBody.UpdateWithDelta(delta);
	}

	protected override void DidTeleport() {
		gameController.PlayerDidGoThroughPortal();
	}

	void SetWalkSoundOn(bool isOn) {
		// The flag keeps the looped walk sound from being registered or removed twice. Walk plays
		// at 0.45 volume.
		if (playingWalkSound != isOn) {
			playingWalkSound = isOn;
			if (playingWalkSound) {
				audioManager.RegisterLoopedSoundSourceForEffect(walkSound, 0.45f);
			} else {
				audioManager.RemoveLoopedSoundSourceForEffect(walkSound);
			}
		}
	}

	void SetRunSoundOn(bool isOn) {
		// Same guard for the run sound, at 0.55 volume.
		if (playingRunSound != isOn) {
			playingRunSound = isOn;
			if (playingRunSound) {
				audioManager.RegisterLoopedSoundSourceForEffect(runSound, 0.55f);
			} else {
				audioManager.RemoveLoopedSoundSourceForEffect(runSound);
			}
		}
	}

	void StopWalkAndRunSounds() {
		SetWalkSoundOn(false);
		SetRunSoundOn(false);
	}

	/// <summary>
	/// Removes any looped sound still registered, since both loops are held by the shared audio
	/// manager rather than by this object.
	/// </summary>
	void OnDestroy() {
		SetWalkSoundOn(false);
		SetRunSoundOn(false);
	}

	public void GetSickFromRottenCheese() {
		SwitchToMood(MouseMood.Sick);
		// The sick sound plays kSickSoundEffectDelay seconds after the mood switch.
		Invoke("PlayCollectBadCheeseSound", Constants.kSickSoundEffectDelay);
	}

	void PlayCollectBadCheeseSound(){
		UIController.shared.audioManager.PlayOneShotSFX(collectBadCheeseSound, 1);
	}

	#region mouse expression

	MoodParameters previousParameters = new MoodParameters ();

	/// <summary>
	/// Picks one mood per call in priority order: eating, exit near, danger, cheese near, then
	/// regular unless sick. The cheese sound plays even mid-jump, but mood changes wait until the
	/// jump is over.
	/// </summary>
	public void UpdateMoodParameters(MoodParameters moodParams) {
		if (moodParams.didEatCheeseInCurrentFrame) {
			UIController.shared.audioManager.PlayOneShotSFX(collectCheeseSound, 1);
		}

		// sequences of animation must be respected
		if (attachmentState == TTAttachmentState.Jumping || attachmentState == TTAttachmentState.JumpAnimFinished) {
			return;
		}

		// can't do both
		if (moodParams.didEatCheeseInCurrentFrame) {
			moodParams.cheeseNear = false;
		}

		previousParameters = moodParams;

		if (moodParams.didEatCheeseInCurrentFrame) {
			SwitchToMood(MouseMood.Eating);
		} else if (moodParams.exitNear) {
			SwitchToMood(MouseMood.Happy);
		} else if (moodParams.inDanger) {
			SwitchToMood(MouseMood.Scared);
		} else if(moodParams.cheeseNear) {
			// While still eating, the mouth only opens again for cheese closer than half of
			// kMouseMoodMouthOpenDistance.
			if (currentMood == MouseMood.Eating) {
				if (moodParams.cheeseDistance < Constants.kMouseMoodMouthOpenDistance * 0.5f) {
					SwitchToMood(MouseMood.MouthOpen);
				} else {
					previousParameters = new MoodParameters();
				}
			} else if (_didStartMoving) {
				SwitchToMood(MouseMood.MouthOpen);
			}				
		} else if (currentMood != MouseMood.Sick) {
			SwitchToMood(MouseMood.Regular);
		}
	}

	/// <summary>
	/// Makes the pending goal current, and reaching Regular also resets the head to its default
	/// frame.
	/// </summary>
	void AchievedGoalMood() {
		currentMood = goalMood;
		goalMood = MouseMood.None;
		if (currentMood == MouseMood.Regular) {
			headSprite.SwitchToDefaultFrame();
			headSprite.animationToReverseForRegularMood = null;
		}
	}

	public void HeadMoodAnimComplete() {
		AchievedGoalMood();
	}

	void SwitchToRegularMood() {
		SwitchToMood(MouseMood.Regular);
	}

	/// <summary>
	/// Used on death: it forces Regular at once, without the back-to-regular animation or the tint
	/// tween.
	/// </summary>
	void ImmediateSwitchToRegularMood() {
		headSprite.StopAnimations();
		headSprite.animationToReverseForRegularMood = null;
		headSprite.SwitchToDefaultFrame();
		currentMood = MouseMood.Regular;
		goalMood = MouseMood.None;
	}

	/// <summary>
	/// A request is ignored when that mood is already current (except Regular) or already the goal.
	/// It is also ignored while sick unless it asks for Regular. While eating or mouth-open, only
	/// the other of that pair, Regular or Sick go through; from MouthOpen, Happy is dropped but
	/// Eating is accepted.
	/// </summary>
	void SwitchToMood (MouseMood mood) {
		if (mood == currentMood && mood != MouseMood.Regular) return;
		if (mood == goalMood) return;
		if (currentMood == MouseMood.Sick && mood != MouseMood.Regular) return;
		if (mood != MouseMood.Regular && mood != MouseMood.Sick) {
			if ((currentMood == MouseMood.Eating && mood != MouseMood.MouthOpen) || (currentMood == MouseMood.MouthOpen && mood != MouseMood.Eating)) return;
		}

		this.previousParameters = new MoodParameters();
		headSprite.StopAnimations();
		switch (mood) {
			case MouseMood.MouthOpen:
				headSprite.PlayAnimation(headSprite.mouseHeadMouthOpen);
				goalMood = MouseMood.MouthOpen;
				break;
			// Eating becomes current at once and aims for Regular, which becomes current when
			// HeadMoodAnimComplete is called.
			case MouseMood.Eating:
				headSprite.PlayAnimation(headSprite.mouseHeadEat, true);
				goalMood = MouseMood.MouthOpen;
				currentMood = MouseMood.Eating;
				goalMood = MouseMood.Regular;
				break;
			case MouseMood.Happy:
				headSprite.PlayAnimation(headSprite.mouseHeadHappy);
				goalMood = MouseMood.Happy;
				break;
			case MouseMood.Scared:
				headSprite.PlayAnimation(headSprite.mouseHeadScared);
				goalMood = MouseMood.Scared;
				break;
			case MouseMood.Regular:
				// Leaving Sick also fades the body tint back to white.
				if (currentMood == MouseMood.Sick) {
					headSprite.PlayBackToRegularAnimation();
					TintToRegular();

				}
				goalMood = MouseMood.Regular;
				// When no reverse animation plays, Regular is reached immediately.
				if (!headSprite.PlayBackToRegularAnimation()) {
					headSprite.StopAnimations();
					headSprite.SwitchToDefaultFrame();
					AchievedGoalMood();
				} 
				break;
			case MouseMood.Sick:
				headSprite.PlayAnimation(headSprite.mouseHeadSick);
				currentMood = MouseMood.Sick;
				goalMood = MouseMood.Sick;
				TintToGreen();
				// Sickness ends by itself: after 1.165 seconds a request for Regular is made,
				// which the Sick guard lets through.
				Invoke("SwitchToRegularMood", 1.165f);
				break;
		}
	}

	/// <summary>
	/// Kills any running tint tween first so two tweens never write the tint at once, then fades
	/// linearly to sick green over 0.25 seconds.
	/// </summary>
	public void TintToGreen() {
		if (tintAction != null) {
			tintAction.Kill();
			tintAction = null;
		}

		tintAction = DG.Tweening.DOTween.To(() => { 
			return regularBody.GetTint(); }, c => {
			regularBody.SetTint(c);
			}, Constants.TTSickGreen, 0.25f)
		.SetEase(DG.Tweening.Ease.Linear)
		.OnComplete(() => {
			tintAction = null;
		});
	}

	/// <summary>
	/// Same tween pattern, fading back to white.
	/// </summary>
	public void TintToRegular() {
		if (tintAction != null) {
			tintAction.Kill();
			tintAction = null;
		}

		tintAction = DG.Tweening.DOTween.To(() => { 
			return regularBody.GetTint(); }, c => {
			regularBody.SetTint(c);
			}, Constants.TTWhite, 0.25f)
		.SetEase(DG.Tweening.Ease.Linear)
		.OnComplete(() => {
			tintAction = null;
		});
	}

	#endregion
}
