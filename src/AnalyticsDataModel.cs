/*
 * Stores the analytics state that is kept between runs: per-key button counters, a user id and a
 * purchase count. It converts that state to and from a nested string-keyed dictionary. Init
 * rebuilds the state from such a dictionary, and GetDSORepresentation produces one for saving. The
 * per-session show count is never written out, so it restarts at zero whenever an entry is created
 * or loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsDataModel {
	private const string kButtonAnalyticsDatas = "buttonAnalyticsDatas";
	/// <summary>
	/// Keyed by button key strings. Entries are added on load or on first lookup and are never
	/// removed.
	/// </summary>
	private Dictionary<string, ButtonAnalyticsData> buttonDatas = new Dictionary<string, ButtonAnalyticsData>();
	
	private string userID = string.Empty;
	private const string kUserIdKey = "userId";
	
	public bool iap = false;
	private const string numIAPSKey = "IAPS";
	/// <summary>
	/// Written out only when above zero, so a zero count leaves its key absent from the saved
	/// dictionary.
	/// </summary>
	public int numIAPs = 0;
	
	public class ButtonAnalyticsData {
		private const string kNumShown = "numShown";
		private const string kNumClicked = "numClicked";
		private const string kNumFinalAction = "numFinalAction";
		public int numShown;
		public int numClicked;
		public int numFinalAction;
		/// <summary>
		/// Counts only IncrementShown calls since this entry was created or loaded, because Init
		/// resets it and it is not serialized.
		/// </summary>
		public int numShownInThisSession;
		
		public ButtonAnalyticsData() {
			
		}
		
		/// <summary>
		/// Reads the three persisted counters by their key constants. GetButtonDataForKey passes
		/// null here for brand-new entries.
		/// </summary>
		public void Init(Dictionary<string, object> dso) {
			numShown = RenleDex.Utils.GetIntFromDict(dso, kNumShown);
			numClicked = RenleDex.Utils.GetIntFromDict(dso, kNumClicked);
			numFinalAction = RenleDex.Utils.GetIntFromDict(dso, kNumFinalAction);
			numShownInThisSession = 0;
		}
		
		public Dictionary<string, object> GetDSORepresentation() {
			Dictionary<string, object> _b = new Dictionary<string, object>(3);
			_b[kNumShown] = numShown;
			_b[kNumClicked] = numClicked;
			_b[kNumFinalAction] = numFinalAction;
			return _b;
		}
		
		/// <summary>
		/// Bumps both the lifetime count and the session count, so for an entry created this
		/// session the two stay equal.
		/// </summary>
		public void IncrementShown() {
			numShown++;
			numShownInThisSession++;
		}
		
		public void IncrementClicked() {
			numClicked++;
		}
		
		public void IncrementFinalAction() {
			numFinalAction++;
		}
		
	}
	
	public AnalyticsDataModel() {
	}

	/// <summary>
	/// Stores a fresh entry on the first request for a key, so increments on the returned object
	/// are kept and included in later saves.
	/// </summary>
	public ButtonAnalyticsData GetButtonDataForKey(string key) {
		if (!buttonDatas.ContainsKey(key)) {
			buttonDatas[key] = new ButtonAnalyticsData();
			buttonDatas[key].Init(null);
		}
		return buttonDatas[key];
	}
	
	/// <summary>
	/// Expects the shape GetDSORepresentation writes, with button data as a dictionary of
	/// dictionaries under its own key. A failed cast is logged and stops reading, so entries read
	/// before it stay and the user id and purchase count that follow are skipped.
	/// </summary>
	public void Init(Dictionary<string, object> dso) {
		try {
			if (dso != null) {
				if (dso.ContainsKey(kButtonAnalyticsDatas)) {
					Dictionary<string, object> _b = (Dictionary<string, object>)dso[kButtonAnalyticsDatas];
					foreach (string _k in _b.Keys) {
						buttonDatas[_k] = new ButtonAnalyticsData();
						buttonDatas[_k].Init((Dictionary<string, object>)_b[_k]);
					}
				}
				
				if (dso.ContainsKey(kUserIdKey)) {
					userID = (string)dso[kUserIdKey];
				}
				
				if (dso.ContainsKey(numIAPSKey)) {
					numIAPs = RenleDex.Utils.GetIntFromDict(dso, numIAPSKey);
				}
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	public string GetUserId() {
		return userID;
	}
	
	public void SetUserId(string aUserId) {
		userID = aUserId;
	}
	
	/// <summary>
	/// Returns null if building the dictionary throws. AnalyticsDataStore.Save checks for null and
	/// then writes nothing.
	/// </summary>
	public Dictionary<string, object> GetDSORepresentation() {
		Dictionary<string, object> _b = new Dictionary<string, object>(1);
		try {
			Dictionary<string, object> _bb = new Dictionary<string, object>();
			// The button map is added even when there are no entries, so Init always finds the key
			// on reload.
			_b[kButtonAnalyticsDatas] = _bb;
			foreach (string key in buttonDatas.Keys) {
				_bb[key] = buttonDatas[key].GetDSORepresentation();
			}
			if (!string.IsNullOrEmpty(userID)) {
				_b[kUserIdKey] = userID;
			}
			if (numIAPs > 0) {
				_b[numIAPSKey] = numIAPs;
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
			_b = null;
		}
		return _b;
	}
}
