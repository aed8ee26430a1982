// Stand-in for the Unity Ads SDK: no network, so initializing makes an ad ready at once, and showing one prints it.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isInitialized;
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; Console.WriteLine("Unity Ads initialized: " + gameId); }
		public static bool IsReady() => isInitialized;
		public static void Show() => Console.WriteLine("ad shown: Unity Ads video");
	}
}
