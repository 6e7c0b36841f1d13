/*
 * Shows a helmet reward. When the player taps OK, a white sprite fades in, shrinks and flies to
 * the helmet button, then the button updates its label and plays its animation. Init sets the text
 * for a one-helmet or three-helmet reward and can scale that text for each language. The flight
 * runs only when a target button was given, and after it ends the end-of-animation callback runs
 * and the white sprite's object is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

using RenleDex;

///////////////////////////////////////////////////////////////////////////
public class HelmetRewardPopUp : TTPopUp {
	
	private System.Action<bool> responseAction;
	
	public SpriteRenderer helmetSprite;
	public SpriteRenderer helmetGlowSprite;

	public TextMeshPro yourReward;

	public TextMeshPro freeHelmetLineOne;
	public TextMeshPro freeHelmetLineTwo;
	
	public TextMeshPro okLabel;

	private System.Action animationEndCallback;
	private HelmetButton targetButton;
	
	public SpriteRenderer whiteSpriteRenderer;

	///////////////////////////////////////////////////////////////////////////
	public void Init(int numHelmets, System.Action anAnimationEndCallback, HelmetButton aTargetButton) {
		
		base.Init(null);
		animationEndCallback = anAnimationEndCallback;
		targetButton = aTargetButton;
		
		okLabel.text = SL.COMMON_OK;
		yourReward.text = SL.REWARD_YOUR_REWARD;
		
		// Exactly 3 helmets use the multi-helmet lines. Any other count uses the single-helmet
		// lines, and a count other than 1 also logs an error.
		if (numHelmets == 3) {
			freeHelmetLineOne.text = SL.REWARD_LINE_ONE;
			freeHelmetLineTwo.text = SL.REWARD_LINE_TWO;
		} else {
			if (numHelmets != 1) {
				Debug.LogError("Unexpected number of helmets!");
			}
			freeHelmetLineOne.text = SL.REWARD_SINGLE_HELMET_LINE_ONE;
			freeHelmetLineTwo.text = SL.REWARD_SINGLE_HELMET_LINE_TWO;
		}
		
		// allow some languages to scale font slightly smaller or larger
		float scaleMultiplier = 0.0f;
		// The invariant culture means a value such as "0.9" parses the same on every device
		// locale. A value that does not parse, is not positive, or is exactly 1 leaves the scale
		// unchanged.
		bool didParse = float.TryParse(SL.REWARD_LINES_SCALE_MULT, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scaleMultiplier);
		if (didParse && scaleMultiplier > 0.0f && scaleMultiplier != 1.0f) {
			freeHelmetLineOne.transform.localScale = new Vector3(scaleMultiplier,scaleMultiplier,1.0f);
			freeHelmetLineTwo.transform.localScale = new Vector3(scaleMultiplier,scaleMultiplier,1.0f);
		}
		
		
	}
	
	private void Update() {
		// Turns the glow by 0.3 radians per second, converted to degrees (about 17.2 degrees per
		// second). Unscaled time keeps it turning even when the time scale is 0.
		helmetGlowSprite.transform.Rotate(new Vector3(0.0f, 0.0f, Time.unscaledDeltaTime * 0.3f * 360.0f/(2*Mathf.PI)));
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void OKButtonPressed() {
		Dismiss();
		if (targetButton != null) {
			whiteSpriteRenderer.gameObject.SetActive(true);
			// Unparenting the sprite means its movement no longer follows the pop-up's transform.
			whiteSpriteRenderer.transform.parent = null;
			whiteSpriteRenderer.color = new Color(1,1,1,0);
			
			// The sprite starts at alpha 0 and fades to fully opaque over 0.3 seconds before the
			// flight begins.
			whiteSpriteRenderer.DOFade(1, 0.3f).SetEase(Ease.Linear).OnComplete(WhiteSpriteDidFadeIn);
		}
	}
	
	private void WhiteSpriteDidFadeIn() {
		if (targetButton != null) {
			// move to flyTargetObj location
			
			Vector3 whiteSpriteTargetPosition = targetButton.transform.position;
			whiteSpriteTargetPosition.z -= -0.01f;
			
			
			// The 0.5 second shrink runs at the same time as the 0.7 second move, so the sprite
			// reaches full shrink before it arrives.
			whiteSpriteRenderer.transform.DOScale(0.2f, 0.5f).SetEase(Ease.Linear);
			
			Sequence sequence = DOTween.Sequence();
			
			// When the sprite arrives, the button label is updated, the sprite is hidden and the
			// button animates. After another 0.5 seconds the callback runs and the sprite's object
			// is destroyed, 1.2 seconds after the fade-in ends.
			sequence.Append(whiteSpriteRenderer.transform.DOMove(whiteSpriteTargetPosition, 0.7f).SetEase(Ease.Linear))
			.AppendCallback(() => {
				targetButton.UpdateLabel();
				whiteSpriteRenderer.enabled = false;
				targetButton.Animate();
			})
			.AppendInterval(0.5f).AppendCallback(() => {
				if (animationEndCallback != null) {
					animationEndCallback();
				}
				Destroy(whiteSpriteRenderer.gameObject);
			});
			
			sequence.Play();
		}
	}
}
