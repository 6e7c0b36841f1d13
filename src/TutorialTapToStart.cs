/*
 * Shows the tap-to-start hint: two labels and an animated hand, with a ring that keeps expanding
 * and fading. Init measures tutorialWidth, which TutorialHelper uses to place the hint once Init
 * returns.
 */
using UnityEngine;
using TMPro;
using RenleDex;
using DG.Tweening;

public class TutorialTapToStart : TutorialBase
{
    public TextMeshPro label1;
    public TextMeshPro label2;

    public SpriteRenderer ringSprite;
    public GameObject handObject;
    public Animator handObjectAnimator;
    
    public float tutorialWidth;
    
    #region MonoBehaviour METHODS
    public override void Init (TutorialHelper aTutorialHelper)
    {
        base.Init (aTutorialHelper);
        
        Vector2 orthoSize = Device.orthoScreenSize;
        transform.position = new Vector3(orthoSize.x/2, -orthoSize.y/2, -0.5f); // absolute position

        label1.text = SL.GAME_TAP_TO_START_1;
        label2.text = SL.GAME_TAP_TO_START_2;
        label2.color = Constants.TTYellow;

        // Rebuilds the text meshes now so the bounds read below match the new strings.
        label1.ForceMeshUpdate();
        label2.ForceMeshUpdate();
        // Width of the widest of the two labels and the hand sprite.
        tutorialWidth = Mathf.Max(Mathf.Max(label1.bounds.size.x,label2.bounds.size.x),handObject.GetComponent<SpriteRenderer>().bounds.size.x);

        label1.gameObject.SetActive(true);
        label2.gameObject.SetActive(true);
        handObject.SetActive(true);
        // The hand is visible but still until Begin enables its animator.
        handObjectAnimator.enabled = false;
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
            handObject.SetActive(true);
            
            handObjectAnimator.enabled = true;   

            // The first ring pulse comes half a second after Begin.
            Invoke ("PlayRingAnim",0.5f);         
        }
        //END_IF(didBegin)
    }

    /// <summary>
    /// Each pulse resets the ring to scale 1 and full alpha, then doubles its size and fades it out
    /// over 0.5 seconds. It reschedules itself by name every second until the object is destroyed.
    /// </summary>
    public void PlayRingAnim ()
    {
        handObject.SetActive(true);

        ringSprite.transform.localScale = Vector3.one;
        ringSprite.color = new Color(1, 1, 1, 1);
        ringSprite.transform.DOScale(new Vector3(2, 2, 1), 0.5f).SetEase(Ease.Linear);
        ringSprite.DOFade(0, 0.5f).SetEase(Ease.Linear);

        Invoke ("PlayRingAnim",1);
    }
    #endregion
}
