/*
 * Crash-analytics contract: Initialize takes a HostingLocation, and TrackEvent records a named
 * event whose string properties default to null when omitted.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ICrashAnalytics
    {
        void Initialize(HostingLocation hostingLocation);
        void TrackEvent(string name, IDictionary<string, string> properties = null);
    }
}
