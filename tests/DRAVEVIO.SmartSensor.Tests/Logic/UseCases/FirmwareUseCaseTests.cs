/*
 * Drives the firmware update use cases against the released firmware of the cloud replacement and
 * the simulated pump sensor. ReleasedUpdateAsync stores the released firmware details and asks for
 * the pump's sensor info without the cache, which yields the update on offer. The setup test then
 * checks that the file was downloaded and walks the update page's popups to its close. The write
 * tests download the file themselves, or leave it out, and run the write use case with popups off.
 * They check the final progress value, the frames the simulated pump received, or the exact
 * failure message.
 */
using System;
using System.Collections.Generic;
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
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// The firmware update as the sensor scan and firmware update pages call it, against the cloud
    /// replacement's released firmware and the simulated pump sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class FirmwareUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        /// <summary>
        /// The same pump identifier the sensor command tests use for the simulated pump.
        /// </summary>
        private const string Pump = SmartSensorCommandsTests.Pump;

        public FirmwareUseCaseTests(HostedCloudFixture cloud)
        {
            _ = SdkTestHost.Radio;
        }

        /// <summary>
        /// Closes popups left by the update page, so the next test renders a clean screen.
        /// </summary>
        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// The released firmware details stored as the configuration sync stores them, and the pump's
        /// update on offer.
        /// </summary>
        internal static async Task<FirmwareUpdateResponse> ReleasedUpdateAsync()
        {
            List<FirmwareDetailsResponse> released = null;
            // Fetches every released firmware from the cloud; the OnSuccess handler keeps the list
            // for storing.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(FirmwareApi.GetAllFirmwareDetails(default).OnSuccess(d => released = d));
            await DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(released);
            // UseCache is false, so the sensor info is fetched again and its FirmwareUpdate
            // reflects the firmware details just stored.
            var info = await DependencyManager.Resolve<GetSensorInfoUseCase>().ExecuteAsync(new GetSensorInfoUseCase.Parameters { SensorId = Pump, SensorType = SensorType.Pump, UseCache = false });
            return info.Sensor.FirmwareUpdate;
        }

        private static Recorder Setup(string sensorId, SensorTypeKey key)
        {
            var (callback, recorder) = Recorder.Of<SetupSensorForFirmwareUpdateUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<SetupSensorForFirmwareUpdateUseCase>();
            // Scans without an asset. GoBackToHomePage lets the test expect the update page to
            // close when it ends.
            var parameters = new SetupSensorForFirmwareUpdateUseCase.Parameters { WithoutAsset = new SensorInformation { DeviceID = sensorId, SensorTypeKey = key }, GoBackToHomePage = true };
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(parameters, callback));
            return SensorUseCaseTests.WaitFor(recorder, "OnSelectSensorForFirmwareUpdateSuccess", "OnSelectSensorForFirmwareUpdateFail");
        }

        private static string Render()
        {
            string screen = null;
            MainLoop.Current.Invoke(() => screen = Screen.Render());
            return screen;
        }

        [Fact]
        public async Task SetupDownloadsTheReleasedFirmwareAndOpensTheUpdatePage()
        {
            var update = await ReleasedUpdateAsync();

            var recorder = Setup(Pump, SensorTypeKey.Pump);

            Assert.True(recorder.Has("OnSelectSensorForFirmwareUpdateSuccess"));
            // The setup downloaded and stored the file under the firmware ID of the offered
            // update.
            Assert.NotNull(await DependencyManager.Resolve<FirmwareFileRepository>().FindAsync(f => f.FirmwareId == update.UpdateFirmwareID));
            // The scanned sensor comes without its passkey: the update page asks for it, and without it
            // the update ends with its failure.
            HostedApp.WaitFor(() => Screen.Render().Contains("-- Enter passkey --"));
            Assert.Contains("== Firmware Update ==", Render());
            // Answers the popups in the order they appear: the passkey prompt is cancelled, the
            // retry is cancelled, and the final failure is acknowledged.
            foreach (var (shown, answer) in new[] { ("-- Enter passkey --", "answer Cancel"), ("<Retry>", "answer Cancel"), ("<OK>", "answer OK") })
            {
                HostedApp.WaitFor(() => Screen.Render().Contains(shown));
                // The answer text is the assertion message, so a failure names the step that was
                // not accepted.
                MainLoop.Current.Invoke(() => Assert.True(Screen.Do(answer), answer));
            }
            // The update page closes once the failure is acknowledged.
            HostedApp.WaitFor(() => !Screen.Render().Contains("== Firmware Update =="));
        }

        [Fact]
        public void SetupOfSensorWithoutReleasedFirmwareSaysNoneIsAvailable()
        {
            var recorder = Setup(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric);

            Assert.True(recorder.Has("OnSelectSensorForFirmwareUpdateFail"));
            // Matches the message exactly as the app shows it.
            HostedApp.WaitFor(() => Screen.Render().Contains("Firmware update no available"));
            Assert.Contains("Firmware update no available", Render());
        }

        [Fact]
        public async Task WriteSendsTheDownloadedFileToTheSensor()
        {
            var update = await ReleasedUpdateAsync();
            // Downloads the file first, because the write reads it from the store. The next test
            // shows the failure when it is missing.
            await DependencyManager.Resolve<DownloadFirmwareUseCase>().ExecuteAsync(new DownloadFirmwareUseCase.Parameters { FirmwaresInformation = new[] { update } });
            var sensor = new SensorInformation { DeviceID = Pump, SensorTypeKey = SensorTypeKey.Pump, AuthenticationPassKey = "1234", FirmwareUpdate = update };
            var (callback, recorder) = Recorder.Of<WriteFirmwareUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<WriteFirmwareUseCase>();

            // Popups are off, so the use case runs to a callback without any answers.
            // AutoConnectionClose closes the connection at the end.
            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(new WriteFirmwareUseCase.Parameter { WithoutAsset = sensor, IsBootLoader = false, ShowPopups = false, AutoConnectionClose = true }, callback));

            Assert.True(SensorUseCaseTests.WaitFor(recorder, "OnFirmwareUpdateSuccess", "OnFirmwareUpdateFail").Has("OnFirmwareUpdateSuccess"));
            SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).FirmwareVersion = "2.5.1";
            // The last progress report is 100.
            Assert.Equal(100, recorder.Calls.Last(c => c.Method == "OnFirmwareUpdateProgress").Args[0]);
            // At least one frame the simulated pump received starts with the byte this test
            // expects from the firmware transfer.
            Assert.Contains(SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).Written, w => w.Data[0] == 0x0D);
        }

        [Fact]
        public void WriteWithoutTheFileFailsWithNoFile()
        {
            // No file was downloaded for firmware 999, although the update is marked as available.
            var sensor = new SensorInformation { DeviceID = Pump, SensorTypeKey = SensorTypeKey.Pump, FirmwareUpdate = new FirmwareUpdateResponse { UpdateAvailable = true, UpdateFirmwareID = 999 } };
            var (callback, recorder) = Recorder.Of<WriteFirmwareUseCase.ICallback>();
            var useCase = DependencyManager.Resolve<WriteFirmwareUseCase>();

            MainLoop.Current.Invoke(() => _ = useCase.ExecuteAsync(new WriteFirmwareUseCase.Parameter { WithoutAsset = sensor, ShowPopups = false }, callback));

            // The failure callback's first argument is the exact message.
            Assert.Equal("Firmware update no file", SensorUseCaseTests.WaitFor(recorder, "OnFirmwareUpdateFail").Args("OnFirmwareUpdateFail")[0]);
        }
    }
}
