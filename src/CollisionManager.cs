/*
 * Tracks which pairs of game objects are touching. Current contacts go in collisions and ended
 * ones in endedCollisions, and a pair moves between the two lists as it starts and ends. While
 * locked, reports are queued instead of applied, so both public lists stay unchanged until Unlock
 * replays every queued start and then every queued end. A pair matches in either order, and these
 * methods add a pair to a list only if it is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using RenleDex;

public class CollisionManager : MonoBehaviour
{
	private bool locked;
	
	public List<TTCollision> collisions = new List<TTCollision>(2);
	public List<TTCollision> endedCollisions = new List<TTCollision>(2);
	
	private List<TTCollision> collisionsToStart = new List<TTCollision>(2);
	private List<TTCollision> collisionsToEnd = new List<TTCollision>(2);
	
	public void Lock()
	{
		locked = true;
	}
	
	public void Unlock()
	{
		locked = false;
		
		ProcessQueues();
	}
	
	int IndexOfCollision(List<TTCollision> colList, TTCollision col)
	{
		var count = colList.Count;
		for(int i=0; i<count; i++)
		{
			TTCollision c = colList[i];
			// Order-insensitive match: (A,B) equals (B,A). Tags are not compared, so an entry
			// already stored keeps its original tags.
			if ((c.objectA == col.objectA && c.objectB == col.objectB) || (c.objectA == col.objectB && c.objectB == col.objectA))
				return i;
		}
		return -1;
	}
	
	void ProcessCollisionStarted(TTCollision newCol)
	{
		int index = IndexOfCollision(collisions, newCol);
		if (index < 0)
			collisions.Add(newCol);
		
		// See if this is in ended collisions, and remove if so
		index = IndexOfCollision(endedCollisions, newCol);
		if (index >= 0)
			endedCollisions.RemoveAt(index);
	}
	
	void ProcessCollisionEnded(TTCollision rmCol)
	{
		// See if this is not in ended collisions, and add if not
		int index = IndexOfCollision(endedCollisions, rmCol);
		if (index < 0)
			endedCollisions.Add(rmCol);
		
		// Remove from collisions array
		index = IndexOfCollision(collisions, rmCol);
		if (index >= 0)
			collisions.RemoveAt(index);
	}
	
	public void CollisionStarted(TTGameObject A, TTGameObject B, int tagA, int tagB)
	{
		var newCol = new TTCollision(A, B, tagA, tagB);
		
		if(!locked)
		{
			ProcessCollisionStarted(newCol);
		}
		else
		{
			collisionsToStart.Add(newCol);
		}
	}
	
	public void CollisionEnded(TTGameObject A, TTGameObject B, int tagA, int tagB)
	{
		var newCol = new TTCollision(A, B, tagA, tagB);
		if(!locked)
		{
			ProcessCollisionEnded(newCol);
		}
		else
		{
			collisionsToEnd.Add(newCol);
		}
	}
	
	void ProcessQueues()
	{
		// Starts are replayed before ends. A pair queued as started and then ended while locked
		// therefore finishes in endedCollisions only.
		int countToStartCols = collisionsToStart.Count;
		if(countToStartCols > 0)
		{
			for(int i=0; i<countToStartCols; i++)
			{
				ProcessCollisionStarted(collisionsToStart[i]);
			}
			collisionsToStart.Clear();
		}
		
		int countToEndCols = collisionsToEnd.Count;
		if(countToEndCols > 0)
		{
			for(int i=0; i<countToEndCols; i++)
			{
				ProcessCollisionEnded(collisionsToEnd[i]);
			}
			collisionsToEnd.Clear();
		}
	}
}
