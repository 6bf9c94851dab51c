// Stand-in for the ad service's show results (Acme.Advertising.Enums.AdvertiseResult).
namespace Acme.Advertising.Enums
{
    public enum AdvertiseResult
    {
        Success,
        Complete,
        Incomplete,
        Error,
        AreNotLoaded,
        NetworkUnavailable,
        Loading,
        CheckConnection
    }
}
