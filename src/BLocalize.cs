/*
 * Keeps a TextMeshPro label showing the localized text for a term, refreshing it when the term is
 * set and on each language-change notification, with optional upper-casing and title-casing.
 */
using UnityEngine;
using I2.Loc;
using TMPro;
using RenleDex;

// Enhanced version of I2 Localization Localize script

public class BLocalize : MonoBehaviour 
{
	public	TextMeshPro		mTargetLabel;
	[TermsPopup]
	[SerializeField]
	string mTerm;

	public bool mToUpperCase;
	public bool mCapitalize;

	public string term
	{
		get{return mTerm;}
	}

	public void SetTerm(string newTerm)
	{
		mTerm = newTerm;
		UpdateLocalization();
	}

	void Awake()
	{
        UpdateLocalization();

		// Subscribe for language change notifications
		TTEventManager.OnLanguageChanged += OnLanguageChanged;
	}

	void OnDestroy()
	{
		// Unsubscribe for language change notifications
		TTEventManager.OnLanguageChanged -= OnLanguageChanged;
	}

	void OnLanguageChanged()
	{
		UpdateLocalization();
	}

	public string UpdateLocalization()
	{
		string result = null;

		// With no term or no label, nothing is written and null is returned. Upper-casing uses the
		// current culture, and title-casing then runs on that result when both flags are set.
		if (!string.IsNullOrEmpty (mTerm) && mTargetLabel != null)
		{
			result	=	SL.Get(mTerm);

			if (mToUpperCase && !string.IsNullOrEmpty (result))
			{
				result = result.ToUpper (UIController.shared.GetCurrentCultureInfo ());
			}

			if (mCapitalize)
			{
				result = TTLoc.ToTitleCase (result);
			}

			mTargetLabel.text = result;
		}

		return result;
	}

	void Reset()
	{
		mTargetLabel	=	GetComponent<TextMeshPro>();
	}
}
