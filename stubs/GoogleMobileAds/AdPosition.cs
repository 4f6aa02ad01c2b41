// Stands in for the Google Mobile Ads service: the positions a banner can be placed at.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }
}
