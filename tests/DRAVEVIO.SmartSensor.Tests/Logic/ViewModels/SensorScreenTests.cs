/*
 * Drives the app's sensor screens against the simulated pump, motor and handheld sensors and the
 * cloud replacement, mostly by typing console commands and waiting for what the screen renders.
 * WithPumpDashboard gives each pump test its own asset on the pump sensor, stores that firmware's
 * measurement types and passkey, and decommissions the asset afterwards so the next test can reuse
 * the sensor. The radio device's Written log is counted before a flow starts, so that only the
 * writes made by that flow are checked. Each test starts and ends on the login screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.SmartSensor.Apps.Droid.Ble;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The screens that work on a simulated sensor, opened from the asset dashboard or the menu,
    /// through their view models' commands as the pages call them.
    /// </summary>
    public class SensorScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this and Dispose put the app back on the
        /// login screen before and after every test.
        /// </summary>
        public SensorScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void FirmwareUpdateFromTheDashboardWritesTheFileToTheSensor()
        {
            // A 13-byte prefix followed by the bytes 0 to 63, which gives a 77-byte firmware file
            // that has to arrive on the sensor unchanged.
            var image = new byte[] { (byte)'O', (byte)'T', (byte)'A', (byte)'U', 1, 0, 2, 5, 1, 64, 0, 0, 0 }.Concat(Enumerable.Range(0, 64).Select(i => (byte)i)).ToArray();
            // The pump's log of writes keeps growing across tests, so only the entries after
            // writtenBefore belong to this update.
            var pump = SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            var writtenBefore = pump.Written.Count;
            WithPumpDashboard("Pump 9", dashboard =>
            {
                // The update the cloud offers for the asset's sensor (its add request carries none),
                // its file downloaded.
                DependencyManager.Resolve<FirmwareFileRepository>().PutAsync(new FirmwareFileResponse { FirmwareId = 901, FileName = "pump-2.5.1.otau", FirmwareContent = Convert.ToBase64String(image) }).Wait();
                // The offer goes on the dashboard's asset on the main loop, so the menu's
                // UpdateFirmware entry finds an update and firmware id 901 points at the file
                // stored just above.
                MainLoop.Current.Invoke(() => dashboard.Asset.FirmwareUpdate = new FirmwareUpdateResponse { UpdateAvailable = true, UpdateFirmwareID = 901, UpdateFirmwareVersion = "2.5.1" });
                AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.UpdateFirmware);
                // Choosing the menu item opens the firmware update page asynchronously, so the
                // test waits for its view model before it reads it.
                WaitFor(() => Screen.Top.BindingContext is FirmwareUpdateViewModel);
                var update = Assert.IsType<FirmwareUpdateViewModel>(Screen.Top.BindingContext);

                // The update connects to the sensor more than once, so this uses the longer wait.
                WaitLong(() => Render().Contains("-- Firmware update success"));

                Assert.Contains(DependencyManager.Resolve<ILocalization>().GetString("FirmwareUpdate_Success"), Render());
                Assert.Equal(100, update.UpdateProgressPercentage);
                // Skips the writes up to the first one that opens with 0x0C, then takes the
                // unbroken run of writes that open with 0x0D. These are the pieces of the file.
                var pieces = pump.Written.Skip(writtenBefore).Select(w => w.Data).SkipWhile(d => d[0] != 0x0C).Skip(1).TakeWhile(d => d[0] == 0x0D);
                // Dropping the first six bytes of each piece and joining the rest has to rebuild
                // all 77 bytes in order, so a lost, repeated or reordered piece fails here.
                Assert.Equal(image, pieces.SelectMany(p => p.Skip(6)).ToArray());
                // Dismissing the success popup returns the app to the asset dashboard.
                Do("answer OK");
                WaitFor(() => Screen.Top is IAssetDashboardPage);
                Assert.IsAssignableFrom<IAssetDashboardPage>(Screen.Top);
            });
        }

        [Fact]
        public void RemovingMasterSlaveSyncTurnsItOffOnThePumpSensor()
        {
            var pump = SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            // Writes are counted from here, so the check below sees only what the removal wrote.
            var writtenBefore = pump.Written.Count;
            WithPumpDashboard("Pump 8", dashboard =>
            {
                AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.RemoveMasterSlaveSync);
                // Removal first asks for confirmation, and nothing is written until Proceed is
                // answered.
                WaitFor(() => Render().Contains("<Proceed>"));
                Do("answer Proceed");

                // The success message pops up once the change is written and uploaded.
                WaitLong(() => Render().Contains("--  --\n" + DependencyManager.Resolve<ILocalization>().GetString("Sync_Disabled")));
                // Only checks that something was written to the pump; the exact sync requests are
                // checked in the master and slave test.
                Assert.True(pump.Written.Count > writtenBefore);
            });
        }

        [Fact]
        public void MasterSlaveSyncWithTheMotorSensorAsMasterIsWrittenToBothSensorsThenRemovedFromBoth()
        {
            // The simulated motor sensor's id, which is used both as a radio device name and as
            // the master's DeviceID.
            const string Motor = "20150001";
            var pump = SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            var motor = SdkTestHost.Radio.Devices.Single(d => d.Name == Motor);
            var localization = DependencyManager.Resolve<ILocalization>();
            WithPumpDashboard("Pump 11", dashboard =>
            {
                // The master: a commissioned motor sensor, found among the stored assets by its sensor.
                var master = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.CommissionAsset(new AssetExtendedResponse
                {
                    AssetName = "Master M11", SerialNumber = "SN-M11", SensorTypeKey = SensorTypeKey.SmartSensor, DeviceID = Motor, FirmwareVersion = "4.2.0"
                }, null, false, false)).Result;
                // Whatever fails below, the finally block decommissions the master so the motor
                // sensor is free for other tests.
                try
                {
                    // The commissioned master is stored locally, and the test then waits until the
                    // in-memory asset list shows it by its sensor identifier before the scan is
                    // started.
                    DependencyManager.Resolve<AssetRepository>().PutAsync(master).Wait();
                    WaitFor(() => DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>().Items.Any(a => a.Sensor?.SensorIdentifier == Motor));
                    // The speed-sync requests written since: enable, sensor type (1 motor, 2 pump), time, the master's MAC.
                    var (pumpBefore, motorBefore) = (pump.Written.Count, motor.Written.Count);
                    // Keeps the writes since from that are at least 14 bytes long and open with
                    // 0x0A. The length check guarantees that offsets 8 to 13, read for the MAC
                    // below, exist.
                    byte[][] SpeedSyncs(SimulatedBleDevice device, int from) => device.Written.Skip(from).Select(w => w.Data).Where(d => d.Length >= 14 && d[0] == 0x0A).ToArray();
                    AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.SetMasterSlaveSync);
                    // The scan offers the motor sensors.
                    WaitFor(() => (Screen.Top.BindingContext as SensorScanViewModel)?.NearbyDevices.Any(d => d.Name == Motor) == true);
                    var scan = (SensorScanViewModel)Screen.Top.BindingContext;
                    Execute(scan, "Pair", scan.NearbyDevices.First(d => d.Name == Motor));
                    WaitLong(() => Render().Contains("[Passkey: ]"));
                    // The passkey prompt pairs the motor sensor, and OK confirms it.
                    Do("type Passkey = 1234");
                    Do("answer OK");

                    WaitLong(() => Render().Contains("--  --\n" + localization.GetString("Sync_Enabled")));
                    // The motor gets enable (byte 2 = 1) with its own type (byte 3 = 1).
                    Assert.Contains(SpeedSyncs(motor, motorBefore), d => d[2] == 1 && d[3] == 1);
                    // The pump gets enable with type 2 and, in the six bytes from offset 8, the
                    // master's MAC.
                    Assert.Contains(SpeedSyncs(pump, pumpBefore), d => d[2] == 1 && d[3] == 2 && d.Skip(8).Take(6).SequenceEqual(new byte[] { 0xC0, 0x4B, 0, 0, 1, 0x11 }));
                    // The master's sensor identifier is kept as a feature on the pump asset, and
                    // removal later reads it to reach the motor again.
                    Assert.Equal(Motor, dashboard.Asset.GetFeature(SensorFeatureConstants.MasterMotorSensorIdentifier)?.FeatureValue);
                    // Waits for the success popup to close so the next menu selection is not
                    // blocked by it.
                    WaitFor(() => !Render().Contains("--  --\n"));

                    (pumpBefore, motorBefore) = (pump.Written.Count, motor.Written.Count);
                    AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.RemoveMasterSlaveSync);
                    WaitFor(() => Render().Contains("<Proceed>"));
                    // The confirmation names the master asset, which shows the removal found it
                    // from the stored feature.
                    Assert.Contains("Master M11", Render());
                    Do("answer Proceed");
                    WaitLong(() => Render().Contains("--  --\n" + localization.GetString("Sync_Disabled")));
                    // Disabling writes byte 2 = 0 to both sensors, each with its own type in byte
                    // 3.
                    Assert.Contains(SpeedSyncs(motor, motorBefore), d => d[2] == 0 && d[3] == 1);
                    Assert.Contains(SpeedSyncs(pump, pumpBefore), d => d[2] == 0 && d[3] == 2);
                }
                finally
                {
                    // Looks up the master's cloud record by AssetID and decommissions it.
                    DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(master.AssetID))).Wait();
                }
            });
        }

        [Fact]
        public void AdvancedMeasurementPassesTheLaserWarningThenRunsOnTheHandheldPickedInTheScan()
        {
            // The asset's own sensor is out of reach: its measurements fail and Continue goes on.
            var dashboard = AssetScreenTests.OpenDashboard("Motor AM");
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.AdvancedMeasurement);
            // The first OK starts the measurements, which fail. Continue then goes past them to
            // the laser warning.
            WaitFor(() => Render().Contains("<OK>"));
            Do("answer OK");
            WaitLong(() => Render().Contains("<Continue>"));
            Do("answer Continue");
            WaitFor(() => Screen.Top is ILaserWarningPage);
            Do("tap Acknowledge");
            // After the warning is acknowledged the advanced measurement view model is on top. It
            // is kept here because the scan covers it and must return to it.
            WaitFor(() => Screen.Top.BindingContext is AdvancedMeasurementViewModel);
            var measurement = (AdvancedMeasurementViewModel)Screen.Top.BindingContext;
            Do("tap Continue");
            WaitFor(() => Screen.Top.BindingContext is SensorScanViewModel);
            var scan = (SensorScanViewModel)Screen.Top.BindingContext;
            // The scan has to be opened for the advanced measurement scenario, because that
            // decides where pairing leads.
            Assert.Equal(ScanSensorScenario.AdvancedMeasurement, scan.ScenarioType);

            // Picked by its id: the handheld may be listed as commissioned by another test's asset.
            Execute(scan, "Pair", new DeviceModel("10150010", SensorTypeKey.HandHeld));
            // Waits while the handheld is being switched on. Any other state means pairing has
            // returned a result.
            WaitLong(() => measurement.State != ShowOffState.TurningOnDevice);

            // The scan has closed and the same measurement view model is back on top, not a new
            // one.
            Assert.Same(measurement, Screen.Top.BindingContext);
            // AcRemoveM1 is the state the measurement moves to once the handheld is running.
            Assert.Equal(ShowOffState.AcRemoveM1, measurement.State);
        }

        [Fact]
        public void LoadMeasurementFillsTheHealthAndOperationalCardsWithTheValuesRead()
        {
            WithPumpDashboard("Pump 10", dashboard =>
            {
                // Turns a card's fields into "Name: Value" strings. Single throws if the dashboard
                // has no card of that type, or more than one.
                IEnumerable<string> Card(DashboardCardType type) => ((IEnumerable<DashboardDataField>)dashboard.DashboardCards.Single(c => c.Type == type).DataSource).Select(f => $"{f.Name}: {f.Value}");

                Execute(dashboard, "LoadMeasurement");

                // The operational card filling up marks the end of the load. The health card is
                // checked after it.
                WaitLong(() => Card(DashboardCardType.OperationalParameter).Any());
                // Cavitation is listed as a health parameter and PumpTemperature is not, matching
                // the firmware details stored in WithPumpDashboard.
                Assert.Contains("Cavitation: 2", Card(DashboardCardType.HealthParameter));
                Assert.Contains("PumpTemperature: 32", Card(DashboardCardType.OperationalParameter));
                // The asset list's sync takes the assets from the cloud: the values stay.
                HostedApp.WithSync(() => DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait());
                var synced = DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.AssetID == dashboard.Asset.AssetID).Result;
                Assert.Contains(synced.Measurements, m => m.MeasurementTypeCode == "Cavitation" && m.MeasurementValue == "2");
            });
        }

        [Fact]
        public void PumpAssetKeepsThePasskeyTypedAtPairingThroughTheSync()
        {
            // Unlike the other pump tests, the asset is commissioned here with its
            // AuthenticationID and firmware 2.6.0.
            SignIn();
            // Added as the commissioning builds it: the passkey typed at pairing is the sensor's
            // authentication id, which the pairing queued for the cloud; the added asset keeps it
            // (its firmware the newest, so that no update is offered at the opening).
            var added = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.CommissionAsset(new AssetExtendedResponse
            {
                AssetName = "Pump 12", SerialNumber = "SN-Pump 12", SensorTypeKey = SensorTypeKey.Pump, DeviceID = SmartSensorCommandsTests.Pump, FirmwareVersion = "2.6.0", AuthenticationID = "1234"
            }, null, false, false)).Result;
            // Checks that the cloud keeps the id sent with the add request.
            Assert.Equal("1234", added.AuthenticationID);
            var pump = SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            try
            {
                // A sync sends the id of the asset as the add flow stored it, and the assets taken
                // from the cloud carry it.
                DependencyManager.Resolve<AssetRepository>().PutAsync(added).Wait();
                // The UpdateAID change for the pump is queued, and a sync is then started so the
                // queued change is sent.
                DependencyManager.Resolve<ChangeLogQueue>().Add(ChangeLogTaskId.UpdateAID, SmartSensorCommandsTests.Pump);
                HostedApp.WaitForSync();
                DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait();
                // The cloud record still carries 1234 after the sync.
                Assert.Equal("1234", AssetScreenTests.CloudAsset(added.AssetID).AuthenticationID);

                // The asset list page is set as the main page inside WithSync, and the asset is
                // opened from that list.
                HostedApp.WithSync(() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<IAssetListPage>()));
                var dashboard = AssetScreenTests.OpenFromList("Pump 12");
                // The trend is read once the sensor took the stored passkey.
                var before = pump.Written.Count(w => w.Data[0] == 0x14);
                Execute(dashboard, "LoadMeasurement");
                // Stops on whichever comes first: a passkey prompt, which means the stored passkey
                // was not used, or a new 0x14 write.
                WaitLong(() => Render().Contains("-- Enter passkey --") || pump.Written.Count(w => w.Data[0] == 0x14) > before);
                // The rendered screen is the failure message, so a passkey prompt shows in the
                // test output.
                Assert.True(pump.Written.Count(w => w.Data[0] == 0x14) > before, Render());
                // The measurements read are posted and the features uploaded while this session lasts.
                WaitFor(() => !LoadMeasurementsUseCase.IsExecuting());
            }
            finally
            {
                // The cloud forgets the sensor's passkey again, as the other tests expect.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PostSensorAID(SmartSensorCommandsTests.Pump, (int)SensorType.Pump, null)).Wait();
                // Decommissions the asset found by its AssetID.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(added.AssetID))).Wait();
            }
        }

        /// <summary>
        /// Opens the dashboard of an asset whose sensor is the simulated pump sensor, with the
        /// measurement types of its firmware known, acts on it and frees the sensor on the cloud.
        /// </summary>
        private static void WithPumpDashboard(string name, Action<AssetDashboardViewModel> act)
        {
            // Firmware 2.5.1 is older than the released 2.6.0, so opening the dashboard offers an
            // update.
            var dashboard = AssetScreenTests.OpenDashboard(name, new AssetExtendedResponse
            {
                SerialNumber = "SN-" + name, SensorTypeKey = SensorTypeKey.Pump, DeviceID = SmartSensorCommandsTests.Pump, FirmwareVersion = "2.5.1"
            });
            try
            {
                // The released 2.6.0 is offered at the opening: declined.
                WaitFor(() => AssetScreenTests.Opened() != null && AssetScreenTests.UpdateDeclined);
                // The 2.5.1 details give the asset's firmware one health type (Cavitation), one
                // operational type (PumpTemperature) and the speed-sync feature. The dashboard
                // cards and the master and slave sync flows are built from these.
                DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(new FirmwareDetailsResponse { FirmwareID = 900, SensorType = SensorType.Pump, FirmwareVersion = "2.5.1", MeasurementTypes = new List<FirmwareMeasurementTypeResponse>
                {
                    new FirmwareMeasurementTypeResponse { MeasurementTypeCode = "Cavitation", MeasurementTypeName = "Cavitation", IsHealthParameter = true, IsEnabled = true, IsVisible = true, AssetTypeID = AssetTypeId.Pump },
                    new FirmwareMeasurementTypeResponse { MeasurementTypeCode = "PumpTemperature", MeasurementTypeName = "PumpTemperature", IsEnabled = true, IsVisible = true, AssetTypeID = AssetTypeId.Pump }
                },
                    SensorFeatures = new List<FirmwareSensorFeatureResponse> { new FirmwareSensorFeatureResponse { FeatureTypeKey = SensorFeatureConstants.EnableSpeedSync, IsEnabled = true } } }).Wait();
                // The asset's passkey 1234 is set on the main loop, and the sensor flows in act
                // use it.
                MainLoop.Current.Invoke(() => dashboard.Asset.AuthenticationPassKey = "1234");
                act(dashboard);
            }
            finally
            {
                // Runs even when act fails, and frees the pump sensor on the cloud for the next
                // test.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID))).Wait();
            }
        }

        /// <summary>
        /// Waits for flows that connect to a sensor several times.
        /// </summary>
        internal static void WaitLong(Func<bool> condition) => WaitFor(condition);
    }
}
