// Stand-in for Firebase Cloud Messaging: raises only the tokens and messages the host or a test hands it.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public sealed class TokenReceivedEventArgs : EventArgs
	{
		internal TokenReceivedEventArgs(string token)
		{
			Token = token;
		}

		public string Token { get; private set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		internal MessageReceivedEventArgs(FirebaseMessage message)
		{
			Message = message;
		}

		public FirebaseMessage Message { get; private set; }
	}

	public sealed class FirebaseMessage
	{
		internal FirebaseMessage(IDictionary<string, string> data, bool notificationOpened)
		{
			Data = data;
			NotificationOpened = notificationOpened;
		}

		public IDictionary<string, string> Data { get; private set; }
		public bool NotificationOpened { get; private set; }
	}

	public sealed class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		/// <summary>Host or test call: a registration token arrives.</summary>
		public static void DeliverTokenForHost(string token)
		{
			if (TokenReceived != null)
				TokenReceived(null, new TokenReceivedEventArgs(token));
		}

		/// <summary>Host or test call: a cloud message arrives with its data (opened from a notification or not).</summary>
		public static void DeliverMessageForHost(IDictionary<string, string> data, bool notificationOpened)
		{
			if (MessageReceived == null)
				return;
			var args = new MessageReceivedEventArgs(new FirebaseMessage(new Dictionary<string, string>(data), notificationOpened));
			// As in the engine, an exception in a script's handler is logged and the rest go on.
			foreach (EventHandler<MessageReceivedEventArgs> handler in MessageReceived.GetInvocationList())
			{
				try { handler(null, args); }
				catch (Exception e) { UnityEngine.Debug.LogException(e); }
			}
		}
	}
}
