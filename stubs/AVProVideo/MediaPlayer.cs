// Stand-in for AVPro Video: a player that decodes nothing and reports an error, so the game goes on.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// There is no video to open: on the frame after Start (when every listener added in a Start
	/// is in place) the player raises its Events with EventType.Error and ErrorCode.LoadFailed.
	/// </summary>
	public class MediaPlayer : MonoBehaviour
	{
		readonly MediaPlayerEvent events = new MediaPlayerEvent();
		int framesUntilError = -1;

		public MediaPlayerEvent Events
		{
			get { return events; }
		}

		void Start()
		{
			framesUntilError = 2;
		}

		void Update()
		{
			if (framesUntilError > 0 && --framesUntilError == 0)
			{
				Debug.Log("AVPro Video: no video decoder here, reporting an error");
				events.Invoke(this, MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
			}
		}

		public void Pause()
		{
		}

		public void Stop()
		{
			framesUntilError = -1;
		}
	}

	public class MediaPlayerEvent : UnityEngine.Events.UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
	{
		public enum EventType
		{
			Started,
			FirstFrameReady,
			FinishedPlaying,
			Error
		}
	}

	public enum ErrorCode
	{
		LoadFailed
	}

	/// <summary>Draws the player's picture in Unity's immediate GUI; nothing is drawn here.</summary>
	public class DisplayIMGUI : MonoBehaviour
	{
		public Color _color = Color.white;
	}
}
