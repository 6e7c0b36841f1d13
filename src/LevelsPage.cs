/*
 * Provides one page of level doors for the pager: a new empty object, scaled up in HD mode, whose
 * x position follows the pager's visibility ratio.
 */
using UnityEngine;
using RenleDex;

public class LevelsPage : TTPage
{
    int _pageIndex;

    public static LevelsPage LevelsPageObject()
    {
        GameObject pageObject = new GameObject();

        if ( Device.HD_MODE )
        {
            pageObject.transform.localScale = new Vector3( Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1f );
        }

        return pageObject.AddComponent<LevelsPage>();
    }

    public override int pageIndex
    {
        get
        {
            return _pageIndex;
        }
        set
        {
            _pageIndex = value;
        }
    }

    public override void SetVisibilityRatio( float ratio )
    {
        Vector3 localPos = transform.localPosition;
        // A ratio of 1 moves the page one screen width to the left, and -0.5 moves it half a width
        // to the right.
        localPos.x = -ratio * Device.orthoScreenWidth;
        transform.localPosition = localPos;
    }

}
