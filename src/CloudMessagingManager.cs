/*
 * Subscribes to Firebase Cloud Messaging once Firebase is usable, saves the push registration
 * token as a Crashlytics key, and passes any news payload to the news manager. Update polls each
 * frame until UIController.canUseFirebase is true and then calls Init. The static didStart flag
 * stops the handlers being attached twice, across all instances.
 */
using UnityEngine;
using System.Collections;

public class CloudMessagingManager : MonoBehaviour {

	static bool didStart = false;

	public CloudMessagingManager ()
	{
	}

	void Update()
	{
		if (!didStart && UIController.canUseFirebase)
		{
			Init();
			didStart = true;			
		}
	}

	public void Init ()
	{
		if (didStart)
		{
			Debug.LogError("Attempting to Start CloudMessagingManager twice");
			return;
		}

		didStart = true;
		Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
		Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
	}

	public void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token) {
		Debug.Log("Received Registration Token");
		Fabric.Crashlytics.Crashlytics.SetKeyValue("pushToken", token.Token);
	}

	public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e) {
		Debug.Log("Received a new message opened: " + e.Message.NotificationOpened.ToString());
		System.Collections.Generic.IDictionary<string, string> data = e.Message.Data;
		// Only a "news_item" data entry is acted on; other keys are ignored.
		if (data.ContainsKey("news_item"))
		{
			NewsManager.shared.NewsStringReceived(data["news_item"]);
		}
	}
}
