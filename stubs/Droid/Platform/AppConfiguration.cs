// Android host stand-in: the app's platform settings.
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class AppConfiguration : IConfiguration
    {
        public int DefaultTimeoutMs => 10000;
    }
}
