/*
 * Drives pages and popups through the navigation and popup managers and answers them on the host's
 * text screen. It covers manual barcode entry, data handed back when a page closes, a message
 * popup's button, a list row that opens an asset dashboard after a sign-in, the two-step
 * commissioning popup, and localization lookups. CloudFixture is created once for the class, and
 * each test starts from the login page. The sign-in test puts the app back on login and clears the
 * session before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    public class UiTests : IClassFixture<CloudFixture>
    {
        public UiTests(CloudFixture cloud) => HostedApp.ShowLogin();

        [Fact]
        public async Task BarcodePageHandsManualEntryToScanEndAction()
        {
            string scanned = null;
            var navigation = DependencyManager.Resolve<INavigationManager>();
            await navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters { Title = "Serial number", ScanEndAction = code => scanned = code });

            // The screen before typing starts with the page's Title as its header.
            Assert.StartsWith("== Serial number ==", Do("type Code = 1234ABCD"));
            Do("tap Done");
            await navigation.GoBackAsync();

            Assert.Equal("1234ABCD", scanned);
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public void BackClosesPageAndHandsItsDataToClosedCallback()
        {
            object returned = null;
            var parameters = new BarcodeScanParameters();
            // Wait blocks this synchronous test until the page is shown. The second argument is
            // called with the page's data once the page closes.
            DependencyManager.Resolve<INavigationManager>().GoPageAsync<IBarcodeScanPage>(parameters, data => returned = data).Wait();

            Do("type Code = QR-42");
            Do("tap Done");
            WaitFor(() => returned != null);

            // The data handed back is the same parameters object, which now holds the typed code.
            Assert.Same(parameters, returned);
            Assert.Equal("QR-42", parameters.QRCode);
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public void PopupButtonGivesDialogResult()
        {
            DialogResult? result = null;
            DependencyManager.Resolve<IPopupManager>().ShowMessageAsync("Delete", "Delete the asset?", "Cancel", "Delete", r => result = r).Wait();

            // The buttons are listed in the order given, Cancel then Delete, and the second one
            // answers Confirm.
            Assert.Contains("-- Delete --\nDelete the asset?\n<Cancel>\n<Delete>", Do("answer Delete"));
            WaitFor(() => result != null);

            Assert.Equal(DialogResult.Confirm, result);
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public async Task ListRowButtonRunsCommandWithItsItem()
        {
            Do("tap Login");
            WaitFor(() => Screen.Top.Title == "Sign in");
            Do("type Email = rows@example.com");
            HostedApp.WithSync(() =>
            {
                Do("tap Sign in");
                WaitFor(() => Screen.Top is IAssetListPage);
            });
            // OrganizationID may be null, in which case 0 is used. The asset is given the
            // signed-in session's organization.
            var organizationId = DependencyManager.Resolve<ISessionStore>().AuthSession.OrganizationID ?? 0;
            var asset = new AssetExtendedResponse { UniqueID = Guid.NewGuid().ToString(), AssetName = "Pump 3", OrganizationID = organizationId };
            // The sign-in's sync replaces the stored assets with the cloud's, so a row it removed is stored again.
            for (var i = 0; i < 3 && !(Screen.Top is IAssetDashboardPage); i++)
            {
                await DependencyManager.Resolve<AssetRepository>().PutAsync(asset);
                WaitFor(() => Screen.Render().Contains("<OpenAsset Pump 3>"));
                // The tap is not asserted, because the row can be gone again by the time it is
                // tapped. In that case the loop stores the asset once more, up to three times in
                // all.
                MainLoop.Current.Invoke(() => Screen.Do("tap OpenAsset Pump 3"));
                WaitFor(() => Screen.Top is IAssetDashboardPage);
            }

            Assert.IsAssignableFrom<IAssetDashboardPage>(Screen.Top);
            // Leaves the app on login with no session, so later tests do not start signed in.
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<ILoginPage>());
            DependencyManager.Resolve<ISessionStore>().ClearSession();
        }

        [Fact]
        public async Task CommissioningPopupGivesChosenProfile()
        {
            DialogResult? result = null;
            List<ConfigurationProfile> chosen = null;
            var motorProfile = new ConfigurationProfile { ConfigurationProfileId = 1, ConfigurationProfileName = "Induction", AssetTypeId = AssetTypeId.Motor, AssetTypeDescription = "Motor" };
            var profiles = new[]
            {
                motorProfile,
                new ConfigurationProfile { ConfigurationProfileId = 2, ConfigurationProfileName = "Centrifugal", AssetTypeId = AssetTypeId.Pump, AssetTypeDescription = "Pump" },
                new ConfigurationProfile { ConfigurationProfileId = 3, ConfigurationProfileName = "Gear", AssetTypeId = AssetTypeId.Pump, AssetTypeDescription = "Pump" },
            };
            // The callback keeps the chosen profiles and the result, and its third argument is not
            // used here.
            await DependencyManager.Resolve<IPopupManager>().ShowCommissioningPopupAsync(new AssetSensorResponse(), profiles, (r, p, f) => (chosen, result) = (p, r));

            // Picking Pump and continuing shows the pump profiles. The back step then returns to
            // the asset types without choosing a profile.
            Do("tap Select Pump");
            Do("tap Continue");
            WaitFor(() => Screen.Render().Contains("<Select Gear>"));
            Do("back");
            WaitFor(() => Screen.Render().Contains("<Select Motor>"));
            Do("tap Select Motor");
            Do("tap Done");
            WaitFor(() => result != null);

            Assert.Equal(DialogResult.Confirm, result);
            // Only the motor profile is returned, so the pump choice abandoned by the back step
            // was dropped.
            Assert.Same(motorProfile, chosen.Single());
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public void LocalizationAnswersKeysAndFormats()
        {
            var localization = DependencyManager.Resolve<ILocalization>();

            Assert.Equal("OK", localization.GetString("Button_OK"));
            // The format string takes the current step and the total, giving 3 of 10.
            Assert.Equal("Reading measurement 3 of 10", string.Format(localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), 3, 10));
            // 26 hours reads as 1 day and 2 hours.
            Assert.Equal("1 day 2 hours", DateDisplayUtils.TimeSpanToReadableText(TimeSpan.FromHours(26), false));
            // A missing key gives null, which LocalizationTests relies on to find keys that have
            // no string.
            Assert.Null(localization.GetString("NoSuchKey"));
        }

        /// <summary>
        /// Carries out a typed line on the UI thread and returns the screen as it was before.
        /// </summary>
        private static string Do(string line)
        {
            string screen = null;
            MainLoop.Current.Invoke(() =>
            {
                screen = Screen.Render();
                // The assertion runs inside the UI-thread call, so a line the screen cannot carry
                // out fails the test, naming that line.
                Assert.True(Screen.Do(line), line);
            });
            return screen;
        }

        private static void WaitFor(Func<bool> condition) => HostedApp.WaitFor(condition);
    }
}
