// Stands in for the Google Mobile Ads custom native template ad (held by the project's CustomNativeEventArgs).
// Nothing is fetched or drawn.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
