/*
 * Shows a crash effect at a local position, rotated to the front body's angle, by playing a sprite
 * animation through the animator, and deactivates itself when the animation finishes.
 */
using UnityEngine;

public class HelmetCrashAnimation : MonoBehaviour
{
    public TTAnimator animator;
    public TTAnimation animation;
    public SpriteRenderer sr;
    public void PlayCrashAnimation(float frontBodyRotation, Vector3 pos)
    {
        gameObject.SetActive(true);
        sr.sprite = null;
        animator.spriteRenderer = sr;
        // The z value is forced to -3 whatever the caller passes.
        pos.z = -3f;
        transform.localPosition = pos;
        transform.localEulerAngles = new Vector3(0, 0, frontBodyRotation);
        animator.PlayAnimation(animation, false, true, () => { gameObject.SetActive(false); });
    }
}
