/*
 * Runs the dashboard's sensor flows through their use cases against the simulated sensors.
 * LoadMeasurements and GenericAssetAsync are shared with other test classes: the first starts a
 * measurement load on the main loop and polls its recorder, and the second prepares a commissioned
 * cloud asset for the generic sensor. The tests check stored results, a purge message and the
 * retry after a wrong passkey.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// Sensor flows of the asset dashboard as its menu calls them, with their retry and failure
    /// branches, against the simulated sensors and the cloud replacement.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SensorFlowUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        public SensorFlowUseCaseTests(HostedCloudFixture cloud)
        {
            _ = SdkTestHost.Radio;
        }

        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// Starts the load on the main loop and returns the recorder once the success or the fail
        /// call is recorded, or the wait limit passes, so callers decide which outcome to expect.
        /// </summary>
        internal static Recorder LoadMeasurements(AssetExtendedResponse asset)
        {
            var (callback, recorder) = Recorder.Of<LoadMeasurementsUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<LoadMeasurementsUseCase>();
            // Asks for a self test, closes the connection afterwards, restores the nameplate built
            // from the asset's own properties and applies the connection improvement settings.
            var parameters = new LoadMeasurementsUseCase.Parameter { Asset = asset, SelfTestRequest = true, AutoConnectionClose = true, NameplateToBeRestored = new NameplateData(asset.AssetProperties), ApplyConnectionImprovementConfig = true };
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(parameters, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnMeasurementsSuccess", "OnMeasurementsFail");
        }

        /// <summary>
        /// An asset on the cloud whose sensor is the simulated generic one, with its firmware's
        /// measurement types known to the app.
        /// </summary>
        internal static async Task<AssetExtendedResponse> GenericAssetAsync(string name, string passkey = null)
        {
            // Stores firmware details with an empty measurement type list, so the app knows this
            // firmware before the asset is used.
            await DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(new FirmwareDetailsResponse { FirmwareID = 1, SensorType = SensorType.CoMoBase, FirmwareVersion = "5.7.0", MeasurementTypes = new List<FirmwareMeasurementTypeResponse>() });
            var asset = await SyncEngineTests.CommissionAsync(name);
            asset.DeviceID = SdkTestHost.Generic;
            // A null passkey falls back to SdkTestHost.CoMoPasskey;
            // WrongPasskeyAsksForThePasswordAndRetries passes 0000 instead.
            asset.AuthenticationPassKey = passkey ?? SdkTestHost.CoMoPasskey;
            return asset;
        }

        [Fact]
        public async Task LoadMeasurementsPostsThemAndStoresTheAsset()
        {
            var asset = await GenericAssetAsync("LM-1");

            var result = (Contract.LoadMeasurements.Result)LoadMeasurements(asset).Args("OnMeasurementsSuccess")[0];

            Assert.NotNull(result.MeasurementData);
            // A stored asset with a set LastSyncTimeStamp shows that the load also saved the asset
            // locally.
            Assert.NotEqual(default, (await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).LastSyncTimeStamp);
        }

        [Fact]
        public void PurgeOfTheLubricatorEndsWithItsSuccessMessage()
        {
            // Built in memory only; the purge needs no commissioned cloud asset.
            var asset = new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), DeviceID = "SALT302500000001", SensorTypeKey = SensorTypeKey.SALTStar, AuthenticationPassKey = "1234" };

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<PurgeUseCase>().ExecuteAsync(new PurgeUseCase.Parameter { Asset = asset }));

            string screen = null;
            HostedApp.WaitFor(() => (screen = Screen.Render()).Contains("Purge done."));
            Assert.Contains("Purge done.", screen);
        }

        [Fact]
        public async Task WrongPasskeyAsksForThePasswordAndRetries()
        {
            var asset = await GenericAssetAsync("LM-2", "0000");

            // Runs on a pool thread because LoadMeasurements blocks while polling, and the popup
            // must be answered in the meantime.
            var loading = Task.Run(() => LoadMeasurements(asset));
            // The prefix matches the passkey field whatever value it shows.
            HostedApp.WaitFor(() => Screen.Render().Contains("[Passkey"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("type Passkey = " + SdkTestHost.CoMoPasskey) && Screen.Do("answer OK")));

            Assert.True((await loading).Has("OnMeasurementsSuccess"));
            // The retry keeps the typed passkey on the asset object.
            Assert.Equal(SdkTestHost.CoMoPasskey, asset.AuthenticationPassKey);
        }
    }
}
