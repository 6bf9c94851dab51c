// Stand-in for the ad service's ad kinds (Acme.Advertising.Enums.Advertise).
namespace Acme.Advertising.Enums
{
    public enum Advertise
    {
        Rewarded,
        Video,
        Interstitial,
        Regular,
        BeforeOpen,
        OnGameOver
    }
}
