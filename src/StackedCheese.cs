/*
 * Cheese holding several portions, three by default, each eaten on a separate contact at least
 * half a second apart. The animator receives the remaining count, and the last portion swaps to
 * the empty frame and fades out before destruction.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class StackedCheese : TTAttachableObject {
	public Animator animator;
	public SpriteRenderer spriteRenderer;

	public Sprite emptyFrame;

	public int numCheese = 3;

	float reEnableCountDown = 0.0f;

	public AudioClip stackedCheeseSound;

	public override bool IsEdible() {
		return numCheese > 0;
	}

	void Update() {
		if (reEnableCountDown > 0.0f) {
			reEnableCountDown -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Returns true for every portion eaten; the sound plays only while portions remain.
	/// </summary>
	public bool CheeseEatenForCollision(Player player) {
		if (numCheese > 0 && reEnableCountDown <= 0.0f) {
			Debug.Log("StackedCheese eaten!");
			numCheese -= 1;
			reEnableCountDown = 0.5f;

			animator.SetInteger("numCheese", numCheese);

			if (numCheese > 0) {
				UIController.shared.audioManager.PlayOneShotSFX(stackedCheeseSound, 1.0f);
			}

			if (numCheese == 0) {
				spriteRenderer.sprite = emptyFrame;
				spriteRenderer.DOFade(0.0f,0.2f).SetEase(Ease.Linear).OnComplete(()=> {
					Destroy(this.gameObject);
				});
			}
			return true;
		}
		return false;
	}
}
