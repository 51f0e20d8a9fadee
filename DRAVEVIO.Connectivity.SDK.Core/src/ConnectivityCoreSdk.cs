/*
 * Holds the process-wide SDK services that the platform hands in at start. Init must run before
 * these properties are read, because they stay null until then. Calling Init again replaces all
 * four, including a new connection manager with an empty cache and a new scanner over the given
 * radio.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Scanning;

namespace DRAVEVIO.Connectivity.SDK.Core
{
    /// <summary>
    /// The SDK's hold on the platform: filled once at start by the platform's init.
    /// </summary>
    public static class ConnectivityCoreSdk
    {
        public static IPlatformServices PlatformServices { get; private set; }

        public static IBleRadio BleRadio { get; private set; }

        public static IConnectionManager ConnectionManager { get; private set; }

        public static DeviceScanner Scanner { get; private set; }

        public static void Init(IPlatformServices platformServices, IBleRadio bleRadio)
        {
            PlatformServices = platformServices;
            BleRadio = bleRadio;
            ConnectionManager = new ConnectionManager(bleRadio);
            Scanner = new DeviceScanner(bleRadio);
        }
    }
}
