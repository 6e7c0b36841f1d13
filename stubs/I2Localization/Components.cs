// Stand-in for I2 Localization: its components, the term attribute and the localized string.
using UnityEngine;

namespace I2.Loc
{
	/// <summary>Marks a string field as a term name.</summary>
	public class TermsPopup : PropertyAttribute
	{
	}

	/// <summary>A term that reads as its translation in the current language.</summary>
	public struct LocalizedString
	{
		public string mTerm;

		public static implicit operator string(LocalizedString s)
		{
			return LocalizationManager.GetTermTranslation(s.mTerm);
		}

		public static implicit operator LocalizedString(string term)
		{
			return new LocalizedString { mTerm = term };
		}

		public override string ToString()
		{
			return this;
		}
	}

	/// <summary>The scene's language source; the terms themselves come from the terms file.</summary>
	public class LanguageSource : MonoBehaviour
	{
	}

	public class Localize : MonoBehaviour
	{
		/// <summary>The translation being applied, for callbacks that adjust it.</summary>
		public static string MainTranslation;
	}
}
