/*
 * Matches discovered Bluetooth devices to a SmartSensor configuration by reading their
 * manufacturer-specific advertisement data, and turns a match into a Device model; subclasses
 * choose the machine type.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations
{
    /// <summary>
    /// Recognises a SmartSensor made for one machine type by its manufacturer data.
    /// </summary>
    internal abstract class SmartSensorConfig : DeviceConfig
    {
        protected abstract NameplateType MachineType { get; }

        public override int? RequestedMtuSize => Advertisement.RequestedMtu;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            // Only the first manufacturer-specific record is read; a non-BLE object or a missing
            // record gives null data and therefore no match.
            var data = (discoveredDevice as IBleDevice)?.AdvertisementRecords?
                .FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)?.Data;
            // The length check comes first, so short data is rejected before any indexing. The
            // first two bytes, as a string, must equal the manufacturer id, and the machine type
            // byte must equal this subclass's MachineType.
            return data != null && data.Length >= Advertisement.ManufacturerDataMinimumLength
                && data.Take(2).ToArray().ByteArrayToString() == Advertisement.ManufacturerId
                && data[Advertisement.MachineTypeIndex] == (byte)MachineType;
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // The match is checked again here, so an object that does not match gives null instead
            // of a failed cast.
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;
            var bleDevice = (IBleDevice)discoveredDevice;
            return Device.Create(bleDevice, DeviceType, bleDevice.Name, MachineType.ToString());
        }
    }
}
