namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public interface IConnectivityManager
    {
        /// <summary>
        /// Set while the phone is on a device's own Wi-Fi, which has no internet: the network counts as offline.
        /// </summary>
        bool ConnectivityDisabled { get; set; }

        bool IsNetworkAvailable();
    }
}
