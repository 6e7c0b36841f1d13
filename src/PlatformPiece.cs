/*
 * Describes one segment of a platform outline, either an axis-aligned straight edge or a
 * quarter-circle corner, and works out its facing, lighting and length. Pieces chain through
 * prevPiece: a corner takes its exit orientation and circle center from the piece before it. Each
 * non-origin piece begins its startCoord where the previous one ended, so positions along the
 * whole outline form one running coordinate. ValidPerpDistance maps a nearby point onto that
 * coordinate for straight pieces, and DebugHighlight draws the piece in the scene.
 */
using UnityEngine;
using RenleDex;

public class PlatformPiece {
    public Vector2 start;
    public Vector2 end;
    public TTDirection facingDirection;
    public TTLightType lightType;
    public TTPieceShape pieceShape;
    public bool isStraight = false;
    public bool isOriginPiece = false;
    public bool horizontalExit = false; // For convex and concave corners
    public bool isConvex = false;
    public Vector2 innerPoint;
    public Vector2 circleCenterPoint;
    public float radius;

    public float startAngle;
    public float endAngle;

    /// <summary>
    /// Distance along the outline covered by this piece: the edge length for straight pieces and a
    /// quarter circumference for corners.
    /// </summary>
    public double coordLength;
    public PlatformPiece prevPiece;
    public PlatformPiece nextPiece;
    public Platform platform;
    /// <summary>
    /// Running outline coordinates at the start and end of the piece; 0 for the origin piece,
    /// otherwise continuing from prevPiece.endCoord.
    /// </summary>
    public double startCoord = 0;
    public double endCoord = 0;

    public PlatformPiece(Platform parentPlatform) {
        platform = parentPlatform;
    }

    public bool isCircular {
        get {
            return !isStraight;
        }
    }

    /// <summary>
    /// Returns false and leaves the piece unset when both points match. A piece that is not the
    /// origin needs a previous piece, whose endCoord becomes its startCoord.
    /// </summary>
    public bool InitStraight(Vector2 aStartPoint, Vector2 anEndPoint, bool anIsOriginPiece, PlatformPiece aPrevPlatformPiece) {
        if (aStartPoint==anEndPoint) {
            Debug.LogError ("PlatformPiece - Straight: startPoint same as endPoint");
            return false;
        }

        pieceShape = TTPieceShape.TTStraight;
        isStraight = true;
        start = aStartPoint;
        end = anEndPoint;
        isOriginPiece = anIsOriginPiece;
        prevPiece = aPrevPlatformPiece;

        CalculateValues();
        return true;
    }

    void CalculateValues() {
        if (pieceShape == TTPieceShape.TTStraight) {
            // A straight piece is assumed axis-aligned. Anything that is not exactly horizontal is
            // treated as vertical. It faces the outward side of the clockwise outline.
            horizontalExit = start.y == end.y;
            if (horizontalExit) {
                facingDirection = start.x < end.x ? TTDirection.TTUp : TTDirection.TTDown;
            } else {
                facingDirection = start.y < end.y ? TTDirection.TTLeft : TTDirection.TTRight;
            }
            // Up and right faces are lit, down and left faces are dark. For example, start (0,0)
            // to end (3,0) faces up, is light and has coordLength 3, while start (0,3) to end
            // (0,0) faces right.
            lightType = (facingDirection == TTDirection.TTUp || facingDirection == TTDirection.TTRight) ? TTLightType.TTLight : TTLightType.TTDark;

            if (horizontalExit) {
                coordLength = Mathf.Abs(end.x - start.x);
            } else {
                coordLength = Mathf.Abs(end.y - start.y);
            }
        }
        else if (pieceShape == TTPieceShape.TTCircular) {
            // A corner turns the outline, so its exit takes the other orientation from the
            // previous piece's; InitCircular rejects a null previous piece before this runs.
            horizontalExit = !prevPiece.horizontalExit;

            // The quadrant of end relative to start picks the facing and the start angle; if end
            // shares an x or a y with start, no branch matches and both keep their earlier values.
            if (end.x > start.x && end.y > start.y) {
                facingDirection = TTDirection.TTLeftUp;
                startAngle = -90f;
            }
            else if (end.x > start.x && end.y < start.y) {
                facingDirection = TTDirection.TTRightUp;
                startAngle = 0f;
            }
            else if (end.x < start.x && end.y < start.y) {
                facingDirection = TTDirection.TTRightDown;
                startAngle = 90f;
            }
            else if (end.x < start.x && end.y > start.y) {
                facingDirection = TTDirection.TTLeftDown;
                startAngle = 180f;
            }
            switch (facingDirection) {
                case TTDirection.TTRightUp:
                    lightType = TTLightType.TTLight;
                    break;
                case TTDirection.TTLeftDown:
                    lightType = TTLightType.TTDark;
                    break;
                case TTDirection.TTRightDown:
                    lightType = TTLightType.TTLightToDark;
                    break;
                case TTDirection.TTLeftUp:
                    lightType = TTLightType.TTDarkToLight;
                    break;
                default:
                    break;
            }

            CalculateInnerAndCirclePoints();
            // Convexity is judged from the unshifted end: a corner is convex only when its inner
            // point and circle center coincide.
            isConvex = innerPoint.x == circleCenterPoint.x && innerPoint.y == circleCenterPoint.y;
            radius = isConvex ? Constants.kConvexQuarterCircleRadius : Constants.kConcaveQuarterCircleRadius;
            // A quarter of the circumference, for example about 1.571 with a radius of 1.
            coordLength = Mathf.PI * 0.5f * radius;

			// kludge - shifting a circular point to match a diagonal level
			float deltaX = end.x - start.x;
			float deltaY = end.y - start.y;
			// The end is moved to exactly one radius from start along each axis, keeping its
			// direction: start (0,0), end (2,3) and radius 0.5 give end (0.5,0.5). The inner point
			// and center are then recomputed for the new end.
			end.x = start.x + radius * Mathf.Sign (deltaX);
			end.y = start.y + radius * Mathf.Sign (deltaY);
			CalculateInnerAndCirclePoints ();      
        }

        // Every non-origin piece, straight or circular, reads prevPiece here.
        startCoord = isOriginPiece ? 0 : prevPiece.endCoord;
        endCoord = startCoord + coordLength;
    }

    /// <summary>
    /// The inner point is the corner of the rectangle spanned by start and end that closes the
    /// turn. The circle center is (end.x, start.y) when the previous piece runs vertically and
    /// (start.x, end.y) when it runs horizontally, whatever that piece's shape. If start and end
    /// share an x or a y, innerPoint keeps its earlier value.
    /// </summary>
    void CalculateInnerAndCirclePoints() {
        if (end.x > start.x && end.y > start.y) {
            innerPoint = new Vector2(end.x, start.y);
        }
        else if (end.x > start.x && end.y < start.y) {
            innerPoint = new Vector2(start.x, end.y);
        }
        else if (end.x < start.x && end.y < start.y) {
            innerPoint = new Vector2(end.x, start.y);
        }
        else if (end.x < start.x && end.y > start.y) {
            innerPoint = new Vector2(start.x, end.y);
        }


        if (prevPiece.isStraight) {
            if (!prevPiece.horizontalExit) {
                circleCenterPoint = new Vector3(end.x, start.y);
            }
            else {
                circleCenterPoint = new Vector3(start.x, end.y);
            }
        }
        else {
            if (!prevPiece.horizontalExit) {
                circleCenterPoint = new Vector3(end.x, start.y);
            }
            else {
                circleCenterPoint = new Vector3(start.x, end.y);
            }
            
        }
    }

    public bool InitCircular(Vector2 aStartPoint, Vector2 anEndPoint, PlatformPiece aPrevPlatformPiece) {
        if (aPrevPlatformPiece == null){
            Debug.LogError ("Circular PlatformPiece can't be the first piece in a platform");
            return false;
        }

        pieceShape = TTPieceShape.TTCircular;
        isStraight = false;
        start = aStartPoint;
        end = anEndPoint;
        isOriginPiece = false;
        prevPiece = aPrevPlatformPiece;

        CalculateValues();
        return true;
    }

    /// <summary>
    /// Only straight pieces can match. The point must be closer than maxDist to the edge's line and
    /// lie within its span, and coord is then interpolated between startCoord and endCoord. For
    /// example, start (0,0), end (4,0), coordinates 10 to 14 and point (1,0.2) give dist 0.2 and
    /// coord 11. On failure both outputs are MaxValue.
    /// </summary>
    public bool ValidPerpDistance(Vector2 point, float maxDist, out float dist, out double coord) {
        if (!isStraight) {
            dist = float.MaxValue;
            coord = double.MaxValue;
            return false;
        }

        if (horizontalExit) {
            dist = Mathf.Abs (point.y - start.y);
            if (dist < maxDist && Utils.IS_BETWEEN(point.x, start.x, end.x)) {
                float lerp = Mathf.Abs ((point.x - start.x) / (end.x - start.x));
                coord = startCoord * (1 - lerp) + endCoord * lerp;
                return true;
            }
        }
        else {
            dist = Mathf.Abs (point.x - start.x);
            if (dist < maxDist && Utils.IS_BETWEEN(point.y, start.y, end.y)) {
                float lerp = Mathf.Abs ((point.y - start.y) / (end.y - start.y));
                coord = startCoord * (1 - lerp) + endCoord * lerp;
                return true;
            }
        }
        dist = float.MaxValue;
        coord = double.MaxValue;
        return false;
    }

    public void DebugHighlight(Color color) {
        Vector3 debugStart = start;
        Vector3 debugEnd = end;

        // globalPos minus the local position leaves the negated bounds-center offset that
        // PlatformObject adds, so adding the world position places the piece points where the
        // platform is drawn.
        Vector3 childPos = platform.platformObject.globalPos - platform.platformObject.transform.localPosition + platform.platformObject.transform.position;
        debugStart = debugStart + childPos;
        debugEnd = debugEnd + childPos;

        // The line stays for 11 seconds and appears only where debug lines are drawn, such as the
        // Scene view.
        Debug.DrawLine(debugStart, debugEnd, color, 11.0f);
    }

    public void DebugHighlight() {
        DebugHighlight(Color.green);
    }
}
