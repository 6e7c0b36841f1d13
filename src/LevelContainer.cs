/*
 * Collects a level's objects, sorting them into platform and gameplay lists as they are added and
 * remembering the player, the exit door and whether any portal exists. Its geometry queries scan
 * every piece of every platform in world space, that is, piece coordinates plus the platform's
 * globalPos. CheckVerticalJump and CheckHorizontalJump pick the closest landing spot on another
 * non-circular piece with a different facing, AttachmentForPosition returns the first piece within
 * a perpendicular tolerance of a point, and CheckObjectFallHit finds an upward-facing piece
 * crossed by a falling path.
 */
using System.Collections.Generic;
using UnityEngine;
using RenleDex;

public class LevelContainer : MonoBehaviour
{
	/// <summary>
	/// Only these objects are searched by the jump, attachment and fall queries.
	/// </summary>
	private List<PlatformObject> platforms = new List<PlatformObject>();
	private List<TTGameObject> gameObjects = new List<TTGameObject>();
	private List<RenleDex.TTObject> allObjects = new List<RenleDex.TTObject>();
	
	public bool isPortalLevel;
	
	public Player player;
	
	public ExitDoor exitDoor;

	public List<TTGameObject> ttGameObjects
	{
		get {
			return gameObjects;
		}
	}

	
	/// <summary>
	/// Each object joins allObjects and at most one of the two typed lists; a later player or exit
	/// door replaces an earlier one, and isPortalLevel is only ever set to true here.
	/// </summary>
	public void AddObject(RenleDex.TTObject ttObject)
	{
		allObjects.Add(ttObject);
		
		if (ttObject is PlatformObject)
		{
			platforms.Add((PlatformObject)ttObject);
		}
		else if (ttObject is TTGameObject)
		{
			gameObjects.Add((TTGameObject)ttObject);
		}
		
		if (ttObject.type == TTObjectType.Player)
		{
			player = (Player)ttObject;
		}
		
		if (ttObject.type == TTObjectType.ExitDoor)
		{
			exitDoor = (ExitDoor)ttObject;
		}
		
		if (ttObject.type == TTObjectType.Portal)
		{
			isPortalLevel = true;
		}
	}
	
	/// <summary>
	/// With no target found, it returns piece null and jumpToX float.MinValue; otherwise it fills
	/// piece, jumpToX, jumpToY and the interpolated platform coord.
	/// </summary>
	public RenleDex.JumpToPosition CheckVerticalJump(PlatformPiece fromPiece, Vector2 fromPos, bool clockwiseDirection)
	{
		var best = new RenleDex.JumpToPosition();
		best.piece = null;
		best.jumpToX = float.MinValue;
		
		// Only non-circular pieces with a horizontal exit can start a vertical jump, and only such
		// pieces are targets.
		if (fromPiece.isCircular || fromPiece.horizontalExit == false) return best;
		
		bool jumpDown = fromPiece.facingDirection == RenleDex.TTDirection.TTDown;
		bool jumpRight = jumpDown && clockwiseDirection || !jumpDown && !clockwiseDirection;
		
		// The target sits kJumpLeap away from fromPos.x, subtracted when jumpRight is true and
		// added otherwise.
		float targetX = jumpRight ? fromPos.x - Constants.kJumpLeap : fromPos.x + Constants.kJumpLeap;
		// Starting at the maximum distance drops any piece farther than kJumpMaxDistance
		// vertically.
		float bestDistance = Constants.kJumpMaxDistance;

		foreach (PlatformObject platformObj in platforms)
		{
			var platform = platformObj.platform;
			var globalPos = (Vector2)platformObj.globalPos;

			foreach (PlatformPiece platformPiece in platform.pieces)
			{
				if (platformPiece == fromPiece) continue;
				
				if (platformPiece.isCircular || platformPiece.horizontalExit == false || platformPiece.facingDirection == fromPiece.facingDirection) continue;

				var pieceStart = platformPiece.start + globalPos;
				var pieceEnd = platformPiece.end + globalPos;
				
				// Pieces on the wrong side are skipped: a downward jump needs a piece at or below
				// fromPos.y, an upward one a piece at or above it.
				if (jumpDown && pieceStart.y > fromPos.y || !jumpDown && pieceStart.y < fromPos.y) continue;
				
				float jumpV = Mathf.Abs(fromPos.y - pieceStart.y);

				if (jumpV <= bestDistance)
				{
					float jumpToX = float.NaN;

					// Land on the target if the piece spans it; otherwise land on a piece end
					// lying between the start and the target. A piece with neither stays NaN and
					// is not a candidate.
					if (Utils.IS_BETWEEN(targetX, pieceStart.x, pieceEnd.x))
					{
						jumpToX = targetX;
					}
					else
					{
						bool startInRange = Utils.IS_BETWEEN(pieceStart.x, fromPos.x, targetX);
						bool endInRange = Utils.IS_BETWEEN(pieceEnd.x, fromPos.x, targetX);
						
						if (startInRange && endInRange)
						{
							jumpToX = jumpRight ? Mathf.Min(pieceStart.x, pieceEnd.x) : Mathf.Max(pieceStart.x, pieceEnd.x);
						}
						else if (startInRange)
						{
							jumpToX = pieceStart.x;
						}
						else if (endInRange)
						{
							jumpToX = pieceEnd.x;
						}
					}
					
					if (!float.IsNaN(jumpToX))
					{
						// The vertically nearest piece wins; on a tie, the landing x closer to
						// fromPos.x wins. MinValue in best.jumpToX lets the first tied candidate
						// win.
						if (jumpV < bestDistance || jumpV == bestDistance && Mathf.Abs(fromPos.x - best.jumpToX) > Mathf.Abs(fromPos.x - jumpToX))
						{
							best.jumpToX = jumpToX;
							bestDistance = jumpV;
							best.piece = platformPiece;
							
							// Interpolates the platform coord by position: a piece from x 2 to 6
							// landed on at x 3 gives 0.25, so the coord is 0.75 of startCoord plus
							// 0.25 of endCoord.
							float distanceInPercent = Mathf.Abs((best.jumpToX - pieceStart.x) / (pieceEnd.x - pieceStart.x));
							best.coord = best.piece.startCoord * (1 - distanceInPercent) + best.piece.endCoord * distanceInPercent;
						}
					}
				}
			}
		}
		
		if (best.piece != null)
		{
			// The landing y is the chosen piece's start y in world space.
			best.jumpToY = best.piece.start.y + best.piece.platform.platformObject.globalPos.y;
		}

		return best;
	}
	
	/// <summary>
	/// Mirror of CheckVerticalJump with the axes swapped: only vertical-exit pieces are used, and
	/// on failure jumpToY stays at its default while jumpToX is MinValue.
	/// </summary>
	public RenleDex.JumpToPosition CheckHorizontalJump(PlatformPiece fromPiece, Vector2 fromPos, bool clockwiseDirection)
	{
		var best = new RenleDex.JumpToPosition();
		best.piece = null;
		best.jumpToX = float.MinValue;
		
		if (fromPiece.isCircular || fromPiece.horizontalExit == true) return best;
		
		bool jumpRight = fromPiece.facingDirection == TTDirection.TTLeft;
		bool jumpDown = jumpRight && !clockwiseDirection || !jumpRight && clockwiseDirection;
		
		float targetY = jumpDown ? fromPos.y - Constants.kJumpLeap : fromPos.y + Constants.kJumpLeap;
		float bestDistance = Constants.kJumpMaxDistance;
	
		foreach (PlatformObject platformObj in platforms)
		{
			var platform = platformObj.platform;
			var globalPos = (Vector2)platformObj.globalPos;

			foreach (PlatformPiece platformPiece in platform.pieces)
			{
				if (platformPiece == fromPiece) continue;
				
				if (platformPiece.isCircular || platformPiece.horizontalExit == true || platformPiece.facingDirection == fromPiece.facingDirection) continue;

				var pieceStart = platformPiece.start + globalPos;
				var pieceEnd = platformPiece.end + globalPos;
				
				if (jumpRight && pieceStart.x > fromPos.x || !jumpRight && pieceStart.x < fromPos.x) continue;
				
				float jumpH = Mathf.Abs(fromPos.x - pieceStart.x);

				if (jumpH <= bestDistance)
				{
					float jumpToY = float.NaN;

					if (Utils.IS_BETWEEN(targetY, pieceStart.y, pieceEnd.y))
					{
						jumpToY = targetY;
					}
					else
					{
						bool startInRange = Utils.IS_BETWEEN(pieceStart.y, fromPos.y, targetY);
						bool endInRange = Utils.IS_BETWEEN(pieceEnd.y, fromPos.y, targetY);
						
						if (startInRange && endInRange)
						{
							jumpToY = jumpDown ? Mathf.Min(pieceStart.y, pieceEnd.y) : Mathf.Max(pieceStart.y, pieceEnd.y);
						}
						else if (startInRange)
						{
							jumpToY = pieceStart.y;
						}
						else if (endInRange)
						{
							jumpToY = pieceEnd.y;
						}
					}
					
					if (!float.IsNaN(jumpToY))
					{
						if (jumpH < bestDistance || jumpH == bestDistance && Mathf.Abs(fromPos.y - best.jumpToY) > Mathf.Abs(fromPos.y - jumpToY))
						{
							best.jumpToY = jumpToY;
							bestDistance = jumpH;
							best.piece = platformPiece;
							
							float distanceInPercent = Mathf.Abs((best.jumpToY - pieceStart.y) / (pieceEnd.y - pieceStart.y));
							best.coord = best.piece.startCoord * (1 - distanceInPercent) + best.piece.endCoord * distanceInPercent;
						}
					}
				}
			}
		}
		
		if (best.piece != null)
		{
			best.jumpToX = best.piece.start.x + best.piece.platform.platformObject.globalPos.x;
		}

		return best;
	}

	public RenleDex.TTAttachedPosition AttachmentForPosition(Vector2 pos)
	{
		// The defaults, platform null and coord -1, are returned when no piece is close enough.
		RenleDex.TTAttachedPosition result;
		result.platform = null;
		result.platformCoord = -1;

		foreach(PlatformObject platformObj in platforms)
		{
			var globalPos = (Vector2)platformObj.globalPos;
			var platformLocalPos = pos - globalPos;

			foreach(PlatformPiece platformPiece in platformObj.platform.pieces)
			{
				float perpDist;
				double platformLocalCoord;
				// Tolerance 0.6 in platform-local space; the first matching piece in add order
				// wins, not the closest.
				if (platformPiece.ValidPerpDistance(platformLocalPos, 0.6f, out perpDist, out platformLocalCoord) == false) continue;
					
				result.platform = platformObj;
				result.platformCoord = platformLocalCoord;
				
				return result;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Tests only upward-facing pieces, using the start x alone: a hit needs the piece's y between
	/// the two end points and startPos.x within the piece's x span. On a miss it returns null with
	/// coord 0.
	/// </summary>
	public PlatformPiece CheckObjectFallHit(Vector3 startPos, Vector3 endPos, out double coord)
	{
		foreach (PlatformObject platformObj in platforms)
		{
			var globalPos = platformObj.globalPos;
			
			foreach (PlatformPiece platformPiece in platformObj.platform.pieces)
			{
				if (platformPiece.facingDirection != TTDirection.TTUp) continue;
				
				Vector3 pieceStart = (Vector3)platformPiece.start + globalPos;
				Vector3 pieceEnd = (Vector3)platformPiece.end + globalPos;
					
				if (Utils.IS_BETWEEN(pieceStart.y, startPos.y, endPos.y)
					&& Utils.IS_BETWEEN(startPos.x, pieceStart.x, pieceEnd.x)
				)
				{
					float distanceInPercent = Mathf.Abs((startPos.x - pieceStart.x) / (pieceEnd.x - pieceStart.x));
					coord = platformPiece.startCoord * (1 - distanceInPercent) + platformPiece.endCoord * distanceInPercent;
					
					return platformPiece;
				}
				
			}
		}
		
		coord = 0;
		
		return null;
	}

}
