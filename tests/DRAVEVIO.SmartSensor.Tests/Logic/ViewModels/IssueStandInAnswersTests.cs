using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.MsrAddAssetTests;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// Adding assets from the menu as typed on the console, where the answers come from what the cloud
    /// replacement holds (bearings, sensor types) and from the simulated sensor's own passkey.
    /// </summary>
    public class IssueStandInAnswersTests : IClassFixture<CloudFixture>, IDisposable
    {
        public IssueStandInAnswersTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        /// <summary>
        /// The typed bearing part number fills the bearing's dimensions from the cloud, the discharge period
        /// is computed from them, the asset is commissioned with them and its Sensor card names the sensor type.
        /// </summary>
        [Fact]
        public void SaltAssetIsAddedWithTheTypedBearingAndItsDischargePeriod()
        {
            StartAdding("SALT302500000001");
            SensorScreenTests.WaitLong(() => Screen.Top is ISetAssetInfoPage);
            Type("type AssetName = Lubricator B1", "type SelectedPlant = Plant 1", "type SelectedAssetGroup = Organization", "tap Done");
            Type("type Bearing part number = 6205");
            WaitFor(() => Render().Contains("[Outer diameter: 52]"));
            Type("type Bearing type = Ball", "type Nominal speed = 1500", "type Shaft orientation = Horizontal", "type Cartridge capacity = LC120",
                "type Grease type = Mineral", "tap Done");
            WaitFor(() => Render().Contains("ShowNameplateSummary: True"));
            Type("tap Done", "answer Not now");
            // "Done" is also the page's button: answered once the success popup is up.
            SensorScreenTests.WaitLong(() => Screen.Render().Contains("-- Add asset success --"));
            Type("answer Done");
            SensorScreenTests.WaitLong(() => Screen.Top is IAssetDashboardPage && Screen.Render().Contains("- Sensor type: SALT Star"));

            var screen = Render();
            Assert.True(screen.Contains("- Sensor type: SALT Star"), screen);
            var asset = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.GetAssets(null)).Result.Single(a => a.AssetName == "Lubricator B1");
            DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(asset)).Wait();
            string Value(string type) => asset.AssetProperties.Single(p => p.AssetPropertyType == type).AssetPropertyValue;
            Assert.Equal(("52", "25", "15", "12"), (Value("SALT_bearingOuterDiameter"), Value("SALT_bearingInnerDiameter"), Value("SALT_bearingWidth"), Value("SALT_bearingDischargePeriodValue")));
        }

        /// <summary>
        /// 10150005 keeps a passkey of its own: a wrong one is refused and asked for again, its own is taken.
        /// </summary>
        [Fact]
        public void CoMoSensorRefusesAWrongPasskeyAndTakesItsOwn()
        {
            StartAdding("10150005");
            SensorScreenTests.WaitLong(() => Screen.Render().Contains("-- Enter passkey --"));
            Type("type Passkey = Wrong2025", "answer OK");
            SensorScreenTests.WaitLong(() => Screen.Render().Contains("-- Enter passkey --") && Screen.Render().Contains("[Passkey: ]"));
            Assert.Contains("-- Enter passkey --", Render());
            Type("type Passkey = Pump2025", "answer OK");
            SensorScreenTests.WaitLong(() => Screen.Render().Contains("<Select Pump>"));

            Assert.Contains("<Select Pump>", Render());
            Type("tap Select Pump", "tap DONE");
            WaitFor(() => Screen.Top is ISetAssetInfoPage);
            Assert.IsAssignableFrom<ISetAssetInfoPage>(Screen.Top);
        }

        /// <summary>
        /// Signed in, with the organization's groups stored, the sensor tapped in the add-asset scan.
        /// </summary>
        private static void StartAdding(string sensor)
        {
            SignIn();
            // Polled off the UI thread: the repository's task completes there.
            for (var i = 0; i < 600 && !DependencyManager.Resolve<AssetGroupRepository>().GetAllAsync().Result.Any(); i++)
                System.Threading.Thread.Sleep(100);
            Type("tap ShowMenu", "tap AddAsset", $"tap Pair {sensor}");
        }
    }
}
