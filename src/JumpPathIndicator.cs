/*
 * Loops a frame animation for the jump path and runs an endless alpha pulse between 1 and 0.4 on
 * unscaled time. The sequence is killed when the object is destroyed.
 */
using UnityEngine;
using RenleDex;

using DG.Tweening;

public class JumpPathIndicator : MonoBehaviour {

    public TTAnimation jumpPathAnimation;
    public TTAnimator animator;
    public SpriteRenderer spriteRenderer;

    private Sequence fadeSeq;

    void Start()
    {
        animator.loopType = TTLoopType.Looped;
        animator.usesUnscaledTime = true;
        animator.PlayAnimation(jumpPathAnimation, false, false, null, null);

        fadeSeq = DOTween.Sequence();
        fadeSeq.Append(spriteRenderer.DOFade(1, 0.2f).SetEase(Ease.Linear));
        fadeSeq.AppendInterval(0.4f);
        fadeSeq.Append(spriteRenderer.DOFade(0.4f, 0.2f).SetEase(Ease.Linear));
        // Loops -1 means endless, so the sequence stops only when OnDestroy kills it.
        fadeSeq.SetLoops(-1);
        fadeSeq.SetUpdate(true);
        fadeSeq.Play();
    }

  void OnDestroy() {
    if (fadeSeq != null) {
        fadeSeq.Kill();
        fadeSeq = null;
    }
  }
}
