// Stand-in for the banner and interstitial ad plugin on the ad_manager object, an ad service:
// prints what it is asked to do.
using System;
using UnityEngine;

public class ad_plugin : MonoBehaviour
{
	void HideBanner()
	{
		Console.WriteLine("ads: banner hidden");
	}

	void ShowInterstitial()
	{
		Console.WriteLine("ads: interstitial shown");
	}
}
