// Stands in for the Google Mobile Ads custom native template ad (held by the project's CustomNativeEventArgs).
// Nothing is fetched or drawn: it keeps whether the native banner is on screen (Visible), for tests to read.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
        public static bool Visible { get; private set; }

        static CustomNativeTemplateAd()
        {
            Host.onReset += () => Visible = false;
        }

        public void Show()
        {
            Visible = true;
        }

        public void Hide()
        {
            Visible = false;
        }
    }
}
