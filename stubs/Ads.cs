// Stand-ins for the ad plug-ins (Unity Ads and Heyzap): no ad network here; they count the ads
// that the game asks them to show.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int shown;
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }

		public static bool isReady(string zoneId) { return initialized; }

		public static void Show(string zoneId) { shown++; }
	}
}

public static class AdsManager
{
	public static int interstitials;

	public static void ShowHeyzapInterstitial() { interstitials++; }
}
