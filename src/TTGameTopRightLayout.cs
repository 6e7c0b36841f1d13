/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using RenleDex.Levels;
using UnityEngine;
using UnityEngine.UI;

public class TTGameTopRightLayout : MonoBehaviour {
}
