// Stand-in for the rewarded-video ad service (Acme.Advertising.PaidAdvertise): no ad network, so no ad is ever loaded.
namespace Acme.Advertising
{
    public class PaidAdvertise : AdvertiseStandIn
    {
    }
}
