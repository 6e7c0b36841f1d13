/*
 * Empty MonoBehaviour; it declares no fields or behaviour of its own.
 */
using UnityEngine;

public class Ball : MonoBehaviour {	
}
