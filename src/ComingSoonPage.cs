/*
 * A set page that runs its enter and exit timelines through Animator triggers and sends three
 * button presses to the shared link manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ComingSoonPage : SetPage
{
    public Animator animator;

    protected override void SubclassPlayEnterTimeline() 
    {
        Debug.Log("PlayEnterTimeline");
        // When reached through the base PlayEnterTimeline, this call returns at once because the
        // playing flag is already set.
        PlayEnterTimeline();
        animator.SetTrigger("EnterTimeline");
    }

    protected override void SubclassPlayExitTimeline()
    {
        Debug.Log("PlayExitTimeline");
        PlayExitTimeline();
        animator.SetTrigger("ExitTimeline");
    }

    public void MoreGamesButtonPressed()
    {
        UIController.shared.linkManager.OpenMoreGamesLink();
    }

    public void FacebookButtonPressed()
    {
        Debug.Log("FacebookButtonPressed");
        UIController.shared.linkManager.OpenFacebookPage();
    }

    public void TwitterButtonPressed()
    {
        Debug.Log("TwitterButtonPressed");
        UIController.shared.linkManager.OpenTwitterPage();
    }
}
