/*
 * Bobs the cat sprite endlessly once the page starts: a sequence lifts it 0.08 local units and
 * brings it back, each move taking 0.66 s.
 */
using DG.Tweening;
using RenleDex;
using UnityEngine;

public class LivingRoomPage : SetPage
{
    public GameObject catSprite;
    public GameObject tvSprite;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        Vector3 catPos = catSprite.transform.localPosition;
        Vector3 catUpPos = catPos;
        catUpPos.y += .08f;

        Tweener action1 = catSprite.transform.DOLocalMove(catUpPos,  0.66f, false).SetEase(CustomEase.CCEaseInOut).SetDelay(0.66f);
        action1.easePeriod = 2.0f;
        mySequence.Append(action1);

        Tweener action2 = catSprite.transform.DOLocalMove(catPos, 0.66f, false).SetEase(CustomEase.CCEaseInOut);
        action2.easePeriod = 2.0f;
        mySequence.Append(action2);
        
        // A loop count of -1 repeats without end.
        mySequence.SetLoops(-1);
    }
}
