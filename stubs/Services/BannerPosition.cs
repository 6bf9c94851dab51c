// Stand-in for the ad service's banner position (Acme.Advertising.BannerPosition).
namespace Acme.Advertising
{
    public enum BannerPosition
    {
        AtTop,
        AtBottom
    }
}
