/*
 * Cheese that can be eaten only while the player moves along its platform in one direction.
 * Meeting it from the other direction turns it off instead: its part rotates away with a sound.
 * TurnOff and TurnOn kill any running rotation tween before starting a new one, and the isOn flag
 * makes repeated calls do nothing.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class DirectionalCheese : TTAttachableObject {
    public GameObject cheesePart;

    public AudioClip oneWayCheeseSound;

    bool eaten = false;

    private Tweener rotateTweener;
    bool isOn = true;

	
	public override bool IsEdible() {
		return !eaten;
	}

	
	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		isCheese = true;
		
	}

	/// <summary>
	/// True when the cheese's own clockwise flag is false; a player whose clockwise flag equals
	/// this value turns the cheese off rather than eating it.
	/// </summary>
	public bool collectibleDirection {
        get {
           return !clockwiseDirection;
         }
    }

    public void TurnOff() {
        if(isOn) {
            isOn = false;
            if (rotateTweener != null) {
                rotateTweener.Kill();
                rotateTweener = null;
            } 
            rotateTweener = cheesePart.transform.DOLocalRotate( new Vector3( 0.0f, 0.0f, -60.0f ), 0.125f );
            UIController.shared.audioManager.PlayOneShotSFX(oneWayCheeseSound, 1.0f);
        }
    }

    public void TurnOn() {
        if(!isOn) {
            isOn = true;
            if (rotateTweener != null) {
                rotateTweener.Kill();
                rotateTweener = null;
            }
            rotateTweener = cheesePart.transform.DOLocalRotate( new Vector3( 0.0f, 0.0f, 0f ), 0.1f );    
            rotateTweener.SetEase(Ease.OutBack);   
        }
    }


	public bool CheeseEatenForCollision(Player player) {

        if(attachedPlatform == player.attachedPlatform) {
            if(collectibleDirection == player.clockwiseDirection) {
                TurnOff();
            } else if(!eaten) {
            	// The pass-through window covers the first 60 percent of a jump.
            	if (player.attachmentState == TTAttachmentState.Jumping && player.GetJumpProgress() < 0.6f) {
            		// Let the player pass through the cheese in some circumstances.
            		return false;
            	}
                eaten = true;
                Destroy(gameObject);
				return true;
            }
        }

		return false;
	}

}
