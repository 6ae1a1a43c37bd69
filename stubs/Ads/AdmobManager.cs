// Stand-in for the ad service's banner: it logs the banner that it would show.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public static AdmobManager instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void showAds() { Debug.Log("Ad: banner shown"); }
}
