// Android host stand-in: the Connectivity SDK's Android init, installing the simulated BLE radio.
using System;
using System.IO;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.SmartSensor.Apps.Droid.Ble;

namespace DRAVEVIO.Connectivity.SDK.Droid
{
    public static class ConnectivitySdk
    {
        /// <summary>
        /// Gives the SDK its platform services and the radio; later calls keep the first.
        /// </summary>
        public static void Init(object activity)
        {
            if (ConnectivityCoreSdk.BleRadio != null)
                return;
            var dataFile = Path.Combine(AppContext.BaseDirectory, "Data", "sensors.json");
            ConnectivityCoreSdk.Init(new AndroidPlatformServices(), new SimulatedBleRadio(dataFile));
        }

        private class AndroidPlatformServices : IPlatformServices
        {
            public PlatformType Platform => PlatformType.Android;
        }
    }
}
