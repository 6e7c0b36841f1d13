/*
 * Cheese that travels along its platform and is shifted by movement modifiers; only its first
 * collision counts as eaten before the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class MovingCheese : TTMovingAttachableObject {
	bool eaten = false;

	public override bool IsEdible() {
		return !eaten;
	}

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		isCheese = true;
		affectedByMovementModifiers = true;
	}

	

	public bool CheeseEatenForCollision(Player player) {
		bool firstEaten = !eaten;
		eaten = true;

		if (gameObject != null) {
			Destroy(gameObject);
		}
		return firstEaten;
	}

}
