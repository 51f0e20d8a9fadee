using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The asset dashboard and the edit pages it opens, through their view models' commands as the
    /// pages call them, on an asset commissioned in the cloud replacement.
    /// </summary>
    public class AssetScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        public AssetScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void DashboardOpensFromAssetListAndShowsAssetData()
        {
            var dashboard = OpenDashboard("Motor 5");

            var card = (DashboardAssetDataSource)dashboard.DashboardCards.Single(c => c.Type == DashboardCardType.Asset).DataSource;
            Assert.Equal("Motor 5", dashboard.Asset.AssetName);
            HostedApp.WaitFor(() => card.SerialNumber == "SN-Motor 5");
            Assert.Equal("SN-Motor 5", card.SerialNumber);
        }

        [Fact]
        public void SetAssetInfoSavesEditedName()
        {
            var dashboard = OpenDashboard("Motor 6");
            SelectMenuItem(dashboard, DashboardMenuAction.EditAssetInformation);
            HostedApp.WaitFor(() => Screen.Top.BindingContext is SetAssetInfoViewModel);
            var assetInfo = Assert.IsType<SetAssetInfoViewModel>(Screen.Top.BindingContext);

            Do("type AssetName = Motor 6b");
            MainLoop.Current.Invoke(() => assetInfo.Commands["Done"].Execute(null));

            HostedApp.WaitFor(() => Screen.Top is IAssetDashboardPage);
            Assert.Equal("Motor 6b", CloudAsset(dashboard.Asset.AssetID).AssetName);
        }

        [Fact]
        public void SetNameplateShowsSummaryThenValidatesAndSaves()
        {
            var dashboard = OpenDashboard("Motor 7");
            SelectMenuItem(dashboard, DashboardMenuAction.EditAdditionalInformation);
            HostedApp.WaitFor(() => Screen.Top.BindingContext is SetNameplateViewModel);
            var nameplate = Assert.IsType<SetNameplateViewModel>(Screen.Top.BindingContext);
            HostedApp.WaitFor(() => nameplate.NameplateList != null);

            MainLoop.Current.Invoke(() => nameplate.Commands["Done"].Execute(null));
            Assert.True(nameplate.ShowNameplateSummary);
            MainLoop.Current.Invoke(() => nameplate.Commands["Done"].Execute(null));

            HostedApp.WaitFor(() => Screen.Top is IAssetDashboardPage);
            Assert.IsAssignableFrom<IAssetDashboardPage>(Screen.Top);
        }

        /// <summary>
        /// Signs in, commissions the asset in the cloud and stores it, opens the asset list again
        /// and opens the asset's dashboard from its row.
        /// </summary>
        internal static AssetDashboardViewModel OpenDashboard(string name, AssetExtendedResponse asset = null)
        {
            HostedApp.WaitFor(() => Screen.Top is ILoginPage);
            Do("tap Login");
            HostedApp.WaitFor(() => Screen.Top.Title == "Sign in");
            Do("type Email = assets@example.com");
            HostedApp.WithSync(() =>
            {
                Do("tap Sign in");
                HostedApp.WaitFor(() => Screen.Top is IAssetListPage);
            });
            asset ??= new AssetExtendedResponse
            {
                AssetName = name, SerialNumber = "SN-" + name, SensorTypeKey = SensorTypeKey.CoMoBaseMotor, DeviceID = Guid.NewGuid().ToString("N")
            };
            asset.AssetName = name;
            // A simulated sensor is freed of the assets that other tests' edits left on it.
            var api = DependencyManager.Resolve<IApiInvoker>();
            foreach (var left in api.InvokeAsync(AssetApi.GetAssets(null)).Result.Where(a => a.Sensor?.SensorIdentifier == asset.DeviceID))
                api.InvokeAsync(AssetApi.DecommissionAsset(left)).Wait();
            ApiError failure = null;
            var added = api.InvokeAsync(AssetApi.CommissionAsset(asset, null, false, false).OnFailure(e => failure = e)).Result;
            Assert.True(added != null, failure?.ToString());
            // Stored as the commissioning leaves it; the list's sync, ended before the asset opens, keeps it.
            DependencyManager.Resolve<AssetRepository>().PutAsync(added).Wait();
            UpdateDeclined = false;
            HostedApp.WithSync(() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<IAssetListPage>()));

            return OpenFromList(name);
        }

        /// <summary>
        /// Opens the asset's dashboard from its row of the asset list: the list's sync may replace its
        /// rows between the screen shown and the tap. The dashboard as it opened: an update offered at
        /// its opening may be on top of it by now.
        /// </summary>
        internal static AssetDashboardViewModel OpenFromList(string name)
        {
            AssetDashboardViewModel opened = null;
            for (var i = 0; i < 3 && opened == null; i++)
            {
                HostedApp.WaitFor(() => Screen.Render().Contains($"<OpenAsset {name}>"));
                MainLoop.Current.Invoke(() => Screen.Do($"tap OpenAsset {name}"));
                HostedApp.WaitFor(() => (opened = Opened()) != null);
            }
            Assert.True(opened != null, ViewModelTests.Render());
            return opened;
        }

        /// <summary>
        /// Whether Opened declined the firmware update that the dashboard opened last offered.
        /// </summary>
        internal static bool UpdateDeclined { get; set; }

        /// <summary>
        /// The dashboard on the screen once its menu is built (on the UI thread); the firmware update
        /// that its opening offers for a sensor with a newer release is declined.
        /// </summary>
        internal static AssetDashboardViewModel Opened()
        {
            if (Screen.Render().Contains("-- Firmware update --"))
                UpdateDeclined = Screen.Do("answer Cancel");
            return (Screen.Top.BindingContext as AssetDashboardViewModel)?.MenuItems != null ? (AssetDashboardViewModel)Screen.Top.BindingContext : null;
        }

        internal static void SelectMenuItem(AssetDashboardViewModel dashboard, DashboardMenuAction action) =>
            MainLoop.Current.Invoke(() => dashboard.Commands["SelectMenuItem"].Execute(dashboard.MenuItems.Single(i => i.Action == action)));

        internal static AssetExtendedResponse CloudAsset(int assetId) =>
            DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.GetAssets(null)).Result.Single(a => a.AssetID == assetId);

        private static void Do(string line) => MainLoop.Current.Invoke(() => Assert.True(Screen.Do(line), line));
    }
}
