using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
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
        public ViewModelTests(CloudFixture cloud)
        {
            HostedApp.Start();
        }

        public void Dispose()
        {
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<ILoginPage>());
            DependencyManager.Resolve<ISessionStore>().ClearSession();
        }

        [Fact]
        public void SignInStoresSessionAndOpensAssetList()
        {
            SignIn();

            var session = DependencyManager.Resolve<ISessionStore>();
            Assert.NotNull(session.AuthSession.AuthToken);
            Assert.NotNull(session.OidcToken);
        }

        [Fact]
        public async Task AssetListShowsStoredAssetsAndOpensDashboard()
        {
            var list = SignIn();
            var organizationId = DependencyManager.Resolve<ISessionStore>().AuthSession.OrganizationID;
            await DependencyManager.Resolve<AssetRepository>().PutAsync(new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Fan 7", OrganizationID = organizationId ?? 0 });
            WaitFor(() => list.Assets?.Any(a => a.AssetName == "Fan 7") == true);

            Execute(list, "OpenAsset", list.Assets.First(a => a.AssetName == "Fan 7"));

            WaitFor(() => Screen.Top is IAssetDashboardPage);
            Assert.IsAssignableFrom<IAssetDashboardPage>(Screen.Top);
        }

        private static AssetListViewModel SignIn()
        {
            var login = Assert.IsType<LoginViewModel>(Screen.Top.BindingContext);
            Execute(login, "Login");
            WaitFor(() => Screen.Top.Title == "Sign in");
            Do("type Email = tester@example.com");
            Do("tap Sign in");
            WaitFor(() => Screen.Top is IAssetListPage);
            return Assert.IsType<AssetListViewModel>(Screen.Top.BindingContext);
        }

        private static void Execute(ViewModelBase viewModel, string command, object parameter = null) =>
            MainLoop.Current.Invoke(() => viewModel.Commands[command].Execute(parameter));

        private static void Do(string line) => MainLoop.Current.Invoke(() => Assert.True(Screen.Do(line), line));

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
        }
    }
}
