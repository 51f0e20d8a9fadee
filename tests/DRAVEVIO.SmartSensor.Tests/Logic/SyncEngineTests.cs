using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Cloud.Stub;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    public sealed class HostedCloudFixture
    {
        public HostedCloudFixture()
        {
            // A sync that an earlier test's sign-in started ends on the cleared session first.
            HostedApp.ShowLogin();
            Thread.Sleep(1000);
            ApiSettings.SetApiUrl(null);
            var login = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AuthApi.Login(new LoginClientCredentialsRequest { ClientId = "tester", ClientSecret = "x" })).Result;
            DependencyManager.Resolve<ISessionStore>().SetSession(login, "tester@example.com", null);
        }
    }

    /// <summary>
    /// The sync engine as the start joins it: queued changes go to the cloud replacement.
    /// </summary>
    public class SyncEngineTests : IClassFixture<HostedCloudFixture>, ISyncEngineCallback
    {
        private readonly List<(ChangeLog ChangeLog, JobStatus Status)> _events = new List<(ChangeLog, JobStatus)>();
        private readonly ISyncEngine _engine = DependencyManager.Resolve<ISyncEngine>();
        private readonly ChangeLogQueue _queue = DependencyManager.Resolve<ChangeLogQueue>();

        public SyncEngineTests(HostedCloudFixture fixture)
        {
            _engine.SetSyncEngineCallback(this);
        }

        [Fact]
        public async Task QueuedSensorFeatureIsSentAndRemoved()
        {
            await DependencyManager.Resolve<SensorFeatureRepository>().AddOrUpdateAsync(new SensorFeatureRequest
            {
                SensorIdentifier = "SYNC-1",
                SensorTypeId = 1,
                Features = new List<SensorFeatureValueRequest> { new SensorFeatureValueRequest { FeatureKey = "PowerSavingMode", FeatureValue = "1", TimeStamp = DateTime.UtcNow } }
            });
            _queue.Add(ChangeLogTaskId.AddSensorFeature, "SYNC-1");

            await SyncAsync();

            Assert.Empty(_queue.GetAll());
            Assert.Contains(_events, e => e.ChangeLog.EntityId == "SYNC-1" && e.Status == JobStatus.Success);
            Assert.Null(await DependencyManager.Resolve<SensorFeatureRepository>().FindAsync(f => f.SensorIdentifier == "SYNC-1"));
        }

        [Fact]
        public async Task CrashLogIsUploaded()
        {
            _engine.CreateCrashLog();

            await SyncAsync();

            Assert.Empty(_queue.GetAll());
            Assert.Contains(_events, e => ChangeLogQueue.GetTaskId(e.ChangeLog) == ChangeLogTaskId.AddLogReport && e.Status == JobStatus.Success);
        }

        [Fact]
        public async Task UseCaseWithoutSensorJobReportsNotSupported()
        {
            string failure = null;
            var useCase = DependencyManager.Resolve<ReadFirmwareVersionUseCase>();
            await useCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = new SensorInformation { DeviceID = "X", SensorTypeKey = SensorTypeKey.HandHeld },
                ShowPopups = false
            }, new FirmwareCallback(m => failure = m));

            Assert.Equal("Feature not supported", failure);
        }

        /// <summary>
        /// A run started elsewhere (the asset list) may still hold the engine: start again until
        /// the queue is sent.
        /// </summary>
        private async Task SyncAsync()
        {
            for (var i = 0; i < 50 && _queue.GetAll().Any(); i++)
            {
                await _engine.StartAsync();
                await Task.Delay(100);
            }
        }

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
            lock (_events)
                _events.Add((changeLog, status));
        }
    }
}
