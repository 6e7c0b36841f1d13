/*
 * Fatal trap that moves back and forth along its platform between configured bounds at the common
 * speed, ignoring movement modifiers.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;


public class MovingTrap : TTAttachableObject {
	float startValue;
	float endValue;
	float movementDir;
	double trapCoord;
	float platformSpeed;

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		fatal = true;
		affectedByMovementModifiers = false;
	}

	public override void Prepare() {
		TTAttachableObjectConfig config = GetAttachableConfig();
		trapCoord = config.platformCoordinate;
		// Configured bounds are multiplied by 0.02 to get platform coordinates.
		startValue = config.startValue*0.02f;
		endValue = config.endValue*0.02f;
		platformSpeed = Constants.kCommonSpeed;

		movementDir = config.valueInitiallyIncreasing ? 1.0f : -1.0f;

		gameObject.name += startValue.ToString();

		base.Prepare();
	}

	override protected void UpdateWithDelta(float deltaTime) {
		trapCoord += movementDir * platformSpeed * Time.deltaTime;

		// Overshoot is reflected: with endValue 2.0 and a step reaching 2.05, the trap lands at
		// 1.95 and turns back.
		if (trapCoord > endValue) {
			trapCoord = endValue - (trapCoord - endValue);
			movementDir = -1.0f;
		} else if (trapCoord < startValue) {
			trapCoord = startValue + (startValue - trapCoord);
			movementDir = 1.0f;
		}

		SetPlatformCoordinateMod(trapCoord);
		UpdatePostureFromAttachement(this.transform);
	}
}
