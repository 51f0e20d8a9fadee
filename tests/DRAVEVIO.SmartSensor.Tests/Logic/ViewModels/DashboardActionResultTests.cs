/*
 * Runs dashboard actions on assets bound to simulated sensors and checks that each result
 * persists. The tests cover a written accelerometer range, an Edwin's raw data, a pump sensor's
 * new passkey, a gearbox Edwin's oil change, an asset picture after an edit and an open event
 * after a sync. WithDashboard opens a dashboard for a cloud asset and always decommissions it
 * afterwards. WaitForCloud polls the cloud asset until a condition holds, and Feature reads one
 * sensor feature from it. Screen-driven steps use Do, while DoOnceShown retries until the control
 * exists. Every test starts and ends on the login page.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// Dashboard actions run to their result and the result stays: the written accelerometer range,
    /// the Edwin's raw data, the pump sensor's new passkey, a gearbox Edwin's oil change, the asset
    /// picture after an edit and an open event after a sync.
    /// </summary>
    public class DashboardActionResultTests : IClassFixture<CloudFixture>, IDisposable
    {
        public DashboardActionResultTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        /// <summary>
        /// The dashboard of an asset on a simulated sensor whose passkey it keeps; the sensor is
        /// freed on the cloud afterwards.
        /// </summary>
        private static void WithDashboard(string name, SensorTypeKey key, string sensorId, string firmware, Action<AssetDashboardViewModel> act)
        {
            // Opens the named asset's dashboard with the given serial, sensor type, sensor ID and
            // firmware; the later decommission uses the asset ID it returns.
            var dashboard = AssetScreenTests.OpenDashboard(name, new AssetExtendedResponse
            {
                SerialNumber = "SN-" + name, SensorTypeKey = key, DeviceID = sensorId, FirmwareVersion = firmware
            });
            // The asset keeps passkey 1234, the value ChangePasskey starts from and the passkey
            // test restores.
            MainLoop.Current.Invoke(() => dashboard.Asset.AuthenticationPassKey = "1234");
            try
            {
                act(dashboard);
            }
            finally
            {
                // Decommissioning runs in finally, even when act fails, so a later test can use
                // the same sensor ID again.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID))).Wait();
            }
        }

        /// <summary>
        /// Polls the cloud for up to a minute.
        /// </summary>
        private static AssetExtendedResponse WaitForCloud(int assetId, Func<AssetExtendedResponse, bool> condition)
        {
            // Returns the last fetched asset even when the minute runs out, so the caller's assert
            // reports the actual value instead of this method throwing.
            var watch = Stopwatch.StartNew();
            var asset = AssetScreenTests.CloudAsset(assetId);
            while (!condition(asset) && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                // At 100 ms between fetches, a full minute means roughly 600 cloud requests.
                Thread.Sleep(100);
                asset = AssetScreenTests.CloudAsset(assetId);
            }
            return asset;
        }

        /// <summary>
        /// Null when the asset has no sensor, no features, no feature with this key or no value;
        /// otherwise the value's string form, so callers compare with strings such as "8".
        /// </summary>
        private static string Feature(AssetExtendedResponse asset, string key) =>
            asset.Sensor?.Features?.FirstOrDefault(f => f.FeatureKey == key)?.FeatureValue?.ToString();

        [Fact]
        public void WrittenAccelerometerRangeIsOfferedAtTheNextOpening()
        {
            WithDashboard("Pump 31", SensorTypeKey.Pump, SmartSensorCommandsTests.Pump, "2.6.0", dashboard =>
            {
                AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.SetAccelerometerRange);
                // The range dialog opens with Auto as the current value.
                SensorScreenTests.WaitLong(() => Render().Contains("[Range: Auto]"));
                // The option Eight is expected to reach the cloud feature as "8", checked below.
                Do("type Range = Eight");
                Do("answer OK");
                SensorScreenTests.WaitLong(() => Render().Contains("Set accelerometer range success"));
                Assert.Equal("8", Feature(WaitForCloud(dashboard.Asset.AssetID, a => Feature(a, SensorFeatureConstants.AccelerometerRangeConfiguration) == "8"),
                    SensorFeatureConstants.AccelerometerRangeConfiguration));

                // The old success message must disappear first, or later Render checks could still
                // match it.
                WaitFor(() => !Render().Contains("Set accelerometer range success"));
                AssetScreenTests.SelectMenuItem(Reopen("Pump 31"), DashboardMenuAction.SetAccelerometerRange);
                SensorScreenTests.WaitLong(() => Render().Contains("-- Accelerometer range --"));
                // Eight preselected after reopening from the list, where no sync runs, shows the
                // written range was kept by the app itself.
                Assert.Contains("[Range: Eight]", Render());
                Do("answer Cancel");
            });
        }

        /// <summary>
        /// Back to the asset list, where no sync runs, and the asset opened again from its row.
        /// </summary>
        private static AssetDashboardViewModel Reopen(string name)
        {
            Do("back");
            return AssetScreenTests.OpenFromList(name);
        }

        [Fact]
        public void EdwinRawDataReachesTheCloud()
        {
            WithDashboard("Bearing 31", SensorTypeKey.Edwin, "30350001", "4.1.0", dashboard =>
            {
                AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.RetrieveRawData);

                // Waits only until the feature exists; the next line then checks that it holds the
                // completed-successfully status as its integer string.
                var asset = WaitForCloud(dashboard.Asset.AssetID, a => Feature(a, SensorFeatureConstants.RawDataCollectionResponseMessage) != null);
                Assert.Equal(((int)OnDemandCollectionStatus.CompletedSuccessfully).ToString(), Feature(asset, SensorFeatureConstants.RawDataCollectionResponseMessage));
                Assert.DoesNotContain("Feature not supported", Render());
            });
        }

        /// <summary>
        /// Changes the passkey on the dashboard and waits for its success.
        /// </summary>
        private static void ChangePasskey(AssetDashboardViewModel dashboard, string oldPasskey, string newPasskey)
        {
            // A previous change's success text may still be on screen; waiting for it to go keeps
            // the final wait from matching it.
            WaitFor(() => !Render().Contains("Change password success"));
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.ChangePassword);
            WaitFor(() => Render().Contains("[Old password: ]"));
            Do("type Old password = " + oldPasskey);
            Do("type New password = " + newPasskey);
            Do("type Confirm password = " + newPasskey);
            Do("answer OK");
            SensorScreenTests.WaitLong(() => Render().Contains("Change password success"));
            Assert.Contains("Change password success", Render());
            // The dashboard's asset must carry the new passkey, which the second change in the
            // pump test relies on as its old one.
            Assert.Equal(newPasskey, dashboard.Asset.AuthenticationPassKey);
        }

        [Fact]
        public void PumpSensorPasskeyChangeRunsToSuccess()
        {
            // The simulated pump is fetched so its log of written requests can be inspected after
            // the change.
            var pump = SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            try
            {
                WithDashboard("Pump 32", SensorTypeKey.Pump, SmartSensorCommandsTests.Pump, "2.6.0", dashboard =>
                {
                    ChangePasskey(dashboard, "1234", "4321");
                    // The reset request carries the old and the new passkey, each as uint16.
                    Assert.Equal("0200D204E110", pump.Written.Last(w => w.Data[0] == 0x02).Data.ByteArrayToString());
                    // The sensor takes the new passkey as the old one of the next change, which gives it its own back.
                    ChangePasskey(dashboard, "4321", "1234");
                    // The authentication id that its login queued reaches the cloud before the cloud forgets it.
                    HostedApp.WithSync(() => DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait());
                });
            }
            finally
            {
                // The cloud forgets the sensor's passkey again, as the other tests expect.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PostSensorAID(SmartSensorCommandsTests.Pump, (int)SensorType.Pump, null)).Wait();
            }
        }

        /// <summary>
        /// Screen.Do reports whether the line could be carried out. Retrying it until it succeeds
        /// lets a step wait for its control to appear, and the assert prints the screen if it never
        /// does.
        /// </summary>
        private static void DoOnceShown(string line)
        {
            var done = false;
            SensorScreenTests.WaitLong(() => done = Screen.Do(line));
            Assert.True(done, line + "\n" + Render());
        }

        [Fact]
        public void EdwinAddedOnAGearboxConfiguresItsOilChange()
        {
            SignIn();
            Do("tap ShowMenu");
            Do("tap AddAsset");
            // Pairs the simulated sensor listed under this name; the passkey dialog follows.
            DoOnceShown("tap Pair 30350002");
            DoOnceShown("type Passkey = 1234");
            Do("answer OK");
            // Choosing Gearing here is what the later SensorTypeKey.Gearing assert checks.
            DoOnceShown("tap Select Gearing");
            DoOnceShown("tap DONE");
            DoOnceShown("type AssetName = Gearbox 31");
            DoOnceShown("type SelectedPlant = Plant 1");
            DoOnceShown("type SelectedAssetGroup = Organization");
            Do("tap Done");
            DoOnceShown("type Gearing part number = GB-350");
            Do("type Nominal speed = 1480");
            Do("tap Done");
            Do("tap Done");
            SensorScreenTests.WaitLong(() => Render().Contains("-- Add asset success --"));
            Do("answer Done");
            AssetDashboardViewModel dashboard = null;
            // The assignment inside the condition keeps the dashboard once Opened returns one.
            SensorScreenTests.WaitLong(() => (dashboard = AssetScreenTests.Opened()) != null);
            // The assert sits before the try, so a missing dashboard fails here and the finally
            // never dereferences null.
            Assert.True(dashboard != null, Render());
            try
            {
                Assert.Equal(SensorTypeKey.Gearing, dashboard.Asset.SensorTypeKey);
                AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.ConfigureOilChange);
                DoOnceShown("answer Configure");
                DoOnceShown("type Oil change interval = 12");
                Do("tap Done");
                Do("tap Done");

                SensorScreenTests.WaitLong(() => Render().Contains("Configure oil change success"));
                Assert.Contains("Configure oil change success", Render());
                // The cloud stores the interval as the Gearbox_Interval asset property, holding
                // the typed value as a string.
                Assert.Equal("12", AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).AssetProperties.Single(p => p.AssetPropertyType == "Gearbox_Interval").AssetPropertyValue);
            }
            finally
            {
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID))).Wait();
            }
        }

        [Fact]
        public void AssetPictureStaysAfterEditingTheAssetInformation()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 31");
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.EditAssetInformation);
            WaitFor(() => Screen.Top is ISetAssetInfoPage);
            Do("type AssetName = Motor 32");
            Do("tap AddAssetPicture");
            WaitFor(() => Render().Contains("<TakePicture>"));
            Do("tap TakePicture");
            WaitFor(() => Render().Contains("<OpenPicture Picture 1>"));
            Do("back");
            WaitFor(() => Screen.Top is ISetAssetInfoPage);
            Do("tap Done");
            // Waiting for the new name as well as the page shows the edit was saved before
            // reopening.
            WaitFor(() => Screen.Top is IAssetDashboardPage && dashboard.Asset.AssetName == "Motor 32");

            // Reopening from the list takes the picture from what was stored, not from the edit
            // page's state.
            Execute(Reopen("Motor 32"), "GoPictureFullScreen");

            WaitFor(() => Screen.Top.BindingContext is PictureDetailViewModel);
            Assert.IsType<PictureDetailViewModel>(Screen.Top.BindingContext);
        }

        [Fact]
        public void AddedEventStaysOpenAfterASync()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 33");
            Execute(dashboard, "AddNewEvent");
            WaitFor(() => Render().Contains("[Description"));
            Do("type Description = Oil leak");
            Do("answer OK");
            // The event card's data source must hold exactly one item, the new event, before
            // syncing.
            WaitFor(() => ((System.Collections.IList)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.Event).DataSource).Count == 1);

            // StartAsync runs after any sync already under way has finished, so the awaited sync
            // includes the new event.
            HostedApp.WaitForSync();
            DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait();
            // Setting the main page on the main loop puts the asset list on top, so OpenFromList
            // can find the row.
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<IAssetListPage>());
            var reopened = AssetScreenTests.OpenFromList("Motor 33");

            WaitFor(() => Render().Contains("Oil leak"));
            // The reopened dashboard's event card must still list the event by its description.
            Assert.Contains(((System.Collections.Generic.IList<EventLogResponse>)reopened.DashboardCards.Single(c => c.Type == DashboardCardType.Event).DataSource),
                e => e.EventDescription == "Oil leak");
        }
    }
}
