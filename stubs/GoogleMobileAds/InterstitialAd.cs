// Stands in for the Google Mobile Ads interstitial. Nothing is fetched or drawn: it counts the interstitials
// shown (ShownCount), in static state tests can read.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public static int ShownCount { get; private set; }

        static InterstitialAd()
        {
            Host.onReset += () => ShownCount = 0;
        }

        public void Show()
        {
            ShownCount++;
        }
    }
}
