/*
 * Keeps one instance alive across scenes to receive Firebase Messaging events. Each new token is
 * saved to GameManager.DeviceToken, and notification bodies appear in a banner that slides in and
 * slides back after three seconds.
 */
using UnityEngine;
using Firebase.Messaging;

public class NotificationManager : MonoBehaviour
{
	public static NotificationManager instance;

	public GameObject m_NotificationPrefab;
	private bool isShow = false;
	private GameObject banner;
	// method of the singleton design pattern
	void Awake()
	{
		
		// A copy created by a later scene load destroys itself, so the handlers are subscribed
		// only once.
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
			FirebaseMessaging.TokenReceived += OnTokenReceived;
			FirebaseMessaging.MessageReceived += OnMessageReceived;
		}
		
	}

	public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
	{
		UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
		GameManager.DeviceToken = token.Token;
	}

	public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
	{
		UnityEngine.Debug.Log("Received a new message from: " +e.Message.From);
		if (e.Message.Notification != null)
			showPopup (e.Message.Notification.Body);
	}

	public void showPopup(string body)
	{
		// The banner is looked up by name on every call because it belongs to the current scene,
		// not to this persistent object.
		banner = GameObject.Find("BgNotifcation");
		banner.transform.position = new Vector3(0,600,0);
		banner.GetComponent<TweenPosition> ().PlayForward ();
		banner.GetComponentsInChildren<UILabel> () [1].text = body;
		Invoke ("hide", 3f);
	}

	public void hide()
	{
		banner.GetComponent<TweenPosition> ().PlayReverse ();
	}
}
