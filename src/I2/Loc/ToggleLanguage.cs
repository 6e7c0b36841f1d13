/*
 * Cycles the current language: three seconds after Start, and again after each switch, it moves to
 * the next listed language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class ToggleLanguage : MonoBehaviour {
		
		void Start ()
		{
			Invoke("test", 3);
		}

		void test()
		{
			List<string> Languages =LocalizationManager.GetAllLanguages(true);
			
			int idx = Languages.IndexOf ( LocalizationManager.CurrentLanguage);
			// An unlisted current language restarts at index 0; with 3 languages at index 2,
			// (2+1)%3 wraps to 0.
			if (idx<0)
				idx=0;
			else
				idx = (idx+1) % Languages.Count;
			LocalizationManager.CurrentLanguage = Languages[idx];
			
			Invoke("test", 3);
		}
	}
}
