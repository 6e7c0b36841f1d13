/*
 * Holds audio clips assigned in the inspector for other components to read, with no behaviour of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TTAudioClips : MonoBehaviour
{
    public AudioClip stackedCheese;
    public AudioClip timedCheeseRot;
    public AudioClip collectBadCheese;
    public AudioClip portalEnter;
    public AudioClip portalExit;
    public AudioClip buttonSound;
}
