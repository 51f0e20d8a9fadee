/*
 * Drives the menu's settings, join organization, product info and plant location pages as a user
 * would, then checks what they show. Cloud data for product info and plant health is created
 * directly through IApiInvoker before the pages are opened. The created assets are deleted in
 * finally blocks. OpenFromMenu opens a page and waits for a known piece of rendered text, and
 * QueryProductInfo builds on it. Every test starts and ends on the login page, since the screen
 * stack is shared.
 */
using System;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The menu's settings, join organization, product info and plant location pages, as a user
    /// drives them.
    /// </summary>
    public class MenuPagesTests : IClassFixture<CloudFixture>, IDisposable
    {
        public MenuPagesTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void PickedUnitStandardIsKeptAfterANewSignIn()
        {
            // A dedicated user keeps this unit change away from the default user that other tests
            // sign in as.
            SignIn("units@example.com");
            // The wait text doubles as a precondition: the user starts out on Metric.
            OpenFromMenu("GoSettings", "[SelectedMeasurementUnitStandard: Metric]");
            Do("type SelectedMeasurementUnitStandard = Imperial");
            // Changing the picker saves on its own; no Done is tapped.
            WaitFor(() => Render().Contains("Settings saved"));

            // Each sign-in downloads the signed-in user's profile: another user's, then this one's again.
            HostedApp.ShowLogin();
            SignIn("other-units@example.com");
            OpenFromMenu("GoSettings", "[SelectedMeasurementUnitStandard: Metric]");
            // The other user still sees Metric, so the choice is stored per user profile.
            Assert.Contains("[SelectedMeasurementUnitStandard: Metric]", Render());
            HostedApp.ShowLogin();
            SignIn("units@example.com");
            OpenFromMenu("GoSettings", "[SelectedMeasurementUnitStandard: Imperial]");

            Assert.Contains("[SelectedMeasurementUnitStandard: Imperial]", Render());
        }

        [Fact]
        public void OrganizationJoinedByNameShowsInTheMenu()
        {
            SignIn("joiner@example.com");
            OpenFromMenu("GoJoinOrganization", "<JoinViaName>");
            Do("type OrganizationName = Service partner");
            Do("tap JoinViaName");
            // Joining ends on the asset list, from which the menu is opened again.
            WaitFor(() => Screen.Top is IAssetListPage);

            var menu = MenuScreenTests.OpenMenu();
            // The menu's organization name may update after it opens, hence the wait.
            WaitFor(() => menu.OrganizationName == "Service partner");
            Assert.Equal("Service partner", menu.OrganizationName);
        }

        [Fact]
        public void ProductInfoListsTheAssetOfTheSerialAndTellsOfAnUnknownOne()
        {
            SignIn();
            // The asset is commissioned directly on the cloud with a fresh unique ID, so the page
            // has a real serial to find.
            var asset = Invoke(AssetApi.CommissionAsset(new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Info fan", SerialNumber = "SN-INFO-1" }, null, false, false));
            try
            {
                QueryProductInfo("SN-INFO-1");
                WaitFor(() => Render().Contains("- Serial number: SN-INFO-1"));
                Assert.Contains("- Asset name: Info fan", Render());

                // An unknown serial must show the not-found message and no asset details.
                QueryProductInfo("SN-UNKNOWN");
                WaitFor(() => Render().Contains("No product with the serial number SN-UNKNOWN"));
                Assert.DoesNotContain("- Asset name:", Render());
            }
            finally
            {
                Invoke(AssetApi.DeleteAsset(new DeleteAssetRequest { AssetId = asset.AssetID }));
            }
        }

        [Fact]
        public void PlantLocationListsThePlantsWithTheirHealth()
        {
            SignIn();
            var plant = Invoke(PlantApi.AddPlant(new PlantResponse { PlantName = "Plant H", UniqueID = Guid.NewGuid().ToString() }));
            var asset = Invoke(AssetApi.CommissionAsset(new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Health pump", PlantID = plant.PlantID }, null, false, false));
            try
            {
                // An alarm event on the plant's only asset is expected to make the plant's health
                // Critical.
                Invoke(EventLogApi.AddEvent(new EventLogAddRequest { AssetID = asset.AssetID, EventTypeID = (int)EventLogType.Alarms, EventLogDescription = "Bearing" }));
                // Waits only for the plant's line to appear; its health may be filled in later.
                OpenFromMenu("GoPlantLocation", "- Plant H:");

                WaitFor(() => Render().Contains("- Plant H: Critical"));
                // The existing plant is still listed alongside the new one.
                Assert.Contains("- Plant 1: ", Render());
                Assert.Contains("- Plant H: Critical", Render());
            }
            finally
            {
                Invoke(AssetApi.DeleteAsset(new DeleteAssetRequest { AssetId = asset.AssetID }));
            }
        }

        private static void OpenFromMenu(string command, string shown)
        {
            Execute(MenuScreenTests.OpenMenu(), command);
            WaitFor(() => Render().Contains(shown));
        }

        private static void QueryProductInfo(string serialNumber)
        {
            // The product info page opens with an empty Code field.
            OpenFromMenu("QueryProductInfo", "[Code: ]");
            Do($"type Code = {serialNumber}");
            Do("tap Done");
            // The page must be on top and show the queried serial, so a previous query's result is
            // not mistaken for this one.
            WaitFor(() => Screen.Top is IProductInfoPage && Render().Contains($"SerialNumber: {serialNumber}"));
        }

        /// <summary>
        /// Blocks on Result, so a failed call surfaces as an AggregateException in the calling
        /// test.
        /// </summary>
        private static T Invoke<T>(IApiCall<T> call) => DependencyManager.Resolve<IApiInvoker>().InvokeAsync(call).Result;
    }
}
