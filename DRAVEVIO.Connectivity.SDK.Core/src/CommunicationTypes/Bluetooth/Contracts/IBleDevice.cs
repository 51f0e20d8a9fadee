using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts
{
    /// <summary>
    /// A device as the radio sees it in its latest advertisement.
    /// </summary>
    public interface IBleDevice
    {
        string Id { get; }

        string Name { get; }

        int Rssi { get; }

        IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }
    }
}
