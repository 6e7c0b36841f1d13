/*
 * Stationary attached object whose only change to the base properties is being fatal.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class Trap : TTAttachableObject {
	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		fatal = true;
		
	}
}
