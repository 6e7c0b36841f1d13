/*
 * Creates and retrieves the persistent analytics user id. GetUserId returns the id stored in the
 * model when there is one. Otherwise it generates an id, stores it in the model and sets
 * shouldSave so the caller persists it.
 */
using UnityEngine;
using System;

public class TTUserId {
	
	public TTUserId() {
	}
	
	static string CreateSafeUserId() {
		string newId = null;
		try {
			Guid guid = Guid.NewGuid();
			if (!guid.Equals(Guid.Empty)) {
				string uniqueStr = guid.ToString();
				if (!string.IsNullOrEmpty(uniqueStr)) {
					// The id is the GUID text plus "-" and a random positive int.
					newId = uniqueStr + "-" + UnityEngine.Random.Range(1, int.MaxValue);
				}
			}
		} catch (Exception ex) {
			newId = null;
			Debug.LogException(ex);
		}
		if (string.IsNullOrEmpty(newId)) {
			// Fallback when the GUID path failed. Random number plus UTC ticks, which is never
			// empty.
			newId = UnityEngine.Random.Range(1, int.MaxValue) + "-" + DateTime.UtcNow.Ticks;
		}
		return newId;
	}
	
	/// <summary>
	/// forceCreateNew ignores any stored id and works even with a null model, and the new id is
	/// still stored in a model if one is given. A null return happens only when the model is null
	/// and no new id is forced.
	/// </summary>
	public static string GetUserId(AnalyticsDataModel dataModel, out bool shouldSave, bool forceCreateNew = false) {
		shouldSave = false;
		string _userId = null;
		if (dataModel == null && !forceCreateNew) {
			return null;
		}
		if (!forceCreateNew) {
			_userId = dataModel.GetUserId();
		}
		if (!string.IsNullOrEmpty(_userId)) {
			return _userId;
		}
		_userId = CreateSafeUserId();
		if (!string.IsNullOrEmpty(_userId)) {
			if (dataModel != null) {
				dataModel.SetUserId(_userId);
			}
			shouldSave = true;
			return _userId;
		}
		return null;
	}
}
