/*
 * Fatal, teleportable moving object that movement modifiers affect. It subscribes to the
 * level-will-start event when prepared and unsubscribes on destroy, and the event registers its
 * looped cat sound.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class MovingEnemy : TTMovingAttachableObject {
	public AudioClip catSound;

	protected override void SetObjectProperties() {
		fatal = true;
		movementModifier = false;
		affectedByMovementModifiers = true;
		teleportable = true;
	}

	public override void Prepare() {
		base.Prepare();

		gameController.gameEventManager.OnLevelWillStart += OnLevelWillStart;
	}

	void OnDestroy() {
		gameController.gameEventManager.OnLevelWillStart -= OnLevelWillStart;

		base.OnDestroy();
	}

	void OnLevelWillStart() {
		UIController.shared.audioManager.RegisterLoopedSoundSourceForEffect(catSound, 0.01f);
	}
}
