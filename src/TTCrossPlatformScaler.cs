/*
 * With Device.HD_MODE set on wake, multiplies X and Y scale by iPadOverrideScaleMult, or
 * Constants.iPadScaleMultiplier when that is 0, and can re-run this object's TTLayout.
 */
using UnityEngine;

using RenleDex;

public class TTCrossPlatformScaler: MonoBehaviour {

	public bool updateComponent;
	public bool updateComponentsInChildren;
	public float iPadOverrideScaleMult;

	void Awake() {
		if (Device.HD_MODE) {
			var scale = transform.localScale;
			var scalingMult = (iPadOverrideScaleMult != 0) ? iPadOverrideScaleMult : Constants.iPadScaleMultiplier;
			scale.x *= scalingMult;
			scale.y *= scalingMult;
			transform.localScale = scale;

			if (updateComponent) {
				var com = GetComponent<TTLayout>();
				if (com != null) {
					com.UpdateLayout();
				}
			}
		}
	}
}
