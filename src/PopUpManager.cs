/*
 * Creates pop-ups from prefabs and tracks the one currently shown, so back presses can be routed
 * to it. Each Show method instantiates a prefab, initialises its pop-up component with the
 * caller's data and callbacks, and registers it through ShowPopUp; the pop-up calls WillDismiss to
 * clear the slot. Update turns the Escape key into a debounced back press.
 */
using UnityEngine;
using RenleDex;

public class PopUpManager : MonoBehaviour
{
	[Header("Editor Links")]
	public GameObject puzzleModeLockedPopUpPrefab;
	public GameObject puzzleModeUnlockedPopUpPrefab;
	public GameObject casualPuzzleInfoPopUpPrefab;
	public GameObject pausePopUpPrefab;
	public GameObject confirmationPopUpPrefab;
	public GameObject infoPopUpPrefab;
	public GameObject buySetUnlockPopUpPrefab;
	public GameObject helmetRewardPopUpPrefab;
	public GameObject wrongJumpPopUpPrefab;
	public GameObject tshirtPopUpPrefab;
	public GameObject adPopUpPrefab;
	
	/// <summary>
	/// The one tracked pop-up, or null when none is shown.
	/// </summary>
	public TTPopUp currentPopUp;
	
	public static float delayForSecondPopUpFromFirstDismiss = 0.6f;
	
	private void ShowPopUp(TTPopUp popup)
	{
		// Only logs; the new pop-up still replaces the tracked one.
		if (currentPopUp != null && popup != null)
		{
			Debug.LogError("ShowPopUp called when currentPopUp non-null: " + popup.gameObject.name);
		}

		currentPopUp = popup;
	}
	
	public void WillDismiss(TTPopUp popup)
	{
		// Only the tracked pop-up clears the slot, so dismissing a replaced older one does not
		// drop the newer one.
		if (popup == currentPopUp)
		{
			currentPopUp = null;
		}
	}

	/// <summary>
	/// MinValue makes the first press always pass the debounce.
	/// </summary>
	System.DateTime utcLastBackButtonTime = System.DateTime.MinValue;
	
	public void AndroidBackButtonPressed()
	{
		// Work around double back button issue
		
		var utcNow = System.DateTime.UtcNow;
		// Presses within 0.75 s of the last accepted one are dropped without updating the time:
		// presses at 0, 0.5 and 0.8 s accept the first and third.
		if ((utcNow - utcLastBackButtonTime).TotalSeconds < 0.75) return;
		utcLastBackButtonTime = utcNow;
		
		if (currentPopUp != null)
		{
			currentPopUp.AndroidBackButtonPressed();
		}
		else
		{
			TTEventManager.AndroidBackButtonPressedWithNoPopUp();
		}
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AndroidBackButtonPressed();
		}
	}
	
	/// <summary>
	/// The prefab must carry a TTPopUp component; the end callback may be null.
	/// </summary>
	private TTPopUp ShowPopUpFromPrefab(GameObject prefab, System.Action<int> endCallback = null)
	{
		var newPopUpObj = Instantiate(prefab);
		
		var popup = newPopUpObj.GetComponent<TTPopUp>();
		popup.Init(endCallback);
		
		ShowPopUp(popup);
		
		return popup;
	}
	
	public void ShowPuzzleModeLockedPopUp()
	{
		ShowPopUpFromPrefab(this.puzzleModeLockedPopUpPrefab);
	}
	
	public void ShowCasualPuzzleInfoPopUp(System.Action<int> endCallback = null)
	{
		ShowPopUpFromPrefab(this.casualPuzzleInfoPopUpPrefab, endCallback);
	}
	
	public void ShowPausePopUp(System.Action<int> endCallback)
	{
		ShowPopUpFromPrefab(this.pausePopUpPrefab, endCallback);
	}
	
	public void ShowHelmetRewardPopUp(int numHelmets, System.Action helmetAnimationEndCallback, HelmetButton targetButton)
	{
		var newPopUpObj = Instantiate(this.helmetRewardPopUpPrefab);
		var popup = newPopUpObj.GetComponent<HelmetRewardPopUp>();
		popup.Init(numHelmets, helmetAnimationEndCallback, targetButton);
		this.ShowPopUp(popup);		
	}
	
	public void ShowConfirmationPopUp(string title, string text, System.Action<bool> buttonPressResponse, System.Action<int> endCallback = null)
	{
		var newPopUpObj = Instantiate(this.confirmationPopUpPrefab);
		var popup = newPopUpObj.GetComponent<ConfirmationPopUp>();
		popup.Init(title, text, buttonPressResponse, endCallback);
		this.ShowPopUp(popup);
		
	}
	
	public void ShowInfoPopUp(string title, string text, System.Action<int> endCallback) 
	{
		var newPopUpObj = Instantiate(this.infoPopUpPrefab);
		// The info pop-up reuses ConfirmationPopUp with no button response.
		var popup = newPopUpObj.GetComponent<ConfirmationPopUp>();
		popup.Init(title, text, null, endCallback);
		this.ShowPopUp(popup);
	}
	
	public void PuzzleModeUnlockedPopUp(System.Action<int> endCallback)
	{
		ShowPopUpFromPrefab(this.puzzleModeUnlockedPopUpPrefab, endCallback);
	}
	
	public void ShowPurchaseUnlockPopUpForSet(System.Action<int> endCallback, TTSet forSet)
	{
		var newPopUpObj = Instantiate(this.buySetUnlockPopUpPrefab);
		var popup = newPopUpObj.GetComponent<BuySetUnlockPopUp>();
		popup.Init(endCallback, forSet);
		this.ShowPopUp(popup);
	}
	
	public void ShowWrongJumpPopUp(System.Action<int> endCallback)
	{
		ShowPopUpFromPrefab(this.wrongJumpPopUpPrefab, endCallback);
	}
	
	public void ShowCloudAfterResetPopUp()
	{
		ShowInfoPopUp(SL.OPTIONS_RESET_GAME_SUCCESSFUL, SL.OPTIONS_RESET_GAME_ICLOUD, null);
	}
	
	public void ShowTshirtPopUp(System.Action<int> endCallback)
	{
		ShowPopUpFromPrefab(this.tshirtPopUpPrefab, endCallback);
	}
	
	public bool ShowNewsPopUpIfPossible(NewsManager.NewsItem newsItem)
	{
		// Shown only when no pop-up is tracked; otherwise nothing is queued and false is returned.
		if (currentPopUp == null)
		{
			var newPopUpObj = Instantiate(this.adPopUpPrefab);
			var popup = newPopUpObj.GetComponent<AdPopUp>();
			popup.Init(newsItem);
			this.ShowPopUp(popup);
			return true;
		}
		
		return false;
	}

	public void ShowErrorPopUp(string title, string text)
	{
		// Only logs the title and text; no pop-up is shown.
		Debug.Log("ErrorTitle: " + title + ", text: " + text);
	}
}
