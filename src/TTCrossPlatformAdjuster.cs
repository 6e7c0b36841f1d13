/*
 * On wake, chooses between two sprites for a SpriteRenderer according to Device.HD_MODE and
 * adjusts its transform to fit. With HD_MODE set it shows iPadSprite and may multiply the current
 * scale by Constants.iPadScaleMultiplier. Otherwise it shows iPhoneSprite and may replace the
 * scale so the sprite covers Device.orthoScreenSize, then drop it to the bottom edge. Reset fills
 * in sr and iPhoneSprite in the editor.
 */
using UnityEngine;

using RenleDex;

public class TTCrossPlatformAdjuster: MonoBehaviour {
	public Sprite iPhoneSprite;
	public Sprite iPadSprite;
	public bool adjustScaleToScreenFill;
	public bool anchorToBottomAfterScreenFill;
	public bool adjustScaleForIPad = true;

	public SpriteRenderer sr;

	void Awake() {
		if (sr != null) {

			Sprite t = null;
			if (Device.HD_MODE) {
				t = iPadSprite;

				if (adjustScaleForIPad) {
					var newScale = sr.transform.localScale;
					newScale.x = newScale.x * Constants.iPadScaleMultiplier;
					newScale.y = newScale.y * Constants.iPadScaleMultiplier;
					sr.transform.localScale = newScale;
				}
			} else {
				t = iPhoneSprite;

				// adjust accordingly to screen fill
				if (adjustScaleToScreenFill) {
					var spSize = (Vector2)t.bounds.size;
					var worldSize = Device.orthoScreenSize;
					// Example: a 6x10 sprite on a 5x12 view gets max(0.83, 1.2) = 1.2 and becomes
					// 7.2x12, covering the view.
					float newScale = Mathf.Max(worldSize.x / spSize.x, worldSize.y / spSize.y);
					var newLocalScale = Vector3.one;
					newLocalScale.x = newScale;
					newLocalScale.y = newScale;

					sr.transform.localScale = newLocalScale;

					// position bottom if it doesn't clip any important bounds
					if (anchorToBottomAfterScreenFill) {
						// The height of t at the new scale, since sr still holds the old sprite here.
						float height = spSize.y * newScale;
						// The centre sits half the scaled height above the view's bottom, as a
						// local position within the parent's frame.
						float newBottomY = -worldSize.y * 0.5f + height * 0.5f;
						var newLocalPos = sr.transform.localPosition;
						newLocalPos.y = newBottomY;
						sr.transform.localPosition = newLocalPos;
					}
				}
			}

			sr.sprite = t;
		}
	}

	void Reset() {
		if (sr == null) {
			sr = GetComponent<SpriteRenderer>();
			if (sr != null) {
				iPhoneSprite = sr.sprite;
			}
		}
	}

}
