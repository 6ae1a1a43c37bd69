// Stand-in for Firebase Cloud Messaging, a push service: the host delivers a token or a message.
using System;

namespace Firebase.Messaging
{
	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token;
	}

	public class FirebaseNotification
	{
		public string Body;
	}

	public class FirebaseMessage
	{
		public string From;
		public FirebaseNotification Notification;
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message;
	}

	public static class FirebaseMessaging
	{
		// Plain delegates, so that the host can raise them, and clear them when the game starts again.
		public static EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
