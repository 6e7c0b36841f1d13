/*
 * Declares ResourceManager, a MonoBehaviour component with no members.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	
}
