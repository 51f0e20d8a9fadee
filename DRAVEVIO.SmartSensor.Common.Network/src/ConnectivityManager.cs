/*
 * Reports the network as available only when connectivity is not disabled and the system says a
 * network interface is up; setting ConnectivityDisabled forces offline.
 */
using System.Net.NetworkInformation;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    public class ConnectivityManager : IConnectivityManager
    {
        public bool ConnectivityDisabled { get; set; }

        public bool IsNetworkAvailable() => !ConnectivityDisabled && NetworkInterface.GetIsNetworkAvailable();
    }
}
