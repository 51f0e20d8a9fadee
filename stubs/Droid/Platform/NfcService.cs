// Android host stand-in: NFC. The phone has an adapter that is on; a scan is the phone held to a
// sensor: its field wakes the simulated sensors that sleep (they advertise from then on).
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.SmartSensor.Apps.Droid.Ble;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class NfcService : INfcService
    {
        public bool IsSupported() => true;

        public bool IsActive() => true;

        public bool ActivateNfc() => true;

        public bool StartScan()
        {
            foreach (var device in (ConnectivityCoreSdk.BleRadio as SimulatedBleRadio)?.Devices.Where(d => d.Asleep) ?? Enumerable.Empty<SimulatedBleDevice>())
                device.Asleep = false;
            return true;
        }

        public bool StopScan() => true;
    }
}
