/*
 * Checks how the hosted Android app starts. It opens on the login page, and a session saved by
 * OnSaveData makes the next Start go straight to the asset list with the same token. Calls into
 * the app logic go through MainLoop, so they run on the UI thread.
 */
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Tests.Logic.ViewModels;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void HostStartOpensLoginPage()
        {
            var first = HostedApp.FirstPage;

            Assert.IsAssignableFrom<ILoginPage>(first);
            Assert.Equal("Login", first.Title);
        }

        [Fact]
        public void SessionSavedOnPauseOpensTheAssetListAtTheNextStart()
        {
            HostedApp.ShowLogin();
            ViewModelTests.SignIn();
            var sessionStore = DependencyManager.Resolve<ISessionStore>();
            var token = sessionStore.AuthSession.AuthToken;
            MainLoop.Current.Invoke(AppLogic.Current.OnSaveData);
            // The app goes back to login before Start, so reaching the asset list can only come
            // from the saved session.
            HostedApp.ShowLogin();

            MainLoop.Current.Invoke(AppLogic.Current.Start);
            HostedApp.WaitFor(() => Screen.Top is IAssetListPage);

            Assert.IsAssignableFrom<IAssetListPage>(Screen.Top);
            Assert.Equal(token, sessionStore.AuthSession.AuthToken);
            // The test ends on the login page, where the other tests begin, and saves that state.
            HostedApp.ShowLogin();
            MainLoop.Current.Invoke(AppLogic.Current.OnSaveData);
        }
    }
}
