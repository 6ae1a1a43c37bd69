using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour
{
	public static AdManager instance;

	void Awake()
	{
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void showRewardAds()
	{
		RewardedAds.Show (OnRewardAdFinished);
	}

	void OnRewardAdFinished(bool watchedToEnd)
	{
		if (watchedToEnd)
			StartCoroutine (addSpin ());
	}

	// One more spin for the watched ad, then the daily wheel is refreshed so that it shows.
	IEnumerator addSpin()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("userId", GameManager.UserId);
		WWW request = new WWW (GameManager.addSpinURL, form);
		yield return request;
		JSONObject json = new JSONObject (request.text);

		if (request.error == null && json.GetField ("success").b && SpinWheel.instance != null)
			SpinWheel.instance.Start ();
	}
}
