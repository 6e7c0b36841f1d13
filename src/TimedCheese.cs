/*
 * Cheese that rots after a configured time. Each update adds delta to a timer and shows the
 * remaining fraction on the circular progress. When the timer passes the lifetime, the cheese
 * expires, plays the rot animation, scales and fades its ring, and plays a sound. Eating fresh
 * cheese counts; touching rotten cheese destroys it, makes the player sick and returns false.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class TimedCheese : TTAttachableObject {
	float timer;
	float lifeTime;

	public CircularProgress cheeseTime;
	public SpriteRenderer timerRing;
	public TTAnimation rotAnimation;
	public TTAnimator ttAnimator;

	bool expired = false;
	bool eaten = false;

	public AudioClip timedCheeseRotSound;

	public override bool IsEdible() {
		return !eaten;
	}

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		isCheese = true;
		
	}

	public override void Prepare() {
		base.Prepare();

		TTAttachableObjectConfig config = GetAttachableConfig();
		lifeTime = config.timeFromLevelStart;
		cheeseTime.UpdateProgress(1f);
	}

	protected override void UpdateWithDelta(float delta) {
		if (!expired && !eaten) {
			timer += delta;
			if (timer > lifeTime) {
				SetExpired(true);
			} else {
				// Example: lifetime 10 and timer 4 give progress 0.6.
				float progress = Mathf.Clamp01((lifeTime - timer)/lifeTime);
				cheeseTime.UpdateProgress(progress);
			}

		}
	}

	public bool CheeseEatenForCollision(Player player) {

		if (!expired && !eaten && gameObject != null) {
			eaten = true;
			Destroy(gameObject);
			return true;
		} else if (expired && gameObject != null && !eaten) {
			eaten = true;
			Destroy(gameObject);
			player.GetSickFromRottenCheese();
			return false;
		}

		return false;
	}

	void SetExpired(bool didExpire) {
		// Repeated calls with the same value do nothing, so the rot effects play once.
		if (expired != didExpire) {
			expired = didExpire;

			if (expired && !eaten) {
				ttAnimator.PlayAnimation(rotAnimation, false);
				timerRing.transform.DOScale(1.5f, 0.15f).SetEase(Ease.Linear);
				timerRing.DOFade(0f, 0.15f).SetEase(Ease.Linear);
				UIController.shared.audioManager.PlayOneShotSFX(timedCheeseRotSound, 1.0f);
			}
		}
	}

}
