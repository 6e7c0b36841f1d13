/*
 * Raises parameterless notifications: PlayerMoveWillStart and LevelWillStart each invoke their
 * matching event only when at least one handler is subscribed.
 */
using UnityEngine;

public class GameEventManager : MonoBehaviour
{
	public delegate void GameEventNotification();
	
	public event GameEventNotification OnPlayerMoveWillStart;
	public event GameEventNotification OnLevelWillStart;
	public event GameEventNotification OnGamePause;
	public event GameEventNotification OnGameResume;
	
	
	
	public void PlayerMoveWillStart()
	{
		if (OnPlayerMoveWillStart != null) OnPlayerMoveWillStart();
	}
	
	public void LevelWillStart()
	{
		if (OnLevelWillStart != null) OnLevelWillStart();
	}	
}
