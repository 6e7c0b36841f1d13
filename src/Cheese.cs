/*
 * Plain cheese that stays edible until the player first touches it, then destroys itself. Once
 * prepared, it waits a random delay and then starts an endless pulse and an odor fade-in through a
 * static helper that other cheese types reuse.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class Cheese : TTAttachableObject {
	public Animator odorAnimator;
	public SpriteRenderer odorSprite;
	
	bool eaten = false;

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

		// The delay falls between 0 and 1.5 seconds, so nearby cheeses do not pulse in step.
		Invoke("StartDefaultAnimation", Random.Range(0.0f, 1.0f) * 1.5f);
	}

	void StartDefaultAnimation() {
		PlayDefaultAnim(this.transform, odorSprite, odorAnimator);
	}

	public static void PlayDefaultAnim(Transform cheeseTransform, SpriteRenderer odorSprite, Animator odorAnimator) {
		Sequence pulseSequence = DOTween.Sequence();

		pulseSequence.Append(
			cheeseTransform.DOScale(new Vector3(1.05f, 0.9f, 1.0f), 0.75f)
		);

		pulseSequence.Append(
			cheeseTransform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.75f)
		);

		pulseSequence.SetLoops(-1);
		pulseSequence.Play();


		odorSprite.DOFade(1.0f, 0.75f);
		odorAnimator.enabled = true;
	}

	/// <summary>
	/// Returns true only for the first collision; any later call reports false because eaten is
	/// already set.
	/// </summary>
	public bool CheeseEatenForCollision(Player player) {
		bool firstEaten = !eaten;
		eaten = true;

		if (gameObject != null) {
			Destroy(gameObject);
		}
		return firstEaten;
	}
}
