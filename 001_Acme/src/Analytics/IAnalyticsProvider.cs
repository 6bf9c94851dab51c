/*
 * Declares an analytics sink that takes named events, with optional string-keyed object or integer
 * data, plus a parameterless Conversion call.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Acme.Analytics
{
    [PublicAPI]
    public interface IAnalyticsProvider
    {
        void Event(String value);
        void Event(String value, Dictionary<String, Object> data);
        void Event(String value, Dictionary<String, Int32> data);

        void Conversion();
    }
}
