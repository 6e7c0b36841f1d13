/*
 * Draws the page indicator: a row of circles centered on the pager, one per page, plus two filler
 * sprites that split between the current page and the next to show fractional scroll positions.
 * Init must run before numberOfPages or currentPage is set, since it creates the fillers and
 * measures the circle width used for spacing. Setting numberOfPages rebuilds the circle objects
 * and re-applies the current page, so the page is clamped to the new range.
 */
using System.Collections.Generic;
using UnityEngine;
using RenleDex;

public class TTPager : MonoBehaviour
{
    private const float kTTPagerPadding = 0.1f;
    /// <summary>
    /// Sentinel written to _currentPage so that the next currentPage assignment always counts as a
    /// change.
    /// </summary>
    private const float kTTPagerInvalidCurrentPage = -1f;

    public Sprite emptyCircleSprite;
    public Sprite circleFillerSprite;
    public Sprite emptyCircleFrontSprite;

    GameObject leftFiller;
    GameObject rightFiller;

    List<GameObject> emptyCircles = new List<GameObject>( 2 );
    List<GameObject> emptyCircleFronts = new List<GameObject>( 2 );


    int _numberOfPages;
    float _currentPage;

    /// <summary>
    /// Position of the first circle, chosen so that the row is symmetric about x = 0.
    /// </summary>
    float leftX;
    float circleWidth;

    /**
     * Functions
     */
    public void Init()
    {
        leftFiller = Utils.GameObjectWithSprite( circleFillerSprite, transform );
        rightFiller = Utils.GameObjectWithSprite( circleFillerSprite, transform );

        circleWidth = emptyCircleSprite.bounds.size.x;

        currentPage = kTTPagerInvalidCurrentPage;

    }


    public Vector3 PositionForPageIndex( int index,
                                         float z = 0f )
    {
        // Circles are spaced one circle width plus 0.1 apart, starting from leftX.
        return new Vector3( leftX + index * ( kTTPagerPadding + circleWidth ), 0f, z );
    }

    /**
     * Properties
     */
    public int numberOfPages
    {
        get
        {
            return _numberOfPages;
        }

        set
        {
            if ( _numberOfPages != value )
            {
                // Example with circle width w: 3 pages give leftX = -w - 0.1 and circles at -w -
                // 0.1, 0 and w + 0.1; 4 pages give leftX = -1.5w - 0.15, so the circles sit at
                // ±(0.5w + 0.05) and ±(1.5w + 0.15).
                _numberOfPages = value;

                // Recalculate leftX.

                // First get the X we would get for an odd number.
                leftX = -( _numberOfPages / 2 ) * circleWidth;

                // If the number of pages is even, we need to do a tiny bit of more gymnasitcs to align the circle drawing correctly.
                if ( _numberOfPages % 2 == 0 )
                {
                    leftX -= ( _numberOfPages / 2 - 1 + 0.5f ) * kTTPagerPadding;
                }
                else // The number is odd, we need to half circleWidth and then subtract the padding spaces consumed.
                {
                    leftX -= circleWidth / 2f;
                    leftX -= _numberOfPages / 2 * kTTPagerPadding;
                }

                // We want to get to the left position of the first circle.
                leftX += circleWidth / 2f;

                // Now we know the left X of the leftmost circle.


                // Adjust the number of "empty circles" we have.
                AdjustNumCircleObjects( _numberOfPages );

                // Adjust the empty circles to the correct position.
                for ( int i = 0; i < emptyCircles.Count; ++i )
                {
                    emptyCircles[ i ].transform.localPosition = PositionForPageIndex( i );

                    if ( emptyCircleFrontSprite != null )
                    {
                        emptyCircleFronts[ i ].transform.localPosition = emptyCircles[ i ].transform.localPosition;
                    }
                }

                // Forcing _currentPage to the sentinel makes the setter clamp the old value
                // against the new count and move the fillers; page 3 of 4, reduced to 2 pages,
                // becomes page 1.
                float prevCurrentPage = currentPage;
                _currentPage = kTTPagerInvalidCurrentPage;

                currentPage = prevCurrentPage;
            }
        }
    }

    private void AdjustNumCircleObjects( int num )
    {
        // Surplus circles are destroyed before their list entries are removed; front objects exist
        // only when emptyCircleFrontSprite is set, so that list is changed only then.
        if ( emptyCircles.Count > num )
        {
            for ( int i = num; i < emptyCircles.Count; ++i )
            {
                Destroy( emptyCircles[ i ] );

                if ( emptyCircleFrontSprite != null )
                {
                    Destroy( emptyCircleFronts[ i ] );
                }
            }

            emptyCircles.RemoveRange( num, ( emptyCircles.Count - num ) );

            if ( emptyCircleFrontSprite != null )
            {
                emptyCircleFronts.RemoveRange( num, ( emptyCircleFronts.Count - num ) );
            }

        }
        else if ( emptyCircles.Count < num )
        {
            for ( int i = emptyCircles.Count; i < num; ++i )
            {
                emptyCircles.Add( Utils.GameObjectWithSprite( emptyCircleSprite, transform ) );
                if ( emptyCircleFrontSprite != null )
                {
                    emptyCircleFronts.Add( Utils.GameObjectWithSprite( emptyCircleFrontSprite, transform ) );
                }
            }
        }

    }

    public float currentPage
    {
        get
        {
            return _currentPage;
        }
        set
        {
            if ( _currentPage != value )
            {
                // The value is clamped to the last page index; the filler layout below is
                // recomputed even when the value is unchanged.
                _currentPage = Mathf.Clamp( value, 0f, _numberOfPages - 1f );
            }

            // Example: page 1.25 scales the filler at page 1 to 0.75 and the one at page 2 to
            // 0.25; a whole page shows only the left filler at full size.
            float currentPageFloor = Mathf.Floor( _currentPage );
            float difference = _currentPage - currentPageFloor;

            float invDifference = 1f - difference;

            leftFiller.transform.localScale = new Vector3( invDifference,
                                                           invDifference,
                                                           1f );
            rightFiller.transform.localScale = new Vector3( difference,
                                                            difference,
                                                            1f );

            // The fillers are offset in z by -0.1 from the circles.
            leftFiller.transform.localPosition = PositionForPageIndex( (int)currentPageFloor, -kTTPagerPadding );
            rightFiller.transform.localPosition = PositionForPageIndex( (int)currentPageFloor + 1, -kTTPagerPadding );
        }
    }
}
