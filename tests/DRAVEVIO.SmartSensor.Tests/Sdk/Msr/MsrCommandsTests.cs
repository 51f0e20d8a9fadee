/*
 * Runs the MSR commands against an HTTP stub of the unit, MsrDeviceStub, for the device with
 * serial "MSR0001". Most tests share the run's stub TestSetup.Msr; a test that would leave state
 * the shared stub must not keep starts its own through OwnUnit, which points the process-wide url
 * variable at it, and Dispose points it back to TestSetup.MsrUrl after every test. The class is
 * its own listener, so errors collect in _errors and the last failure in _failure, and every test
 * but the first calls Authenticate before other commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils;
using DRAVEVIO.MsrDevice.Stub;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.Msr
{
    [Collection(ConnectivitySdkCollection.Name)]
    public class MsrCommandsTests : IMSRListener, IDisposable
    {
        /// <summary>
        /// Shared by all tests; counters read from it, such as TriggeredMeasurements, can also move
        /// because of other tests.
        /// </summary>
        private static readonly MsrDeviceStub Unit = TestSetup.Msr;

        /// <summary>
        /// Built anew for each test, as xUnit creates a fresh instance per test.
        /// </summary>
        private readonly Connectivity.SDK.Core.Model.Device _device = MSRUtils.BuildDevice("MSR0001");
        private readonly List<MSRError> _errors = new List<MSRError>();
        /// <summary>
        /// Overwritten by each OnFail, so an assertion on it refers to the latest failed command.
        /// </summary>
        private Exception _failure;

        /// <summary>
        /// The other tests find the run's unit again.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, TestSetup.MsrUrl);

        /// <summary>
        /// A fresh unit of the test's own, for a state that the run's unit must not keep.
        /// </summary>
        private static MsrDeviceStub OwnUnit()
        {
            // The environment variable is process-wide, so every command after this goes to the
            // new stub at the url Start returns, until Dispose restores the run's url.
            var unit = new MsrDeviceStub();
            Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, unit.Start());
            return unit;
        }

        [Fact]
        public async Task CommandsNeedTheSessionOfAuthenticate()
        {
            // A fresh stub has no session yet, so the first command must fail with 401 rather than
            // use a session left by another test.
            OwnUnit();

            Assert.Null(await MSRCommands.Instance.GetDeviceInfo.ExecuteAsync(_device, this));
            // The failure arrives as a SensorErrorException carrying the HTTP status, while the
            // command itself returns null.
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<SensorErrorException>(_failure).RestError.StatusCode);

            // Authenticate opens the session that GetDeviceInfo and ReadFirmware then use.
            Assert.True(await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this));
            var info = await MSRCommands.Instance.GetDeviceInfo.ExecuteAsync(_device, this);
            Assert.Equal(("3.1.0", true, MSRConnectionStatus.Disconnected), (info.FirmwareVersion, info.IsApiKeySet, info.ConnectionStatus));
            Assert.Equal("3.1.0", await MSRCommands.Instance.ReadFirmware.ExecuteAsync(_device, this));
        }

        [Fact]
        public async Task AssetNameplateIsWrittenReadBackAndDeleted()
        {
            // A unit of its own: one given a platform commissions its assets there.
            OwnUnit();
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);
            // The asset is created on the test's own stub; its AssetID keys the nameplate write,
            // read and delete below.
            var asset = await MSRCommands.Instance.AddNewAsset.ExecuteAsync(_device, this, new MSRAssetRequest
            {
                AssetGroupID = 3, AssetName = "Pump 7", AssetTypeId = 2, ConfigurationProfileID = new[] { 21 }, OrganizationId = 5, PlantId = 9, SerialNumber = "MSR0001"
            });
            var nameplate = new MSRNameplateGenericRequest { AssetId = asset.AssetID };
            nameplate.AssetProperties.Add(new MSRAssetProperty { AssetPropertyType = "Nameplate_Power", AssetPropertyValue = "15" });

            Assert.True(await MSRCommands.Instance.WriteNameplate.ExecuteAsync(_device, this, new MSRWriteNameplateRequest { MSRNameplateRequest = nameplate }));
            var read = await MSRCommands.Instance.ReadNameplate.ExecuteAsync(_device, this, new MSRReadNameplateRequest { AssetID = asset.AssetID });
            // Deleted before the asserts, which still work on the objects already returned.
            Assert.True(await MSRCommands.Instance.DeleteAsset.ExecuteAsync(_device, this, asset.AssetID));

            Assert.Equal(("Pump 7", 21), (asset.AssetName, asset.ConfigurationProfiles.Single().ConfigurationProfileID));
            // The value is compared through ToString, so the check holds whatever type the
            // property value has.
            Assert.Equal("15", Assert.IsType<MSRNameplateGenericRequest>(read).AssetProperties.Single().AssetPropertyValue.ToString());
            // A second delete of the same id must return false and report 404 through OnFail.
            Assert.False(await MSRCommands.Instance.DeleteAsset.ExecuteAsync(_device, this, asset.AssetID));
            Assert.Equal(HttpStatusCode.NotFound, Assert.IsType<SensorErrorException>(_failure).RestError.StatusCode);
        }

        [Fact]
        public async Task OlderFirmwareUsesTheMotorNameplateWithoutNulls()
        {
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);
            var nameplate = new MSRNameplateMotorRequest { ConfigurationProfileId = 11 };
            nameplate.Machine.Voltage = 400;

            // FirmwareVersion "2.9.1" is what leads the write and the read to the motor nameplate
            // shape; the cast below throws InvalidCastException if another type comes back.
            await MSRCommands.Instance.WriteNameplate.ExecuteAsync(_device, this, new MSRWriteNameplateRequest { FirmwareVersion = "2.9.1", MSRNameplateRequest = nameplate });
            var read = (MSRNameplateMotorRequest)await MSRCommands.Instance.ReadNameplate.ExecuteAsync(_device, this, new MSRReadNameplateRequest { FirmwareVersion = "2.9.1" });

            // MotorType was never set, yet it must read back as an empty string, not null.
            Assert.Equal((400f, 11, string.Empty), (read.Machine.Voltage, read.ConfigurationProfileId, read.Machine.MotorType));
        }

        [Fact]
        public async Task NameplateOfAnAssetNotYetOnTheUnitIsEmpty()
        {
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);

            // The setup for a new asset reads the nameplate before the asset exists on the unit.
            var read = await MSRCommands.Instance.ReadNameplate.ExecuteAsync(_device, this, new MSRReadNameplateRequest { FirmwareVersion = "3.1.0" });

            // No AssetID is given; the read must still succeed with an empty generic nameplate and
            // no OnFail.
            Assert.Empty(Assert.IsType<MSRNameplateGenericRequest>(read).AssetProperties);
            Assert.Null(_failure);
        }

        [Fact]
        public async Task NetworkAndPlatformSettingsReachTheUnit()
        {
            // A unit given a platform commissions its assets there: the run's unit is given none.
            var unit = OwnUnit();
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);
            // GPRS with an APN, then a platform url and key; both reach only the test's own stub.
            var network = new MSRNetworkConfigurationRequest { ConnectionType = MSRConnectionType.Gprs };
            network.Gprs.Apn = "iot.example";

            Assert.True(await MSRCommands.Instance.SetNetworkConfiguration.ExecuteAsync(_device, this, network));
            Assert.True(await MSRCommands.Instance.SetPlatformEnvironment.ExecuteAsync(_device, this, new MSRPlatformEnvironmentRequest { ApiKey = "key", Url = "https://cloud.example/" }));
            var info = await MSRCommands.Instance.GetDeviceInfo.ExecuteAsync(_device, this);

            // Both settings must show, in the device info and in the platform the stub stored.
            Assert.Equal(("GPRS", MSRConnectionStatus.Connected), (info.ConnectionInterface, info.ConnectionStatus));
            Assert.Equal("https://cloud.example/", (string)unit.Platform["Url"]);
        }

        [Fact]
        public async Task ProfileConnectionInfoListsTheChannelsOfKnownProfiles()
        {
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);

            // Profile 21 is known to the stub and 99 is not: a list mixing them still yields 21's
            // channels, while 99 alone gives an answer with HasResponse false.
            var known = await MSRCommands.Instance.GetProfileConnectionInfo.ExecuteAsync(_device, this, new List<int> { 21, 99 });
            var unknown = await MSRCommands.Instance.GetProfileConnectionInfo.ExecuteAsync(_device, this, new List<int> { 99 });

            Assert.Equal(new[] { "CH1", "CH2", "CH3" }, known.ChannelMappings.Select(c => c.ChannelId));
            Assert.True(known.HasResponse);
            Assert.False(unknown.HasResponse);
        }

        [Fact]
        public async Task MeasurementIsTriggeredAndItsIntervalRead()
        {
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);
            // Counter snapshot on the shared stub, so the check below is relative to any earlier
            // triggers.
            var before = Unit.TriggeredMeasurements;

            Assert.True(await MSRCommands.Instance.TriggerMeasurement.ExecuteAsync(_device, this));
            Assert.Equal(60, (await MSRCommands.Instance.ReadMeasurementInterval.ExecuteAsync(_device, this)).MeasurementInterval);

            // The trigger runs detached from the command.
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); watch.Elapsed < HostedApp.Limit && Unit.TriggeredMeasurements == before;)
                await Task.Delay(20);
            // The loop waits at most HostedApp.Limit in 20 ms steps; exactly one more trigger must
            // be counted, so another trigger on the shared stub in this window would break the
            // equality.
            Assert.Equal(before + 1, Unit.TriggeredMeasurements);
        }

        [Fact]
        public async Task FirmwareUpdateAnswersAlsoWithoutAnUpdateOnTheUnit()
        {
            // The run's unit keeps its firmware.
            var unit = OwnUnit();
            await MSRCommands.Instance.Authenticate.ExecuteAsync(_device, this);

            // "update failed" (nothing newer) is an answer, not an error.
            Assert.True(await MSRCommands.Instance.UpdateFirmware.ExecuteAsync(_device, this));
            // No OnError may be raised when the stub has nothing newer to install.
            Assert.Empty(_errors);

            // Offering a newer version makes the next update install it, and ReadFirmware then
            // reports it.
            unit.AvailableFirmware = "3.2.0";
            Assert.True(await MSRCommands.Instance.UpdateFirmware.ExecuteAsync(_device, this));
            Assert.Equal("3.2.0", await MSRCommands.Instance.ReadFirmware.ExecuteAsync(_device, this));
        }

        /// <summary>
        /// Explicit implementations of the base listener interfaces that IMSRListener brings in.
        /// </summary>
        void IDeviceCommandListener<MSRError>.OnError(MSRError error) => _errors.Add(error);
        void IDeviceCommandListener.OnFail(Exception exception) => _failure = exception;
    }
}
