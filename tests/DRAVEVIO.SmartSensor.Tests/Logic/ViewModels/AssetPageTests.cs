/*
 * Opens the dashboard's trend data, transfer and spare parts pages on the console screen and
 * checks what they list or store. Each test starts and ends on the login page. The trend test
 * loads measurements twice through SensorFlowUseCaseTests.LoadMeasurements and always
 * decommissions its asset afterwards. The transfer test signs in anew to see the group survive a
 * sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The dashboard's trend data, transfer and spare parts pages as the console opens them.
    /// </summary>
    public class AssetPageTests : IClassFixture<CloudFixture>, IDisposable
    {
        public AssetPageTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void TrendDataListsTheValuesOfEachLoadOfMeasurements()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Fan 24", new AssetExtendedResponse
            {
                SerialNumber = "SN-Fan 24", SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, DeviceID = "10150001", FirmwareVersion = "5.7.0"
            });
            // The finally block runs even when an assertion fails, so sensor 10150001 is always
            // released.
            try
            {
                // Two loads of the dashboard's asset, as its Load measurements runs them.
                for (var load = 0; load < 2; load++)
                    Assert.True(UseCases.SensorFlowUseCaseTests.LoadMeasurements(dashboard.Asset).Has("OnMeasurementsSuccess"), Render());

                // The released firmware catalog as a sync stores it, once a running sync ended (other tests store firmware details of their own).
                HostedApp.WaitForSync();
                // Fetches every firmware detail the cloud replacement holds and stores that
                // catalog through PutAfterCleanAsync before the trend page reads it.
                var released = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(FirmwareApi.GetAllFirmwareDetails(default)).Result;
                DependencyManager.Resolve<FirmwareDetailsRepository>().PutAfterCleanAsync(released).Wait();
                Execute(dashboard, "ShowTrendData");

                TrendDataViewModel trend = null;
                // Uses the longer wait until the trend page's view model has its values.
                SensorScreenTests.WaitLong(() => (trend = Screen.Top.BindingContext as TrendDataViewModel)?.TrendValues != null);
                // Each value row of the SkinTemperature section is cut from its last colon, so a
                // label ending in ": 30" yields ": 30". Two loads of two points give the four rows
                // expected below.
                var skin = trend.TrendValues.Single(v => v.Type == MenuItemType.Section && v.Label == "SkinTemperature");
                // The sensor gives two trend points a load.
                Assert.Equal(new[] { ": 30", ": 30", ": 31", ": 31" }, trend.TrendValues.Where(v => v.Id == skin.Id && v != skin).Select(v => v.Label.Substring(v.Label.LastIndexOf(':'))));
            }
            finally
            {
                // The scans of other tests find 10150001 not commissioned.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID))).Wait();
                // Removes the local copy too, after the cloud decommission.
                DependencyManager.Resolve<AssetRepository>().DeleteAsync(dashboard.Asset).Wait();
            }
        }

        [Fact]
        public void TransferredAssetKeepsItsNewGroupAfterANewSignIn()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 24");
            // The page lists the groups as the sign-in's sync stored them.
            HostedApp.WaitForSync();
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.TransferAsset);
            // The transfer page opens with the asset's current group, Organization.
            WaitFor(() => Render().Contains("[SelectedAssetGroup: Organization]"));

            Do("type SelectedAssetGroup = Maintenance");
            Do("tap Transfer");

            WaitFor(() => Screen.Top is IAssetDashboardPage);
            // Signs out and in again, waits for the sign-in sync and runs one more sync, so the
            // group is read after a fresh sign-in and two syncs.
            HostedApp.ShowLogin();
            SignIn();
            HostedApp.WaitForSync();
            DependencyManager.Resolve<ISyncEngine>().StartAsync().Wait();
            var stored = DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.AssetID == dashboard.Asset.AssetID).Result;
            // Id 2 is expected for the Maintenance group chosen above.
            Assert.Equal(2, stored.AssetGroupID);
        }

        [Fact]
        public void SparePartsListTheBearingsOfTheAssetsNameplate()
        {
            // A fresh GUID serves as device id, and the only nameplate property is a
            // Nameplate_DSBearing of 6205-2Z.
            var dashboard = AssetScreenTests.OpenDashboard("Motor 24S", new AssetExtendedResponse
            {
                SerialNumber = "SN-Motor 24S", SensorTypeKey = SensorTypeKey.CoMoBaseMotor, DeviceID = Guid.NewGuid().ToString("N"),
                AssetProperties = new List<AssetPropertyResponse> { new AssetPropertyResponse { AssetPropertyType = "Nameplate_DSBearing", AssetPropertyValue = "6205-2Z" } }
            });

            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.SparePartsInfo);

            SparePartsInformationViewModel parts = null;
            WaitFor(() => (parts = Screen.Top.BindingContext as SparePartsInformationViewModel)?.SpareParts != null);
            // That single bearing property becomes the only listed part, with its value and a
            // quantity of one.
            Assert.Equal("1: DE bearing 6205-2Z x1", parts.SpareParts.Single().ToString());
        }
    }
}
