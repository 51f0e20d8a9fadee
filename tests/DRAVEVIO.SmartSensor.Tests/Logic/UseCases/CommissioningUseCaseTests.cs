/*
 * Pairs simulated sensors for commissioning and adds their assets through the use cases. The
 * hosted cloud supplies the session, registered sensors and package drops. RegisterAsync is shared
 * by the other use case test classes: it stores an asset group and firmware details locally and
 * registers the sensor's AID on the cloud. Setup and AddAsset start their use case on the UI
 * thread and block until a success or failure callback. Tests that must answer popups while that
 * wait is running use Task.Run, so the test thread stays free to tap buttons.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// Pairing a simulated sensor for commissioning and adding its asset, as the sensor scan and
    /// asset pages call the use cases, with a session on the cloud replacement.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class CommissioningUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        public CommissioningUseCaseTests(HostedCloudFixture cloud)
        {
            // Reading the property only ensures the simulated radio exists before the scan.
            _ = SdkTestHost.Radio;
        }

        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// The sensor registered on the cloud with the simulated sensors' passkey as its AID, an asset
        /// group to add to, and its firmware known to the app.
        /// </summary>
        internal static async Task RegisterAsync(string sensorId, SensorType sensorType)
        {
            // Stores asset group 1, which gives a commissioned asset a group to be added to.
            await DependencyManager.Resolve<AssetGroupRepository>().PutAsync(new AssetGroupResponse { AssetGroupID = 1, AssetGroupName = "Group" });
            // The firmware ID is offset per sensor type, so each registered type gets its own
            // firmware details row. Every type is stored at version 5.7.0.
            await DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(new FirmwareDetailsResponse { FirmwareID = 100 + (int)sensorType, SensorType = sensorType, FirmwareVersion = "5.7.0" });
            // IDs starting with "1015" get the simulated sensors' passkey as their AID; any other
            // ID gets "1234". For example, "10150004" gets SdkTestHost.CoMoPasskey, while "SUB-1"
            // gets "1234".
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PostSensorAID(sensorId, (int)sensorType, sensorId.StartsWith("1015") ? SdkTestHost.CoMoPasskey : "1234"));
        }

        internal static Recorder Setup(string sensorId, SensorTypeKey key)
        {
            var (callback, recorder) = Recorder.Of<SetupSensorForCommissioningUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<SetupSensorForCommissioningUseCase>();
            var parameters = new SetupSensorForCommissioningUseCase.Parameters { Sensor = new SensorInformation { DeviceID = sensorId, SensorTypeKey = key } };
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(parameters, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnSetupSensorForCommissioningSuccess", "OnSetupSensorForCommissioningFail");
        }

        private static string Render()
        {
            string screen = null;
            MainLoop.Current.Invoke(() => screen = Screen.Render());
            return screen;
        }

        private static Recorder AddAsset(string sensorId)
        {
            var (callback, recorder) = Recorder.Of<AddAssetUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<AddAssetUseCase>();
            // A new GUID on every call keeps the UniqueID of each added asset distinct, even for
            // the same sensor.
            var request = new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Fan " + sensorId, DeviceID = sensorId, SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, FirmwareVersion = "5.7.0", AuthenticationID = SdkTestHost.CoMoPasskey };
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(new AddAssetUseCase.Parameter { AddAssetRequest = request }, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnAddAssetSuccess", "OnAddAssetError");
        }

        [Fact]
        public async Task AddAssetCommissionsOnTheCloudAndStoresTheAsset()
        {
            // Uses the success callback's asset, which carries the ID the cloud assigned.
            var asset = (AssetExtendedResponse)AddAsset(SdkTestHost.Generic).Args("OnAddAssetSuccess")[0];

            Assert.NotEqual(0, asset.AssetID);
            Assert.NotNull(await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID));
        }

        [Fact]
        public async Task AddAssetOfAnAssignedSensorOffersRetryThenFails()
        {
            // Commissions "10150010" first, so the add below meets a sensor that is already
            // assigned.
            await SyncEngineTests.CommissionAsync("10150010");

            // Runs on a pool thread, because AddAsset blocks until a callback while this thread
            // answers the Retry and Cancel popups.
            var adding = Task.Run(() => AddAsset("10150010"));
            HostedApp.WaitFor(() => Screen.Render().Contains("<Retry>"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("tap Retry")));
            HostedApp.WaitFor(() => Screen.Render().Contains("<Cancel>"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("tap Cancel")));

            // Awaited only after the popups are answered; cancelling the retry ends in the error
            // callback.
            Assert.True((await adding).Has("OnAddAssetError"));
            Assert.Contains("already assigned", Render());
        }

        [Fact]
        public async Task SetupOfGenericSensorReadsItsFirmwareNameplateAndValues()
        {
            await RegisterAsync(SdkTestHost.Generic, SensorType.CoMoBase);

            // The package drop as the sync stores it: the CoMo sensor type has a configuration profile per
            // asset type, and the asset type is chosen.
            var drop = await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetTypeApi.GetPackageDrop(default));
            // Stored locally, so the setup offers the profiles from this package drop.
            await DependencyManager.Resolve<PackageDropRepository>().PutAfterCleanAsync(drop);
            var setup = Task.Run(() => Setup(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric));
            foreach (var line in new[] { "tap Select Generic machine", "tap DONE" })
                HostedApp.WaitFor(() => Screen.Do(line));
            var result = (CommissioningParameters)(await setup).Args("OnSetupSensorForCommissioningSuccess")[0];

            // The setup result carries the sensor ID, the firmware version registered above
            // (5.7.0) and the passkey read as the AID.
            Assert.Equal((SdkTestHost.Generic, "5.7.0", SdkTestHost.CoMoPasskey), (result.SensorIdentifier, result.FirmwareVersion, result.AuthenticationID));
            // Exactly one configuration profile, the one for the asset type tapped above.
            Assert.Equal(AssetTypeId.GenericMachine, result.ConfigurationProfiles.Single().AssetTypeId);
            Assert.NotNull(result.Nameplate);
            Assert.NotEmpty(result.SensorFeatureRequests);
        }

        [Fact]
        public async Task SetupOfCoMoOGRunsThroughItsOwnJobs()
        {
            await RegisterAsync(SdkTestHost.OG, SensorType.CoMoOG);

            var result = (CommissioningParameters)Setup(SdkTestHost.OG, SensorTypeKey.CoMoOGWimon).Args("OnSetupSensorForCommissioningSuccess")[0];

            Assert.Equal((SensorTypeKey.CoMoOGWimon, "5.7.0"), (result.SensorTypeKey, result.FirmwareVersion));
        }

        [Fact]
        public void SetupOfUnregisteredSensorFailsWithNotFound()
        {
            // This sensor is never registered in these tests, so the cloud lookup fails.
            var recorder = Setup("10159999", SensorTypeKey.CoMoBaseMotor);

            Assert.True(recorder.Has("OnSetupSensorForCommissioningFail"));
            // Waits for the popup before rendering, because the failure callback can arrive before
            // the message is on screen.
            HostedApp.WaitFor(() => Screen.Render().Contains("not found", StringComparison.OrdinalIgnoreCase));
            Assert.Contains("not found", Render(), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public async Task SetupOfSensorWithDegradedBatteryStopsWithItsMessage()
        {
            // Registered, so the failure must come from the sensor itself and not from the cloud
            // lookup.
            await RegisterAsync("10150004", SensorType.CoMoBase);

            var recorder = Setup("10150004", SensorTypeKey.CoMoBasePump);

            Assert.True(recorder.Has("OnSetupSensorForCommissioningFail"));
            Assert.Contains("Degraded mode", Render());
        }
    }
}
