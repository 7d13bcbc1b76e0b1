// Stand-in for the Heyzap SDK: started by Start; Fetch makes an interstitial available, and Show
// prints one line and uses it up.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        internal static string publisherId;

        public static void Start(string publisherId, int options) => HeyzapAds.publisherId = publisherId;

        public static void ShowMediationTestSuite() => Console.WriteLine("Heyzap mediation test suite");
    }

    public static class HZInterstitialAd
    {
        internal static bool available;

        public static void Fetch() => available = !string.IsNullOrEmpty(HeyzapAds.publisherId);

        public static bool IsAvailable() => available;

        public static void Show()
        {
            if (!available) return;
            available = false;
            Console.WriteLine("Heyzap interstitial");
        }
    }
}
