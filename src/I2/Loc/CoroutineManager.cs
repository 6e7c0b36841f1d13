/*
 * The pInstance getter creates a hidden host object named GoogleTranslation on first access, or
 * whenever the host has been destroyed, and returns the same instance after that.
 */
using UnityEngine;

namespace I2.Loc
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static CoroutineManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject("GoogleTranslation");
					go.hideFlags |= HideFlags.HideAndDontSave;
					mInstance = go.AddComponent<CoroutineManager>();
				}
				return mInstance;
			}
		}
	}
}
