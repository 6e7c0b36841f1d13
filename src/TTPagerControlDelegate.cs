/*
 * Callbacks a pager control can make as its center page moves, settles with or without a bounce,
 * or starts bouncing.
 */
using UnityEngine;

public abstract class TTPagerControlDelegate : MonoBehaviour
{
    public abstract void CenterPageUpdatedWithRatio( TTPage centerPage, float ratio );
    public abstract void CenterPageGotInPlace( TTPage centerPage, bool withBounce );
    public abstract void BounceAnimationStartedForPage( TTPage centerPageToBe );

}
