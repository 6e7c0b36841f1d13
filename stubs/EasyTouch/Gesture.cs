// Stand-in for EasyTouch: the finger and gesture data handed to the touch events.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class BaseFinger
	{
		public int fingerIndex;
		/// <summary>Screen position in pixels, now and where the touch began.</summary>
		public Vector2 position;
		public Vector2 startPosition;
		public Vector2 deltaPosition;
		/// <summary>Seconds since the touch began.</summary>
		public float actionTime;
		/// <summary>The object picked when the touch began.</summary>
		public GameObject pickedObject;
	}

	public class Gesture : BaseFinger
	{
		/// <summary>The touch position in the world, z units in front of the main camera.</summary>
		public Vector3 GetTouchToWorldPoint(float z)
		{
			Camera cam = Camera.main;
			if (cam == null)
				return new Vector3(position.x, position.y, z);
			return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
		}

		/// <summary>The object under the finger now, picked again at its current position.</summary>
		public GameObject GetCurrentPickedObject(bool isTwoFinger = false)
		{
			return EasyTouch.GetCurrentPickedObject(fingerIndex, isTwoFinger);
		}
	}
}
