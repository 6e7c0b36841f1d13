/*
 * Keeps this frame's GameObject alive across scene loads, starting from Start.
 */
using UnityEngine;

public class iPhoneXFrame : MonoBehaviour {

    void Start () {

        DontDestroyOnLoad(this.gameObject);
	}
}
