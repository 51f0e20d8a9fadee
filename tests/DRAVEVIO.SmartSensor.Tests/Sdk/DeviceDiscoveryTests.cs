/*
 * Checks that one scan through ConnectivityCoreSdk.Scanner recognises every kind of simulated
 * advertiser and assigns each the right device type. Discovered devices are collected by name, and
 * the scan is cut short once all fifteen are in. The asserts then map each name to its expected
 * device type singleton and hardware type.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Gateway.Cassia.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection(SdkTestHost.Name)]
    public class DeviceDiscoveryTests
    {
        [Fact]
        public async Task ScanRecognisesCoMoAndCassiaAdvertisements()
        {
            // The value is discarded, so the getter runs only for its side effects, setting up the
            // host's radio before scanning begins.
            _ = SdkTestHost.Radio;
            // Keyed by device name, so a device that advertises repeatedly is stored once and does
            // not inflate the count.
            var found = new ConcurrentDictionary<string, Device>();
            // Scans until every simulated device that advertises is found (a busy machine is slow to).
            using (var scan = new CancellationTokenSource(HostedApp.Limit))
            {
                await ConnectivityCoreSdk.Scanner.ScanAsync((device, change) =>
                {
                    // The store is embedded in the condition so it runs only for Discovered
                    // events; the != null part only lets the assignment sit there. Reaching 15
                    // cancels the token to end the scan early instead of waiting for
                    // HostedApp.Limit.
                    if (change == SensorStautusChangeType.Discovered && (found[device.Name] = device) != null && found.Count >= 15)
                        scan.Cancel();
                }, HostedApp.Limit, scan.Token);
            }

            Assert.Same(CoMoGenericDeviceType.Instance, found[SdkTestHost.Generic].DeviceType);
            Assert.Equal("HighPerformance", found[SdkTestHost.Generic].HardwareType);
            Assert.Same(CoMoOGDeviceType.Instance, found[SdkTestHost.OG].DeviceType);
            Assert.Same(GatewayCassiaDeviceType.Instance, found["0A:1B:2C:3D:4E:5F"].DeviceType);
            Assert.Same(CoMoMotorDeviceType.Instance, found["10150003"].DeviceType);
            Assert.Same(CoMoPumpDeviceType.Instance, found["10150004"].DeviceType);
            Assert.Same(HandHeldDeviceType.Instance, found["10150010"].DeviceType);
            Assert.Same(PumpSensorDeviceType.Instance, found["20250001"].DeviceType);
            Assert.Same(EdwinDeviceType.Instance, found["30350001"].DeviceType);
            Assert.Same(SALTDeviceType.Instance, found["SALT302500000001"].DeviceType);
            // 15 matches the early-stop threshold above; a scan that ran out at HostedApp.Limit
            // with fewer devices fails here.
            Assert.Equal(15, found.Count);
        }
    }
}
