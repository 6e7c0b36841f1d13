/*
 * Lets code without its own MonoBehaviour start coroutines by creating one hidden host object on
 * first use, which is kept across scene loads in play mode.
 */
using System.Collections;
using UnityEngine;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static Coroutine Start(IEnumerator coroutine)
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Coroutiner");
				go.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();

				if (Application.isPlaying)
					Object.DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}
	}
}
