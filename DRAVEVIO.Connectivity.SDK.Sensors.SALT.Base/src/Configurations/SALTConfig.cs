/*
 * Recognizes SALT sensors among discovered Bluetooth LE devices and turns a match into a Device
 * model. IsDeviceTypeMatching requires four checks to pass. The advertised name and the
 * complete-local-name record must both equal ManufacturerId, the manufacturer-specific record must
 * carry a valid checksum, and its byte 8 must yield a known hardware code. ResolveDeviceModel runs
 * that check first. It then derives the hardware type from the same byte and the serial number
 * from the record's first six bytes. Parsing reads only the first advertisement record of each
 * type, so later records of the same type are ignored.
 */
using System;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations
{
    [RegisterDeviceConfig(nameof(SALTDeviceType), typeof(SALTConfig))]
    internal class SALTConfig : DeviceConfig
    {
        /// <summary>
        /// Hardware codes read from the manufacturer-specific data. Each configured code has an
        /// unconfigured counterpart that resolves to the same hardware type.
        /// </summary>
        private const byte SaltStar = 0x01;
        private const byte SaltUltra = 0x03;
        private const byte SaltStarUnconfigured = 0x0E;
        private const byte SaltUltraUnconfigured = 0x0F;
        private const string NamePrefix = "SALT";

        internal const bool IsConnectionRequired = true;
        internal const string ManufacturerId = "perma";

        public override DeviceType DeviceType => SALTDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => true;

        public override int? RequestedMtuSize => 158;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Any device that fails the match gets null instead of a Device, so resolving is safe
            // to call on every discovered device.
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            var bleDiscoveredDevice = discoveredDevice as IBleDevice;
            var hardwareType = ResolveHardwareType(bleDiscoveredDevice);
            var device = Device.Create(bleDiscoveredDevice, DeviceType, GetSerialNumber(bleDiscoveredDevice), hardwareType);
            return device;
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDiscoveredDevice = discoveredDevice as IBleDevice;
            // The && chain stops at the first failing check. The hardware-type check runs last,
            // after the checksum has already covered byte 8.
            return bleDiscoveredDevice.Name == ManufacturerId &&
                   IsCompleteLocalNameValid(bleDiscoveredDevice) &&
                   IsManufacturerSpecificDataValid(bleDiscoveredDevice) &&
                   HasValidHardwareTypeData(bleDiscoveredDevice);
        }

        private bool HasValidHardwareTypeData(IBleDevice bleDevice)
        {
            return ResolveHardwareType(bleDevice) != null;
        }

        protected string ResolveHardwareType(IBleDevice bleDevice)
        {
            var manufacturerSpecificDataBlock = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecific);
            // Data is a byte array, so a record shorter than nine bytes yields 0 here rather than
            // null. That 0 matches no case below and still ends in null.
            var identifierValue = manufacturerSpecificDataBlock?.Data?.ElementAtOrDefault(8);
            if (identifierValue != null)
            {
                // Takes the 4-bit field that GetBitsValue extracts with arguments 4 and 4. Any
                // value other than the four codes above falls through to null.
                var identifierType = ByteUtils.GetBitsValue(identifierValue.Value, 4, 4);
                switch (identifierType)
                {
                    case SaltStar:
                        return SALTDeviceType.HardwareTypes.Star;
                    case SaltUltra:
                        return SALTDeviceType.HardwareTypes.Ultra;
                    case SaltStarUnconfigured:
                        return SALTDeviceType.HardwareTypes.Star;
                    case SaltUltraUnconfigured:
                        return SALTDeviceType.HardwareTypes.Ultra;
                }
            }

            return null;
        }

        private bool IsCompleteLocalNameValid(IBleDevice bleDevice)
        {
            var completeLocalNameBlock = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.CompleteLocalName)?.Data;
            if (completeLocalNameBlock == null)
                return false;

            var completeName = StringUtils.ToString(completeLocalNameBlock);
            return completeName == ManufacturerId;
        }

        private bool IsManufacturerSpecificDataValid(IBleDevice bleDevice)
        {
            var valueBlock = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecific)?.Data;
            // At least eleven bytes are needed because the stored checksum sits at index 10.
            if (valueBlock == null || valueBlock.Length < 11)
                return false;

            // The checksum covers bytes 0-5 and 8-9, eight bytes in total; bytes 6 and 7 are left
            // out.
            var dataBlocksForCheckSum = valueBlock.Take(6).Concat(valueBlock.Skip(8).Take(2)).ToArray();
            var checkSum = ComputeHash(dataBlocksForCheckSum);
            var serializedCheckSum = valueBlock[10];

            return checkSum == serializedCheckSum;
        }

        private byte ComputeHash(byte[] value)
        {
            var hash = 0U;
            foreach (var b in value)
            {
                // Adds the bitwise complement of each byte, masked to 8 bits. Example: bytes 0x00
                // and 0xFF add 0xFF and 0x00, giving 0xFF.
                hash += (~(uint)b) & 0xFF;
            }

            // Keeps the first byte of BitConverter's representation of the sum, which is the low
            // byte on little-endian platforms, so the sum is effectively taken modulo 256 there.
            // Example: eight 0x00 bytes sum to 0x7F8 and yield 0xF8.
            return BitConverter.GetBytes(hash)[0];
        }

        private string GetSerialNumber(IBleDevice bleDevice)
        {
            // Only six bytes are required here, but ResolveDeviceModel reaches this only after the
            // 11-byte checksum check has passed.
            var valueBlock = bleDevice.AdvertisementRecords.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecific)?.Data;
            if (valueBlock == null || valueBlock.Length < 6)
                return null;

            var serialNumberBlock = valueBlock.Take(6).ToArray();
            // The serial is NamePrefix followed by StringUtils.ByteArrayToString of those six
            // bytes.
            return NamePrefix + StringUtils.ByteArrayToString(serialNumberBlock);
        }
    }
}
