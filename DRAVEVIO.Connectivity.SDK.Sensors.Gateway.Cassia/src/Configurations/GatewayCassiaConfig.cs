/*
 * Recognises Bluetooth LE advertisements from this gateway and turns matching ones into Device
 * models. IsDeviceTypeMatching needs three things: the name prefix with a 12-character last dash
 * segment, the first complete 16- or 128-bit UUID record equal to ServiceUuid, and a manufacturer
 * record whose first two bytes equal CompanyId. ResolveDeviceModel runs that check again before it
 * builds a colon-separated hardware ID from the name.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Gateway.Cassia.Configurations
{
    /// <summary>
    /// The registration key is nameof(GatewayCassiaDeviceType), the same string that
    /// GatewayCassiaDeviceType returns as its ID.
    /// </summary>
    [RegisterDeviceConfig(nameof(GatewayCassiaDeviceType), typeof(GatewayCassiaConfig))]
    class GatewayCassiaConfig : DeviceConfig
    {
        private const string ServiceUuid = "FD99";
        private const string CompanyId = "BD06";
        private const string NamePrefix = "DRAVEVIO-GW-C-";
        private const int MacAddressLength = 12;

        public override DeviceType DeviceType => GatewayCassiaDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => false;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            // The && operators short-circuit, so the advertisement records are only read once the
            // name has passed.
            return (ValidateDeviceName(bleDevice.Name)
                && GetServiceClassUUID(bleDevice).Equals(ServiceUuid)
                && GetManufacturerInfo(bleDevice).Equals(CompanyId));
        }

        private bool ValidateDeviceName(string name)
        {
            // For a null name, null == false is false, so the method does not return here; it
            // falls through to the null check on macPart and returns false there.
            if (name?.StartsWith(NamePrefix) == false)
                return false;

            // Takes the segment after the last dash. For "DRAVEVIO-GW-C-0A1B2C3D4E5F" this is
            // "0A1B2C3D4E5F". Only its length is checked, not its characters.
            var macPart = name?.Split('-')?.LastOrDefault();

            if (macPart == null || macPart.Length != MacAddressLength)
                return false;

            return true;
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Passing the match guarantees that the last name segment has 12 characters, which
            // keeps every Substring call in GetCassiaMacAddress in range.
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            var bleDevice = discoveredDevice as IBleDevice;

            var hardwareId = GetCassiaMacAddress(bleDevice.Name);

            return Device.Create(bleDevice, DeviceType, hardwareId, null);
        }

        private string GetServiceClassUUID(IBleDevice bleDevice)
        {
            // Only the first record of either UUID type is used; if there is none,
            // ByteArrayToString receives null.
            var uuid = bleDevice?.AdvertisementRecords
                ?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.COMPLETE_UUID_128 || a.Type == BleAdvertisementRecordType.COMPLETE_UUID_16)
            ?.Data;

            return StringUtils.ByteArrayToString(uuid);
        }

        protected string GetManufacturerInfo(IBleDevice bleDevice)
        {
            // Only the first two bytes of the first manufacturer-specific record are compared.
            var companyId = bleDevice?.AdvertisementRecords
                ?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)
            ?.Data
            ?.Take(2)
            ?.ToArray();

            return StringUtils.ByteArrayToString(companyId);
        }

        private string GetCassiaMacAddress(string deviceId)
        {
            var macPart = deviceId?.Split('-')?.LastOrDefault();

            // The six two-character slices start at offsets 0, 2 and so on up to 10, so
            // "0A1B2C3D4E5F" becomes "0A:1B:2C:3D:4E:5F".
            return string.Join(":", Enumerable.Range(0, 6).Select(i => macPart.Substring(i * 2, 2)));
        }
    }
}
