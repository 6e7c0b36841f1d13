using System.Globalization;
using RenleDex;

/// <summary>
/// Language helpers: the languages the options button cycles through (the columns of the terms
/// file), culture-aware casing and the localized set names.
/// </summary>
public static class TTLoc {
	public static string[] languageCodes = { "en", "ru", "ja" };

	public static CultureInfo GetCultureInfoForLanguageCode(string languageCode) {
		if (string.IsNullOrEmpty(languageCode)) {
			return CultureInfo.InvariantCulture;
		}
		try {
			return CultureInfo.GetCultureInfo(languageCode);
		} catch (CultureNotFoundException) {
			return CultureInfo.InvariantCulture;
		}
	}

	static CultureInfo CurrentCulture() {
		UIController ui = UIController.shared;
		return ui != null ? ui.GetCurrentCultureInfo() : CultureInfo.InvariantCulture;
	}

	public static string ToUpper(string text) {
		return string.IsNullOrEmpty(text) ? text : text.ToUpper(CurrentCulture());
	}

	/// <summary>
	/// Words already in capitals stay so, as the culture's title casing treats them as acronyms.
	/// </summary>
	public static string ToTitleCase(string text) {
		return string.IsNullOrEmpty(text) ? text : CurrentCulture().TextInfo.ToTitleCase(text);
	}

	public static string LocalizedDisplayNameForSet(TTSetID setID) {
		switch (setID) {
			case TTSetID.TTSetIDKitchen: return SL.SETS_KITCHEN;
			case TTSetID.TTSetIDLivingRoom: return SL.SETS_LIVINGROOM;
			case TTSetID.TTSetIDFitnessRoom: return SL.SETS_FITNESSROOM;
			case TTSetID.TTSetIDGarage: return SL.SETS_GARAGE;
			case TTSetID.TTSetIDGameRoom: return SL.SETS_GAMEROOM;
			case TTSetID.TTSetIDHalloween: return SL.HALLOWEEN;
			case TTSetID.TTSetIDChristmas: return SL.NEW_YEAR;
			case TTSetID.TTSetIDValentine: return SL.VALENTINE;
			case TTSetID.TTSetIdSummer: return SL.SUMMER;
			default: return string.Empty;
		}
	}
}
