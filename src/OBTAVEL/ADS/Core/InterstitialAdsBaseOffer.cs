using System.Collections.Generic;
using GoogleMobileAds.Api;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    // Shows an interstitial before loading, unless the scene left or the scene entered is listed.
    public abstract class InterstitialAdsBaseOffer : ISceneOffer
    {
        private readonly InterstitialAd interstitial = new InterstitialAd();

        public abstract HashSet<string> ScenesList();

        public string Redirect(string from, string to)
        {
            return to;
        }

        public void BeforeLoad(string from, string to)
        {
            HashSet<string> list = ScenesList();
            if (!list.Contains(from) && !list.Contains(to))
            {
                interstitial.Show();
            }
        }
    }
}
