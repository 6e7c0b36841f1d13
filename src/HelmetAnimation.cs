/*
 * Plays a short flash: two rays start at scale 10 and shrink linearly to zero, and the object
 * hides itself when the first ray finishes.
 */
using UnityEngine;
using DG.Tweening;

public class HelmetAnimation : MonoBehaviour
{
    public GameObject ray1;
    public GameObject ray2;
    Tween ray1Tween;
    Tween ray2Tween;

    public void PlayAnimation()
    {
        gameObject.SetActive(true);
        // The previous flash's tweens are killed, so its completion can't hide this one.
        if (ray1Tween != null)
        {
            ray1Tween.Kill();
            ray2Tween.Kill();
        }
        ray1.transform.localScale = new Vector3(10, 10, 1);
        ray2.transform.localScale = new Vector3(10, 10, 1);

        ray1Tween = ray1.transform.DOScale(0, 0.24f).SetEase(Ease.Linear).OnComplete(DidFinish);
        // The 0.04s delay plus 0.16s ends at 0.20s, before ray1's 0.24s tween completes and
        // deactivates the object.
        ray2Tween = ray2.transform.DOScale(0, 0.16f).SetEase(Ease.Linear).SetDelay(0.04f);
    }

    void Update()
    {
        transform.rotation = Quaternion.identity;
    }

    void DidFinish()
    {
        gameObject.SetActive(false);
    }
}
