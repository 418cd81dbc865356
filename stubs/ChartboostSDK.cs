// Stand-in for the Chartboost SDK, an ad service: prints what it caches and shows.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static CBLocation Default = new CBLocation { name = "Default" };
		public string name;
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location)
		{
			Console.WriteLine("chartboost: interstitial cached at " + location.name);
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("chartboost: interstitial shown at " + location.name);
		}
	}
}
