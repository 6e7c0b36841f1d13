/*
 * Two-sided cheese whose colliders report a top or bottom sub-tag. Touching the top eats it,
 * swapping to the clean frame and fading out before destruction. Touching the bottom starts the
 * flip animation and sound. BecameEdible opens an eating window partway through a flip, and
 * FlipComplete closes it, mirrors the sprite and toggles flipFlopped.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class FlipFlopCheese : TTAttachableObject {
    public const int kFlipFlopCheeseTopTag = 1;
    public const int kFlipFlopCheeseBottomTag = 2;
    
    public Animator flipFlopAnimator;
    public GameObject flipFlopCheeseSprite;
    public Sprite firstFrame;
    public Sprite cleanFrame;
    public GameObject cheeseCollider;

    public AudioClip flipFlopCheeseFlipSound;

    public bool eaten = false;
    public bool flipFlopped = false;

    /// <summary>
    /// Counted down in Update; while positive, contacts on the top side are refused.
    /// </summary>
    float timeBeforeCheeseEdibleAfterFlop = 0f;
    bool flipAnimationPlaying = false;
    bool animationEdible = false;

	public override bool IsEdible() {
		return !eaten;
	}

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		isCheese = true;
		
	}

	public bool CheeseEatenForCollisionWithSubTag(int colliderSubTag) {
		// Contacts during a flip are ignored until BecameEdible runs, and an eaten cheese never
		// counts again.
		if ((flipAnimationPlaying && !animationEdible) || eaten) {
			return false;
		}

		if (colliderSubTag == FlipFlopCheese.kFlipFlopCheeseTopTag) {
			if (timeBeforeCheeseEdibleAfterFlop > 0f) {
				return false;
			}

			eaten = true;
            flipFlopCheeseSprite.GetComponent<SpriteRenderer>().sprite = cleanFrame;
			flipFlopCheeseSprite.GetComponent<SpriteRenderer>().DOFade(0.0f,0.15f).SetEase(Ease.Linear).OnComplete(()=> {
				Destroy(this.gameObject);
			});

			return true;
		} else {
			if (!flipAnimationPlaying) {
		        flipFlopAnimator.enabled = true;
		        flipFlopAnimator.SetTrigger("FlipFlop");
		        flipAnimationPlaying = true;
                UIController.shared.audioManager.PlayOneShotSFX(flipFlopCheeseFlipSound, 0.6f);
		    }
		}


	    return false;
	}

	

	public void BecameEdible() {
		animationEdible = true;
	}

	public void FlipComplete() {
		flipAnimationPlaying = false;
		animationEdible = false;
		flipFlopped = !flipFlopped;

		// Flip the cheese sprite
		Vector3 scale = flipFlopCheeseSprite.transform.localScale;
		// Negating both x and y turns the sprite by 180 degrees, so the other face points up.
		scale.x = scale.x * -1f;
		scale.y = scale.y * -1f;
		flipFlopCheeseSprite.transform.localScale = scale;

	    flipFlopCheeseSprite.GetComponent<SpriteRenderer>().sprite = firstFrame;

	   
	}
	void Update(){
		if(timeBeforeCheeseEdibleAfterFlop > 0f){
			timeBeforeCheeseEdibleAfterFlop -= Time.deltaTime;
		}
	}
}
