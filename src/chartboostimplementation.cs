using ChartboostSDK;
using UnityEngine;

public class chartboostImplementation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Preload at scene start, before any show request.
		Chartboost.cacheInterstitial (CBLocation.Default);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void show_cb_ads(){
			// Same location as the interstitial cached in Start.
			Chartboost.showInterstitial (CBLocation.Default);
	}
}
