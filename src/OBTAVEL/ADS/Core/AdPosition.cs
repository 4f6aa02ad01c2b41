namespace OBTAVEL.ADS.Core
{
    // Where a banner sits; mapped to the ad service's own position type.
    public enum AdPosition
    {
        Top,
        Bottom
    }

    internal static class AdPositionExtension
    {
        internal static GoogleMobileAds.Api.AdPosition ToService(this AdPosition position)
        {
            return position == AdPosition.Bottom ? GoogleMobileAds.Api.AdPosition.Bottom : GoogleMobileAds.Api.AdPosition.Top;
        }
    }
}
