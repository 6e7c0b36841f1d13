using UnityEngine;

namespace I2.Loc
{
	public class Example_LocalizedString : MonoBehaviour
	{
		public LocalizedString _MyLocalizedString;
		public string _NormalString;

		[TermsPopup]
		public string _StringWithTermPopup;

        /// <summary>
        /// Assigning a plain string works because LocalizedString converts from string.
        /// </summary>
        void Start ()
		{
			// Here we set the term we want the label to show
			// Can be done entirely in the inspector by assigning "Term1" to the _MyLocalizedString.mTerm
			_MyLocalizedString = "Term1";

			// We can force the current translation, like this
			Debug.Log(_MyLocalizedString);

			// This will change the translation to "Term2"
			_MyLocalizedString = "Term2";

			// Reading it as a string uses LocalizedString's conversion to string.
			string s = _MyLocalizedString;
			Debug.Log(s);
		}
	}
}
