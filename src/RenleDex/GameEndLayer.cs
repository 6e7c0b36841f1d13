/*
 * Runs the level-end screen. Show fills the labels from LevelCompletionData, slides the two door
 * sprites in and, after a 0.6 s delay, fades and scales the content node in while EasyTouch is
 * disabled. When the content scale tween completes, EnterAnimationDidFinish re-enables touch and
 * brings in the special buttons. It may first show the puzzle-mode popup, and then it starts the
 * cheese animations. The score rolls up through a chain of DOTween sequences for cheese, then
 * jumps, then time, each raising the shared displayedScore to a cumulative target; the high-score
 * badge follows. The public button handlers leave the screen for level select, a reload, the next
 * level, set select or the finale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;

namespace RenleDex
{
  public class GameEndLayer : MonoBehaviour
  {
    /// <summary>
    /// Supplies the highScore flag read by PlayHighScoreBadgeAnimation and didUnlockPuzzleMode read
    /// in Show.
    /// </summary>
    private LevelCompletionResponse levelCompletionStatus;
    private bool didWinGoldenDoor;

    public GameObject confetti;
    private LevelCompletionData data;
    private TTLevel endedLevel;
    private bool showPuzzleModeUnlockedPopUp;

    public GameObject cheeseOff1;
    public GameObject cheeseOff2;
    public GameObject cheeseOff3;
    public SpriteRenderer leftDoor;
    public SpriteRenderer rightDoor;
    public TextMeshPro levelNumberLabel;
    public TextMeshPro scoreTypeLabel;
    public TextMeshPro scoreLabel;
    public TextMeshPro commentLabel;
    public GameObject highScoreBadge;
    public GameObject goldenDoorBadge;
    public SpriteRenderer scoreBg;
    public GameObject contentNode;

    public Sprite leftDoorCasualSprite;
    public Sprite rightDoorCasualSprite;
    public Sprite leftDoorCasualSprite_iPad;
    public Sprite rightDoorCasualSprite_iPad;
    public Sprite leftDoorPuzzleSprite;
    public Sprite rightDoorPuzzleSprite;
    public Sprite leftDoorPuzzleSprite_iPad;
    public Sprite rightDoorPuzzleSprite_iPad;
    public Sprite popupTextBg;
    public Sprite cheeseOnSprite;
    public Sprite cheeseGlowSprite;
    public GameObject cheeseEatenEffectPrefab;
    public GameEndSpecialButtons specialButtons;
    public SpecialAdBadge specialAdBadge;

    public TextMeshPro locHighScoreBadgeFirstLine;
    public TextMeshPro locHighScoreBadgeSecondLine;
    public TextMeshPro locGoldenGateBadgeFirstLine;
    public TextMeshPro locGoldenGateBadgeSecondLine;

    private bool willShowSpecialOffer;
    /// <summary>
    /// Acts as the getter for the content fade tween, so it must always hold the alpha most
    /// recently applied by SetContentNodeAlpha.
    /// </summary>
    private float lastContentNodeAlpha;
    private const float badgeAnimationDuration = 0.2f;
    /// <summary>
    /// Also used as the starting scale of both badges and as the ease period of the door tweens,
    /// not only as an ease rate.
    /// </summary>
    private const float badgeAnimationEaseRate = 1.5f;
    /// <summary>
    /// Running total that every score tween reads as its start value, so each stage continues from
    /// where the previous one stopped.
    /// </summary>
    private int displayedScore;
    /// <summary>
    /// Starts at 0, so the first UpdateDisplayedScore call always re-centers the labels.
    /// </summary>
    private int lastNumDigits;

    /// <summary>
    /// Holds the cheese and score sequences so OnDestroy can kill them; the door, content and badge
    /// tweens are not added here.
    /// </summary>
    private List<Tween> tweensToCleanUp = new List<Tween>(3);

    public
    GameEndLayer()
    {
    }

    /// <summary>
    /// Killing the tracked sequences stops their pending callbacks, such as AnimateTimeScore, from
    /// running after this layer is destroyed.
    /// </summary>
    private void OnDestroy()
    {
      if (tweensToCleanUp != null)
      {
        foreach (Tween tween in tweensToCleanUp)
        {
          if (tween != null)
          {
            tween.Kill();
          }
        }
      }
    }

    /// <summary>
    /// Expects non-null level and completion data; touch stays disabled until
    /// EnterAnimationDidFinish turns it back on.
    /// </summary>
    public void Show(TTLevel anEndedLevel, LevelCompletionData aLevelCompletionData)
    {
      EasyTouch.SetEnabled(false);
      this.endedLevel = anEndedLevel;

      this.data = aLevelCompletionData;

      highScoreBadge.SetActive(false);

      EasyTouch.SetEnabled(false);     

      string highScoreBadgeText = TTLoc.ToUpper(SL.GAME_HIGH_SCORE);
      // Split with a null separator array splits on white space, so a two-word text goes one word
      // per badge line; any third word is dropped, and a one-word text leaves the second line
      // unchanged.
      string[] stringParts = highScoreBadgeText.Split((char[])null);
      if (stringParts.Length > 0)
      {
        this.locHighScoreBadgeFirstLine.text = stringParts[0];
        if (stringParts.Length > 1)
        {
          this.locHighScoreBadgeSecondLine.text = stringParts[1];
        }
      }
      string goldenGateBadgeText = TTLoc.ToUpper(SL.LEVELS_GOLDEN_GATE);
      stringParts = goldenGateBadgeText.Split((char[])null);
      if (stringParts.Length > 0)
      {
        this.locGoldenGateBadgeFirstLine.text = stringParts[0];
        if (stringParts.Length > 1)
        {
          this.locGoldenGateBadgeSecondLine.text = stringParts[1];
        }
      }

      levelCompletionStatus = data.levelCompletionResponse;
      didWinGoldenDoor = data.goldenDoor;
      showPuzzleModeUnlockedPopUp = levelCompletionStatus.didUnlockPuzzleMode;

      // The label first shows the cheese count; AnimateCheeseScore later sets the same text again
      // when the roll starts.
      scoreTypeLabel.text = string.Format("{0} ({1}) : ", SL.GAME_END_CHEESE, data.numCheese.ToString());
      scoreLabel.text = "0";

      // levelIndex is zero-based, hence the +1; only regular sets put their short name in front of
      // the number.
      if (endedLevel.parentSet.setType == TTSetType.RegularSet)
      {
          levelNumberLabel.text = string.Format("{0} {1} - {2}", SL.GAME_LEVEL, endedLevel.parentSet.shortDisplayName, (endedLevel.levelIndex + 1).ToString());
      }
      else
      {
          levelNumberLabel.text = string.Format("{0} {1}", SL.GAME_LEVEL, (endedLevel.levelIndex + 1).ToString());
      }

      // Any count outside 0–3 falls back to the one-cheese comment.
      switch (data.numCheese)
      {
        case 0:
          commentLabel.text = SL.GAME_END_ZERO_CHEESE;
          break;
        case 1:
          commentLabel.text = SL.GAME_END_ONE_CHEESE;
          break;
        case 2:
          commentLabel.text = SL.GAME_END_TWO_CHEESE;
          break;
        case 3:
          commentLabel.text = SL.GAME_END_THREE_CHEESE;
          break;
        default:
          commentLabel.text = SL.GAME_END_ONE_CHEESE;
          break;
      }

      if (Device.HD_MODE)
      {
        leftDoor.transform.localScale = new Vector3(Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1f);
        rightDoor.transform.localScale = new Vector3(Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1f);
      }

      // Runs after the HD check, so on iPhone X this scale replaces any HD scale, and it is 0.01
      // wider in x than in y.
      if (Device.IsIPhoneX())
      {
        leftDoor.transform.localScale = new Vector3(Constants.iPhoneXScaleMultiplier + 0.01f, Constants.iPhoneXScaleMultiplier, 1f);
        rightDoor.transform.localScale = new Vector3(Constants.iPhoneXScaleMultiplier + 0.01f, Constants.iPhoneXScaleMultiplier, 1f);
      }

      if (UIController.shared.activeGameMode == GameMode.Puzzle)
      {
        leftDoor.sprite = Device.HD_MODE ? this.leftDoorPuzzleSprite_iPad : this.leftDoorPuzzleSprite;
        rightDoor.sprite = Device.HD_MODE ? this.rightDoorPuzzleSprite_iPad : this.rightDoorPuzzleSprite;
        scoreBg.sprite = popupTextBg;


        // Both doors start half a screen width off to each side and move to x = 0 over 0.5 s;
        // SetUpdate(true) makes them run on unscaled time.
        Vector2 screenSize = Device.orthoScreenSize;
        this.leftDoor.transform.localPosition = new Vector3(-screenSize.x * .5f, 0, 0);
        this.rightDoor.transform.localPosition = new Vector3(screenSize.x * .5f, 0, 0);

        this.leftDoor.transform.DOMoveX(0.0f, .5f).SetEase(CustomEase.CCEaseInOut).SetUpdate(true).easePeriod = badgeAnimationEaseRate;
        // Only the right door's tween calls PlayPossibleConfetti, so confetti is triggered once
        // per Show.
        this.rightDoor.transform.DOMoveX(0.0f, .5f).SetEase(CustomEase.CCEaseInOut).SetUpdate(true).OnComplete(PlayPossibleConfetti).easePeriod = badgeAnimationEaseRate;
      }
      else
      {
        leftDoor.sprite = Device.HD_MODE ? this.leftDoorCasualSprite_iPad : this.leftDoorCasualSprite;
        rightDoor.sprite = Device.HD_MODE ? this.rightDoorCasualSprite_iPad : this.rightDoorCasualSprite;

        Vector2 screenSize = Device.orthoScreenSize;
        this.leftDoor.transform.localPosition = new Vector3(-screenSize.x * .5f, 0, 0);
        this.rightDoor.transform.localPosition = new Vector3(screenSize.x * .5f, 0, 0);

        // In casual mode the doors stop slightly off centre: left at x = 0.08, right at −0.05
        // (−0.07 on iPhone X); in HD mode both stop at 0.
        float additionalPosDoorX = 0.0f;
        float additionalNegDoorX = 0.0f;

        if (Device.HD_MODE)
        {
          additionalPosDoorX = 0.0f;
          additionalNegDoorX = 0.0f;
        }
        else
        {
          additionalPosDoorX = 0.08f;
          additionalNegDoorX = -0.05f;

          if (Device.IsIPhoneX())
          {
            additionalPosDoorX = 0.08f;
            additionalNegDoorX = -0.07f;
          }
        }

        this.leftDoor.transform.DOMoveX(additionalPosDoorX, .5f).SetEase(CustomEase.CCEaseInOut).SetUpdate(true).easePeriod = badgeAnimationEaseRate;
        this.rightDoor.transform.DOMoveX(additionalNegDoorX, .5f).SetEase(CustomEase.CCEaseInOut).SetUpdate(true).OnComplete(PlayPossibleConfetti).easePeriod = badgeAnimationEaseRate;
      }

      // The content starts invisible at zero scale. Both of its tweens wait 0.6 s, which is after
      // the 0.5 s door slide. The fade lasts 0.25 s, and the 0.5 s scale ends at 1.1 s and then
      // calls EnterAnimationDidFinish.
      SetContentNodeAlpha(0.0f);
      contentNode.transform.localScale = new Vector3(0.0f, 0.0f, 1f);
      float contentNodeMaxScale = Device.HD_MODE ? Constants.iPadScaleMultiplier : 1f;

      DOTween.To(
                () => { return this.lastContentNodeAlpha; },
                (x) => { this.SetContentNodeAlpha(x); },
                1f,
                0.25f
            )
            .SetUpdate(true)
            .SetEase(Ease.Linear)
            .SetDelay(0.6f);

      Tweener contentNodeScale = contentNode.transform.DOScale(contentNodeMaxScale, 0.5f).SetEase(Ease.OutBack);
      contentNodeScale = contentNodeScale.SetDelay(0.6f).SetUpdate(true).OnComplete(EnterAnimationDidFinish);

      // Centers the cheese label and the initial "0" before any score tween changes them.
      UpdateScoreLabelPositions();

      // The special ad badge appears only when a non-empty link comes back; willShowSpecialOffer
      // is passed to EnterButtons later.
      string callToActionUrl = NewsManager.shared.GetSpecialAdBadgeLinkOrNull();
      if (!string.IsNullOrEmpty(callToActionUrl))
      {
        this.specialAdBadge.Setup(-2f, callToActionUrl);
        this.willShowSpecialOffer = true;
      }
    }


    /// <summary>
    /// Confetti plays only for three or more cheese; FinishConfetti is called by name 3 s later.
    /// </summary>
    private void PlayPossibleConfetti()
    {
      if (data.numCheese >= 3)
      {
        confetti.transform.position = new Vector3(0, -Device.orthoScreenHeight * .5f, -8f);
        confetti.SetActive(true);
        base.Invoke("FinishConfetti", 3f);
      }
    }

    private void FinishConfetti()
    {
      // Turning off emission stops new particles while those already emitted finish their
      // lifetime.
      if (confetti.activeSelf)
      {
        var emission = confetti.GetComponent<ParticleSystem>().emission;
        emission.enabled = false;
      }
    }



    /// <summary>
    /// Setter for the content fade tween. The alpha is stored before the null check so the tween's
    /// getter stays in step. GetComponentsInChildren skips inactive children, so the hidden badges
    /// are not faded here.
    /// </summary>
    private void SetContentNodeAlpha(float a)
    {

      this.lastContentNodeAlpha = a;

      if (this.contentNode == null)
      {
        return;
      }

      foreach (SpriteRenderer spriteRenderer in this.contentNode.GetComponentsInChildren<SpriteRenderer>())
      {
        Color newColor = spriteRenderer.color;
        newColor.a = a;
        spriteRenderer.color = newColor;
      }


      foreach (TextMeshPro textMeshPro in this.contentNode.GetComponentsInChildren<TextMeshPro>())
      {
        Color newColor = textMeshPro.color;
        newColor.a = a;
        textMeshPro.color = newColor;
      }
    }

    /// <summary>
    /// Runs once, from the completion of the content scale tween started in Show.
    /// </summary>
    private void EnterAnimationDidFinish()
    {
      EasyTouch.SetEnabled(true);

      UIController.shared.linkManager.LevelCompleteCanShowReviewPopUp(this.data.numCheese);

      this.specialButtons.EnterButtons(this.endedLevel,
                                       data.numCheese,
                                       UIController.shared.dataCenter.gameData.totalCheeseCount,
                                       willShowSpecialOffer);

      UIController.shared.dataCenter.CanSave(false);
      Debug.Log("EnterAnimationsDidFinish");

      // With the puzzle-mode popup, the cheese and score animations wait until the popup's
      // callback fires.
      if (showPuzzleModeUnlockedPopUp)
      {
        UIController.shared.popUpManager.PuzzleModeUnlockedPopUp(delegate (int val)
                 {
                   this.StartCheeseAnimations();
                 });
        EasyTouch.SetEnabled(true);
      }
      else
      {
        this.StartCheeseAnimations();
      }
    }

    /// <summary>
    /// The first up to three placeholders fill at 0, 0.5 and 1.0 s, the score roll starts right
    /// away, and the golden door badge follows 2 s later if it was won.
    /// </summary>
    private void StartCheeseAnimations()
    {
      int numCheese = data.numCheese;

      if (numCheese > 0)
      {
        StartAnimationForOffCheese(cheeseOff1, 0, 0.0f);
      }

      if (numCheese > 1)
      {
        StartAnimationForOffCheese(cheeseOff2, 1, 0.5f);
      }

      if (numCheese > 2)
      {
        StartAnimationForOffCheese(cheeseOff3, 2, 1.0f);
      }

      AnimateCheeseScore();

      EasyTouch.SetEnabled(true);

      if (didWinGoldenDoor)
      {
        base.Invoke("PlayGoldenDoorBadgeAnimation", 2);
      }

      NewsManager.shared.CanShowNews();
    }

    private void PlayGoldenDoorBadgeAnimation()
    {
      // Re-checks the flag because this method is reached by name through Invoke.
      if (didWinGoldenDoor)
      {
        goldenDoorBadge.SetActive(true);
        // The random value is in −10..10 and is pushed 20 degrees further from zero for the start
        // angle. For example, 4 starts the badge at 24 and rotates it to 4, while −3 starts it at
        // −23 and rotates it to −3.
        float random = 10.0f * UnityEngine.Random.Range(-1f, 1f);
        float angle = (random >= 0.0f ? random + 20.0f : random - 20.0f);
        goldenDoorBadge.transform.eulerAngles = new Vector3(0, 0, angle);
        // The badge starts at 1.5× scale and transparent, then over 0.2 s it fades in, shrinks to
        // 1 and rotates to the random angle; it uses the high-score badge sound.
        goldenDoorBadge.transform.localScale = new Vector3(badgeAnimationEaseRate, badgeAnimationEaseRate, 1f);
        goldenDoorBadge.RecursiveSetAlphaForSpriteAndLabels(0.0f);

        DOTween.To(
                  delegate (float val)
                  {
                    goldenDoorBadge.RecursiveSetColorForSpriteAndLabels(new Color(1.0f, 1.0f, 1.0f, val));
                  },
                  0.0f,
                  1.0f,
                  badgeAnimationDuration);

        goldenDoorBadge.transform.DOScale(new Vector3(1f, 1f, 1f), badgeAnimationDuration)
                         .SetEase(CustomEase.CCEaseIn)
                         .easePeriod = badgeAnimationEaseRate;

        goldenDoorBadge.transform.DORotate(new Vector3(0, 0, random), badgeAnimationDuration, RotateMode.Fast)
                         .SetEase(CustomEase.CCEaseIn)
                         .easePeriod = badgeAnimationEaseRate;

        TTAudioManager audioM = UIController.shared.audioManager;
        audioM.PlayOneShotSFX(audioM.highScoreBadge, 1f);
      }
    }

    /// <summary>
    /// Reached at the end of the score roll, with the same start pose and motion as the golden door
    /// badge; without a high score it goes straight to the finishing step.
    /// </summary>
    private void PlayHighScoreBadgeAnimation()
    {

      if (levelCompletionStatus.highScore)
      {
        highScoreBadge.SetActive(true);
        float random = UnityEngine.Random.Range(-10f, 10f);
        float angle = random >= 0 ? random + 20.0f : random - 20;

        highScoreBadge.transform.eulerAngles = new Vector3(0f, 0f, angle);
        highScoreBadge.transform.localScale = new Vector3(badgeAnimationEaseRate, badgeAnimationEaseRate, 1f);
        highScoreBadge.RecursiveSetAlphaForSpriteAndLabels(0.0f);

        DOTween.To(
                  delegate (float val)
                  {
                    highScoreBadge.RecursiveSetColorForSpriteAndLabels(new Color(1.0f, 1.0f, 1.0f, val));
                  },
                  0.0f,
                  1.0f,
                  badgeAnimationDuration)
                  .OnComplete(HighScoreBadgeAnimationFinished);

        highScoreBadge.transform.DOScale(new Vector3(1f, 1f, 1f), badgeAnimationDuration)
                          .SetEase(CustomEase.CCEaseIn)
                          .easePeriod = badgeAnimationEaseRate;

        highScoreBadge.transform.DORotate(new Vector3(0, 0, random), badgeAnimationDuration, RotateMode.Fast)
                          .SetEase(CustomEase.CCEaseIn)
                          .easePeriod = badgeAnimationEaseRate;
        TTAudioManager audioM = UIController.shared.audioManager;
        audioM.PlayOneShotSFX(audioM.highScoreBadge, 1f);
      }
      else
      {
        HighScoreBadgeAnimationFinished();
      }
    }

    private void HighScoreBadgeAnimationFinished()
    {
      UpdateScoreLabelPositions();
    }

    /// <summary>
    /// Setter for the score tweens. The labels are re-centered only when the digit count changes,
    /// e.g. going from 99 to 100, not on every frame.
    /// </summary>
    private void UpdateDisplayedScore(int currentDisplayedScore)
    {
      displayedScore = currentDisplayedScore;
      string scoreString = displayedScore.ToString();
      scoreLabel.text = scoreString;

      int numDigits = scoreString.Length;
      if (numDigits != lastNumDigits)
      {
        UpdateScoreLabelPositions();
        lastNumDigits = numDigits;
      }
    }

    /// <summary>
    /// First stage: rolls displayedScore from its current value, 0 after Show, up to cheeseScore
    /// over 1 s, pauses 0.5 s, then starts the jump stage.
    /// </summary>
    private void AnimateCheeseScore()
    {
      scoreTypeLabel.text = string.Format("{0} ({1}) : ", SL.GAME_END_CHEESE, data.numCheese.ToString());
      Sequence scoreRoll = DOTween.Sequence();
      Tweener cheeseScoreGoing = DOTween.To(
              () => { return this.displayedScore; },
              (x) => { this.UpdateDisplayedScore(x); },
              data.cheeseScore,
              1f
          ).SetEase(CustomEase.CCEaseIn);

      // This stage uses ease period 1, while the jump and time stages use 1.5.
      cheeseScoreGoing.easePeriod = 1f;
      scoreRoll.Append(cheeseScoreGoing);
      scoreRoll.AppendInterval(0.5f);
      scoreRoll.AppendCallback(AnimateJumpCountScore);

      tweensToCleanUp.Add(scoreRoll);
      // Re-centers at once because the type label text changed and its width with it.
      UpdateScoreLabelPositions();
    }

    private void AnimateJumpCountScore()
    {
      scoreTypeLabel.text = string.Format("{0} ({1}) : ", SL.GAME_END_JUMP, data.numJumps.ToString());
      Sequence scoreRoll = DOTween.Sequence();
      // The targets are cumulative: cheese + jump here, and cheese + jump + time in the next
      // stage, so each stage adds only its own points to what is shown.
      Tweener jumpScoreGoing = DOTween.To(
              () => { return this.displayedScore; },
              (x) => { this.UpdateDisplayedScore(x); },
              data.jumpScore + data.cheeseScore,
              1f
          ).SetEase(CustomEase.CCEaseIn);

      jumpScoreGoing.easePeriod = badgeAnimationEaseRate;
      scoreRoll.Append(jumpScoreGoing);
      scoreRoll.AppendInterval(0.5f);
      scoreRoll.AppendCallback(AnimateTimeScore);

      tweensToCleanUp.Add(scoreRoll);
      UpdateScoreLabelPositions();
    }

    private void AnimateTimeScore()
    {
      float compTime = data.completionTime;
      // Times under 100 keep one decimal, so 42.37 shows as 42.4, while 100 or more is rounded to
      // whole seconds, so 123.6 shows as 124; the separator follows the current culture.
      string timeString = compTime < 100.0f ? string.Format("{0:0.0}", compTime) : string.Format("{0:0}", compTime);
      scoreTypeLabel.text = string.Format("{0} ({1}) : ", SL.GAME_END_TIME, timeString);
      Sequence scoreRoll = DOTween.Sequence();
      Tweener timeScoreGoing = DOTween.To(
              () => { return this.displayedScore; },
              (x) => { this.UpdateDisplayedScore(x); },
              data.jumpScore + data.cheeseScore + data.timeScore,
              1f
          ).SetEase(CustomEase.CCEaseIn);

      timeScoreGoing.easePeriod = badgeAnimationEaseRate;
      scoreRoll.Append(timeScoreGoing);
      scoreRoll.AppendInterval(0.5f);
      scoreRoll.AppendCallback(ScoreAnimationsEnded);

      tweensToCleanUp.Add(scoreRoll);
      UpdateScoreLabelPositions();
    }

    /// <summary>
    /// Replaces the breakdown label with the plain score label, then starts the high-score badge
    /// step.
    /// </summary>
    private void ScoreAnimationsEnded()
    {
      scoreTypeLabel.text = String.Format("{0} : ", SL.GAME_END_SCORE);
      UpdateScoreLabelPositions();
      PlayHighScoreBadgeAnimation();
    }

    /// <summary>
    /// Picks the sound for the placeholder index, keeping gameEndCheese1 for any other index. After
    /// the delay it plays the sound and then fills the placeholder.
    /// </summary>
    private void StartAnimationForOffCheese(GameObject offCheese, int cheeseIndex, float delay)
    {
      TTAudioManager audioManager = UIController.shared.audioManager;
      AudioClip soundClip = audioManager.gameEndCheese1;

      switch (cheeseIndex)
      {
        case 0:
          soundClip = audioManager.gameEndCheese1;
          break;
        case 1:
          soundClip = audioManager.gameEndCheese2;
          break;
        case 2:
          soundClip = audioManager.gameEndCheese3;
          break;
        default:
          break;
      }

      Sequence animSequence = DOTween.Sequence();
      animSequence.AppendInterval(delay);
      animSequence.AppendCallback(delegate
      {
        audioManager.PlayOneShotSFX(soundClip, 1f);
      });
      animSequence.AppendCallback(delegate
      {
        StartAnimationForOffCheese(offCheese);
      });
      animSequence.Play();
      tweensToCleanUp.Add(animSequence);
    }

    /// <summary>
    /// Adds the filled cheese and a glow as children of the placeholder, with the glow at z −0.2
    /// and the cheese at z −0.1. The cheese stays hidden until the 0.75 s glow grow finishes, and
    /// the glow then fades out over 1 s.
    /// </summary>
    private void StartAnimationForOffCheese(GameObject offCheese)
    {
      GameObject cheese = Utils.GameObjectWithSprite(cheeseOnSprite, offCheese.transform);
      cheese.transform.localScale = Vector3.one;
      GameObject cheeseGlow = Utils.GameObjectWithSprite(cheeseGlowSprite, offCheese.transform);
      cheeseGlow.transform.localScale = new Vector3(0.0f, 0.0f, 1f);
      cheeseGlow.transform.localPosition = new Vector3(0.0f, 0.0f, -0.2f);
      cheese.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
      cheese.SetActive(false);

      Sequence glowSequence = DOTween.Sequence();
      glowSequence.Append(
        cheeseGlow.transform.DOScale(Vector3.one, 0.75f).SetEase(Ease.OutBack)
        .OnComplete(delegate
        {
          MakeEnterCheese(cheese);
        })
        );
      glowSequence.Append(cheeseGlow.GetComponent<SpriteRenderer>().DOFade(0.0f, 1f).SetEase(Ease.Linear));
      glowSequence.Play();
      tweensToCleanUp.Add(glowSequence);

      // The eaten effect is parented to the placeholder, placed at the glow's local position and
      // scaled 2×.
      GameObject particleSystem = Instantiate(cheeseEatenEffectPrefab);
      particleSystem.transform.parent = offCheese.transform;
      particleSystem.transform.localPosition = cheeseGlow.transform.localPosition;
      particleSystem.transform.localScale = new Vector3(2f,2f,1f);
    }

    private void MakeEnterCheese(GameObject cheese)
    {
      cheese.SetActive(true);
    }

    /// <summary>
    /// Like the other two button handlers, it notifies the ad manager before leaving the screen.
    /// </summary>
    public void LevelsButtonPressed()
    {
      UIController.shared.adManager.ButtonAfterLevelComplete();
      UIController.shared.ExitToLevelSelectScene();
    }

    public void ReloadButtonPressed()
    {
      UIController.shared.adManager.ButtonAfterLevelComplete();
      UIController.shared.StartLevel(UIController.shared.activeLevel);
    }

    public void NextLevelButtonPressed()
    {
      UIController.shared.adManager.ButtonAfterLevelComplete();

      UIController uiController = UIController.shared;

      // When the set has no next level, play goes to set selection if another set follows, or to
      // the finale if none does.
      TTLevel nextLevelWithVisibility = uiController.setLevelData.GetNextLevel(endedLevel);
      if (null == nextLevelWithVisibility)
      {
        TTSet nextSet = uiController.setLevelData.GetNextSet(endedLevel.parentSet);
        if (null == nextSet)
        {
          //No more sets, go to finale scene
          UIController.shared.OpenFinaleScene();
        }
        else
        {
          UIController.shared.BackToSetSelectScene(true);
        }
      }
      else
      {
        UIController.shared.StartLevel(nextLevelWithVisibility);
      }
    }

    public void UpdateScoreLabelPositions()
    {
      // Forces a mesh rebuild so the bounds reflect the text just set before they are measured.
      scoreTypeLabel.ForceMeshUpdate();
      scoreLabel.ForceMeshUpdate();
      CenterLabels(scoreTypeLabel, scoreLabel, 0.2f);
    }

    /// <summary>
    /// Centers the two labels as one row around x = 0. With widths 3 and 1 and padding 0.2, half
    /// the row is 2.1, so labelOne sits at −0.6 and labelTwo at 1.6; this assumes both labels are
    /// centered on their positions.
    /// </summary>
    private void CenterLabels(TextMeshPro labelOne, TextMeshPro labelTwo, float padding)
    {
      float labelOneSizeX = labelOne.bounds.size.x;
      float labelTwoSizeX = labelTwo.bounds.size.x;
      float totalWidth = (labelOneSizeX + padding + labelTwoSizeX) / 2.0f;

      Vector3 scoreTypeLocalPosition = labelOne.rectTransform.localPosition;
      // Both positions start from labelOne's, so labelTwo also takes labelOne's y and z.
      Vector3 scoreLocalPosition = labelOne.rectTransform.localPosition;

      scoreTypeLocalPosition.x = -totalWidth + (labelOneSizeX / 2.0f);
      scoreLocalPosition.x = scoreTypeLocalPosition.x + (labelOneSizeX / 2.0f) + padding + (labelTwoSizeX / 2.0f);

      labelOne.rectTransform.localPosition = scoreTypeLocalPosition;
      labelTwo.rectTransform.localPosition = scoreLocalPosition;
    }
  }
}
