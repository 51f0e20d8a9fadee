/*
 * Mutable settings for a network connection, holding LAN and GPRS sub-configurations side by side
 * with the selected ConnectionType.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class NetworkConfiguration
    {
        /// <summary>
        /// Defaults to LAN, and both sub-configurations start non-null, so a new instance can be
        /// edited without null checks.
        /// </summary>
        public ConnectionType ConnectionType { get; set; } = ConnectionType.Lan;

        public LanConfiguration LanConfig { get; set; } = new LanConfiguration();

        public GprsConfiguration GprsConfig { get; set; } = new GprsConfiguration();
    }

    public class LanConfiguration
    {
        /// <summary>
        /// Starts true; the static address fields stay null until set.
        /// </summary>
        public bool AutoDHCP { get; set; } = true;

        public string IPAddress { get; set; }

        public string SubnetMask { get; set; }

        public string Gateway { get; set; }

        public string Dns1 { get; set; }

        public string Dns2 { get; set; }
    }

    public class GprsConfiguration
    {
        /// <summary>
        /// Starts true; APN, phone number and credentials stay null until set.
        /// </summary>
        public bool IsDRAVEVIOSim { get; set; } = true;

        public string APN { get; set; }

        public string PhoneNo { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
