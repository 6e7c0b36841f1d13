/*
 * Fatal trap that waits the configured time from level start, then moves perpendicular to its
 * platform, bouncing between scaled start and end offsets at 1.4 units per second.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class VerticalTrap : TTAttachableObject {
	float timeToStartMovement;

	float startValue;
	float endValue;
	float perpMovementDirection;

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		fatal = true;
	}

	public override void Prepare() {
		TTAttachableObjectConfig config = GetAttachableConfig();
		// Configured values are multiplied by 0.02 to get perpendicular offsets.
		perpCoordinate = config.initialValue*0.02f;
		startValue = config.startValue*0.02f;
		endValue = config.endValue*0.02f;

		timeToStartMovement = config.timeFromLevelStart;

		usePerpCoordinate = true;


		perpMovementDirection = config.valueInitiallyIncreasing ? 1.0f : -1.0f;

		base.Prepare();
	}

	override protected void UpdateWithDelta(float deltaTime) {
		// The frame that finishes the wait does not move the trap.
		if (timeToStartMovement > 0f) {
			timeToStartMovement -= deltaTime;
			return;
		} 
		
		perpCoordinate += perpMovementDirection * 1.4f * deltaTime;
		// Overshoot is reflected: with endValue 1.0 and a step reaching 1.1, the trap lands at 0.9
		// and reverses.
		if (perpCoordinate > endValue) {
			perpCoordinate = endValue - (perpCoordinate - endValue);
			perpMovementDirection = -1.0f;
		} else if (perpCoordinate < startValue) {
			perpCoordinate = startValue + (startValue - perpCoordinate);
			perpMovementDirection = 1.0f;
		}
		UpdatePostureFromAttachement(this.transform);
	}
}
