/*
 * Shows a sprite marking where a jump will land on a platform and keeps it attached there. Show
 * and Hide toggle the renderer, and Show runs a short fade-in when it switches the sprite on.
 * Animate and StopAnimate start and end a looping alpha pulse. UpdateAttachment pins the marker to
 * a platform at a coordinate kept inside the platform's ends.
 */
using UnityEngine;

using DG.Tweening;

/**
 * Handles rendering the jumpee's subtle "jump target area" indication in full perspective view.
 */
public class JumpIndicator : TTAttachableObject
{
    public SpriteRenderer spriteRenderer;

    private Sequence seq;

    public bool disableFade;

    /// <summary>
    /// Resets alpha to 0 and fades to full over 0.1 s, unless disableFade is set.
    /// </summary>
    public void FadeIn()
    {
        if (!disableFade)
        {
            spriteRenderer.color = new Color(1, 1, 1, 0);
            spriteRenderer.DOFade(1, 0.1f).SetEase(Ease.Linear);
        }
    }

    public void Hide()
    {
        if (spriteRenderer.enabled)
        {
            spriteRenderer.enabled = false;
        }
    }

    /// <summary>
    /// The fade-in runs only when the renderer goes from disabled to enabled, so repeated calls
    /// while visible don't restart it.
    /// </summary>
    public void Show()
    {
        if (!spriteRenderer.enabled)
        {
            spriteRenderer.enabled = true;
            FadeIn();
        }
    }

    /// <summary>
    /// Pulse cycle: fade to alpha 1 in 0.2 s, hold 0.4 s, fade to 0.4 in 0.2 s, then restart, for
    /// 0.8 s per loop. SetUpdate(true) keeps it running on unscaled time while the game is paused.
    /// </summary>
    public void Animate() {

        seq = DOTween.Sequence();
        seq.Append(spriteRenderer.DOFade(1, 0.2f).SetEase(Ease.Linear).SetUpdate(true));
        seq.AppendInterval(0.4f).SetUpdate(true);
        seq.Append(spriteRenderer.DOFade(0.4f, 0.2f).SetEase(Ease.Linear).SetUpdate(true));
        seq.SetLoops(-1, LoopType.Restart);
        seq.SetUpdate(true);
        seq.SetEase(Ease.Linear);
        seq.Play();
    }

    public void StopAnimate(bool fadeIn) {
      if (seq != null && seq.IsPlaying()) {
          seq.Kill();
          seq = null;
      }

      if (fadeIn) {
          FadeIn();
      }
    }

  private void OnDestroy() {
      
      StopAnimate(false);
  }

  /// <summary>
  /// Replaces the base Update with one that does nothing, so any positioning comes from
  /// UpdateAttachment.
  /// </summary>
  protected override void Update() {}

  /// <summary>
  /// Nothing happens when pc is null. The coordinate is kept 0.225 inside each end, whichever end
  /// is larger. For start 2 and end 5 the range is 2.225 to 4.775, so 1 becomes 2.225. On a span
  /// shorter than 0.45 the second clamp wins: with start 2 and end 2.3, an input of 2 becomes 2.225
  /// and then 2.075.
  /// </summary>
  public void UpdateAttachment(double aCoord, PlatformPiece pc)
  {
    if (pc != null)
    {
      attachedPlatform = pc.platform.platformObject;

      if (pc.startCoord < pc.endCoord)
      {
        // If start coord is less than end coord, constrain the coord to the platform span
        if (aCoord < pc.startCoord + 0.225f)
        {
          aCoord = pc.startCoord + 0.225f;
        }

        if (aCoord > pc.endCoord - 0.225f)
        {
          aCoord = pc.endCoord - 0.225f;
        }
      }
      else
      {
        // Same as above except start and end coords are flipped so account for that
        if (aCoord > pc.startCoord - 0.225f)
        {
          aCoord = pc.startCoord - 0.225f;
        }

        if (aCoord < pc.endCoord + 0.225f)
        {
          aCoord = pc.endCoord + 0.225f;
        }
      }

      SetPlatformCoordinateMod(aCoord);
    }
  }
}
