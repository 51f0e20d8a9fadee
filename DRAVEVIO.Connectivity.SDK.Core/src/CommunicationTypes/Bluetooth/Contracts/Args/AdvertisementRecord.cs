namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args
{
    /// <summary>
    /// One record of an advertisement: its type (see BleAdvertisementRecordType) and data.
    /// </summary>
    public class AdvertisementRecord
    {
        public AdvertisementRecord(int type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public int Type { get; }

        public byte[] Data { get; }
    }
}
