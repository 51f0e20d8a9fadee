using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The jobs started from the navigation menu, through the view models' commands as the menu
    /// and the pages call them.
    /// </summary>
    public class MenuScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        public MenuScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void ActivationOfTheSensorWhoseCodeIsEnteredFindsItThenOffersCommissioning()
        {
            SignIn();
            Execute(OpenMenu(), "ActivateSensor");
            WaitFor(() => Screen.Top.BindingContext is SensorActivationQrCodeViewModel);
            Execute((SensorActivationQrCodeViewModel)Screen.Top.BindingContext, "ReadQRCode");
            WaitFor(() => Screen.Top is IBarcodeScanPage);
            Do("type Code = 10150004");
            Do("tap Done");

            // The 8-digit id takes the button activation, the one method offered: its page opens
            // and looks for the sensor.
            WaitFor(() => Screen.Top.BindingContext is SensorActivationViewModel);
            var activation = (SensorActivationViewModel)Screen.Top.BindingContext;
            WaitFor(() => activation.ActivationStatus == ActivationStatus.Completed);
            WaitFor(() => Render().Contains("-- Commission sensor --"));
            Do("answer No");
            WaitFor(() => Screen.Top is IAssetListPage);

            Assert.Equal("10150004", activation.SensorId);
            Assert.IsAssignableFrom<IAssetListPage>(Screen.Top);
        }

        [Fact]
        public void SignOutFromTheMenuClearsTheSessionAndShowsLogin()
        {
            SignIn();
            Execute(OpenMenu(), "Logout");
            WaitFor(() => Render().Contains("<Yes>"));
            Do("answer Yes");
            WaitFor(() => Render().StartsWith("== Login =="));

            // A sign-out is no expired session: the pages open under the menu show no popup (the
            // expiry would have set its flag as the session ended).
            Assert.Null(DependencyManager.Resolve<ISessionStore>().AuthSession);
            Assert.False(DependencyManager.Resolve<ILocalStorage>().GetData<bool>("SessionExpired"));
            Assert.DoesNotContain("Session expired", Render());
        }

        [Fact]
        public void MenuItemsOpenTheirPagesAndRefreshTheConfiguration()
        {
            SignIn();
            var pages = new (string Command, Type Page)[]
            {
                ("GoAbout", typeof(IAboutPage)), ("GoTutorial", typeof(ITutorialPage)), ("GoSettings", typeof(ISettingsPage)),
                ("GoHelp", typeof(IHelpPage)), ("GoJoinOrganization", typeof(IJoinOrganizationPage)), ("GoPlantLocation", typeof(IPlantLocationPage))
            };
            foreach (var (command, page) in pages)
            {
                Execute(OpenMenu(), command);
                WaitFor(() => page.IsInstanceOfType(Screen.Top));
                Assert.IsAssignableFrom(page, Screen.Top);
                Do("back");
                WaitFor(() => Screen.Top is IAssetListPage);
            }

            Execute(OpenMenu(), "QueryProductInfo");
            WaitFor(() => Screen.Top is IBarcodeScanPage);
            Do("type Code = 12345678");
            Do("tap Done");
            // No asset has the serial: the product info page tells so.
            WaitFor(() => Render().Contains("<OK>"));
            Do("answer OK");
            WaitFor(() => Screen.Top is IProductInfoPage);
            Assert.IsAssignableFrom<IProductInfoPage>(Screen.Top);

            Execute(OpenMenu(), "RefreshConfiguration");
            WaitFor(() => Render().Contains(DependencyManager.Resolve<ILocalization>().GetString("Text_RefreshConfigurationSuccess")));
        }

        [Fact]
        public void FirmwareUpdateFromTheMenuScansThenOpensTheUpdateOfThePairedSensor()
        {
            SignIn();
            Execute(OpenMenu(), "UpdateFirmware");
            WaitFor(() => Render().Contains("<OK>"));
            Do("answer OK");
            WaitFor(() => Screen.Top.BindingContext is SensorScanViewModel);
            var scan = (SensorScanViewModel)Screen.Top.BindingContext;
            Assert.Equal(ScanSensorScenario.UpdateSensorFirmware, scan.ScenarioType);

            // The pump sensor, for which the cloud releases a newer firmware (its details stored as
            // the configuration sync stores them).
            var offered = UseCases.FirmwareUseCaseTests.ReleasedUpdateAsync().Result;
            Assert.True(offered?.UpdateAvailable == true, "no update offered");
            HostedApp.WaitForSync();
            Execute(scan, "Pair", new DeviceModel(SmartSensorCommandsTests.Pump, SensorTypeKey.Pump));
            // The update page asks at once for the sensor's passkey, in a popup over it.
            WaitFor(() => Render().Contains("-- Enter passkey --"));

            Assert.Contains("== Firmware Update ==", Render());
            Assert.Contains("SensorType: Pump", Render());
            // Without the passkey the update ends with its failure, back on the scan.
            Do("answer Cancel");
            WaitFor(() => Render().Contains("<Retry>"));
            Do("answer Cancel");
            WaitFor(() => Render().Contains("<OK>"));
            Do("answer OK");
            WaitFor(() => Screen.Top is ISensorScanPage);
        }

        [Fact]
        public void FirmwareUpdateFromTheMenuWritesTheReleasedFirmwareThatTheRebootedSensorReports()
        {
            var pump = Sdk.SdkTestHost.Radio.Devices.Single(d => d.Name == SmartSensorCommandsTests.Pump);
            SignIn();
            Execute(OpenMenu(), "UpdateFirmware");
            WaitFor(() => Render().Contains("<OK>"));
            Do("answer OK");
            WaitFor(() => Screen.Top.BindingContext is SensorScanViewModel);
            var offered = UseCases.FirmwareUseCaseTests.ReleasedUpdateAsync().Result;
            // The sign-in's sync keeps only the firmware files of its assets: the update's file is fetched after it.
            HostedApp.WaitForSync();
            try
            {
                Execute((SensorScanViewModel)Screen.Top.BindingContext, "Pair", new DeviceModel(SmartSensorCommandsTests.Pump, SensorTypeKey.Pump));
                WaitFor(() => Render().Contains("-- Enter passkey --"));
                Do("type Passkey = 1234");
                Do("answer OK");

                SensorScreenTests.WaitLong(() => Render().Contains("-- Firmware update success"));
                Assert.Contains("-- Firmware update success", Render());
                Assert.Equal(offered.UpdateFirmwareVersion, pump.FirmwareVersion);
                Do("answer OK");
                WaitFor(() => Screen.Top is IAssetListPage);
            }
            finally
            {
                // The sensor and the cloud back on the version the other tests expect.
                pump.FirmwareVersion = "2.5.1";
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.PutSensorFirmware(SmartSensorCommandsTests.Pump, (int)SensorType.Pump, "2.5.1")).Wait();
            }
        }

        /// <summary>
        /// Opens the navigation menu as the console's <c>menu</c> line does.
        /// </summary>
        internal static NavigationViewModel OpenMenu()
        {
            Do("menu");
            WaitFor(() => Screen.Top.BindingContext is NavigationViewModel);
            return Assert.IsType<NavigationViewModel>(Screen.Top.BindingContext);
        }
    }
}
