/*
 * Plays the mouse's one-off sprite animations through ttAnimator and hands each completion to the
 * single stored animationOverCallback. The sprite is offset so that the anchorPoint fraction of
 * its bounds sits on this object's origin. LateUpdate reapplies that offset every frame, so size
 * overrides set mid-animation take effect on the next frame. The overrides replace the sprite
 * bounds in that offset and are dropped on completion unless
 * keepSizeOverrideAfterAnimationComplete is set.
 */
using System;
using UnityEngine;

public class PlayerAnimationBody : MonoBehaviour {
	public GameObject spriteParent;
	public SpriteRenderer sprite;
	public TTAnimation jumpAnim;
	public TTAnimation jumpWithHelmetAnim;
	public TTAnimation catFightAnim;
	public TTAnimation crashAnim;
	public TTAnimation electricShockShortAnim;
	public TTAnimation electricShockFullAnim;
	public TTAnimation mouseStartAnim1;
	public TTAnimation mouseStartAnim2;
	public TTAnimation mouseExitAnim;

	public TTAnimator ttAnimator;

	Action animationOverCallback;
	public TTGameObject mainObject;
	bool adjustToAnchorPoint;
	bool recoverAnchorPointOnFinish;
	Vector2 anchorPoint = new Vector2(0.5f, 0);

	float? sizeXOverride;
	float? sizeYOverride;
	bool keepSizeOverrideAfterAnimationComplete;

	public Collider2D jumpingCollider;
	public Collider2D regularCollider;

	public bool playingStartAnim;

	public bool hasHelmet;

	/// <summary>
	/// Example: anchor (0.5, 0) with a 0.85 height override gives a local y of -(0 - 0.5) * 0.85 =
	/// 0.425, so the sprite's bottom edge sits on the origin.
	/// </summary>
	public void SetAnchorPoint(float x, float y) {
		anchorPoint = new Vector2(x, y);
		Sprite s = sprite.sprite;
		if (s != null) {
			Vector2 size = s.bounds.size;
			if (sizeXOverride != null) size.x = (float) sizeXOverride;
			if (sizeYOverride != null) size.y = (float) sizeYOverride;
			sprite.transform.localPosition = new Vector2(-(anchorPoint.x - 0.5f) * size.x, -(anchorPoint.y - 0.5f) * size.y);
		}
	}

	/// <summary>
	/// Ends any running animation, then plays the start animation with a fixed height override of
	/// 0.85.
	/// </summary>
	public void PlayStartAnimOne(Action endAction) {
		ttAnimator.EndAnimation();
		sizeYOverride = 0.85f;
		animationOverCallback = endAction;
		ttAnimator.PlayAnimation(mouseStartAnim1, false, true, AnimationComplete);
		playingStartAnim = true;
	}

	public void PlayStartAnimTwo(Action endAction) {
		ttAnimator.EndAnimation();
		sizeYOverride = 0.85f;
		animationOverCallback = endAction;
		ttAnimator.PlayAnimation(mouseStartAnim2, false, true, AnimationComplete);
		playingStartAnim = true;
	}

	/// <summary>
	/// Ends the animator only while a start animation runs, so other animations are left alone.
	/// </summary>
	public void StopStartAnimations() {
		if (playingStartAnim) {
			ttAnimator.EndAnimation();
			playingStartAnim = false;
		}
	}

	public void PlayJumpAnim() {
		// body shouldn't have a box collider during jumps
		jumpingCollider.enabled = true;
		regularCollider.enabled = false;

		// The helmet flag picks the matching jump animation. Both finish through JumpAnimFinished,
		// which restores the colliders.
		if (!hasHelmet) {
			ttAnimator.PlayAnimation(jumpAnim, false, true, JumpAnimFinished);
		} else {
			ttAnimator.PlayAnimation(jumpWithHelmetAnim, false, true, JumpAnimFinished);
		}
	}

	public void PlayCatFightAnim(Action endAction) {
		animationOverCallback = endAction;
		ttAnimator.PlayAnimation(catFightAnim, false, false, AnimationComplete);
		adjustToAnchorPoint = true;
	}

	public void PlayElectricAnimation(bool fullVersion, Action endAction) {
		animationOverCallback = endAction;
		if (fullVersion) {
			keepSizeOverrideAfterAnimationComplete = true;
			ttAnimator.PlayAnimation(electricShockFullAnim, false, false, AnimationComplete);
			sizeYOverride = 0.8f;
			SetAnchorPoint(0.5f, 0);
		} else {
			keepSizeOverrideAfterAnimationComplete = true;
			sizeYOverride = 0.8f;
			ttAnimator.PlayAnimation(electricShockShortAnim, false, false, AnimationComplete);
		}
	}

	public void PlayExitSuccessAnimation(Action endAction) {
		ttAnimator.EndAnimation();
		animationOverCallback = endAction;
		// At frame 8, ExitAnimationMid changes the size overrides from 1.75 by 0.6 to 1.2 by 1.28.
		ttAnimator.PlayAnimation(mouseExitAnim, false, false, AnimationComplete, delegate(int frame) {
			if (frame == 8) ExitAnimationMid();
		});
		sizeXOverride = 1.75f;
		sizeYOverride = 0.6f;
		keepSizeOverrideAfterAnimationComplete = true;
		SetAnchorPoint(anchorPoint.x, 0);
	}

	public void ExitAnimationMid() {
		sizeXOverride = 1.2f;
		sizeYOverride = 1.28f;
	}

	public void JumpAnimFinished() {
		regularCollider.enabled = true;
		jumpingCollider.enabled = false;
		AnimationComplete();
	}

	public void AnimationComplete() {
		if (!keepSizeOverrideAfterAnimationComplete) {
			sizeXOverride = null;
			sizeYOverride = null;
		}

		if (playingStartAnim) {
			playingStartAnim = false;
		}

		// Cleared before the call, so a callback can't run twice and one it sets stays.
		if (animationOverCallback != null) {
			Action callback = animationOverCallback;
			animationOverCallback = null;
			callback();
		}

		if (recoverAnchorPointOnFinish) {
			recoverAnchorPointOnFinish = false;
			SetAnchorPoint(0.5f, 0);
		}
	}

	public Vector2 size {
		get { return sprite.bounds.size; }
	}
	/// <summary>
	/// A fixed size, independent of the current sprite, that Player uses to pull jump endpoints
	/// together.
	/// </summary>
	public Vector2 jumpingBodySize { get { return new Vector2(1.3f, 0.92f); }}

	void LateUpdate () {
		SetAnchorPoint(anchorPoint.x, anchorPoint.y);
	}

	public void Hide() {
		sprite.enabled = false;
	}

	public void Show() {
		sprite.enabled = true;
	}
}
