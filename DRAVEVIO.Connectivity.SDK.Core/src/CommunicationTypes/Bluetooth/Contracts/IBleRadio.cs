using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts
{
    /// <summary>
    /// The phone's Bluetooth LE radio, filled by the platform (ConnectivityCoreSdk.Init).
    /// </summary>
    public interface IBleRadio
    {
        /// <summary>
        /// Raised when a connected device drops the connection.
        /// </summary>
        event Action<IBleDevice> DeviceDisconnected;

        /// <summary>
        /// Reports each advertisement received until the token is cancelled.
        /// </summary>
        Task ScanAsync(Action<IBleDevice> onAdvertisement, CancellationToken cancellationToken);

        Task ConnectAsync(IBleDevice device, CancellationToken cancellationToken);

        Task DisconnectAsync(IBleDevice device);

        /// <summary>
        /// Returns the MTU agreed with the device.
        /// </summary>
        Task<int> RequestMtuAsync(IBleDevice device, int mtu);

        Task WriteAsync(IBleDevice device, Guid service, Guid characteristic, byte[] data);

        Task<byte[]> ReadAsync(IBleDevice device, Guid service, Guid characteristic);

        Task SubscribeAsync(IBleDevice device, Guid service, Guid characteristic, Action<byte[]> onNotification);

        Task UnsubscribeAsync(IBleDevice device, Guid service, Guid characteristic);
    }
}
