/*
 * Builds a closed track from a series of screen points and maps a distance along it to a position
 * and an angle. The first point becomes the origin, and each later point is turned into a straight
 * or quarter-circle piece relative to the previous piece's end. Finalize closes the loop, computes
 * bounds and sets the circumference. Coordinates are distances around the loop that ModCoord wraps
 * into range, and pieces must be added before any lookups.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform 
{
	public PlatformObject platformObject;

	public List<PlatformPiece> pieces = new List<PlatformPiece>( 6 );
	private PlatformPiece       firstPiece;
	private bool				originPointSet;
	private Vector2     		originPoint;
	public Rect       			bounds;
	public double         		circumference;

	public PlatformPositioning GetPositioning(double coord)
	{
		coord = ModCoord( coord );
		PlatformPositioning positioning = new PlatformPositioning();
		foreach( PlatformPiece piece in pieces )
		{
			// Both ends are inclusive and the loop does not break. A coordinate exactly on a joint
			// therefore ends up with the later piece, and one matching no piece returns a
			// positioning with no piece.
			if( piece.startCoord <= coord && coord <= piece.endCoord )
			{
				positioning.piece = piece;
				positioning.angle = 0;
				positioning.localPos = Vector2.zero;
				float proportion = (float)((coord - piece.startCoord) / piece.coordLength);
				if( piece.isCircular )
				{
					float startAngle = piece.startAngle;
					Vector2 center = piece.circleCenterPoint;
					if (piece.isConvex)
					{
						// Convex corners sweep the angle up by 90°, with the offset measured
						// clockwise from up. With startAngle 0 and proportion 0.5 the angle is 45°
						// and the offset is r·(cos 45°, sin 45°).
						startAngle += proportion * 90;
						Vector2 v = new Vector2(RenleDex.Constants.kConvexQuarterCircleRadius * Mathf.Cos(RenleDex.Utils.D_TO_R(90 - startAngle)), RenleDex.Constants.kConvexQuarterCircleRadius * Mathf.Sin(RenleDex.Utils.D_TO_R(90 - startAngle)));
						center += v;
					}
					else
					{
						// Concave corners start 90° ahead and sweep back, with the point taken on
						// the opposite side of the centre.
						startAngle += 90;
						startAngle -= proportion * 90;
						Vector2 v = new Vector2(RenleDex.Constants.kConcaveQuarterCircleRadius * Mathf.Cos(RenleDex.Utils.D_TO_R(270 - startAngle)), RenleDex.Constants.kConcaveQuarterCircleRadius * Mathf.Sin(RenleDex.Utils.D_TO_R(270 - startAngle)));
						center += v;
					}
					positioning.angle = startAngle;
					positioning.localPos = center;
				}
				else
				{
					switch( piece.facingDirection )
					{
						case RenleDex.TTDirection.TTUp: positioning.angle = 0;
                        break;
						case RenleDex.TTDirection.TTDown: positioning.angle = 180;
                        break;
						case RenleDex.TTDirection.TTLeft: positioning.angle = -90;
                        break;
						case RenleDex.TTDirection.TTRight: positioning.angle = 90;
                        break;
					}
                    positioning.localPos = proportion * piece.end + (1 - proportion) * piece.start;
                }
            }
		}
		return positioning;
	}

	void SetFirstPoint( Vector2 point )
	{
		originPoint    = point;
		originPointSet = true;
	}

	public void AddScreenPoint( Vector2 point, bool lastPoint )
	{
		// The very first point only sets the origin and makes no piece. Finalize is skipped if no
		// piece exists yet.
		if( !originPointSet )
		{
			SetFirstPoint( point );
		}
		else
		{
			AddPoint( point - originPoint );
		}

		if( pieces.Count > 0 && lastPoint )
		{
			Finalize();
		}
	}

	bool AddPoint( Vector2 point )
	{
		// if this is our first piece of platform
		bool isFirstPiece = firstPiece == null;

		// get our previous piece and endpoint
		int  count          = pieces.Count;
		PlatformPiece prevPiece   = count == 0 ? null : pieces[ count - 1 ];
		Vector2 prevPoint   = prevPiece == null ? Vector2.zero : prevPiece.end;

		// Get deltas in x and y
		Vector2 delta = point - prevPoint;
		// A vertical step (dx = 0) gives infinity here and so counts as perpendicular.
		float ratio = Mathf.Abs( delta.y / delta.x );

		// Initialize piece of platform
		PlatformPiece newPiece = new PlatformPiece( this );
		bool didInit;
		float maxRatioForStraightPiece = 2;
		float minRatioForStraightPiece = 0.5f;
		// Steps flatter than 1:2 snap to horizontal and steeper than 2:1 snap to vertical. For
		// example, from (0,0) to (10,3) the ratio is 0.3, so the point becomes (10,0). A diagonal
		// such as (4,5), with ratio 1.25, makes a circular piece.
		if( ratio < minRatioForStraightPiece || ratio > maxRatioForStraightPiece ) // straight / perpendicular
		{
			// Enforce direction if too close to being straight / perpendicular
			if( ratio < minRatioForStraightPiece )
			{
				point.y = prevPoint.y;
			}
			else if( ratio > maxRatioForStraightPiece )
			{
				point.x = prevPoint.x;
			}
			didInit = newPiece.InitStraight( prevPoint, point, isFirstPiece, prevPiece );
		}
		else if( !isFirstPiece ) // not straight and not the first piece means it is circular
		{
			didInit = newPiece.InitCircular( prevPoint, point, prevPiece );
		}
        else
		{
			// A diagonal first step is rejected. The point is not stored, so the next point is
			// measured from the same previous end.
			didInit = false;
		}

		// If initialized then add it to our list of pieces
		if( didInit )
		{
			if( firstPiece == null )
			{
			    firstPiece      = newPiece;
            }
            if( prevPiece != null )
			{
				prevPiece.nextPiece = newPiece;
			}
            pieces.Add( newPiece );
		}

		// Return success value
		return didInit;
	}

	void Finalize()
	{
		if( pieces.Count > 0 )
		{
			firstPiece = pieces[ 0 ];
			PlatformPiece lastPiece = pieces[ pieces.Count - 1 ];
			// Linking the last piece back to the first turns the list into a closed ring for
			// traversal.
			firstPiece.prevPiece = lastPiece;
			lastPiece.nextPiece = firstPiece;
		}

        float minX = float.MaxValue;
		float maxX = float.MinValue;
		float minY = float.MaxValue;
		float maxY = float.MinValue;
		foreach( PlatformPiece piece in pieces )
		{
			if( piece.start.x < minX )
			{
				minX = piece.start.x;
			}
			else if( piece.start.x > maxX )
			{
				maxX = piece.start.x;
			}

			if( piece.start.y < minY )
			{
				minY = piece.start.y;
			}
			else if( piece.start.y > maxY )
			{
				maxY = piece.start.y;
			}

			if( piece.end.x < minX )
			{
				minX = piece.end.x;
			}
			else if( piece.end.x > maxX )
			{
				maxX = piece.end.x;
			}

			if( piece.end.y < minY )
			{
				minY = piece.end.y;
			}
			else if( piece.end.y > maxY )
			{
				maxY = piece.end.y;
			}
		}
        bounds = new Rect( minX, minY, maxX - minX, maxY - minY );

        // Calculate circumference
        circumference = 0;
        foreach( PlatformPiece piece in pieces )
        {
			circumference += piece.coordLength;
        }
	}

	double ModCoord( double coord )
	{
		if( coord < 0 )
		{
			// Wraps by whole circumferences. With circumference 10, −3 becomes 7 and 23 becomes 3.
			while( coord < 0 )
			{
				coord += circumference;
			}
		}
		else if( coord >= circumference )
		{
			for(; coord >= circumference; coord -= circumference );
		}
		return coord;
	}

	public float DistanceBetweenCoords( double coord1, double coord2 )
	{
		// Returns the shorter way round without wrapping its inputs. With circumference 10,
		// coordinates 1 and 9 give min(8, 2) = 2.
		float d = Mathf.Abs( (float)(coord2 - coord1) );
		return Mathf.Min( d, (float)circumference - d );
	}

	public float DirectionalDistance( double coord1, double coord2, float direction )
	{
		// The result's size is always the shorter arc. Its sign is positive when that arc runs the
		// way direction asks, and positive direction means increasing coordinates. With
		// circumference 10, going from 1 to 3 with direction 1 gives +2, while going from 1 to 9
		// gives −2. A direction of 0 always gives the negative distance.
		direction = -direction;

		// make sure both coords are in range
		coord1 = ModCoord( coord1 );
		coord2 = ModCoord( coord2 );

		// Get distance going in counter-clockwise direction
		float distance = Mathf.Abs( (float)(coord2 - coord1) );
		bool isCounterClockwise = false;
		if( circumference - distance < distance )
		{
			isCounterClockwise = true;
			distance = (float)(circumference - distance);
		}

		// Get sign of counter-clockwise distance
		float sign = Mathf.Sign( (float)(coord2 - coord1) );
		if( isCounterClockwise )
		{
			sign = -sign;
		}

		// If distance and direction match then we return the counter clockwise distance otherwise we return the inverse
		if( (direction > 0 && sign < 0) || (direction < 0 && sign > 0) )
		{
			return distance;
		}
		else
		{
			return -distance;
		}
	}

}
