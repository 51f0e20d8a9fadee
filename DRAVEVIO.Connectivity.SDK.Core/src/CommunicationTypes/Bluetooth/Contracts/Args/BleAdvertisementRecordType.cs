namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args
{
    /// <summary>
    /// Advertising data types of the Bluetooth assigned numbers, under the names the sensor
    /// families use.
    /// </summary>
    public static class BleAdvertisementRecordType
    {
        public const int COMPLETE_UUID_16 = 0x03;
        public const int COMPLETE_UUID_128 = 0x07;
        public const int CompleteLocalName = 0x09;
        public const int MANUFACTURER_SPECIFIC_DATA = 0xFF;
        public const int ManufacturerSpecific = MANUFACTURER_SPECIFIC_DATA;
    }
}
