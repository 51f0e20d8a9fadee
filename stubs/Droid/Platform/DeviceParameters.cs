// Android host stand-in: the phone's and the app's identity; the device id is kept in the app's preferences.
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class DeviceParameters : IDeviceParameters
    {
        private readonly ILocalStorage _localStorage;

        public DeviceParameters(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        public string GetAppVersion() => typeof(DeviceParameters).Assembly.GetName().Version.ToString(3);

        public string GetAppVersionCode() => typeof(DeviceParameters).Assembly.GetName().Version.Revision.ToString();

        public string GetOsVersion() => Environment.OSVersion.Version.ToString();

        public string GetUid()
        {
            var uid = _localStorage.GetData<string>("DeviceUid");
            if (uid == null)
                _localStorage.PutData("DeviceUid", uid = Guid.NewGuid().ToString());
            return uid;
        }

        public string GetManufacturer() => "Console";

        public string GetModel() => "Android host stand-in";

        public string GetOsType() => "Android";

        public string GetAppStoreName() => "Google Play";
    }
}
