/*
 * Runs the sync engine against the cloud replacement after queueing local changes. It checks the
 * per-change events the engine reports, the emptied change-log queue, and the state left on the
 * cloud and in the local database. HostedCloudFixture signs in once per class. Each test instance
 * registers itself as the app's sync listener, so OnSyncJobEvent collects every change and status
 * pair in _events. SyncAsync waits for any sync already running before it starts a new one.
 * CommissionAsync is also used by other test classes to create an asset on both sides.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Cloud.Stub;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// Gives each class that uses it a signed-in session against the cloud replacement.
    /// AssetActionUseCaseTests uses it as well.
    /// </summary>
    public sealed class HostedCloudFixture
    {
        public HostedCloudFixture()
        {
            // A sync that an earlier test's sign-in started ends on the cleared session first.
            HostedApp.ShowLogin();
            // The API address is set before the login call, so the login request already goes to
            // that address.
            ApiSettings.SetApiUrl(null);
            // Result blocks because a constructor cannot await. The login response is then stored
            // as the active session for the test user.
            var login = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AuthApi.Login(new LoginClientCredentialsRequest { ClientId = "tester", ClientSecret = "x" })).Result;
            DependencyManager.Resolve<ISessionStore>().SetSession(login, "tester@example.com", null);
        }
    }

    /// <summary>
    /// The sync engine as the start joins it: queued changes go to the cloud replacement.
    /// </summary>
    public class SyncEngineTests : IClassFixture<HostedCloudFixture>, ISyncEngineCallback
    {
        /// <summary>
        /// Collects every event the engine reports. The concurrent queue lets events be enqueued
        /// while an assertion enumerates the collection.
        /// </summary>
        private readonly ConcurrentQueue<(ChangeLog ChangeLog, JobStatus Status)> _events = new ConcurrentQueue<(ChangeLog, JobStatus)>();
        private readonly ISyncEngine _engine = DependencyManager.Resolve<ISyncEngine>();
        private readonly ChangeLogQueue _queue = DependencyManager.Resolve<ChangeLogQueue>();

        public SyncEngineTests(HostedCloudFixture fixture)
        {
            // Each test gets a new instance, and this line replaces the listener, so events from
            // this test's runs land in this instance's _events.
            HostedApp.SyncListener = this;
        }

        [Fact]
        public async Task QueuedSensorFeatureIsSentAndRemoved()
        {
            // The feature is stored locally first, and the queue entry below holds only the sensor
            // identifier. The stored record therefore supplies the feature values for the send.
            await DependencyManager.Resolve<SensorFeatureRepository>().AddOrUpdateAsync(new SensorFeatureRequest
            {
                SensorIdentifier = "SYNC-1",
                SensorTypeId = 1,
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "PowerSavingMode", FeatureValue = "1", TimeStamp = DateTime.UtcNow } }
            });
            _queue.Add(ChangeLogTaskId.AddSensorFeature, "SYNC-1");

            await SyncAsync();

            // A successful send empties the queue and deletes the local feature record, so
            // FindAsync returns null.
            Assert.Empty(_queue.GetAll());
            Assert.Contains(_events, e => e.ChangeLog.EntityId == "SYNC-1" && e.Status == JobStatus.Success);
            Assert.Null(await DependencyManager.Resolve<SensorFeatureRepository>().FindAsync(f => f.SensorIdentifier == "SYNC-1"));
        }

        [Fact]
        public async Task CrashLogIsUploaded()
        {
            // CreateCrashLog queues the upload itself. The test adds nothing to the queue.
            _engine.CreateCrashLog();

            await SyncAsync();

            Assert.Empty(_queue.GetAll());
            Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == ChangeLogTaskId.AddLogReport && e.Status == JobStatus.Success);
        }

        [Fact]
        public async Task EachRunRefreshesEveryDownloadKind()
        {
            // The configuration data downloads only while none is stored.
            DependencyManager.Resolve<ILocalStorage>().PutData<DateTime?>("ConfigurationDate", null);

            await SyncAsync();

            // Each listed download kind must report a success in this single run, although nothing
            // was queued for any of them.
            var refreshed = new[] { ChangeLogTaskId.GetConfigData, ChangeLogTaskId.GetAssetTypes, ChangeLogTaskId.GetAssetGroups, ChangeLogTaskId.GetPlant, ChangeLogTaskId.GetAssets, ChangeLogTaskId.GetEvents };
            Assert.All(refreshed, id => Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == id && e.Status == JobStatus.Success));
        }

        [Fact]
        public async Task AssetChangesOfEachKindReachTheCloud()
        {
            // CommissionAsync returns the cloud's copy, so the AssetID used below matches the
            // asset on the cloud.
            var asset = await CommissionAsync("SYNC-A");
            asset.IsFavorite = true;
            await DependencyManager.Resolve<AssetRepository>().PutAsync(asset);
            await DependencyManager.Resolve<RawDataRequestRepository>().PutAsync(new TimeBasedKPIRequest
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                Values = new List<TimeBasedKPIValueRequest> { new TimeBasedKPIValueRequest { Key = "Velocity", CreatedOn = DateTime.UtcNow, Value = 1.5 } }
            });
            // Each kind takes its own payload: an edit request, nothing, a firmware string, the
            // sensor ID, nothing, and the whole asset for decommissioning. All six are processed
            // in a single run.
            _queue.Add(ChangeLogTaskId.UpdateAsset, asset.UniqueID, new EditAssetRequest("Renamed"));
            _queue.Add(ChangeLogTaskId.UpdateFavorite, asset.UniqueID);
            _queue.Add(ChangeLogTaskId.UpdateAssetFirmware, asset.UniqueID, "5.7.1");
            _queue.Add(ChangeLogTaskId.UpdateAID, "SYNC-A");
            _queue.Add(ChangeLogTaskId.AddRawData, asset.UniqueID);
            _queue.Add(ChangeLogTaskId.DecommissionAsset, asset.UniqueID, asset);

            await SyncAsync();

            var kinds = new[] { ChangeLogTaskId.UpdateAsset, ChangeLogTaskId.UpdateFavorite, ChangeLogTaskId.UpdateAssetFirmware, ChangeLogTaskId.UpdateAID, ChangeLogTaskId.AddRawData, ChangeLogTaskId.DecommissionAsset };
            Assert.All(kinds, id => Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == id && e.Status == JobStatus.Success));
            var stored = (await CloudAssetsAsync()).Single(a => a.AssetID == asset.AssetID);
            // The cloud copy must carry the new name, the favorite flag and the new firmware, and
            // no sensor after the decommission.
            Assert.Equal(("Renamed", true, "5.7.1", null), (stored.AssetName, stored.IsFavorite, stored.FirmwareVersion, stored.Sensor));
            // Raw data that was sent is removed from the local store.
            Assert.Empty(await DependencyManager.Resolve<RawDataRequestRepository>().FindAllAsync(r => r.AssetUniqueID == asset.UniqueID));
        }

        [Fact]
        public async Task PlantProfilePasskeyAndDeletionReachTheCloud()
        {
            var asset = await CommissionAsync("SYNC-D");
            var plant = new PlantResponse { PlantName = "Plant S", UniqueID = Guid.NewGuid().ToString() };
            await DependencyManager.Resolve<PlantRepository>().PutAsync(plant);
            await DependencyManager.Resolve<UserProfileRepository>().PutAsync(new UserProfileResponse { UserMeasurementUnits = new List<UserMeasurementUnitResponse>() });
            _queue.Add(ChangeLogTaskId.AddPlant, plant.UniqueID);
            _queue.Add(ChangeLogTaskId.UpdateProfile);
            _queue.Add(ChangeLogTaskId.UpdatePasskey, "SYNC-D", new SensorInformation { DeviceID = "SYNC-D", SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, AuthenticationPassKey = "4321" });
            _queue.Add(ChangeLogTaskId.DeleteAsset, asset.UniqueID, new DeleteAssetRequest { AssetId = asset.AssetID, AssetName = asset.AssetName });

            await SyncAsync();

            var kinds = new[] { ChangeLogTaskId.AddPlant, ChangeLogTaskId.UpdateProfile, ChangeLogTaskId.UpdatePasskey, ChangeLogTaskId.DeleteAsset };
            Assert.All(kinds, id => Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == id && e.Status == JobStatus.Success));
            Assert.DoesNotContain(await CloudAssetsAsync(), a => a.AssetID == asset.AssetID);
            // The plant's PlantID starts at 0, so a nonzero value shows the local record was
            // updated during the sync.
            Assert.NotEqual(0, (await DependencyManager.Resolve<PlantRepository>().FindAsync(p => p.UniqueID == plant.UniqueID)).PlantID);
        }

        [Fact]
        public async Task ChangeTheCloudRejectsFailsAndIsDropped()
        {
            var asset = await CommissionAsync("SYNC-F");
            // An ID the cloud has no asset for makes the cloud reject the update.
            asset.AssetID = 999999;
            await DependencyManager.Resolve<AssetRepository>().PutAsync(asset);
            _queue.Add(ChangeLogTaskId.UpdateAsset, asset.UniqueID, new EditAssetRequest("Lost"));

            await SyncAsync();

            // The rejected change is still removed from the queue and reported as Fail, so it does
            // not remain queued for the next run.
            Assert.Empty(_queue.GetAll());
            Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == ChangeLogTaskId.UpdateAsset && e.Status == JobStatus.Fail);
        }

        [Fact]
        public async Task UseCaseWithoutSensorJobReportsNotSupported()
        {
            string failure = null;
            // The hand-held type key selects no firmware-read job, so the use case reports the
            // fixed text through OnFirmwareVersionReadFail.
            var useCase = DependencyManager.Resolve<ReadFirmwareVersionUseCase>();
            await useCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = new SensorInformation { DeviceID = "X", SensorTypeKey = SensorTypeKey.HandHeld },
                ShowPopups = false
            }, new FirmwareCallback(m => failure = m));

            Assert.Equal("Feature not supported", failure);
        }

        /// <summary>
        /// A run started elsewhere (the asset list) may still hold the engine: it ends first.
        /// </summary>
        private async Task SyncAsync()
        {
            HostedApp.WaitForSync();
            await _engine.StartAsync();
        }

        /// <summary>
        /// An asset with a sensor on the cloud and in the local database, as commissioning leaves it.
        /// </summary>
        internal static async Task<AssetExtendedResponse> CommissionAsync(string sensorId)
        {
            AssetExtendedResponse added = null;
            var asset = new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Asset " + sensorId, DeviceID = sensorId, SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, FirmwareVersion = "5.7.0" };
            // OnSuccess stores the cloud's response. If the call fails, added stays null and the
            // next line throws.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.CommissionAsset(asset, null, false, false).OnSuccess(a => added = a));
            // The cloud copy's DeviceID is set to the requested sensor ID before the local save,
            // whatever the response held.
            added.DeviceID = sensorId;
            await DependencyManager.Resolve<AssetRepository>().PutAsync(added);
            return added;
        }

        private static async Task<List<AssetExtendedResponse>> CloudAssetsAsync()
        {
            List<AssetExtendedResponse> assets = null;
            // Returns null if the call does not succeed.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.GetAssets(null).OnSuccess(a => assets = a));
            return assets;
        }

        /// <summary>
        /// Maps both outcomes onto one action: success passes null and failure passes its message.
        /// The captured value is therefore null unless the read failed.
        /// </summary>
        private class FirmwareCallback : ReadFirmwareVersionUseCase.ICallback
        {
            private readonly Action<string> _onFail;

            public FirmwareCallback(Action<string> onFail) => _onFail = onFail;

            public void OnFirmwareVersionReadSuccess(string firmwareVersion) => _onFail(null);

            public void OnFirmwareVersionReadFail(string message) => _onFail(message);
        }

        public Task OnSyncProcessStartAsync() => Task.CompletedTask;

        public Task OnSyncProcessFinishAsync() => Task.CompletedTask;

        public void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
        {
            // Only the change and its status are kept. The message is dropped.
            _events.Enqueue((changeLog, status));
        }
    }
}
