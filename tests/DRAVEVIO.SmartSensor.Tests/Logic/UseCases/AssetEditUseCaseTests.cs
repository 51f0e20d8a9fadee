/*
 * Drives editing an asset and replacing its sensor through the use cases, started on the UI
 * thread. Each test blocks on the recorder until either the success or the error callback arrives.
 * Edits are checked against the callback argument, the local asset repository and the writes the
 * simulated radio received. Replacement tests overwrite the stored package drop with a single
 * configuration profile. The constructor therefore snapshots the package drops, and Dispose puts
 * them back after closing popups. A successful replacement decommissions and deletes its asset, so
 * the simulated sensor it took can be used again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// Editing an asset and replacing its sensor, as the asset info, nameplate and sensor scan pages
    /// call the use cases, against the cloud replacement and the simulated sensors.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class AssetEditUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        public AssetEditUseCaseTests(HostedCloudFixture cloud)
        {
            // Reading the property is done only for its side effect, so the simulated radio exists
            // before any use case talks to a sensor.
            _ = SdkTestHost.Radio;
            // Blocks with .Result, because a constructor cannot await. This works because the
            // field initializer below runs before the constructor body, so _packageDrops is
            // already set.
            _packageDrop = _packageDrops.GetAllAsync().Result.ToList();
        }

        private readonly PackageDropRepository _packageDrops = DependencyManager.Resolve<PackageDropRepository>();
        private readonly List<PackageDrop> _packageDrop;

        /// <summary>
        /// Restoring the snapshot undoes the package drop written by OldAssetAsync. It is waited on
        /// synchronously, because Dispose cannot be async.
        /// </summary>
        public void Dispose()
        {
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());
            _packageDrops.PutAfterCleanAsync(_packageDrop).Wait();
        }

        /// <summary>
        /// Runs the edit on the UI thread without awaiting it, then blocks until whichever
        /// callback, success or error, comes first.
        /// </summary>
        private static Recorder Edit(EditAssetUseCase.Parameters parameters)
        {
            var (callback, recorder) = Recorder.Of<EditAssetUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<EditAssetUseCase>();
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(parameters, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnEditAssetSuccess", "OnEditAssetError");
        }

        [Fact]
        public async Task EditAssetInfoRenamesOnTheCloudAndStores()
        {
            var asset = await SyncEngineTests.CommissionAsync("EDIT-1");

            // WriteCommissioningSettings is on, so the edit goes through its sensor-writing path
            // as well as the cloud rename.
            var recorder = Edit(new EditAssetUseCase.Parameters { Asset = asset, EditRequest = new EditAssetRequest(asset) { AssetName = "Edited" }, WriteCommissioningSettings = true });

            Assert.Equal("Edited", ((AssetExtendedResponse)recorder.Args("OnEditAssetSuccess")[0]).AssetName);
            Assert.Equal("Edited", (await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).AssetName);
        }

        [Fact]
        public async Task EditNameplateWritesItToTheSensor()
        {
            // Reads the Generic simulated sensor's nameplate first, with popups off, so the edit
            // below writes back a nameplate the sensor accepts.
            var (read, nameplate) = Recorder.Of<ReadNameplateUseCase.ICallback>();
            await DependencyManager.Resolve<ReadNameplateUseCase>().ExecuteAsync(new ReadNameplateUseCase.Parameter { Asset = SensorUseCaseTests.Generic(), ShowPopups = false }, read);
            var data = ((DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.Result)SensorUseCaseTests.WaitFor(nameplate, "OnReadNameplateFinish").Args("OnReadNameplateFinish")[0]).Nameplate;
            var asset = await SyncEngineTests.CommissionAsync("EDIT-3");
            // Points the commissioned asset at the simulated Generic sensor, with its passkey, so
            // the edit can connect and write to it.
            asset.DeviceID = SdkTestHost.Generic;
            asset.AuthenticationPassKey = SdkTestHost.CoMoPasskey;

            var recorder = Edit(new EditAssetUseCase.Parameters { Asset = asset, EditRequest = new EditAssetRequest(asset), NameplateForSensor = data, WriteCommissioningSettings = true });

            Assert.True(recorder.Has("OnEditAssetSuccess"));
            // Checks that the last frame the simulated Generic device received starts with the
            // byte this test expects from the nameplate write.
            Assert.Equal(0x13, SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last().Data[0]);
        }

        [Fact]
        public async Task EditOfAssetTheCloudRefusesFailsWithItsMessage()
        {
            var asset = await SyncEngineTests.CommissionAsync("EDIT-2");
            // Changed only locally, so the cloud request names an asset the test expects to be
            // refused.
            asset.AssetID = 999999;

            var recorder = Edit(new EditAssetUseCase.Parameters { Asset = asset, EditRequest = new EditAssetRequest("Lost") });

            // The error callback's first argument is the message, which must not be empty.
            Assert.False(string.IsNullOrEmpty((string)recorder.Args("OnEditAssetError")[0]));
        }

        private static Recorder Replace(AssetExtendedResponse asset, string sensorId)
        {
            var (callback, recorder) = Recorder.Of<ReplaceSensorUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<ReplaceSensorUseCase>();
            // The new sensor is always given as a CoMo OG Wimon. This matches the sensor type key
            // that OldAssetAsync sets on the old asset.
            var parameters = new ReplaceSensorUseCase.Parameters { OriginalAsset = asset, NewSensor = new SensorInformation { DeviceID = sensorId, SensorTypeKey = SensorTypeKey.CoMoOGWimon } };
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(parameters, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnReplaceSensorSuccess", "OnReplaceSensorError");
        }

        /// <summary>
        /// An out-of-range CoMo OG asset with a profile the new sensor's firmware supports (the package
        /// drop is put back after the test).
        /// </summary>
        private static async Task<AssetExtendedResponse> OldAssetAsync(string sensorId)
        {
            await CommissioningUseCaseTests.RegisterAsync(sensorId, SensorType.CoMoOG);
            var profile = new ConfigurationProfile { ConfigurationProfileId = 3, ConfigurationProfileName = "Fan", IsVisible = true, MinimumFirmwareVersion = "1.0.0", AssetTypeId = SensorTypeKey.CoMoOGWimon.AssetType };
            // PutAfterCleanAsync replaces every stored package drop with one that lists only
            // CoMoOG and this profile. The constructor's snapshot exists because of this step.
            await DependencyManager.Resolve<PackageDropRepository>().PutAfterCleanAsync(new PackageDrop { SensorTypes = new List<SensorTypeResponse> { new SensorTypeResponse { SensorTypeId = SensorType.CoMoOG, ConfigurationProfiles = new List<ConfigurationProfile> { profile } } } });
            var asset = await SyncEngineTests.CommissionAsync(sensorId);
            // The fields below are set on the local object only. They describe the old sensor the
            // replacement is asked to move away from: out of range, on a basic subscription, and
            // measured just now.
            asset.SensorTypeKey = SensorTypeKey.CoMoOGWimon;
            asset.ConfigurationProfiles = new List<ConfigurationProfile> { profile };
            asset.Sensor = new SensorDetailsResponse { SensorIdentifier = sensorId, Subscription = new SensorSubscriptionDetailsResponse { IsBasicSubscription = true } };
            asset.SensorRange = SensorRange.OutOfRange;
            asset.LastMeasurementTimeStamp = DateTime.UtcNow;
            return asset;
        }

        [Fact]
        public async Task ReplaceSensorMovesTheAssetToTheNewSensor()
        {
            // Registers the simulated OG sensor on the cloud, so it can be the replacement.
            await CommissioningUseCaseTests.RegisterAsync(SdkTestHost.OG, SensorType.CoMoOG);
            var asset = await OldAssetAsync("REP-1");

            var recorder = Replace(asset, SdkTestHost.OG);

            Assert.True(recorder.Has("OnReplaceSensorSuccess"));
            var stored = await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID);
            // The stored asset now carries the new sensor's identifier.
            Assert.Equal(SdkTestHost.OG, stored.DeviceID);

            // The sensor is free again for the scan tests.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(stored));
            // Removes the local copy too, so later tests do not find this asset in the repository.
            await DependencyManager.Resolve<AssetRepository>().DeleteAsync(stored);
        }

        [Fact]
        public async Task ReplaceSensorWithOlderFirmwareThanTheOldSensorFails()
        {
            await CommissioningUseCaseTests.RegisterAsync(SdkTestHost.OG, SensorType.CoMoOG);
            var asset = await OldAssetAsync("REP-2");
            // Raises the old sensor's firmware above the new one's, so the replacement is refused.
            asset.FirmwareVersion = "9.0.0";

            var recorder = Replace(asset, SdkTestHost.OG);

            Assert.Contains("firmware", (string)recorder.Args("OnReplaceSensorError")[0], StringComparison.OrdinalIgnoreCase);
            // On failure the asset keeps its old sensor identifier.
            Assert.Equal("REP-2", asset.DeviceID);
        }
    }
}
