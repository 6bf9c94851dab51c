// Stand-in for the ad services (PaidAdvertise, RegularAdvertise): no ad network, so no ad is ever loaded.
using System;
using System.Collections.Generic;
using Acme.Advertising.Enums;

namespace Acme.Advertising
{
    public abstract class AdvertiseStandIn
    {
        private AdvertiseResult? _next;
        private readonly Queue<Action<AdvertiseResult>> _loading = new Queue<Action<AdvertiseResult>>();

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
            if (result == AdvertiseResult.Loading)
            {
                // Still loading: the callback waits for Finish.
                _loading.Enqueue(onComplete);
                return result;
            }
            onComplete?.Invoke(result);
            return result;
        }

        // Test hook: the oldest ad still loading ends with this result.
        public void Finish(AdvertiseResult result)
        {
            _loading.Dequeue()?.Invoke(result);
        }

        public void Preload(Advertise kind)
        {
            PreloadCount++;
        }
    }
}
