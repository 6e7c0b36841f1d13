using UnityEngine;

/// <summary>
/// Screen facts read once from Screen and the main camera. The game is landscape and laid out for
/// a 3:2 screen 6.4 units high; reading any value before InitDeviceData initialises it first.
/// </summary>
public static class Device {
	// Width over height below this is a tablet-like (4:3) screen, above the other a notched phone.
	const float hdMaxAspect = 1.45f;
	const float iPhoneXMinAspect = 2.1f;
	const float defaultOrthographicSize = 3.2f;
	const float defaultDpi = 160f;

	static bool initialized;
	static Vector2 _orthoScreenSize;
	static bool _hdMode;
	static bool _iPhoneX;

	/// <summary>
	/// Large texture animations are only skipped on low end devices, which this build does not detect.
	/// </summary>
	public static bool supportsLargeCompressedAnimations = true;

	public static void InitDeviceData() {
		Camera cam = Camera.main;
		float orthoHeight = 2f * (cam != null ? cam.orthographicSize : defaultOrthographicSize);
		float aspect = (float)Screen.width / Screen.height;
		_orthoScreenSize = new Vector2(orthoHeight * aspect, orthoHeight);
		_hdMode = aspect < hdMaxAspect;
		_iPhoneX = aspect > iPhoneXMinAspect;
		initialized = true;
	}

	static void InitIfNeeded() {
		if (!initialized) {
			InitDeviceData();
		}
	}

	public static Vector2 orthoScreenSize { get { InitIfNeeded(); return _orthoScreenSize; } }
	public static float orthoScreenWidth { get { return orthoScreenSize.x; } }
	public static float orthoScreenHeight { get { return orthoScreenSize.y; } }
	public static bool HD_MODE { get { InitIfNeeded(); return _hdMode; } }

	public static bool IsIPhoneX() {
		InitIfNeeded();
		return _iPhoneX;
	}

	// Safe-area insets in world units: 44 of 812 points on each side and 21 of 375 at the bottom
	// of a landscape notched screen; 0 elsewhere.
	public static float leftInset { get { return IsIPhoneX() ? orthoScreenWidth * 44f / 812f : 0f; } }
	public static float rightInset { get { return leftInset; } }
	public static float bottomInset { get { return IsIPhoneX() ? orthoScreenHeight * 21f / 375f : 0f; } }

	/// <summary>
	/// Width and height of the screen in inches, from the reported dpi (160 when it is unknown).
	/// </summary>
	public static Vector2 GetEstimatedSizeInInches() {
		float dpi = Screen.dpi > 0 ? Screen.dpi : defaultDpi;
		return new Vector2(Screen.width / dpi, Screen.height / dpi);
	}
}
