// Stand-in for the interstitial ad service (Acme.Advertising.RegularAdvertise): no ad network, so no ad is ever loaded.
namespace Acme.Advertising
{
    public class RegularAdvertise : AdvertiseStandIn
    {
    }
}
