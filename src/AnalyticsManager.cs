/*
 * Sends gameplay, store and purchase events to both Firebase Analytics and Unity Analytics, and
 * gives the user id to Crashlytics. Init must run first: it loads the data store, sets the user id
 * and subscribes a save handler to the app-might-quit event. Firebase setup waits in Update until
 * UIController.canUseFirebase is true. Most event methods catch and log exceptions so analytics
 * errors do not reach the caller. The special-button methods keep per-button counters in the
 * store, and LogSpecialButtonEvent sums those counters into each event.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Firebase.Analytics;
using RenleDex;
using Fabric.Crashlytics;
using UnityEngine.Purchasing;


public class AnalyticsManager : MonoBehaviour {

	AnalyticsDataStore dataStore; 
	/// <summary>
	/// Static, so it is shared by every instance and Firebase setup runs at most once per process.
	/// </summary>
	static bool didInitFirebase = false;
	
	public enum StoreOpenFrom {MainMenu, LevelScene, InGame}

	const string setLevelIdParameter = "SetLeveLId";
	
	//user properties
	RenleDex.GameMode lastStartedOldMode;
	/// <summary>
	/// Level and mode last sent as user properties, kept separately for new and repeat starts. The
	/// initial -1 never equals an id from non-negative indexes, because those ids are at least
	/// 1001, so the first start always sends the properties.
	/// </summary>
	RenleDex.GameMode lastStartedNewMode;
	long lastStartedOldLevel = -1;
	long lastStartedNewLevel = -1;

	public AnalyticsManager() {
	}
	
	public void Init() {
		dataStore = new AnalyticsDataStore();
		dataStore.Init();
		// dataStore.Init must come first because GetUserID reads the loaded model. GetUserID may
		// create a new id and save it.
		string _userId = dataStore.GetUserID();
		try {
			if (!string.IsNullOrEmpty(_userId)) {
				Crashlytics.SetUserIdentifier(_userId);
			}
			if (!string.IsNullOrEmpty(_userId)) {
				UnityEngine.Analytics.Analytics.SetUserId(_userId);
			}
			UnityEngine.Analytics.Analytics.CustomEvent("AppOpen");
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
		
		// Removed in OnDestroy, so a destroyed instance is not asked to save.
		TTEventManager.OnAppMightQuitLowPriority += OnAppMightQuitLowPriority;
	}

	void Update() {
		// Polls every frame. A non-null dataStore means Init has run. The flag is set even if
		// InitFirebase throws, so a failed attempt is not retried.
		if (!didInitFirebase && UIController.canUseFirebase && dataStore != null) {
			try {
				InitFirebase();
			} catch (Exception ex) {
				Debug.LogException(ex);
			}
			didInitFirebase = true;
		}
	}

	void InitFirebase() {
		string _userId = dataStore.GetUserID();
		if (!string.IsNullOrEmpty(_userId)) {
			FirebaseAnalytics.SetUserId(_userId);
		}
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
		
		// Version and build number are sent as user properties once, during Firebase setup.
		FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_VERSION, TTConfig.version);
		FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_BUILD_NUMBER, TTConfig.build.ToString());

		didInitFirebase = true;
	}

	void OnDestroy() {
		TTEventManager.OnAppMightQuitLowPriority -= OnAppMightQuitLowPriority;
	}
	
	/// <summary>
	/// Subscribed only by Init after dataStore is assigned, so dataStore is set here.
	/// </summary>
	void OnAppMightQuitLowPriority() {
		dataStore.Save();
	}

	public void DebugLogEvent() {
		FirebaseAnalytics.LogEvent("testEvent");
		UnityEngine.Analytics.Analytics.CustomEvent("testEvent");
	}

	/// <summary>
	/// Packs both indexes into one id, with a 1-based set in the thousands and a 1-based level
	/// below that. For example, set 0 and level 4 give 1005, and set 2 and level 11 give 3012.
	/// </summary>
	long GetSetLevelId(int setIndex, int levelIndex) {
		return (setIndex + 1) * 1000 + (levelIndex + 1);
	}

	public void TutorialBegin() {
		try {
			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	public void TutorialEnd() {
		try {
			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// The event is always logged. User properties are set only for sets below the special-event
	/// base index, and only when the level or mode differs from the last one sent.
	/// </summary>
	public void NewLevelStarted(int setIndex, int levelIndex, GameMode gameMode) {
		try {
			long _levelId = GetSetLevelId(setIndex, levelIndex);
			
			Firebase.Analytics.Parameter levelParameter = new Firebase.Analytics.Parameter(FBAConstants.PARAMETER_LEVEL, _levelId);
			string _eventId = gameMode == RenleDex.GameMode.Casual ? FBAConstants.EVENT_NEW_LS_CASUAL : FBAConstants.EVENT_NEW_LS_PUZZLE;
			FirebaseAnalytics.LogEvent(
						_eventId,
						levelParameter
					);

			if (setIndex < TTConfig.SPECIAL_EVENT_BASE_SET_INDEX) {
				if (_levelId != lastStartedNewLevel || gameMode != lastStartedNewMode) {
					FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_LS_NEW_LEVEL, _levelId.ToString());
					FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_LS_NEW_MODE, gameMode.ToString());
					lastStartedNewLevel = _levelId;
					lastStartedNewMode = gameMode;
				}
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// Same pattern as NewLevelStarted, with its own last-sent fields, so new and repeat starts do
	/// not reset each other's properties.
	/// </summary>
	public void OldLevelStarted(int setIndex, int levelIndex, GameMode gameMode, int prevScore, int prevStars) {
		try {
			long _levelId = GetSetLevelId(setIndex, levelIndex);
			
			Parameter levelParameter = new Parameter(FBAConstants.PARAMETER_LEVEL, _levelId);
			string _eventId = gameMode == RenleDex.GameMode.Casual ? FBAConstants.EVENT_REPEAT_LS_CASUAL : FBAConstants.EVENT_REPEAT_LS_PUZZLE;
			Parameter scoreParameter = new Parameter(FBAConstants.PARAMETER_SCORE, prevScore);
			Parameter starsParameter = new Parameter(FBAConstants.PARAMETER_STARS, prevStars);
			FirebaseAnalytics.LogEvent(
						_eventId,
						levelParameter,
						scoreParameter,
						starsParameter
					);

			if (setIndex < TTConfig.SPECIAL_EVENT_BASE_SET_INDEX) {
				if (_levelId != lastStartedOldLevel || gameMode != lastStartedOldMode) {
					FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_LS_OLD_LEVEL, _levelId.ToString());
					FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_LS_OLD_MODE, gameMode.ToString());
					lastStartedOldLevel = _levelId;
					lastStartedOldMode = gameMode;
				}
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}

	}

	public void HelmetUsed(int setIndex, int levelIndex, GameMode gameMode, int starsInLevel, bool isLevelAlreadyFinished, int prevStars, bool isPurchaseDriver) {
		try {
			long _levelId = GetSetLevelId(setIndex, levelIndex);
			
			string _eventId = FBAConstants.EVENT_HELMET_USED;
			
			// Stays 0 if the data store was never created.
			int _numIAPs = 0;
			if (dataStore != null) {
				_numIAPs = dataStore.numIAPs;
			}
			
			Parameter levelParameter = new Parameter(FBAConstants.PARAMETER_LEVEL, _levelId);
			Parameter starsInLevelParameter = new Parameter(FBAConstants.PARAMETER_STARS_IN_LEVEL, starsInLevel);
			// Firebase gets the booleans as strings, while the Unity dictionary below gets the raw
			// bool values.
			Parameter isRepeatLevelParameter = new Parameter(FBAConstants.PARAMETER_REPEAT_LEVEL, isLevelAlreadyFinished.ToString());
			Parameter starsParameter = new Parameter(FBAConstants.PARAMETER_STARS, prevStars);
			Parameter numIAPParameter = new Parameter(FBAConstants.PARAMETER_IAP, _numIAPs);
			Parameter purchaseDriverParameter = new Parameter(FBAConstants.PARAMETER_PURCHASE_DRIVER, isPurchaseDriver.ToString());

			FirebaseAnalytics.LogEvent(
						_eventId,
						levelParameter,
						starsInLevelParameter,
						isRepeatLevelParameter,
						starsParameter,
						numIAPParameter,
						purchaseDriverParameter
					);

			Dictionary<string, object> _b = new Dictionary<string, object>(5);
			_b[FBAConstants.PARAMETER_LEVEL] = _levelId;
			_b[FBAConstants.PARAMETER_STARS_IN_LEVEL] = starsInLevel;
			_b[FBAConstants.PARAMETER_REPEAT_LEVEL] = isLevelAlreadyFinished;
			_b[FBAConstants.PARAMETER_STARS] = prevStars;
			_b[FBAConstants.PARAMETER_IAP] = _numIAPs;
			_b[FBAConstants.PARAMETER_PURCHASE_DRIVER] = isPurchaseDriver;
			Analytics.CustomEvent(_eventId, _b);
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	public void StoreOpened(StoreOpenFrom openedFrom, int numOpens) {
		try {
			FirebaseAnalytics.LogEvent( 
			FBAConstants.EVENT_STORE_OPENED,
			new Parameter(FBAConstants.PARAMETER_ORIGIN, openedFrom.ToString())
			);
			
			// The caller supplies the open count and it is sent only to Firebase. Unity Analytics
			// receives just the origin.
			FirebaseAnalytics.SetUserProperty(FBAConstants.PROP_STORE_OPENS, numOpens.ToString());
			
			Analytics.CustomEvent(FBAConstants.EVENT_STORE_OPENED, new Dictionary<string,object> {
				{FBAConstants.PARAMETER_ORIGIN, openedFrom.ToString()}
			});
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	public void PurchaseButtonPressed(string productId) {
		try {
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventBeginCheckout,
				new Parameter(FirebaseAnalytics.ParameterItemId, productId)
			);
			
			Analytics.CustomEvent("BEGIN_CHECKOUT", new Dictionary<string,object> {
				{"PRODUCT_ID", productId}
			});
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	public void PurchaseComplete(IAPItem item) {
		try {
			// Without product metadata, nothing is logged and the purchase count is not changed.
			if (item.product == null || item.product.metadata == null) {
				return;
			}

			// The stored count is raised before logging, so the user property carries the new
			// total. For example, a third purchase sends "3". The count is written to disk on the
			// next Save.
			int _iapNum = 1;
			if (dataStore != null) {
				dataStore.numIAPs += 1;
				_iapNum = dataStore.numIAPs;
			}

			// Converts localizedPrice from decimal to double for the Firebase value parameter.
			double price = System.Convert.ToDouble(item.product.metadata.localizedPrice);
			
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventEcommercePurchase,
				new Parameter(FirebaseAnalytics.ParameterItemId, item.productId),
				new Parameter(FirebaseAnalytics.ParameterCurrency, item.product.metadata.isoCurrencyCode),
				new Parameter(FirebaseAnalytics.ParameterValue, price)
			);

			FirebaseAnalytics.SetUserProperty(FBAConstants.PARAMETER_IAP, _iapNum.ToString());
			
			Analytics.CustomEvent("PURCHASE_COMPLETE", new Dictionary<string,object> {
				{"PRODUCT_ID", item.productId}
			});
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	public void ProbableRestoreComplete(IAPItem item) {
		try {
			FirebaseAnalytics.LogEvent(
				FBAConstants.EVENT_PURCHASE_RESTORE,
				new Parameter(FirebaseAnalytics.ParameterItemId, item.productId)
			);
			
			Analytics.CustomEvent(FBAConstants.EVENT_PURCHASE_RESTORE, new Dictionary<string,object> {
				{"PRODUCT_ID", item.productId}
			});
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// Logs the same fail event as the non-cancel branch of PurchaseFailed, but with free-text
	/// reason from the caller instead of an enum name.
	/// </summary>
	public void PurchaseCouldntStart(string productId, string reason) {
		FirebaseAnalytics.LogEvent(
			FBAConstants.EVENT_PURCHASE_FAIL,
			new Parameter(FirebaseAnalytics.ParameterItemId, productId),
			new Parameter(FBAConstants.PARAMETER_FAIL_REASON, reason)
		);
		
		Analytics.CustomEvent(FBAConstants.EVENT_PURCHASE_FAIL, new Dictionary<string,object> {
			{"PRODUCT_ID", productId},
			{FBAConstants.PARAMETER_FAIL_REASON, reason}
		});
	}
	
	public void PurchaseFailed(string productId, PurchaseFailureReason reason) {
		try {
			// A purchase cancelled by the user is reported as remove-from-cart and purchase
			// cancel, not as a failure. Every other reason is logged as a failure with its enum
			// name.
			if (reason == PurchaseFailureReason.UserCancelled) {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventRemoveFromCart,
					new Parameter(FirebaseAnalytics.ParameterItemId, productId)
				);
				
				Analytics.CustomEvent("PURCHASE_CANCEL", new Dictionary<string,object> {
					{"PRODUCT_ID", productId}
				});
			} else {
				FirebaseAnalytics.LogEvent(
					FBAConstants.EVENT_PURCHASE_FAIL,
					new Parameter(FirebaseAnalytics.ParameterItemId, productId),
					new Parameter(FBAConstants.PARAMETER_FAIL_REASON, reason.ToString())
				);
				
				Analytics.CustomEvent(FBAConstants.EVENT_PURCHASE_FAIL, new Dictionary<string,object> {
					{"PRODUCT_ID", productId},
					{FBAConstants.PARAMETER_FAIL_REASON, reason.ToString()}
				});
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	public void NewsShown(string newsId) {
		try {
			Dictionary<string, object> _b = new Dictionary<string,object>();
			_b["NEWS_ID"] = newsId;
			Analytics.CustomEvent("NEWS_SHOWN", _b);
			
			Parameter newsIdParameter = new Parameter("NEWS_ID", newsId);
			FirebaseAnalytics.LogEvent(
						"NEWS_SHOWN",
						newsIdParameter
					);
		} catch (Exception ex) {
			Debug.LogException(ex);
		}	
	}

	public void GameEndSpecialButtonShown(SpecialButtonType buttonType, TTLevel endedLevel, int totalStars, int starsInLevel, int numHelmets, bool leftSide) {
		try {
			// Logs before incrementing, so the event's counts leave out this showing. The very
			// first showing reports TOTAL_SHOWN as 0.
			LogSpecialButtonEvent(FBAConstants.EVENT_SPECIAL_BUTTON_SHOWN, buttonType, endedLevel, totalStars, starsInLevel, numHelmets, leftSide);
			
			dataStore.GetButtonAnalyticsModel(buttonType.ToString()).IncrementShown();
		} catch (Exception ex) {
			Debug.LogException(ex);
		}	
	}
	
	public void GameEndSpecialButtonClicked(SpecialButtonType buttonType, TTLevel endedLevel, int totalStars, int starsInLevel, int numHelmets, bool leftSide) {
		try {
			// Only show counts go into the event. The click count is stored but not sent.
			LogSpecialButtonEvent(FBAConstants.EVENT_SPECIAL_BUTTON_CLICK, buttonType, endedLevel, totalStars, starsInLevel, numHelmets, leftSide);
			
			dataStore.GetButtonAnalyticsModel(buttonType.ToString()).IncrementClicked();
		} catch (Exception ex) {
			Debug.LogException(ex);
		}	
	}
	
	public void GameEndSpecialButtonFinalActionPerformed(SpecialButtonType buttonType, TTLevel endedLevel, int totalStars, int starsInLevel, int numHelmets, bool leftSide) {
		try {
			LogSpecialButtonEvent(FBAConstants.EVENT_SPECIAL_BUTTON_FINAL_ACTION, buttonType, endedLevel, totalStars, starsInLevel, numHelmets, leftSide);
			
			dataStore.GetButtonAnalyticsModel(buttonType.ToString()).IncrementFinalAction();
		} catch (Exception ex) {
			Debug.LogException(ex);
		}	
	}
	
	/// <summary>
	/// The per-type figures come from buttonType.ToString(), and the totals cover only keys in
	/// SpecialButtonTypes.specialButtonKeys. For example, two types shown 3 and 2 times give
	/// TOTAL_SHOWN 5. Looking up a key that has no entry creates a zeroed one, which is then saved.
	/// </summary>
	void LogSpecialButtonEvent(string eventKey, SpecialButtonType buttonType, TTLevel level, int totalStars, int starsInLevel, int numHelmets, bool leftSide) {
		AnalyticsDataModel.ButtonAnalyticsData currentButtonModel = dataStore.GetButtonAnalyticsModel(buttonType.ToString());
		long totalShownThisType = currentButtonModel.numShown;
		long totalShownThisTypeThisSession = currentButtonModel.numShownInThisSession;
		long totalShown = 0;
		long totalShownThisSession = 0;
		foreach (string _buttonKey in SpecialButtonTypes.specialButtonKeys) {
			currentButtonModel = dataStore.GetButtonAnalyticsModel(_buttonKey);
			totalShown += currentButtonModel.numShown;
			totalShownThisSession += currentButtonModel.numShownInThisSession;
		}

		// The level id comes from the level's parent set index and its own level index.
		long _levelId = GetSetLevelId(level.parentSet.setIndex, level.levelIndex);
		
		FirebaseAnalytics.LogEvent(
			eventKey,
			new Parameter("TOTAL_SHOWN", totalShown),
			new Parameter("TOTAL_SHOWN_THIS_TYPE", totalShownThisType),
			new Parameter("SHOWN_THIS_SESSION", totalShownThisSession),
			new Parameter("SHOWN_THIS_TYPE_SESSION", totalShownThisTypeThisSession),
			new Parameter(FBAConstants.PARAMETER_STARS, totalStars),
			new Parameter(FBAConstants.PARAMETER_STARS_IN_LEVEL, starsInLevel),
			new Parameter(FBAConstants.PARAMETER_LEVEL, _levelId),
			new Parameter(FBAConstants.PARAMETER_TYPE, buttonType.ToString()),
			new Parameter(FBAConstants.PARAMETER_HELMETS, numHelmets),
			new Parameter(FBAConstants.PARAMETER_PLACEMENT, leftSide == true ? "TOP_LEFT" : "TOP_RIGHT")
		);
		
		Dictionary<string, object> _b = new Dictionary<string,object>();
		_b["TOTAL_SHOWN"] = totalShown;
		_b["TOTAL_SHOWN_THIS_TYPE"] = totalShownThisType;
		_b["SHOWN_THIS_SESSION"] = totalShownThisSession;
		_b["SHOWN_THIS_TYPE_SESSION"] = totalShownThisTypeThisSession;
		_b[FBAConstants.PARAMETER_STARS] = totalStars;
		_b[FBAConstants.PARAMETER_STARS_IN_LEVEL] = starsInLevel;
		_b[FBAConstants.PARAMETER_LEVEL] = _levelId;
		_b[FBAConstants.PARAMETER_TYPE] = buttonType.ToString();
		_b[FBAConstants.PARAMETER_HELMETS] = numHelmets;
		_b[FBAConstants.PARAMETER_PLACEMENT] = leftSide == true ? "TOP_LEFT" : "TOP_RIGHT";
		Analytics.CustomEvent(eventKey, _b);
	}
}
