// Android host stand-in: NFC; this machine has no NFC hardware.
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class NfcService : INfcService
    {
        public bool IsSupported() => false;

        public bool IsActive() => false;

        public bool ActivateNfc() => false;

        public bool StartScan() => false;

        public bool StopScan() => false;
    }
}
