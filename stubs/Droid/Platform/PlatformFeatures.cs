// Android host stand-in: the phone's settings (Bluetooth and location on, no status bar).
using System;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class PlatformFeatures : IPlatformFeatures
    {
        public void OpenTimeSettings() => Console.WriteLine("(phone opens the time settings)");

        public void CloseApplication() => MainLoop.Current.Quit();

        public bool IsBluetoothActive() => true;

        public bool ActivateBluetooth() => true;

        public bool IsLocationActive() => true;

        public bool ActivateLocation() => true;

        public bool IsVibrationActivationEnabled() => true;

        public float GetStatusBarHeight() => 0;

        public bool IsGooglePlayServicesAvailable() => false;
    }
}
