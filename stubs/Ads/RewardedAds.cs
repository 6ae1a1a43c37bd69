// Stand-in for the ad service's rewarded ads: the ad shows at once and is reported watched to the end.
using System;
using UnityEngine;

public static class RewardedAds
{
	public static void Show(Action<bool> onFinished)
	{
		Debug.Log("Ad: rewarded ad shown");
		onFinished(true);
	}
}
