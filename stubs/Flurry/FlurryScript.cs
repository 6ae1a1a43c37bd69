// Stand-in for the Flurry analytics service: it logs each event.
using UnityEngine;

public class FlurryScript : MonoBehaviour
{
	public static FlurryScript intance;

	void Awake()
	{
		intance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string eventName) { Debug.Log("Analytics event: " + eventName); }
}
