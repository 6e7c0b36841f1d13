/*
 * Wraps a TTAnimator for the mouse head. Each clip reports completion to
 * player.HeadMoodAnimComplete. A clip played without revertToRegular is remembered so
 * PlayBackToRegularAnimation can replay it with the animator's second flag set to true.
 */
using UnityEngine;

using RenleDex;

public class MouseHeadSprite : MonoBehaviour {
	public TTAnimator animator;

	public TTAnimation mouseHeadMouthOpen;
	public TTAnimation mouseHeadEat;
	public TTAnimation mouseHeadHappy;
	public TTAnimation mouseHeadScared;
	public TTAnimation mouseHeadSick;

	public TTAnimation animationToReverseForRegularMood;

	public Player player;

	public SpriteRenderer spriteRenderer;
	public Sprite defaultFrame;

	public Vector3 size {
		get {
			// Overridden animation bounds take priority over the renderer's current bounds.
			if (animator.animation != null && animator.animation.boundsOverriden) {
				return (Vector3)animator.animation.bounds;
			}
			return spriteRenderer.bounds.size;
		}
	}

	public void SwitchToDefaultFrame() {
		spriteRenderer.sprite = defaultFrame;
	}

	public void StopAnimations() {
		animator.EndAnimation();
	}

	public void PlayAnimation(TTAnimation animation, bool revertToRegular = false) {
		animator.PlayAnimation(animation, false, revertToRegular, () => { player.HeadMoodAnimComplete();});
		// A reverting clip clears the stored one, so PlayBackToRegularAnimation returns false
		// until another non-reverting clip plays.
		if (revertToRegular) {
			animationToReverseForRegularMood = null;
		}
		else {
			animationToReverseForRegularMood = animation;
		}
	}

	public bool PlayBackToRegularAnimation() {
		if (animationToReverseForRegularMood == null) {
			return false;
		}

		// The stored clip is cleared only in the completion callback, so a second call before
		// completion replays it again.
		animator.PlayAnimation(animationToReverseForRegularMood, true, false, () => { player.HeadMoodAnimComplete(); animationToReverseForRegularMood = null;});
		return true;
	}
}
