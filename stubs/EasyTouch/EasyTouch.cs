// Stand-in for EasyTouch: touch events raised each frame from the touches the host hands in.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	/// <summary>
	/// One finger (index 0). The host hands touches in through the static Host* calls; the enabled
	/// EasyTouch component in the scene turns them into events in its Update: On_TouchStart on the
	/// first frame, On_TouchDown on each later frame while held, On_TouchUp on release (plus
	/// On_SimpleTap after a short release without moving), On_Cancel if input is disabled while held.
	/// With no EasyTouch component nothing is raised.
	/// </summary>
	public class EasyTouch : MonoBehaviour
	{
		public delegate void TouchStartHandler(Gesture gesture);
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void TouchUpHandler(Gesture gesture);
		public delegate void TouchCancelHandler(Gesture gesture);
		public delegate void SimpleTapHandler(Gesture gesture);

		public static event TouchCancelHandler On_Cancel;
		public static event TouchStartHandler On_TouchStart;
		public static event TouchDownHandler On_TouchDown;
		public static event TouchUpHandler On_TouchUp;
		public static event SimpleTapHandler On_SimpleTap;

		/// <summary>Longest press, in seconds, and farthest move, in pixels, that still make a tap.</summary>
		const float TapMaxTime = 0.3f;
		const float TapMaxMove = 10f;
		const int SwipeFrames = 5;

		static EasyTouch instance;
		static bool enabledInput = true;
		static bool autoSelect = true;
		static bool autoUpdatePickedObject;
		static int pickableLayers = -1;
		static readonly List<Camera> extraCameras = new List<Camera>();

		// What the host has asked for.
		static bool hostBegin;
		static bool hostDown;
		static bool hostReleaseWhenDone;
		static Vector2 hostPosition;
		static GameObject hostPicked;
		static readonly Queue<Vector2> hostPath = new Queue<Vector2>();

		// The touch in progress.
		static bool touchActive;
		static bool touchMoved;
		static Gesture current;

		void Awake()
		{
			if (instance == null)
				instance = this;
		}

		/// <summary>The settings and any touch in progress go with the component (as they are its own in EasyTouch).</summary>
		void OnDestroy()
		{
			if (instance != this)
				return;
			instance = null;
			enabledInput = true;
			autoSelect = true;
			autoUpdatePickedObject = false;
			pickableLayers = -1;
			extraCameras.Clear();
			hostBegin = hostDown = hostReleaseWhenDone = touchActive = false;
			hostPicked = null;
			hostPath.Clear();
			current = null;
		}

		void Update()
		{
			if (instance == null)
				instance = this;
			if (instance != this)
				return;

			if (touchActive && !enabledInput)
			{
				touchActive = false;
				hostDown = false;
				hostPath.Clear();
				Raise(On_Cancel);
			}

			if (hostBegin)
			{
				hostBegin = false;
				if (enabledInput)
				{
					BeginTouch();
				}
				else
				{
					// Disabled input drops the touch: no event is raised for it.
					hostDown = false;
					hostPath.Clear();
				}
				return;
			}
			if (!touchActive)
				return;

			if (hostPath.Count > 0)
				MoveTo(hostPath.Dequeue());
			else if (hostReleaseWhenDone)
				hostDown = false;

			Gesture g = current;
			g.actionTime += Time.unscaledDeltaTime;
			g.deltaPosition = hostPosition - g.position;
			g.position = hostPosition;
			if (autoUpdatePickedObject && autoSelect)
				g.pickedObject = Pick(g.position);

			if (hostDown)
			{
				Raise(On_TouchDown);
				return;
			}
			touchActive = false;
			Raise(On_TouchUp);
			if (!touchMoved && g.actionTime <= TapMaxTime)
				Raise(On_SimpleTap);
		}

		static void BeginTouch()
		{
			touchActive = true;
			touchMoved = false;
			current = new Gesture
			{
				fingerIndex = 0,
				position = hostPosition,
				startPosition = hostPosition,
				pickedObject = hostPicked != null ? hostPicked : (autoSelect ? Pick(hostPosition) : null)
			};
			Raise(On_TouchStart);
		}

		static void MoveTo(Vector2 screenPosition)
		{
			hostPosition = screenPosition;
			if (current != null && (screenPosition - current.startPosition).magnitude > TapMaxMove)
				touchMoved = true;
			hostPicked = null;
		}

		static void Raise(TouchStartHandler h) { if (h != null) h(current); }
		static void Raise(TouchDownHandler h) { if (h != null) h(current); }
		static void Raise(TouchUpHandler h) { if (h != null) h(current); }
		static void Raise(TouchCancelHandler h) { if (h != null) h(current); }
		static void Raise(SimpleTapHandler h) { if (h != null) h(current); }

		/// <summary>
		/// The object whose 2D collider is under the screen position, nearest to the camera (smallest
		/// z) first, on the pickable layers only; the main camera is tried, then the added ones.
		/// </summary>
		static GameObject Pick(Vector2 screenPosition)
		{
			var cameras = new List<Camera>();
			if (Camera.main != null)
				cameras.Add(Camera.main);
			foreach (Camera cam in extraCameras)
			{
				if (cam != null && !cameras.Contains(cam))
					cameras.Add(cam);
			}
			foreach (Camera cam in cameras)
			{
				Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
				GameObject best = null;
				foreach (Collider2D col in Physics2D.OverlapPointAll(new Vector2(world.x, world.y)))
				{
					GameObject go = col.gameObject;
					if ((pickableLayers & (1 << go.layer)) == 0)
						continue;
					if (best == null || go.transform.position.z < best.transform.position.z)
						best = go;
				}
				if (best != null)
					return best;
			}
			return null;
		}

		static Vector2 ScreenPositionOf(GameObject go)
		{
			Camera cam = Camera.main;
			if (go == null || cam == null)
				return Vector2.zero;
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		#region Host API
		/// <summary>A finger goes down at a screen position (pixels); the picked object is found there.</summary>
		public static void HostTouchBegin(Vector2 screenPosition)
		{
			HostStart(screenPosition, null, false);
		}

		/// <summary>A finger goes down on the named object (at its screen position): it is the picked one.</summary>
		public static void HostTouchBegin(GameObject picked)
		{
			HostStart(ScreenPositionOf(picked), picked, false);
		}

		/// <summary>The held finger moves to a screen position.</summary>
		public static void HostTouchMove(Vector2 screenPosition)
		{
			hostPath.Clear();
			hostPath.Enqueue(screenPosition);
		}

		/// <summary>The held finger lifts.</summary>
		public static void HostTouchEnd()
		{
			hostReleaseWhenDone = true;
		}

		/// <summary>A tap: down on one frame, up on the next.</summary>
		public static void HostTap(Vector2 screenPosition)
		{
			HostStart(screenPosition, null, true);
		}

		/// <summary>A tap on the named object.</summary>
		public static void HostTap(GameObject picked)
		{
			HostStart(ScreenPositionOf(picked), picked, true);
		}

		/// <summary>A drag from one screen position to another over a few frames, then release.</summary>
		public static void HostSwipe(Vector2 from, Vector2 to)
		{
			HostStart(from, null, true);
			for (int i = 1; i <= SwipeFrames; i++)
				hostPath.Enqueue(from + (to - from) * ((float)i / SwipeFrames));
		}

		/// <summary>True while a touch handed in by the host has not yet been released by the frame loop.</summary>
		public static bool HostTouchPending()
		{
			return hostBegin || touchActive;
		}

		static void HostStart(Vector2 screenPosition, GameObject picked, bool releaseWhenDone)
		{
			hostPath.Clear();
			hostBegin = true;
			hostDown = true;
			hostReleaseWhenDone = releaseWhenDone;
			hostPosition = screenPosition;
			hostPicked = picked;
		}
		#endregion

		public static void SetEnabled(bool enable)
		{
			enabledInput = enable;
		}

		public static bool GetEnabled()
		{
			return enabledInput;
		}

		public static void SetEnableAutoSelect(bool enable)
		{
			autoSelect = enable;
		}

		/// <summary>True: a held touch's pickedObject follows the finger each frame.</summary>
		public static void SetAutoUpdatePickedObject(bool value)
		{
			autoUpdatePickedObject = value;
		}

		public static LayerMask Get3DPickableLayer()
		{
			return pickableLayers;
		}

		public static void Set3DPickableLayer(LayerMask mask)
		{
			pickableLayers = mask;
		}

		public static void AddCamera(Camera cam, bool guiCam = false)
		{
			if (cam != null && !extraCameras.Contains(cam))
				extraCameras.Add(cam);
		}

		public static void RemoveCamera(Camera cam)
		{
			extraCameras.Remove(cam);
		}

		/// <summary>
		/// The object under the finger now: the one the host named while the finger has not moved,
		/// else picked again at the finger's position.
		/// </summary>
		public static GameObject GetCurrentPickedObject(int fingerIndex, bool isTwoFinger = false)
		{
			if (current == null || fingerIndex != current.fingerIndex)
				return null;
			if (hostPicked != null)
				return hostPicked;
			return autoSelect ? Pick(current.position) : null;
		}
	}
}
