using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.MsrAddAssetTests;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// Adding assets from the menu as typed on the console, where the answers come from what the cloud
    /// replacement holds (bearings, sensor types, plants) and from the simulated sensor's own passkey; the
    /// nameplate page's codes and bearing number wizard.
    /// </summary>
    public class StandInAnswersTests : IClassFixture<CloudFixture>, IDisposable
    {
        public StandInAnswersTests(CloudFixture cloud) => HostedApp.ShowLogin();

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
                "type Grease type = Mineral", "type Cartridge part number = 123456", "type Batch number = B1234", "type Dust and moisture = None",
                "type Shock load and vibration = None", "type High load = < 10%", "type Temperature = 75 °C", "type Operating hours per day = 8 hours",
                "type Working days per week = 5 days", "type Fill date = 2512", "type Fill location = Germany", "tap Done");
            WaitFor(() => Render().Contains("ShowNameplateSummary: True"));
            Type("tap Done");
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
        /// A SALT asset's bearing values come from a typed passport code, its cartridge's from a cartridge
        /// code after a passport code typed there is refused (its message, then Retry).
        /// </summary>
        [Fact]
        public void SaltAssetReadsItsBearingAndCartridgeFromTypedCodes()
        {
            StartAdding("SALT302500000001");
            Type("type AssetName = Lubricator QR", "type SelectedPlant = Plant 1", "type SelectedAssetGroup = Organization", "tap Done");
            Type("tap GoToQRPage Bearing part number", "type Code = 6205-2RS,0,52,25,15,1500,0,1,1,1,1,8,5", "tap Done", "answer OK");
            Type("tap GoToQRPage Cartridge capacity", "type Code = 6205-2RS,0,52,25,15,1500,0,1,1,1,1,8,5", "tap Done");
            WaitFor(() => Render().Contains("Read cartridge QR error"));
            Assert.Contains("Read cartridge QR error", Render());
            Type("answer Retry", "type Code = LM-2512-B1234-ABCDE-12345-123456-0-1", "tap Done", "answer OK", "tap Done");
            WaitFor(() => Render().Contains("ShowNameplateSummary: True"));
            Type("tap Done");
            SensorScreenTests.WaitLong(() => Render().Contains("-- Add asset success --"));

            var api = DependencyManager.Resolve<IApiInvoker>();
            var asset = api.InvokeAsync(AssetApi.GetAssets(null)).Result.Single(a => a.AssetName == "Lubricator QR");
            api.InvokeAsync(AssetApi.DecommissionAsset(asset)).Wait();
            string Value(string type) => asset.AssetProperties.Single(p => p.AssetPropertyType == type).AssetPropertyValue;
            Assert.Equal(("6205-2RS", "52", "5 days", "LC120", "123456", "Germany"), (Value("SALT_bearingPartNumber"), Value("SALT_bearingOuterDiameter"),
                Value("SALT_workingDaysTable"), Value("SALT_cartridgeCapacity"), Value("SALT_cartridgePartNumber"), Value("SALT_cartridgeFillLocation")));
        }

        /// <summary>
        /// A motor's DE bearing (an optional field) takes the bearing number chosen in the value selection wizard.
        /// </summary>
        [Fact]
        public void BearingNumberChosenInTheWizardShowsOnTheNameplatePage()
        {
            StartAdding("10150003");
            Type("tap Select Motor", "tap DONE", "type AssetName = Wizard motor", "type SelectedPlant = Plant 1", "type SelectedAssetGroup = Organization", "tap Done");
            Type("type Motor type = Induction", "tap Done", "tap Done", "answer OK");
            Type("tap GoValueSelectionWizard DE bearing", "tap SelectBearingNumber 6206-2RS", "tap Done");
            WaitFor(() => Screen.Top is ISetNameplatePage && Render().Contains("[DE bearing: 6206-2RS]"));

            Assert.Contains("[DE bearing: 6206-2RS]", Render());
        }

        /// <summary>
        /// A plant added from the asset info page (not without a name) is selected there and listed by the
        /// sync of a new sign-in.
        /// </summary>
        [Fact]
        public void PlantAddedFromTheAssetInfoPageIsSelectedAndListedAfterANewSignIn()
        {
            StartAdding("SALT302500000001");
            Type("tap AddPlant");
            WaitFor(() => Screen.Top is IAddPlantPage);
            Type("tap Done");
            Assert.IsAssignableFrom<IAddPlantPage>(Screen.Top);
            Type("type PlantName = Plant 30", "tap Done");
            WaitFor(() => Screen.Top is ISetAssetInfoPage && Render().Contains("[SelectedPlant: Plant 30]"));
            Assert.Contains("[SelectedPlant: Plant 30]", Render());

            HostedApp.ShowLogin();
            SignIn();
            Assert.Contains(DependencyManager.Resolve<PlantRepository>().GetAllAsync().Result, p => p.PlantName == "Plant 30" && p.PlantID > 0);

            // Offline the plant is stored as it is and the next sync sends it.
            var connectivity = DependencyManager.Resolve<IConnectivityManager>();
            var offline = new PlantResponse { PlantName = "Plant 31", UniqueID = Guid.NewGuid().ToString() };
            connectivity.ConnectivityDisabled = true;
            try
            {
                DependencyManager.Resolve<AddPlantUseCase>().ExecuteAsync(offline).Wait();
                // A sync while offline keeps the plant for the next one.
                HostedApp.WaitForSync();
                DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait();
            }
            finally
            {
                connectivity.ConnectivityDisabled = false;
            }
            Assert.Contains(DependencyManager.Resolve<ChangeLogQueue>().GetAll(), c => c.EntityId == offline.UniqueID);
            HostedApp.WaitForSync();
            DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait();
            Assert.Contains(DependencyManager.Resolve<PlantRepository>().GetAllAsync().Result, p => p.UniqueID == offline.UniqueID && p.PlantID > 0);
        }
        /// <summary>
        /// Signed in, with the organization's groups stored, the sensor tapped in the add-asset scan.
        /// </summary>
        private static void StartAdding(string sensor)
        {
            SignIn();
            Type("tap ShowMenu", "tap AddAsset", $"tap Pair {sensor}");
        }
    }
}
