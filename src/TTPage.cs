/*
 * Base for pager pages: each page keeps an index and repositions itself from a visibility ratio.
 */
using UnityEngine;

public abstract class TTPage : MonoBehaviour
{
    public abstract void SetVisibilityRatio( float ratio );

    public abstract int pageIndex
    {
        get;
        set;
    }
}
