/*
 * Supplies the shared steps that the screen tests call. Open navigates to a page, SignIn walks the
 * login, and Execute runs a view model command by name. Render returns the screen as text, Do
 * applies one screen command line, and WaitFor polls a condition through HostedApp. Every step
 * that touches a page or view model runs through MainLoop.Current.Invoke, so the UI is read and
 * changed on its own loop. The class's own tests use these helpers to check that sign-in stores a
 * session, that the scan lists sensors in range, and that the toolset's sensor list opens a
 * sensor's detail page.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset;
using DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The screens' jobs through their view models' commands, as the pages call them: each page's
    /// view model is the one the navigation resolved through DependencyManager.
    /// </summary>
    public class ViewModelTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// The constructor and Dispose both return to the login screen, so SignIn always starts
        /// from the login view model.
        /// </summary>
        public ViewModelTests(CloudFixture cloud)
        {
            HostedApp.ShowLogin();
        }

        public void Dispose()
        {
            HostedApp.ShowLogin();
        }

        [Fact]
        public void SignInStoresSessionAndOpensAssetList()
        {
            SignIn();

            var session = DependencyManager.Resolve<ISessionStore>();
            // After sign-in, the session holds both an auth token and an OIDC token.
            Assert.NotNull(session.AuthSession.AuthToken);
            Assert.NotNull(session.OidcToken);
        }

        [Fact]
        public void SensorScanListsTheSimulatedSensorsInRange()
        {
            SignIn();
            // The scan page is opened for the AddAsset scenario.
            Open<ISensorScanPage>(new ScanSensorParameters { Scenario = ScanSensorScenario.AddAsset });
            var scan = Assert.IsType<SensorScanViewModel>(Screen.Top.BindingContext);

            WaitFor(() => scan.NearbyDevices.Any(d => d.Name == "10150002"));

            Assert.True(scan.IsScanning);
            // The scan must still be running when sensor 10150002 appears, and that sensor is
            // reported at Medium range.
            Assert.Equal(SensorRange.Medium, scan.NearbyDevices.First(d => d.Name == "10150002").Range);
        }

        [Fact]
        public void CommissioningToolsetSensorListShowsStoredSensorsAndOpensDetail()
        {
            SignIn();
            // An asset of the organization, on the cloud so that a sync keeps it: the asset list puts it in
            // the memory storage the toolset reads.
            var assets = DependencyManager.Resolve<AssetRepository>();
            // Commissioned without a PlantID, so the asset exists on the cloud and any sync keeps
            // it in the local list.
            var asset = DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.CommissionAsset(new AssetExtendedResponse
            {
                AssetName = "Pump 3", SerialNumber = "SN-Pump 3", SensorTypeKey = SensorTypeKey.CoMoBasePump, DeviceID = "10150002"
            }, null, false, false)).Result;
            assets.PutAsync(asset).Wait();
            try
            {
                WaitFor(() => DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>().Items.Any(a => a.Sensor?.SensorIdentifier == "10150002"));
                Open<ICommissioningToolsetSensorListPage>();
                var list = Assert.IsType<CommissioningToolsetSensorListViewModel>(Screen.Top.BindingContext);
                WaitFor(() => list.Sensors.Any(s => s.Name == "10150002"));

                // The GoToDetail command gets the listed sensor item as its parameter, just as the
                // page passes it.
                Execute(list, "GoToDetail", list.Sensors.First(s => s.Name == "10150002"));

                WaitFor(() => Screen.Top is ICommissioningToolsetSensorDetailPage);
                Assert.IsAssignableFrom<ICommissioningToolsetSensorDetailPage>(Screen.Top);
            }
            finally
            {
                // The scans of other tests find 10150002 not commissioned.
                DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(asset.AssetID))).Wait();
                assets.DeleteAsync(asset).Wait();
            }
        }

        /// <summary>
        /// Navigation is started on the main loop, and its task is discarded. Completion is
        /// detected by polling instead: the page counts as open when it is on top, or when it is
        /// last on the navigation stack with a popup shown over it.
        /// </summary>
        internal static void Open<TPage>(object data = null) where TPage : class, IPage
        {
            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<INavigationManager>().GoPageAsync<TPage>(data));
            // A popup that the page shows at once is over it.
            WaitFor(() => Screen.Top is TPage || Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() is TPage);
        }

        /// <summary>
        /// Runs the Login command, waits for the page titled "Sign in", then types the email. The
        /// tap happens inside HostedApp.WithSync, so the tests that rely on data stored by the sync
        /// after sign-in run after it. The asset list view model is returned for callers that need
        /// it.
        /// </summary>
        internal static AssetListViewModel SignIn(string email = "tester@example.com")
        {
            WaitFor(() => Screen.Top?.BindingContext is LoginViewModel);
            var login = Assert.IsType<LoginViewModel>(Screen.Top.BindingContext);
            Execute(login, "Login");
            WaitFor(() => Screen.Top.Title == "Sign in");
            Do($"type Email = {email}");
            HostedApp.WithSync(() =>
            {
                Do("tap Sign in");
                WaitFor(() => Screen.Top?.BindingContext is AssetListViewModel);
            });
            return Assert.IsType<AssetListViewModel>(Screen.Top.BindingContext);
        }

        /// <summary>
        /// Looks up the command by name in the view model's Commands and runs it on the main loop
        /// with the given parameter.
        /// </summary>
        internal static void Execute(ViewModelBase viewModel, string command, object parameter = null) =>
            MainLoop.Current.Invoke(() => viewModel.Commands[command].Execute(parameter));

        /// <summary>
        /// The screen text is read after Invoke returns, so this needs Invoke to have run the
        /// action by then.
        /// </summary>
        internal static string Render()
        {
            string screen = null;
            MainLoop.Current.Invoke(() => screen = Screen.Render());
            return screen;
        }

        /// <summary>
        /// Fails the test, with the line as its message, if the current screen does not accept the
        /// line. Unlike DoOnceShown, this does not retry.
        /// </summary>
        internal static void Do(string line) => MainLoop.Current.Invoke(() => Assert.True(Screen.Do(line), line));

        internal static void WaitFor(Func<bool> condition) => HostedApp.WaitFor(condition);
    }
}
