/*
 * Keeps a single UIParent alive across scene loads, destroying duplicates. It scales the object
 * uniformly by screen height over 1136, so a 2272-pixel-tall screen gets 2.
 */
using UnityEngine;

public class UIParent: MonoBehaviour {
	static UIParent _shared = null;
	
	public static UIParent shared {
		get {
			if (_shared == null) {
				_shared = (UIParent)FindObjectOfType(typeof(UIParent));
			}
			
			return _shared;
		}
	}
	
	void Awake () {
		if ((_shared != null) && (_shared != this)) {
			Destroy(gameObject);
		} else {
			_shared = shared;

			DontDestroyOnLoad(gameObject);

			float ratio = Screen.height/1136f;
			transform.localScale = new Vector3(ratio, ratio, 1);
		}
	}
}
