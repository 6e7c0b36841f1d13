/*
 * Opens outside pages (store listings, social pages, a shirt shop, the Android share sheet) and
 * decides when to show the rate-us prompt. Facebook and Twitter are launched through the
 * AppLauncher plugin, using the name of the scene's AppLauncherCallback object. The plugin answers
 * through OnAppLaunchSuccess or OnAppLaunchFail, and on failure the web link stored beforehand is
 * opened instead. Rate-us state is loaded in Start, and each property setter writes it to
 * LocalSaveManager. Assigning a backing field directly, as InitSavedParameters does, skips that
 * save.
 */
using System;
using UnityEngine;
using RenleDex;

public class LinkManager : MonoBehaviour
{
    string callbackName;
    /// <summary>
    /// Web fallback for the launch in progress; it is set before launching and cleared by either
    /// launch callback.
    /// </summary>
    string linkToOpenIfAppLaunchFail;
    
    // rate us prompt
    bool _neverRateUsShowAgain;
    int _numLevelCompletesBeforeNextPopUp;
    DateTime _lastRateUsPromptDate;

    bool neverShowRateUsAgain
    {
        get
        {
            return _neverRateUsShowAgain;
        }

        set
        {
            _neverRateUsShowAgain = value;
            LocalSaveManager.SetBool(GDConstants.kNoMoreRateUsPrompts, value);
        }
    }

    int numLevelCompletesBeforeNextPopUp
    {
        get
        {
            return _numLevelCompletesBeforeNextPopUp;
        }

        set
        {
            _numLevelCompletesBeforeNextPopUp = value;
            LocalSaveManager.SetInt(GDConstants.kLevelCompletesBeforeNextPopUp, value);
        }
    }

    DateTime lastRateUsPromptDate
    {
        get
        {
            return _lastRateUsPromptDate;
        }

        set
        {
            _lastRateUsPromptDate = value;
            // Saved as the ToBinary long in string form, which InitSavedParameters parses back
            // with DateTime.FromBinary.
            LocalSaveManager.SetString(GDConstants.kLastRatePopUpTimeKey, _lastRateUsPromptDate.ToBinary().ToString());
        }
    }

    void InitSavedParameters()
    {
        _neverRateUsShowAgain = LocalSaveManager.GetBool(GDConstants.kNoMoreRateUsPrompts, false);
        // Defaults: prompts allowed, 15 level completes before the first prompt, and
        // DateTime.MinValue when no time is stored or it fails to parse, so the 24-hour check
        // passes at once.
        _numLevelCompletesBeforeNextPopUp = LocalSaveManager.GetInt(GDConstants.kLevelCompletesBeforeNextPopUp, 15);
        

        string str = LocalSaveManager.GetString(GDConstants.kLastRatePopUpTimeKey);
        long binary;

        if (long.TryParse(str, out binary))
        {
            _lastRateUsPromptDate = DateTime.FromBinary(binary);
        }
        else
        {
            _lastRateUsPromptDate = DateTime.MinValue;
        }
    }

    public void Start()
    {
        InitSavedParameters();

        // find the AppLauncher callback object in the scene
        AppLauncherCallback appCallback = GameObject.FindObjectOfType<AppLauncherCallback>();
        // Without a callback object, callbackName stays null and the Facebook and Twitter openers
        // go straight to the web link.
        if (appCallback != null)
        {
            callbackName = appCallback.gameObject.name;
        }
        else
        {
            Debug.LogWarning("Can't find AppLauncherCallback in the scene");
        }
    }

    // message from UnityMessageManager when the app launch succeeds
    public void OnAppLaunchSuccess(string message)
    {
        linkToOpenIfAppLaunchFail = null;
    }

    // message from UnityMessageManager when the app launch fails
    public void OnAppLaunchFail(string message)
    {
        // Null when no launch is pending or after a success, so a stray failure message opens
        // nothing.
        if (linkToOpenIfAppLaunchFail != null)
        {
            Application.OpenURL(linkToOpenIfAppLaunchFail);
        }

        linkToOpenIfAppLaunchFail = null;
    }

    // GOOGLE PLAY
    public void OpenMoreGamesLink()
    {
        if (TTConfig.storeType == StoreType.GooglePlay)
        {
            Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
        }
        else if (TTConfig.storeType == StoreType.Amazon)
        {
            Application.OpenURL("http://www.ixtefen.example/games/");
        }
		else if (TTConfig.storeType == StoreType.Apple)
		{
		}
    }

    public void OpenFacebookPage()
    {
        // Set before launching so that the failure callback, or the direct call below, has a link
        // to open.
        linkToOpenIfAppLaunchFail = "https://www.facebook.com/RenleDexGame/";
        if (callbackName != null)
        {
            AppLauncherPlugin.AppLauncher.LaunchFacebookApp("YOUR_FACEBOOK_PAGE_ID", AppLauncherPlugin.FacebookProfileType.PAGE, callbackName);
        }
        else
        {
            OnAppLaunchFail("callbackName is null");
        }
    }

    public void OpenTwitterPage()
    {
        linkToOpenIfAppLaunchFail = "https://twitter.com/duellogames";
        if (callbackName != null)
        {
            AppLauncherPlugin.AppLauncher.LaunchTwitter("duellogames", callbackName);
        }
        else
        {
            OnAppLaunchFail("callbackName is null");
        }
    }

    // link to the latest app in this bundle
    public void OpenRateUsLink()
    {
        // Uses the store app's own URI scheme rather than a web page.
        if (TTConfig.storeType == StoreType.GooglePlay)
        {
            Application.OpenURL("market://details?id=com.duellogames.RenleDex_Android");
        }
        else if (TTConfig.storeType == StoreType.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=com.duellogames.RenleDex_Amazon");
        }
		else if (TTConfig.storeType == StoreType.Apple)
		{
		}
    }

    /// <summary>
    /// Each level complete counts the saved counter down, even with fewer than 3 cheese, and the
    /// counter can go below zero. The prompt is only considered on a 3-cheese result once the
    /// counter is at or below zero. For example, from the default 15, the 15th complete brings it
    /// to 0. The test flag skips counting and shows the prompt every time.
    /// </summary>
    public void LevelCompleteCanShowReviewPopUp(int numCheese)
    {
        if (TTConfig.TEST_RATE_US) // for testing
        {
            ForceShowRateUsPopUp();
        }
        else
        {
            numLevelCompletesBeforeNextPopUp--;

            if (numCheese >= 3 && numLevelCompletesBeforeNextPopUp <= 0) // only count as a review after they get 3 cheese
            {
                CanShowOldReviewPopUp();
            }
        }
    }

    void CanShowOldReviewPopUp()
    {
        // for now, we will only show the pop up if there is lots of time between last pop up.
        if (!_neverRateUsShowAgain && _numLevelCompletesBeforeNextPopUp <= 0)
        {
            // Needs more than 24 hours in UTC since the last prompt. If not, nothing changes, and
            // because the counter stays at or below zero, the next 3-cheese complete tries again.
            if ((DateTime.UtcNow - lastRateUsPromptDate).TotalHours > 24)
            {
                ForceShowRateUsPopUp();
            }
        }
    }

    public void ForceShowRateUsPopUp()
    {
        // Resets the countdown to 6 and stamps the time before showing, whatever the answer. The
        // next automatic prompt therefore needs 6 more completes and 24 hours.
        numLevelCompletesBeforeNextPopUp = 6;
        lastRateUsPromptDate = DateTime.UtcNow;
        // Game time is frozen while the alert is up. The old scale is restored in the response
        // callback, or at once if the alert can't be shown or throws.
        float prevTimeScale = Time.timeScale;

        try
        {
            string title = string.Format(SL.APPIRATER_TITLE, "RenleDex");

            Time.timeScale = 0;

			bool success = TTPluginHelper.Instance.ShowAlert(title, SL.APPIRATER_MESSAGE, SL.APPIRATER_YES,
				SL.APPIRATER_LATER, SL.APPIRATER_NO, (TTPluginHelper.UserPromptResponse response) => {
					if (response == TTPluginHelper.UserPromptResponse.Accept)
					{
						OpenRateUsLink();
					}
					else if (response == TTPluginHelper.UserPromptResponse.Neutral)
					{
						// maybe later, that's ok
					}
					else if (response == TTPluginHelper.UserPromptResponse.Reject)
					{
						// Saved through the property, so CanShowOldReviewPopUp never prompts
						// again; ForceShowRateUsPopUp itself does not check this flag.
						neverShowRateUsAgain = true;
					}

					Time.timeScale = prevTimeScale;
				});

			if (!success)
			{
				Time.timeScale = prevTimeScale;
			}
        }
        catch (Exception exc)
        {
            Time.timeScale = prevTimeScale;
            Debug.LogException(exc);
        }
    }
	
	public void PrintRateUsDebugInfo()
	{
		Debug.Log(">>> Minutes till next popup: " + (DateTime.UtcNow - lastRateUsPromptDate).TotalMinutes);
		Debug.Log(">>> Never show rate us prompt: " + neverShowRateUsAgain);
		Debug.Log(">>> Num level completes before next popup: " + numLevelCompletesBeforeNextPopUp);
	}
	
    public void OpenTshirtLink()
    {
        Application.OpenURL("https://www.amazon.com/s/ref=w_bl_sl_s_ap_web_7141123011?ie=UTF8&node=7141123011&field-brandtextbin=Ixtefen+Games");
    }

    public bool HasValidTshirtLink()
    {
        // True on the Amazon store, or on any store when the config forces the link on.
        if (TTConfig.FORCE_USE_AMAZON_TSHIRT_LINK)
        {
            return true;
        }

        return (TTConfig.storeType == StoreType.Amazon);
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent with a plain-text subject and store link, wraps it in a
    /// chooser, and starts it from Unity's current activity through the Android JNI bridge.
    /// </summary>
    public void OpenShareDialog()
    {
        string subject = "RenleDex";
        string message = "https://play.google.com/store/apps/details?id=com.duellogames.RenleDex_Android";

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }
}
