using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    public interface IConnectionManager
    {
        event Action<Device> DeviceDisconnected;

        event Action<Device> DeviceConnectionFailed;

        event Action<Device> ConnectionTimeout;

        /// <summary>
        /// Returns the open connection to the device, connecting first when there is none.
        /// </summary>
        Task<DeviceConnection> GetConnectionAsync(Device device);

        Task CloseConnectionAsync(Device device);
    }
}
