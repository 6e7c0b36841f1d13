/*
 * Binds a page to a set and its title, rotates a pivot by a visibility ratio, and shows either a
 * lock with a cheese count or an unlocked touch target, with animated unlock effects. Two flag
 * groups make the enter/exit timelines and the lamp grow/shrink idempotent: each Play method
 * returns while its animation runs or after it has finished, resets the opposite flags, and a
 * completion callback records the finished state. Subclasses provide the actual timeline by
 * overriding the two protected hooks.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using RenleDex;
using UnityEngine;

public class SetPage : TTPage
{
    public TTSet representsSet;
    
    public GameObject lockPrefab;
    GameObject lockSprite;
    public GameObject[] largeTextureAnimations;
    public bool locked;

    /// <summary>
    /// The Play methods leave at most one playing flag set, and only the Completed methods set the
    /// Did flags.
    /// </summary>
    bool playingEnterTimeline = false;
    bool playingExitTimeline = false;
    bool timelineDidEnter = false;
    bool timelineDidExit = false;

    bool playingLampEnterAnimation = false;
    bool playingLampExitAnimation = false;
    bool lampDidEnter = false;
    bool lampDidExit = false;

    public string titleString;
    /// <summary>
    /// Lamp tweens still held by this page, so a new lamp animation can kill the previous one
    /// first.
    /// </summary>
    List<Tweener> lampActions = new List<Tweener>();

    public GameObject lamp;
    public SpriteRenderer floorSprite;
    public SpriteRenderer touchSprite;
    public SpriteRenderer blackAndWhiteSprite;
    public SpriteRenderer lampRenderer;
    public Sprite mainSpriteOn;
    public Sprite mainSpriteOff;
    public GameObject rotationCenter;

    int _pageIndex;
    public override int pageIndex
    {
        get { return _pageIndex; }
        set { _pageIndex = value; }
    }

    public void Init(TTSet pageSet)
    {
        // Large texture animations are switched on only on devices that support them.
        if (Device.supportsLargeCompressedAnimations)
        {
            foreach (GameObject ma in largeTextureAnimations)
            {
                ma.SetActive(true);
            }
        }

        representsSet = pageSet;
        if(pageSet != null)
        {
            titleString = pageSet.displayName;
        }
        else
        {
            titleString = string.Empty;
        }

        if (lamp != null)
        {
            // A Y scale of zero flattens the lamp so PlayLampEnterAnimation can grow it from
            // nothing.
            lamp.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        }
    }

    public override void SetVisibilityRatio(float ratio)
    {
        // Rotation is linear in the ratio: 1 turns the pivot 53.5 degrees about Z, 0.5 gives
        // 26.75, and 0 leaves it upright.
        rotationCenter.transform.eulerAngles = new Vector3(0.0f, 0.0f, 53.5f * ratio);
    }

    public void SetupUnlocked()
    {
        touchSprite.gameObject.SetActive(true);
        if (blackAndWhiteSprite != null)
        {
            blackAndWhiteSprite.gameObject.SetActive(false);
        }
    }

    public void AddLockWithNumRequiredCheese(int requiredCheese)
    {
        // Locked look: the grey sprite shows the off sprite and the touch sprite is hidden.
        if (blackAndWhiteSprite != null)
        {
            blackAndWhiteSprite.sprite = mainSpriteOff;
            blackAndWhiteSprite.gameObject.SetActive(true);
        }
        touchSprite.gameObject.SetActive(false);
        
        if (lockPrefab == null)
        {
            // With no prefab the method returns before setting locked, so Unlock and AnimateUnlock
            // later leave the page as it is.
            return;
        }

        lockSprite = GameObject.Instantiate(lockPrefab);
        TextMeshPro label = lockSprite.GetComponent<SetLock>().requiredCheeseLabel;
        lockSprite.transform.parent = floorSprite.gameObject.transform;
        lockSprite.transform.localPosition = new Vector3(0.0f, 2.95f, -0.1f);
        
        if (lockSprite != null)
        {
            lockSprite.SetActive(true);
            if (Device.HD_MODE && representsSet.setID==TTSetID.TTSetIDLivingRoom)
            {
                Vector3 tmp;
                tmp = lockSprite.transform.localPosition;
                lockSprite.transform.localPosition = tmp;
            }
        }

        if (label != null)
        {
            label.text = requiredCheese.ToString();
            // Three-digit counts shrink the label to 90% in X and Y, so 120 is drawn at 0.9 scale
            // while 99 keeps full size.
            if (requiredCheese >= 100)
            {
                Vector3 scale = label.transform.localScale;
                scale.x *= 0.9f;
                scale.y *= 0.9f;
                label.transform.localScale = scale;
            }
        }
        locked = true;
    }

    public void Unlock()
    {
        if (locked)
        {
            locked = false;
            touchSprite.gameObject.SetActive(true);
            if (blackAndWhiteSprite != null)
            {
                blackAndWhiteSprite.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Custom DOTween ease returning (time/duration)^1.5 and ignoring the last two arguments;
    /// halfway through the 1.3 s fade it yields 0.5^1.5 ≈ 0.354, so the fade starts slowly and
    /// speeds up.
    /// </summary>
    public float OnePointFivePowerEase(float time, float duration, float overshootOrAmplitude, float period)
    {
        return Mathf.Pow(time / duration, 1.5f);
    }

    public void AnimateUnlock()
    {
        if (locked)
        {
            locked = false;
            touchSprite.gameObject.SetActive(true);
            
            if (blackAndWhiteSprite != null)
            {
                blackAndWhiteSprite.DOFade(0.0f, 1.3f).SetEase(OnePointFivePowerEase);
            }

            if (lockSprite != null)
            {
                // The lock grows to 1.5 times its size while its sprites and labels fade from
                // alpha 1 to 0 over the same 0.4 s.
                lockSprite.transform.DOScale(1.5f, 0.4f);
                DOTween.To(pNewValue => RenleDex.Utils.RecursiveSetAlphaForSpriteAndLabels(lockSprite, pNewValue), 1.0f, 0.0f, 0.4f).SetEase(OnePointFivePowerEase);
            }
            
            PlayLampEnterAnimation();

            TTAudioManager audioManager = UIController.shared.audioManager;
            audioManager.PlayOneShotSFX(audioManager.setUnlockSound);
        }
    }

    //
    // Animations
    //
    public void CompletedEnterAnimation()
    {
        // Records a finished enter and clears the exit mark, so the next PlayExitTimeline can run
        // and further PlayEnterTimeline calls return.
        playingEnterTimeline = false;
        timelineDidEnter = true;
        timelineDidExit = false;
    }

    public void CompletedExitAnimation()
    {
        playingExitTimeline = false;
        timelineDidExit = true;
        timelineDidEnter = false;
    }

    public bool playsEnterExitTimeLines = false;

    public void PlayEnterTimeline()
    {
        if (!playsEnterExitTimeLines)
        {
            return;
        }

        // Repeated enter requests are ignored while the enter plays or after it has finished,
        // until an exit resets timelineDidEnter.
        if (playingEnterTimeline || timelineDidEnter)
        {
            return;
        }

        playingExitTimeline = false;
        timelineDidExit = false;
        playingEnterTimeline = true;
        SubclassPlayEnterTimeline();
    }

    public void PlayExitTimeline()
    {
        if (!playsEnterExitTimeLines)
        {
            return;
        }

        if (playingExitTimeline || timelineDidExit)
        {
            return;
        }

        playingEnterTimeline = false;
        timelineDidEnter = false;
        playingExitTimeline = true;
        SubclassPlayExitTimeline();
    }

    // Override this
    protected virtual void SubclassPlayEnterTimeline()
    {
        // sets may implement a timeline
        // for the enter, exit destroy etc. animations
    }

    // Override this
    protected virtual void SubclassPlayExitTimeline()
    {
        // sets may implement a timeline 
        // for the enter, exit destroy etc. animations
    }

    /// <summary>
    /// Lamp
    /// </summary>
    /// 
    void StopLampActions()
    {
        foreach (Tween t in lampActions)
        {
            // A killed tween does not run its pending OnComplete, so an interrupted animation
            // never sets its finished flags.
            t.Kill();
        }
        lampActions.Clear();
    }

    void LampEnterAnimationFinished()
    {
        playingLampEnterAnimation = false;
        lampDidEnter = true;
        lampDidExit = false;
    }

    void LampExitAnimationFinished()
    {
        playingLampExitAnimation = false;
        lampDidExit = true;
        lampDidEnter = false;
    }

    public void PlayLampEnterAnimation()
    {
        if(lamp == null || lampRenderer == null)
        {
            return;
        }

        if(playingLampEnterAnimation || lampDidEnter)
        {
            return;
        }

        // A locked page keeps its lamp off; AnimateUnlock clears locked before calling this.
        if (locked)
        {
            return;
        }

        lamp.SetActive(true);
        lampRenderer.color = Color.white;

        playingLampExitAnimation = false;
        lampDidExit = false;
        StopLampActions();
        playingLampEnterAnimation = true;

        lamp.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);

        // Grows from flat to full size in 0.65 s with an elastic overshoot; the 0.45 period sets
        // the wobble.
        Tweener action = lamp.transform.DOScale(Vector3.one, 0.65f).SetEase(Ease.OutElastic);
        action.easePeriod = 0.45f;
        action.OnComplete(LampEnterAnimationFinished);
        lampActions.Add(action);
    }

    public void PlayLampExitAnimation()
    {
        if(lamp == null || lampRenderer == null)
        {
            return;
        }

        if(playingLampExitAnimation || lampDidExit)
        {
            return;
        }

        playingLampEnterAnimation = false;
        lampDidEnter = false;
        StopLampActions();
        playingLampExitAnimation = true;

        // Starts from full size even if an enter was cut short, then collapses Y to zero in 0.3 s
        // with a back ease.
        lamp.transform.localScale = Vector3.one;
        Tweener action = lamp.transform.DOScaleY(0.0f, 0.3f).SetEase(Ease.InBack);
        action.OnComplete(LampExitAnimationFinished);
        lampActions.Add(action);
    }

    public bool GesturePicksPage(GameObject pickedObject)
    {
        // && binds tighter than ||, so each null check guards only its own comparison.
        return touchSprite != null && pickedObject == touchSprite.gameObject ||
                blackAndWhiteSprite != null && pickedObject == blackAndWhiteSprite.gameObject;
    }
}
