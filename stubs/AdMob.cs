// Stand-in for the AdMob ad plug-in: no network. It prints each call, keeps whether a banner is up,
// and has a requested interstitial ready until it is shown.
using System;

public enum AdMobBanner { Banner, BOTTOM_CENTER }

public enum AdMobLocation { BottomCenter, @fixed }

public static class AdMob {
	public static bool banner, interstitial;
	public static void init(string id, string id2) { Console.WriteLine("AdMob init"); }
	public static void createBanner(string id, string id2, AdMobBanner kind, AdMobLocation place) {
		banner = true;
		Console.WriteLine("AdMob banner up");
	}
	public static void destroyBanner() {
		banner = false;
		Console.WriteLine("AdMob banner down");
	}
	public static void requestInterstital(string id, string id2) {
		interstitial = true;
		Console.WriteLine("AdMob interstitial requested");
	}
	public static bool isInterstitalReady() => interstitial;
	public static void displayInterstital() {
		interstitial = false;
		Console.WriteLine("AdMob interstitial shown");
	}
}
