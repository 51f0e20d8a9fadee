/*
 * Runs MachSense R pump jobs and checks how a scanned unit serial is matched to a commissioning
 * rule. Jobs run under the MachSenseRPump key through a shared helper with a fixed device id and
 * firmware version. The nameplate test writes a nameplate while creating an asset, waits for the
 * job's end event, then reads the nameplate back through the created asset's id. The last test
 * asks for a profile's connection info and checks its channels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// MSR jobs, resolved by key as the use cases do, against the MSR unit's stand-in.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class MsrJobsTests
    {
        public MsrJobsTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// assetId defaults to 0 for jobs given WithoutAsset; the read-back passes the id of the
        /// created asset.
        /// </summary>
        private static AssetExtendedResponse Sensor(int assetId = 0) =>
            new AssetExtendedResponse { DeviceID = "MSR0001__2", SensorTypeKey = SensorTypeKey.MachSenseRPump, FirmwareVersion = "3.1.0", AssetID = assetId };

        /// <summary>
        /// Fixes the key so each test names only the contract types.
        /// </summary>
        private static Task<Recorder> RunAsync<TJob, TParameter, TCallback>(TParameter parameter)
            where TJob : Contract.ISdkJob<TParameter, TCallback> where TParameter : Contract.SdkJobParameterBase where TCallback : class, Contract.ISdkJobCallback
            => Recorder.RunJobAsync<TJob, TParameter, TCallback>(SensorTypeKey.MachSenseRPump, parameter);

        [Fact]
        public void ScannedUnitSerialPicksTheMsrCommissioningRuleBeforeTheDefault()
        {
            // As the sensor scan reads a QR code: the first rule that finds a sensor id in it.
            var rule = DependencyManager.Resolve<IEnumerable<ISensorCommissioning>>().First(r => r.GetSensorIdFromQrCode("M0002385") != null);

            // The rule that matched must be for MachSense R.
            Assert.Equal(SensorType.MachSenseR, rule.Key.SensorType);
        }

        [Fact]
        public async Task AuthenticateAndReadFirmwareVersion()
        {
            // Authentication and the firmware read run one after the other in the same test,
            // against the same device.
            var authenticate = await RunAsync<Contract.Authenticate.ISdkJob, Contract.Authenticate.Parameter, Contract.Authenticate.ICallback>(new Contract.Authenticate.Parameter { WithoutAsset = Sensor() });
            var firmware = await RunAsync<Contract.ReadFirmwareVersion.ISdkJob, Contract.ReadFirmwareVersion.Parameter, Contract.ReadFirmwareVersion.ICallback>(new Contract.ReadFirmwareVersion.Parameter { WithoutAsset = Sensor() });

            Assert.Equal(new object[] { true, null }, authenticate.Args("OnJobEnd"));
            // The firmware version comes back as the third OnEnd argument and must equal the
            // version on the asset.
            Assert.Equal(new object[] { true, null, "3.1.0" }, firmware.Args("OnEnd"));
        }

        [Fact]
        public async Task NameplateWrittenWithANewAssetIsReadBack()
        {
            // Asset data the write job sends to create an asset; its profile id 21 is also the one
            // asked for in the connection info test.
            var asset = new AssetExtendedResponse
            {
                AssetGroupID = 3, AssetName = "Pump 7", AssetType = AssetTypeId.Pump, OrganizationID = 5, PlantID = 9, SerialNumber = "MSR0001",
                ConfigurationProfiles = new List<ConfigurationProfile> { new ConfigurationProfile { ConfigurationProfileId = 21 } }
            };
            // One nameplate property, Nameplate_Power = "15", which is what the read-back must
            // return.
            var nameplate = new NameplateData { NameplateMapperHelpers.CreateProperty("Nameplate_Power", "15") };

            var write = await RunAsync<Contract.WriteNameplate.ISdkJob, Contract.WriteNameplate.Parameter, Contract.WriteNameplate.ICallback>(
                new Contract.WriteNameplate.Parameter { WithoutAsset = Sensor(), Nameplate = nameplate, AddAssetRequest = asset });
            // Waits until OnJobEnd is recorded even though the await has returned, so the asserts
            // below do not run before the event.
            HostedApp.WaitFor(() => write.Has("OnJobEnd"));
            // OnAssetCreated carries the created asset, whose AssetID is then used for the read.
            var created = (AssetExtendedResponse)write.Args("OnAssetCreated")[0];
            // The read goes through Asset with the new id, so it reads the nameplate stored for
            // that asset.
            var read = await RunAsync<Contract.ReadNameplate.ISdkJob, Contract.ReadNameplate.Parameter, Contract.ReadNameplate.ICallback>(new Contract.ReadNameplate.Parameter { Asset = Sensor(created.AssetID) });

            Assert.True((bool)write.Args("OnJobEnd")[0], (string)write.Args("OnJobEnd")[1]);
            Assert.Equal("Pump 7", created.AssetName);
            Assert.True((bool)read.Args("OnEnd")[0], (string)read.Args("OnEnd")[2]);
            // Single needs exactly one Nameplate_Power entry in the read-back.
            var property = ((Contract.ReadNameplate.Result)read.Args("OnEnd")[3]).Nameplate.Single(p => p.AssetPropertyType == "Nameplate_Power");
            Assert.Equal("15", property.AssetPropertyValue);
        }

        [Fact]
        public async Task ProfileConnectionInfoGivesTheChannelsAndTheirFeature()
        {
            var recorder = await RunAsync<Contract.GetProfileConnectionInfo.ISdkJob, Contract.GetProfileConnectionInfo.Parameter, Contract.GetProfileConnectionInfo.ICallback>(
                new Contract.GetProfileConnectionInfo.Parameter { WithoutAsset = Sensor(), ProfileIds = new List<int> { 21 } });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            var result = (Contract.GetProfileConnectionInfo.Result)args[2];
            // The channel ids must come back in this order.
            Assert.Equal(new[] { "CH1", "CH2", "CH3" }, result.ChannelDetails.ChannelMappings.Select(c => c.ChannelId));
            Assert.NotNull(result.FeatureRequest);
        }
    }
}
