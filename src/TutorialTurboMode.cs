/*
 * Teaches the turbo button. Init puts the overlay at the turbo button's layout position, hides its
 * texts and arrow and disables the button. Begin then either plays the full version, where a large
 * button fades in mid-screen and shrinks onto the real one, or shows the arrow straight away.
 * Showing the arrow re-enables and shines the button and lets turbo dismiss the tutorial; Finish
 * stops the shine and Remove kills the arrow loop.
 */
using UnityEngine;
using TMPro;
using RenleDex;
using DG.Tweening;

public class TutorialTurboMode : TutorialBase
{
    public TextMeshPro label1;
    public TextMeshPro label2;
    public GameObject tutorialArrow;

    public GameObject largeTurboButtonPrefab;
    public GameObject largeTurboButton;
    
    SpriteRenderer targetTurboButton;
    float halfWidth;
    
    Sequence arrowSequence;
    
    bool isFullVersion;
    
    #region MonoBehaviour METHODS
    
    public override void Init (TutorialHelper aTutorialHelper)
    {
        // Logs an error and does nothing else, leaving the helper unset; the three-argument
        // overload is the one to call.
        Debug.LogError("Don't use Init (TutorialHelper aTutorialHelper) directly in TutorialTurboMode, use the TutorialHelper,bool,SpriteRenderer version.");
    }
    
    public void Init(TutorialHelper aTutorialHelper, bool anIsFullVersion, SpriteRenderer aTargetTurboButtonRenderer)
    {
        base.Init(aTutorialHelper);
        
        SetArrowAndTextsActive(false);
        // Placed at the turbo button's layout position; the full version later moves the large
        // button to this point.
        gameObject.transform.position = aTargetTurboButtonRenderer.gameObject.GetComponent<TTLayout>().GetLayoutPosition(); // turbo mode arrow at top of turbo button
        targetTurboButton = aTargetTurboButtonRenderer;
        
        isFullVersion = anIsFullVersion;
        // Fixed 1.5 second fade-out for Finish.
        fadeDuration = 1.5f;
        
        label1.text = SL.GAME_TOUCH_TO_GO_FAST_1;
        label2.text = SL.GAME_TOUCH_TO_GO_FAST_2;

        tutorialHelper.TutorialHideTurboButton();
        
        // In the full version, input and screen taps stay off until BeginArrow runs.
        if(isFullVersion){
            tutorialHelper.TutorialSetUserInputEnabled(false);
            tutorialHelper.screenTapAllowed = false;
        }
    }
    #endregion
    
    #region LOCAL METHODS
    public void HideText()
    {
        label1.gameObject.SetActive(false);
        label2.gameObject.SetActive(false);
    }
    
    public override void Begin ()
    {
        // Arms the base auto-finish timer if duration is positive.
        base.Begin();
        
        if(isFullVersion)
        {
            BeginTurboButtonAnimation();
        }
        else
        {
            BeginArrow ();
        }
    }
    
    void SetArrowAndTextsActive(bool areActive)
    {
        label1.gameObject.SetActive(areActive);
        label2.gameObject.SetActive(areActive);
        tutorialArrow.SetActive(areActive);
    }
    
    void BeginTurboButtonAnimation()
    {
        largeTurboButton = Instantiate(largeTurboButtonPrefab);
        largeTurboButton.transform.position = new Vector3(0,0,-1);
        SpriteRenderer largeTurboButtonRenderer = largeTurboButton.GetComponent<SpriteRenderer>();
        largeTurboButtonRenderer.color = new Color(1,1,1,0);
        
        var cameraHeight = Device.orthoScreenHeight;
        var cameraWidth = Device.orthoScreenWidth;

        Sequence sequence = DOTween.Sequence();
        // SetDelay applies to the whole sequence, so the fade runs from 0.1 to 0.6 seconds after
        // Begin.
        sequence.Append(largeTurboButtonRenderer.DOFade(1,0.5f).SetEase(Ease.Linear)).SetDelay(0.1f);
        // Scale button down to turbo size
        float turboSizeScale = targetTurboButton.bounds.size.x / largeTurboButton.GetComponent<SpriteRenderer>().bounds.size.x;
        
        var scaleDuration = 0.75f;
        Vector3 originalPos = gameObject.transform.position; // frozen to position of turbo indicator
        // Move and shrink both wait 0.75 seconds and last 0.75, ending at 1.5 seconds, when
        // BeginArrow is invoked.
        largeTurboButton.transform.DOMove(originalPos, scaleDuration).SetDelay(scaleDuration).SetEase(Ease.Linear);
        largeTurboButton.transform.DOScale(turboSizeScale, scaleDuration).SetDelay(scaleDuration).SetEase(Ease.Linear);

        Invoke ("BeginArrow",1.5f);
    }

    void BeginArrow ()
    {
        if(isFullVersion)
        {
            tutorialHelper.TutorialSetUserInputEnabled(true);
            tutorialHelper.screenTapAllowed = true;
        }
        
        // The large button exists only in the full version.
        if(largeTurboButton != null) largeTurboButton.SetActive(false);
        Destroy(largeTurboButton);
        largeTurboButton = null;
        
        SetArrowAndTextsActive(true);
        

        tutorialHelper.TutorialEnableTurboButton();
        tutorialHelper.TutorialShineTurboButton ();
        
        // From here TutorialHelper.TurboModeStarted may finish this tutorial.
        canBeDismissedWithTurbo = true;
        
        
        //Animating the arrow sprite
        Vector3 originalPosition = tutorialArrow.transform.localPosition;
        // The arrow starts 0.1 right and 0.1 up, returns in 0.6 seconds and goes out again in 0.4
        // with an overshooting ease, looping forever.
        Vector3 finalPosition = tutorialArrow.transform.localPosition + new Vector3(0.1f, 0.1f, 0);
        tutorialArrow.transform.localPosition = finalPosition;

        //The move tween
        arrowSequence = DOTween.Sequence();
        arrowSequence.Append(tutorialArrow.transform.DOLocalMove(originalPosition, 0.6f).SetEase(Ease.OutBack));
        arrowSequence.Append(tutorialArrow.transform.DOLocalMove(finalPosition, 0.4f).SetEase(Ease.OutBack));
        arrowSequence.SetLoops(-1);
        arrowSequence.Play();
    }
    
    public override void Finish()
    {
        // The shine stops before the base fade begins.
        tutorialHelper.TutorialStopShiningTurboButton();
        base.Finish();
    }

    public override void Remove()
    {
        // Killed before destruction because the loop never ends on its own.
        if (arrowSequence != null)
        {
            arrowSequence.Kill();
            arrowSequence = null;
        }
        
        base.Remove();
    }
    #endregion
}
