/*
 * Loads and saves the analytics model as a file under Application.persistentDataPath that holds
 * UTF-8 XML text in Base64. Init must run before members that use the model. It always creates a
 * model, and passes null data when reading fails, so the model starts empty. Save remembers the
 * full file path in PlayerPrefs, and loading falls back to that path when the file is not in the
 * current persistent folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Text;


public class AnalyticsDataStore {
	
	AnalyticsDataModel _dataModel;
	public AnalyticsDataModel dataModel {
		get { return _dataModel; }
	}
	
	/// <summary>
	/// PlayerPrefs key for the full path most recently written by Save.
	/// </summary>
	const string kFullAnalyticsFilePathKey = "afpk";
	const string analyticsFileName = "v2_playdata";
	
	public AnalyticsDataStore() {
	}

	/// <summary>
	/// Prefers the file in the current persistent folder. If that file is missing, it returns the
	/// stored PlayerPrefs path, which is empty when nothing was ever saved. It returns null only
	/// when an exception occurs.
	/// </summary>
	public string GetAnalyticsFilePathForLoad() {
		try {
			string _filePath = Path.Combine(Application.persistentDataPath, analyticsFileName);
			if (!System.IO.File.Exists(_filePath)) {
				_filePath = PlayerPrefs.GetString(kFullAnalyticsFilePathKey);
			}
			return _filePath;
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
		return null;
	}
	
	public void Init() {
		_dataModel = new AnalyticsDataModel();
		Dictionary<string, object> _analyticsData = null;
		try {
			string _filePath = GetAnalyticsFilePathForLoad();
			// An empty path or a missing file skips reading, so _analyticsData stays null.
			if (!string.IsNullOrEmpty(_filePath) && System.IO.File.Exists(_filePath)) {
				XmlDocument _analyticsXmlDoc = new XmlDocument();
				string _fileContent = System.IO.File.ReadAllText(_filePath, Encoding.UTF8);
				// Any decode or parse failure is caught below, so _analyticsData stays null and
				// the model starts empty.
				string _dataXml = Base64Decode(_fileContent);
				_analyticsXmlDoc.LoadXml(_dataXml);
				
				_analyticsData = TTXMLHelper.DictionaryFromXml(_analyticsXmlDoc);
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
		// Runs even after a failed read, so the model is always initialised.
		_dataModel.Init(_analyticsData);
	}
	
	public void Save() {
		try {
			Dictionary<string, object> _analyticsDict = _dataModel.GetDSORepresentation();
			if (_analyticsDict != null) {
				XmlDocument _analyticsXmlDoc = TTXMLHelper.ConvertToXml(_analyticsDict);
				
				// Always writes to the current persistent folder, never to the fallback path from
				// PlayerPrefs.
				string _filePath = Path.Combine(Application.persistentDataPath, analyticsFileName);
				
				string xmlString = _analyticsXmlDoc.OuterXml;
				xmlString = Base64Encode(xmlString);
				
				System.IO.File.WriteAllText(_filePath, xmlString, Encoding.UTF8);
				
				// Writes PlayerPrefs only when the path changes, so a normal save does not also
				// call PlayerPrefs.Save.
				if (PlayerPrefs.GetString(kFullAnalyticsFilePathKey) != _filePath) {
					PlayerPrefs.SetString(kFullAnalyticsFilePathKey, _filePath);
					PlayerPrefs.Save();
				}
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}
	
	/// <summary>
	/// Removes whichever file the load path resolves to. The in-memory model is untouched, so a
	/// later Save writes the file again.
	/// </summary>
	public void PermanentDelete() {
		try {
			string _filePath = GetAnalyticsFilePathForLoad();
			if (!string.IsNullOrEmpty(_filePath) && System.IO.File.Exists(_filePath)) {
				System.IO.File.Delete(_filePath);
			}
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// Before Init, _dataModel is null and this call throws.
	/// </summary>
	public AnalyticsDataModel.ButtonAnalyticsData GetButtonAnalyticsModel(string key) {
		return _dataModel.GetButtonDataForKey(key);
	}
	
	/// <summary>
	/// Reads as 0 and ignores writes until Init has created the model.
	/// </summary>
	public int numIAPs {
		get {
			if (_dataModel == null) {
				return 0;
			}
			return _dataModel.numIAPs;
		}
		set {
			if (_dataModel != null) {
				_dataModel.numIAPs = value;
			}
		}
	}
	
	/// <summary>
	/// A newly created id is saved at once, so the same id comes back on the next run.
	/// </summary>
	public string GetUserID() {
		if (_dataModel != null) {
			bool shouldSave = false;
			string userId = TTUserId.GetUserId(_dataModel, out shouldSave);
			if (shouldSave) {
				Save();
			}
			return userId;
		}
		return null;
	}
	
	public static string Base64Encode(string plainText) {
		if (string.IsNullOrEmpty(plainText)) {
			return null;
		}
		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
		return System.Convert.ToBase64String(plainTextBytes);
	}
 
	public static string Base64Decode(string base64EncodedData) {
		if (string.IsNullOrEmpty(base64EncodedData)) {
			return null;
		}
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
	}

}
