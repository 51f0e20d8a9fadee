using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// The phone's parameters that go with log reports, from the platform.
    /// </summary>
    public static class DeviceParameterUtils
    {
        private static IDeviceParameters Device => DependencyManager.Resolve<IDeviceParameters>();

        public static string GetOsVersion() => Device.GetOsVersion();

        public static string GetAppVersion() => Device.GetAppVersionCode();

        public static string GetDeviceUid() => Device.GetUid();
    }
}
