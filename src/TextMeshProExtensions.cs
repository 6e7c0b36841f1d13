using TMPro;

public static class TextMeshProExtensions {
	/// <summary>
	/// Gives the label the font of the current language (UIController.currentFontAsset) when it
	/// shows one of the language fonts, so labels with a font of their own keep it; force changes
	/// any label. Nothing changes while the language has no font asset.
	/// </summary>
	public static void TTConsiderLanguageFontChange(this TextMeshPro label, bool force = false) {
		UIController ui = UIController.shared;
		TMP_FontAsset font = ui.currentFontAsset;
		if (font == null || label.font == font) {
			return;
		}
		if (force || label.font == null || label.font == ui.mainFontAsset || label.font == ui.russianFontAsset || label.font == ui.japaneseFontAsset) {
			label.font = font;
		}
	}
}
