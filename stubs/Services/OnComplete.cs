// Stand-in for the ad service's completion signal (Acme.Advertising.Signals.OnComplete).
using Zenject;

namespace Acme.Advertising.Signals
{
    public class OnComplete : Signal<OnComplete>
    {
    }
}
