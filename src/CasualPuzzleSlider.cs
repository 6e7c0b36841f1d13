/*
 * Drives a two-position knob that shows whether casual or puzzle mode is chosen, colouring one
 * label orange and the other white. Each switch method either jumps straight to the end pose or
 * plays a quarter-second animation. In the animation, the anchor swings through -90 to -180
 * degrees or back to 0, the knob flips vertically halfway, and the shadow fades out and back in.
 * Live tweens are kept in a list and killed at the start of every switch, so two switches never
 * fight.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using RenleDex;
using UnityEngine;

public class CasualPuzzleSlider : MonoBehaviour
{
    public SpriteRenderer knobHandle;
    public SpriteRenderer knobHandleShadow;
    public GameObject knobAnchor;
    public TextMeshPro casualLabel;
    public TextMeshPro puzzleLabel;
    public GameObject lockObject;
    public Button sliderButton;
    public Button infoButton;

    /// <summary>
    /// Each of the two legs of a switch lasts this long, so a full swing and shadow fade take 0.25
    /// seconds.
    /// </summary>
    private const float halfAnimTime = 0.125f;
    
    bool locked = false;
    /// <summary>
    /// Holds the sequences from the last animated switch so StopAllActions can kill them before new
    /// ones are added.
    /// </summary>
    List<Tween> sliderTweens = new List<Tween>();
    
    void Start()
    {
        var scaleString = SL.LEVELS_PUZZLE_SCALE;

        float scale;
        // Labels are rescaled only when the string parses as a positive float under the invariant
        // culture, so a device decimal comma can't change the result; otherwise they keep their
        // scene scale.
        if (float.TryParse(scaleString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scale) && scale > 0)
        {
            Vector3 labelScale = new Vector3(scale, scale, 1);
            casualLabel.transform.localScale = labelScale;
            puzzleLabel.transform.localScale = labelScale;
        }
    }

    void StopAllActions()
    {
		foreach(var tween in sliderTweens)
		{
			tween.Kill();
		}
        sliderTweens.Clear();
    }

    void KnobFlipYNone()
    {
        knobHandle.transform.localScale = Vector3.one;
        knobHandleShadow.transform.localScale = Vector3.one;
    }

    void KnobFlipY()
    {
        // With the anchor at -180 degrees, itself a half turn, this Y flip leaves the sprite
        // mirrored left to right rather than upside down.
        knobHandle.transform.localScale = new Vector3(1, -1, 1);
        knobHandleShadow.transform.localScale = new Vector3(1, -1, 1);
    }

    public void SwitchToPuzzleMode(bool doAnimate)
    {
        casualLabel.color = Constants.TTWhite;
        puzzleLabel.color = Constants.TTOrange;

        StopAllActions();

        if (doAnimate)
        {
            // Resetting to 0 first makes the swing always start from the casual pose, even if an
            // earlier animation was killed halfway.
            knobAnchor.transform.eulerAngles = Vector3.zero;
            KnobFlipYNone();
            // The flip runs when the first leg ends, at -90 degrees, midway through the swing.
            Tween rotate1 = knobAnchor.transform.DORotate(new Vector3(0f, 0f, -90.0f), halfAnimTime).OnComplete(KnobFlipY);
            Tween rotate2 = knobAnchor.transform.DORotate(new Vector3(0f, 0f, -180.0f), halfAnimTime);
            Sequence rotSeq = DOTween.Sequence();
            rotSeq.Append(rotate1);
            rotSeq.Append(rotate2);
            rotSeq.SetEase(Ease.Linear);
            sliderTweens.Add(rotSeq);

            Tween fadeOutShadow = knobHandleShadow.DOFade(0f, halfAnimTime);
            // The fades are appended, not run together, so the shadow is invisible at -90 degrees
            // and back to full alpha at the end.
            Tween fadeInShadow = knobHandleShadow.DOFade(1f, halfAnimTime);
            Sequence showShadowSeq = DOTween.Sequence();
            showShadowSeq.Append(fadeOutShadow);
            showShadowSeq.Append(fadeInShadow);
            showShadowSeq.SetEase(Ease.Linear);
            sliderTweens.Add(showShadowSeq);
        }
        else
        {
            knobAnchor.transform.eulerAngles = new Vector3(0f, 0f, -180.0f);
            KnobFlipY();
            // Alpha is restored here because a killed fade can leave the shadow partly
            // transparent.
            knobHandleShadow.color = Color.white;
        }
    }

    public void SwitchToRegularMode(bool doAnimate)
    {
        casualLabel.color = Constants.TTOrange;
        puzzleLabel.color = Constants.TTWhite;

        StopAllActions();

        if (doAnimate)
        {
            knobAnchor.transform.eulerAngles = new Vector3(0f, 0f, -180.0f);
            KnobFlipY();
            // Mirror of the puzzle animation: start at -180 flipped, undo the flip at -90, finish
            // at 0.
            Tween rotate1 = knobAnchor.transform.DORotate(new Vector3(0f, 0f, -90.0f), halfAnimTime).OnComplete(KnobFlipYNone);
            Tween rotate2 = knobAnchor.transform.DORotate(new Vector3(0f, 0f, 0.0f), halfAnimTime);
            Sequence rotSeq = DOTween.Sequence();
            rotSeq.Append(rotate1);
            rotSeq.Append(rotate2);
            rotSeq.SetEase(Ease.Linear);
            sliderTweens.Add(rotSeq);
            
            Tween fadeOutShadow = knobHandleShadow.DOFade(0f, halfAnimTime);
            Tween fadeInShadow = knobHandleShadow.DOFade(1f, halfAnimTime);
            Sequence showShadowSeq = DOTween.Sequence();
            showShadowSeq.Append(fadeOutShadow);
            showShadowSeq.Append(fadeInShadow);
            showShadowSeq.SetEase(Ease.Linear);
            sliderTweens.Add(showShadowSeq);
        }
        else
        {
            knobAnchor.transform.eulerAngles = Vector3.zero;
            KnobFlipYNone();
            knobHandleShadow.color = Color.white;
        }
    }
    
    public void LockSlider()
    {
        lockObject.SetActive(true);
        locked = true;
        sliderButton.isActive = true;
    }

    public void UnlockSlider()
    {
        lockObject.SetActive(false);
        locked = false;
        sliderButton.isActive = true;
    }

    void PuzzlePopUpMode()
    {
        infoButton.gameObject.SetActive(false);
        SwitchToPuzzleMode(false);
        sliderButton.isActive = false;
    }
}
