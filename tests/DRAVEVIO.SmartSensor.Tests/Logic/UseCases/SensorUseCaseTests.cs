/*
 * Calls the sensor use cases directly, as view models would, with popups turned off and results
 * taken from recorded callbacks. Each test starts the app in the constructor, builds a fresh asset
 * for the simulated generic sensor and polls the recorder through WaitFor. The other use case test
 * classes also call WaitFor.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.UseCases.ScanSensorsUseCase;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// The sensor use cases as the view models call them, resolved from the started app, against the
    /// simulated sensors.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SensorUseCaseTests
    {
        public SensorUseCaseTests()
        {
            // xUnit creates a new instance for every test, so this start runs before each one.
            HostedApp.Start();
            _ = SdkTestHost.Radio;
        }

        /// <summary>
        /// A new UniqueID on every call keeps tests from sharing an asset; a null passkey takes
        /// SdkTestHost.CoMoPasskey.
        /// </summary>
        internal static AssetExtendedResponse Generic(string passkey = null) => new AssetExtendedResponse
        {
            UniqueID = Guid.NewGuid().ToString(),
            DeviceID = SdkTestHost.Generic,
            SensorTypeKey = SensorTypeKey.CoMoBaseGeneric,
            AuthenticationPassKey = passkey ?? SdkTestHost.CoMoPasskey
        };

        /// <summary>
        /// Polls every 20 ms until any of the named calls is recorded or HostedApp.Limit has
        /// passed, then returns the recorder either way. A call recorded 50 ms in is seen at the
        /// check about 60 ms in. Callers read Args of the call they expect, so a missing call fails
        /// there rather than here.
        /// </summary>
        internal static Recorder WaitFor(Recorder recorder, params string[] methods)
        {
            var watch = Stopwatch.StartNew();
            while (!methods.Any(recorder.Has) && watch.Elapsed < HostedApp.Limit)
                Thread.Sleep(20);
            return recorder;
        }

        [Fact]
        public async Task ReadNameplateOfCoMoGeneric()
        {
            var (callback, recorder) = Recorder.Of<ReadNameplateUseCase.ICallback>();

            await DependencyManager.Resolve<ReadNameplateUseCase>().ExecuteAsync(new ReadNameplateUseCase.Parameter { Asset = Generic(), ShowPopups = false }, callback);

            var result = (Contract.ReadNameplate.Result)WaitFor(recorder, "OnReadNameplateFinish", "OnReadNameplateFail").Args("OnReadNameplateFinish")[0];
            Assert.NotNull(result.Nameplate);
        }

        [Fact]
        public async Task ReadThenWriteSensorConfigBuildsTheFeature()
        {
            var asset = Generic();
            var (readCallback, read) = Recorder.Of<ReadSensorConfigUseCase.ICallback>();
            await DependencyManager.Resolve<ReadSensorConfigUseCase>().ExecuteAsync(new ReadSensorConfigUseCase.Parameter { Asset = asset, ShowPopups = false }, readCallback);
            // The configuration read back is passed unchanged to the write, so the write's feature
            // request comes from a full round trip.
            var config = ((Contract.ReadConfig.Result)WaitFor(read, "OnReadConfigSuccess", "OnReadConfigFail").Args("OnReadConfigSuccess")[0]).SensorConfig;
            Assert.NotEmpty(config);

            var (writeCallback, write) = Recorder.Of<WriteSensorConfigUseCase.ICallback>();
            await DependencyManager.Resolve<WriteSensorConfigUseCase>().ExecuteAsync(new WriteSensorConfigUseCase.Parameter { Asset = asset, SensorConfig = config, ShowPopups = false }, writeCallback);

            var feature = (SensorFeatureRequest)WaitFor(write, "OnWriteConfigSuccess", "OnWriteConfigFail").Args("OnWriteConfigSuccess")[0];
            // The feature request takes the asset's unique id and the sensor's id.
            Assert.Equal((asset.UniqueID, SdkTestHost.Generic), (feature.UniqueId, feature.SensorIdentifier));
        }

        [Fact]
        public async Task ReadSensorConfigOfFaultySensorFailsWithTheCommunicationError()
        {
            var asset = Generic();
            // Same asset shape, pointed at SdkTestHost.Faulty instead.
            asset.DeviceID = SdkTestHost.Faulty;
            var (readCallback, read) = Recorder.Of<ReadSensorConfigUseCase.ICallback>();

            await DependencyManager.Resolve<ReadSensorConfigUseCase>().ExecuteAsync(new ReadSensorConfigUseCase.Parameter { Asset = asset, ShowPopups = false }, readCallback);

            // The fail call's first argument must equal what the localization service returns for
            // Text_CommunicatingError.
            Assert.Equal(DependencyManager.Resolve<ILocalization>().GetString("Text_CommunicatingError"), WaitFor(read, "OnReadConfigSuccess", "OnReadConfigFail").Args("OnReadConfigFail")[0]);
        }

        [Fact]
        public async Task ScanFindsOnlyTheRequestedSensor()
        {
            var (callback, recorder) = Recorder.Of<ScanSensorsUseCase.ICallback>();
            var scan = DependencyManager.Resolve<ScanSensorsUseCase>();

            // Not awaited yet; the task is awaited only after Stop below.
            var scanning = scan.ExecuteAsync(new Parameters { RequestedSensorIds = new[] { SdkTestHost.Generic } }, callback);
            WaitFor(recorder, "OnScanSensorStatusChanged");
            // Stop must report true while the scan is running.
            Assert.True(scan.Stop());
            await scanning;

            // Reduces every status change to its device name, once each, so only the requested
            // sensor may appear.
            var found = recorder.Calls.Where(c => c.Method == "OnScanSensorStatusChanged").Select(c => ((Device)c.Args[0]).Name).Distinct();
            Assert.Equal(new[] { SdkTestHost.Generic }, found);
        }
    }
}
