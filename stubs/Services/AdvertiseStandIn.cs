// Stand-in for the ad services (PaidAdvertise, RegularAdvertise): no ad network, so no ad is ever loaded.
using System;
using Acme.Advertising.Enums;

namespace Acme.Advertising
{
    public abstract class AdvertiseStandIn
    {
        private AdvertiseResult? _next;

        public int PreloadCount { get; private set; }

        // Test hook: the next Show returns this result and hands it to its callback; once.
        public void SetNextResult(AdvertiseResult result)
        {
            _next = result;
        }

        public AdvertiseResult Show(Advertise kind, Action<AdvertiseResult> onComplete)
        {
            if (_next == null)
            {
                return AdvertiseResult.AreNotLoaded;
            }
            var result = _next.Value;
            _next = null;
            onComplete?.Invoke(result);
            return result;
        }

        public void Preload(Advertise kind)
        {
            PreloadCount++;
        }
    }
}
