// Stands in for the Google Mobile Ads small banner. Nothing is fetched or drawn: it keeps whether a banner
// is on screen and where, in static state tests can read (Visible, VisiblePosition).
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public static bool Visible { get; private set; }
        public static AdPosition VisiblePosition { get; private set; }

        private AdPosition position;

        static BannerView()
        {
            Host.onReset += () => Visible = false;
        }

        public BannerView(AdPosition position)
        {
            this.position = position;
        }

        public void SetPosition(AdPosition position)
        {
            this.position = position;
            if (Visible)
            {
                VisiblePosition = position;
            }
        }

        public void Show()
        {
            Visible = true;
            VisiblePosition = position;
        }

        public void Hide()
        {
            Visible = false;
        }
    }
}
