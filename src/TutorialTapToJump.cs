/*
 * Shows the tap-to-jump prompt in the bottom-right corner. Its two labels and arrow stay hidden
 * until Begin, which starts an endlessly looping arrow nudge; Remove kills that loop before the
 * object is destroyed.
 */
using UnityEngine;
using TMPro;
using RenleDex;
using DG.Tweening;

public class TutorialTapToJump : TutorialBase
{
    public TextMeshPro label1;
    public TextMeshPro label2;
    public SpriteRenderer arrowSprite;
    Sequence arrowSequence;
    
    #region MonoBehaviour METHODS
    
    public override void Init (TutorialHelper aTutorialHelper)
    {
        base.Init (aTutorialHelper);

        // absolute position
        Vector2 orthoSize = Device.orthoScreenSize;
        // Anchored to the bottom-right screen corner at depth -2; on devices reported as iPhone X
        // it moves inward by the safe-area insets.
        transform.position = new Vector3(orthoSize.x/2, -orthoSize.y/2, -2);

        if (Device.IsIPhoneX())
        {
            transform.position = new Vector3(orthoSize.x / 2 - Device.rightInset, -orthoSize.y / 2 + Device.bottomInset, -2); // JUMP TUTORIAL
        }
        
        label1.text = SL.GAME_TAP_TO_JUMP_1;
        label2.text = SL.GAME_TAP_TO_JUMP_2;
        
        label2.color = Constants.TTYellow;

        label1.gameObject.SetActive(false);
        label2.gameObject.SetActive(false);
        arrowSprite.gameObject.SetActive(false);
    }
    #endregion
    
    #region PUBLIC METHODS
    public override void Begin ()
    {
        if(!didBegin)
        {
            base.Begin();
            
            label1.gameObject.SetActive(true);
            label2.gameObject.SetActive(true);
            arrowSprite.gameObject.SetActive(true);
            
            //Animating the arrow sprite
            Vector3 originalPosition = arrowSprite.transform.localPosition;
            // The arrow starts 0.1 left and 0.1 up, glides back to rest in 0.6 seconds and out
            // again in 0.4. This one-second cycle is repeated forever by SetLoops(-1).
            Vector3 finalPosition = originalPosition + new Vector3(-0.1f, 0.1f, 0);
            arrowSprite.transform.localPosition = finalPosition;

            //The move tween
            Sequence anArrowSequence = DOTween.Sequence();
            anArrowSequence.Append(arrowSprite.transform.DOLocalMove(originalPosition, 0.6f).SetEase(Ease.Linear));
            anArrowSequence.Append(arrowSprite.transform.DOLocalMove(finalPosition, 0.4f).SetEase(Ease.Linear));
            anArrowSequence.SetLoops(-1);
            // An independent update keeps the arrow moving on unscaled time, e.g. while
            // Time.timeScale is 0.
            anArrowSequence.SetUpdate(true);
            anArrowSequence.Play();
            arrowSequence = anArrowSequence;
        }
        //END_IF(didBegin)
    }

    public override void Remove()
    {
        if (arrowSequence != null)
        {
            // The loop never completes by itself, so it is killed before the transform it drives
            // is destroyed.
            arrowSequence.Kill();
            arrowSequence = null;
        }

        base.Remove();
    }
    #endregion
}
