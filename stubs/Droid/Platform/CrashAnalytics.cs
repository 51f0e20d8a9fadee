// Android host stand-in: crash analytics (App Center on a phone); events go to the app's log.
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    [SingleInstance]
    public class CrashAnalytics : ICrashAnalytics
    {
        private readonly IAppLogger _logger;

        public CrashAnalytics(IAppLogger logger)
        {
            _logger = logger;
        }

        public void Initialize(HostingLocation hostingLocation) => _logger.Log($"Analytics for {hostingLocation}");

        public void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            _logger.Log($"Analytics event {name} {string.Join(", ", properties?.Select(p => $"{p.Key}={p.Value}") ?? Enumerable.Empty<string>())}");
    }
}
