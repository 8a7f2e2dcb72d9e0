// Plain stand-in for Prime31's Chartboost ad plugin, which can't be had here: no ad network, each
// call is only noted on the console.
namespace Prime31
{
	public static class Chartboost
	{
		public static void init(string androidAppId, string androidAppSignature, string iosAppId, string iosAppSignature, bool setting)
		{
			System.Console.WriteLine("Chartboost: init");
		}

		public static void cacheInterstitial(string location)
		{
			System.Console.WriteLine("Chartboost: cacheInterstitial " + location);
		}

		public static void cacheMoreApps(string location)
		{
			System.Console.WriteLine("Chartboost: cacheMoreApps " + location);
		}

		public static void showInterstitial(string location)
		{
			System.Console.WriteLine("Chartboost: showInterstitial " + location);
		}

		public static void showMoreApps(string location)
		{
			System.Console.WriteLine("Chartboost: showMoreApps " + location);
		}
	}
}
