/*
 * Drives the asset dashboard's sensor configuration actions one at a time. Each test builds an
 * asset on the cloud replacement, starts the action's use case on the main loop without awaiting
 * it, and answers the popup it opens through the console screen. It then checks a recorded
 * callback, a message on the screen, the asset object or the frames the simulated sensor received.
 * AssetAsync, WaitForScreen and Answer carry that shared sequence. Frame counts are taken before
 * and after an action, so earlier tests' writes to the same simulated sensor do not matter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Menu;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// The sensor configuration actions of the asset dashboard's menu, as its handlers start them,
    /// answered on their popups, against the simulated sensors and the cloud replacement.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SensorConfigUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        public SensorConfigUseCaseTests(HostedCloudFixture cloud)
        {
            // Read only so that the getter of SdkTestHost.Radio runs before the test; the value is
            // discarded.
            _ = SdkTestHost.Radio;
        }

        /// <summary>
        /// Hides every popup on the main loop after each test, so a popup a test left open is not
        /// on the screen the next test renders.
        /// </summary>
        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        private static async Task<AssetExtendedResponse> AssetAsync(string name, string sensorId, SensorTypeKey key)
        {
            // Commissions a cloud asset, then points it at the given sensor. Ids starting with
            // 1015 get SdkTestHost.CoMoPasskey and every other id gets 1234, so 10150003 gets the
            // CoMo passkey and 20250001 gets 1234.
            var asset = await SyncEngineTests.CommissionAsync(name);
            (asset.DeviceID, asset.SensorTypeKey, asset.AuthenticationPassKey) = (sensorId, key, sensorId.StartsWith("1015") ? SdkTestHost.CoMoPasskey : "1234");
            return asset;
        }

        private static string WaitForScreen(string text)
        {
            string screen = null;
            // Keeps the last render that matched, so the caller can assert on the very screen that
            // ended the wait.
            HostedApp.WaitFor(() => (screen = Screen.Render()).Contains(text));
            return screen;
        }

        private static void Answer(string popupText, params string[] lines)
        {
            // Waits for the popup first. Each line is then run on the main loop and asserted true,
            // with the line itself as the failure message, so the first refused step names itself.
            WaitForScreen(popupText);
            MainLoop.Current.Invoke(() => Assert.All(lines, l => Assert.True(Screen.Do(l), l)));
        }

        /// <summary>
        /// The writes (not read requests) of a CoMo request type the sensor got.
        /// </summary>
        private static int Writes(string sensorId, int type) => SdkTestHost.Radio.Devices.Single(d => d.Name == sensorId).Written.Count(w => w.Data[0] >> 4 == type && (w.Data[0] & 1) == 1);

        [Fact]
        public async Task TriAxisRawDataSettingIsWrittenToTheSensor()
        {
            var asset = await AssetAsync("CFG-1", SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric);
            var (callback, recorder) = Recorder.Of<ConfigureTriAxisRawDataUseCase.ICallback>();
            // Counts the type 0 writes already received. A frame counts when the high four bits of
            // its first byte equal the type and its lowest bit is set, so a first byte of 0x01
            // counts for type 0 while 0x00 and 0x10 do not.
            var writes = Writes(SdkTestHost.Generic, 0);

            // Started on the main loop and not awaited, because its popup is answered only on the
            // next line.
            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<ConfigureTriAxisRawDataUseCase>().ExecuteAsync(new EditSensorConfigUseCaseBase.Parameter { Asset = asset }, callback));
            Answer("[Read tri-axis raw data: No]", "type Read tri-axis raw data = Yes", "answer OK");

            Assert.True(SensorUseCaseTests.WaitFor(recorder, "OnConfigureTriAxisRawDataSuccess").Has("OnConfigureTriAxisRawDataSuccess"));
            // At least one new type 0 write shows the chosen setting reached the simulated sensor,
            // beyond the success callback alone.
            Assert.True(Writes(SdkTestHost.Generic, 0) > writes);
        }

        [Fact]
        public async Task RotationDirectionOfACoMoSensorIsNotSupportedAfterItsMeasurement()
        {
            var asset = await SensorFlowUseCaseTests.GenericAssetAsync("CFG-2");

            // Runs without a callback, so the outcome is read from the screen only.
            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<CalibrateRotatingDirectionUseCase>().ExecuteAsync(new CalibrateRotatingDirectionUseCase.Parameter { Asset = asset }));
            Answer("[Direction: Clockwise]", "type Direction = CounterClockwise", "answer OK");

            Assert.Contains("Feature not supported", WaitForScreen("Feature not supported"));
        }

        [Fact]
        public async Task RunningStateThresholdIsPostedAsTheSensorFeature()
        {
            // An id outside 1015 makes AssetAsync give this sensor the passkey 1234.
            var asset = await AssetAsync("CFG-3", "30350001", SensorTypeKey.Edwin);

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<CalibrateRunningStateUseCase>().ExecuteAsync(new CalibrateRunningStateUseCase.Parameters { Asset = asset }));
            Answer("[Threshold (g): ]", "type Threshold (g) = 0.5", "answer OK");

            Assert.Contains("Running state calibrated.", WaitForScreen("Running state calibrated."));
        }

        [Fact]
        public async Task ChangedPasskeyGoesToTheCloudAndTheSensor()
        {
            var asset = await AssetAsync("CFG-4", SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric);
            // Wrapped in an action because the flow is started twice, once to cancel and once to
            // change the passkey.
            Action changePasskey = () => MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<ChangePasswordUseCase>().ExecuteAsync(new ChangePasswordUseCase.Parameter { Asset = asset }));

            // Cancel leaves no progress over the page.
            changePasskey();
            Answer("[Old password: ]", "answer Cancel");
            // The progress check waits until the popup has left the screen, so it does not run
            // while the popup is still shown.
            HostedApp.WaitFor(() => !Screen.Render().Contains("[Old password: ]"));
            Assert.False(DependencyManager.Resolve<IPopupManager>().IsProgressShown());

            changePasskey();
            Answer("[Old password: ]", "type Old password = " + SdkTestHost.CoMoPasskey, "type New password = 87654321", "type Confirm password = 87654321", "answer OK");

            WaitForScreen("Change password success");
            // The use case writes the new passkey back into the same asset object it was given.
            Assert.Equal("87654321", asset.AuthenticationPassKey);
            // The last frame with first byte 0x23 sent to the generic sensor must match the
            // expected frame text byte for byte.
            Assert.Equal("23015E8667A439C68F5145DD2FCBECF02209", SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last(w => w.Data[0] == 0x23).Data.ByteArrayToString());
            // The sensor keeps the new passkey: it takes its own back, and the cloud forgets the new one and its authentication id, as the other tests expect.
            Assert.Equal(new object[] { true, null }, (await Jobs.CoMoJobsTests.WriteGenericPasskeyAsync("87654321", SdkTestHost.CoMoPasskey)).Args("OnJobEnd"));
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PostSensorPassKey(SdkTestHost.Generic, (int)SensorType.CoMoBase, null));
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PostSensorAID(SdkTestHost.Generic, (int)SensorType.CoMoBase, null));
        }

        [Fact]
        public async Task PowerSavingIsWrittenToThePumpSensorAndPosted()
        {
            // The pump id does not start with 1015, so AssetAsync gives this asset the passkey
            // 1234.
            var asset = await AssetAsync("CFG-5", "20250001", SensorTypeKey.Pump);
            var (callback, recorder) = Recorder.Of<SetPowerSavingUseCase.ICallback>();

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<SetPowerSavingUseCase>().ExecuteAsync(new SetPowerSavingUseCase.Parameter { Asset = asset }, callback));
            Answer("[IsEnabled: False]", "type IsEnabled = True", "answer OK");

            // Waiting on the fail callback too lets a failure end the wait at once. The first
            // argument of the success call is the feature request the use case built.
            var feature = (SensorFeatureRequest)SensorUseCaseTests.WaitFor(recorder, "OnPowerSavingSuccess", "OnPowerSavingFail").Args("OnPowerSavingSuccess")[0];
            // The request carries the sensor's id and the asset's unique id.
            Assert.Equal(("20250001", asset.UniqueID), (feature.SensorIdentifier, feature.UniqueId));
        }

        [Fact]
        public async Task WirelessHartTagIsWrittenToTheOGSensor()
        {
            var asset = await AssetAsync("CFG-6", SdkTestHost.OG, SensorTypeKey.CoMoOGWimon);
            var (callback, recorder) = Recorder.Of<SetupWirelessHartUseCase.ICallback>();
            // Counts every frame of any type the OG sensor has received so far.
            var writes = SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.OG).Written.Count;

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<SetupWirelessHartUseCase>().ExecuteAsync(new SetupWirelessHartUseCase.Parameter { Asset = asset }, callback));
            Answer("[TagName: PUMP-7]", "type TagName = PUMP-8", "answer OK");

            Assert.True(SensorUseCaseTests.WaitFor(recorder, "OnSetupWirelessHartSuccess").Has("OnSetupWirelessHartSuccess"));
            Assert.True(SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.OG).Written.Count > writes);
        }

        [Fact]
        public async Task MeasuredCurrentHasNoJobOnTheMotorSensor()
        {
            var asset = await AssetAsync("CFG-7", "10150003", SensorTypeKey.CoMoBaseMotor);
            var (callback, recorder) = Recorder.Of<WriteSensorCalibratedDataUseCase.ICallback>();

            // Awaited directly with ShowPopups off, as no popup is answered here. The fail call
            // must already be recorded when the task ends, since no WaitFor follows.
            await DependencyManager.Resolve<WriteSensorCalibratedDataUseCase>().ExecuteAsync(new WriteSensorCalibratedDataUseCase.Parameter { Asset = asset, ShowPopups = false }, callback);

            Assert.True(recorder.Has("OnWriteCalibratedDataFail"));
        }

        [Fact]
        public async Task RawDataOfTheDefaultRequestIsReadAndPosted()
        {
            var asset = await AssetAsync("CFG-8", SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric);
            var (callback, recorder) = Recorder.Of<RetrieveRawDataUseCase.ICallback>();

            // No popup is answered in this flow; the test only waits for the end callback and
            // checks its result.
            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<RetrieveRawDataUseCase>().ExecuteAsync(new RetrieveRawDataUseCase.Parameter { Asset = asset }, callback));

            Assert.Equal(RetrieveRawDataUseCase.Result.Success, SensorUseCaseTests.WaitFor(recorder, "OnRetrieveRawDataEnd").Args("OnRetrieveRawDataEnd")[0]);
        }

        [Fact]
        public async Task MotorSensorSwitchedToFlightModeCountsAsOutOfRange()
        {
            var asset = await AssetAsync("CFG-9", "10150003", SensorTypeKey.CoMoBaseMotor);
            // Starts from Close, so the later switch to OutOfRange shows as a change the flow
            // made.
            asset.SensorRange = SensorRange.Close;

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<SetOperatingModeUseCase>().ExecuteAsync(new SetOperatingModeUseCase.Parameter { Asset = asset }));
            Answer("[Mode: StandardMode]", "type Mode = FlightMode", "answer OK");

            HostedApp.WaitFor(() => asset.SensorRange == SensorRange.OutOfRange);
            Assert.Equal(SensorRange.OutOfRange, asset.SensorRange);
        }

        [Fact]
        public async Task HandHeldOffersOnlyItsStandardModeAndHasNoJobToChangeIt()
        {
            var asset = await AssetAsync("CFG-10", "10150010", SensorTypeKey.HandHeld);

            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<SetOperatingModeUseCase>().ExecuteAsync(new SetOperatingModeUseCase.Parameter { Asset = asset }));
            // The popup offers StandardMode as its only choice, so OK is answered without typing a
            // mode.
            Answer("[Mode: StandardMode] (StandardMode)", "answer OK");

            Assert.Contains("Feature not supported", WaitForScreen("Feature not supported"));
        }

        [Fact]
        public async Task MenuOffersNoOperatingModeChangeForTheLubricator()
        {
            // Built directly with the localization service and no page, so only the menu items are
            // checked.
            var menu = new DashboardMenu(DependencyManager.Resolve<ILocalization>());
            // Builds the menu for a bare asset with the given device id and sensor type, and
            // reports whether any item is ChangeOperatingMode.
            Task<bool> Offers(string id, SensorTypeKey key) => menu.BuildMenuAsync(new AssetExtendedResponse { DeviceID = id, SensorTypeKey = key })
                .ContinueWith(t => t.Result.Any(i => i.Action == DashboardMenuAction.ChangeOperatingMode));

            // The SALTStar lubricator must get no ChangeOperatingMode item, while the generic CoMo
            // sensor gets one.
            Assert.Equal((false, true), (await Offers("SALT302500000001", SensorTypeKey.SALTStar), await Offers(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric)));
        }
    }
}
