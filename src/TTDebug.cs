/*
 * MonoBehaviour whose regions are empty, so it defines no members.
 */
using UnityEngine;

public class TTDebug : MonoBehaviour
{

	#region mono



	#endregion

	#region Custom debugs

	#endregion
}
