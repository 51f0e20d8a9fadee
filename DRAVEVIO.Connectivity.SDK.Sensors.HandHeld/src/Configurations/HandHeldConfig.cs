/*
 * Decides whether a discovered object is a hand-held by inspecting its manufacturer advertisement
 * record, and if so builds its Device model. ResolveDeviceModel reruns the same test, so both
 * methods agree on every input.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Configurations
{
    /// <summary>
    /// Recognises a hand-held by the manufacturer id and hardware variant it advertises; its
    /// advertised name is its serial number.
    /// </summary>
    [RegisterDeviceConfig(nameof(HandHeldDeviceType), typeof(HandHeldConfig))]
    internal class HandHeldConfig : DeviceConfig
    {
        public override DeviceType DeviceType => HandHeldDeviceType.Instance;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var data = (discoveredDevice as IBleDevice)?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)?.Data;
            // The length test comes first so the index read below stays inside the array; the
            // first two bytes, rendered by ByteArrayToString, must equal ManufacturerId. A non-BLE
            // object, a device with no records, or one with no manufacturer record ends as null
            // data and false.
            return data != null && data.Length > HandHeldParameters.HardwareVariantIndex
                && data.Take(2).ToArray().ByteArrayToString() == HandHeldParameters.ManufacturerId
                && data[HandHeldParameters.HardwareVariantIndex] == HandHeldParameters.HardwareVariant;
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            // A failed match gives null rather than a Device; since the test fails for a null
            // device, bleDevice.Name is read only on a real one.
            return IsDeviceTypeMatching(bleDevice) ? Device.Create(bleDevice, DeviceType, bleDevice.Name, null) : null;
        }
    }
}
