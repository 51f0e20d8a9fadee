/*
 * Taps through the asset dashboard on the console screen, with each test starting and ending on
 * the login page. A test opens a named asset's dashboard, starts an action by command or menu
 * item, and answers the popups and pages that follow. It then checks the view model, the rendered
 * screen and the asset held by the cloud replacement. ReplaceSensorOf carries the steps both
 * sensor replacement tests share, up to pairing the new sensor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xamarin.Forms;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The asset dashboard's event rows and menu actions as the console taps them on its page.
    /// </summary>
    public class AssetActionScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        public AssetActionScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        /// <summary>
        /// Returns to the login page after each test as well, so a test that fails mid-flow leaves
        /// no open page behind.
        /// </summary>
        public void Dispose() => HostedApp.ShowLogin();

        /// <summary>
        /// Takes the single card of the given type and casts its data source to the event list; a
        /// missing or doubled card makes Single throw.
        /// </summary>
        private static IList<EventLogResponse> Card(AssetDashboardViewModel dashboard, DashboardCardType type) =>
            (IList<EventLogResponse>)dashboard.DashboardCards.Single(c => c.Type == type).DataSource;

        [Fact]
        public void EventRowDismissWithItsCommentMovesItToTheFilteredHistory()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 21");
            Execute(dashboard, "AddNewEvent");
            WaitFor(() => Render().Contains("[Description"));
            Do("type Description = Bearing noise");
            Do("answer OK");
            // The new event appears as the only row of the event card.
            WaitFor(() => Card(dashboard, DashboardCardType.Event).Count == 1);
            var id = Card(dashboard, DashboardCardType.Event)[0].EventLogId;
            // Waits for the row's dismiss button before typing into the row.
            WaitFor(() => Render().Contains($"<DismissEventLog {id}>"));

            // The comment is typed before the dismiss tap, and the history row later shows it as
            // Comment.
            Do($"type Comment {id} = Replaced");
            Do($"tap DismissEventLog {id}");
            WaitFor(() => Render().Contains("-- Dismiss event --"));
            Do("type Reason = False alarm");
            Do("answer OK");

            // Once dismissed, the event shows in the history with its comment and the FalseAlarm
            // reason.
            WaitFor(() => Render().Contains($"#{id} Bearing noise (Comment, FalseAlarm)"));
            Assert.Empty(Card(dashboard, DashboardCardType.Event));
            Assert.Contains($"#{id} Bearing noise (Comment, FalseAlarm)", Render());
            // Filtering on Corrected leaves the history card empty, because this event was closed
            // as FalseAlarm.
            Execute(dashboard, "FilterEventHistory", dashboard.HistoryFilters.Single(f => f.Id == (int)EventClosingReason.Corrected));
            Assert.Empty(Card(dashboard, DashboardCardType.History));
        }

        /// <summary>
        /// A picture taken on the menu's picture list is uploaded to the asset; its detail makes it the
        /// asset's picture, which the dashboard shows full screen, and deletes it on the cloud.
        /// </summary>
        [Fact]
        public void PictureTakenOnThePictureListIsUploadedAndItsDetailSetsItAsDefaultAndDeletesIt()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 26");
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.AddEditPhoto);
            WaitFor(() => Screen.Top is IPictureListPage);
            Do("tap TakePicture");
            WaitFor(() => Render().Contains("<OpenPicture Picture 1>"));
            // After the picture is taken, the cloud asset holds exactly one picture, with the
            // unique id of the local one.
            var uploaded = AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).AssetPictures.Single();
            Assert.Equal(dashboard.Asset.AssetPictures.Single().UniqueId, uploaded.UniqueId);

            Do("tap OpenPicture Picture 1");
            WaitFor(() => Screen.Top is IPictureDetailPage);
            Do("tap SetDefaultImage");
            WaitFor(() => Screen.Top is IPictureListPage);
            // The asset's image now comes from a URI: the nameplate source when it is set, the
            // asset source otherwise.
            Assert.IsType<UriImageSource>(dashboard.Asset.NameplateImageSource ?? dashboard.Asset.AssetImageSource);
            Do("tap OpenPicture Picture 1");
            WaitFor(() => Screen.Top is IPictureDetailPage);
            Do("tap DeleteImage");
            WaitFor(() => Render().Contains("Delete this picture?"));
            Do("answer OK");
            // Waits for both the return to the list and the removal of the picture row, so the
            // following asserts see the deletion finished.
            WaitFor(() => Screen.Top is IPictureListPage && !Render().Contains("Picture 1"));
            Assert.Empty(dashboard.Asset.AssetPictures);
            Assert.Empty(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).AssetPictures);
        }

        [Fact]
        public void AddToFavoritesOffersRemoveFromFavorites()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 22");

            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.AddToFavorites);

            WaitFor(() => Render().Contains("<SelectMenuItem Remove from favorites>"));
            Assert.DoesNotContain("<SelectMenuItem Add to favorites>", Render());
            // The favorite flag is checked on the cloud asset, not only on the menu.
            Assert.True(AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).IsFavorite);
        }

        [Theory]
        [InlineData(DashboardMenuAction.TransferAsset, "Transfer Asset")]
        [InlineData(DashboardMenuAction.SparePartsInfo, "Spare Parts Information")]
        public void MenuPageWithoutViewModelOpensAndBackReturnsToTheDashboard(DashboardMenuAction action, string title)
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 23");

            AssetScreenTests.SelectMenuItem(dashboard, action);
            // The test waits on the page title, since these pages are matched by title alone.
            WaitFor(() => Screen.Top.Title == title);
            Do("back");

            WaitFor(() => Screen.Top is IAssetDashboardPage);
            // Back must return to the very same dashboard view model, not a new one.
            Assert.Same(dashboard, Screen.Top.BindingContext);
        }

        [Fact]
        public void AssetPictureOpensFullScreenWithoutButtons()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 25");
            // Set on the main loop because the asset is bound to the page on screen.
            MainLoop.Current.Invoke(() => dashboard.Asset.AssetImageSource = ImageSource.FromFile("asset.png"));

            Execute(dashboard, "GoPictureFullScreen");

            WaitFor(() => Screen.Top.BindingContext is PictureDetailViewModel);
            var detail = (PictureDetailViewModel)Screen.Top.BindingContext;
            // The full screen view opens as an asset image with its buttons turned off.
            Assert.Equal((AssetPictureType.AssetImage, false), (detail.RequestedPictureType, detail.AreButtonsEnabled));
        }

        /// <summary>
        /// Opens a dashboard for a pump sensor 10150005 with firmware 5.7.0 and the given profiles,
        /// confirms the replacement and taps pairing with 10150006. The caller answers the old
        /// sensor popup that follows.
        /// </summary>
        private static AssetDashboardViewModel ReplaceSensorOf(string name, params ConfigurationProfile[] profiles)
        {
            var dashboard = AssetScreenTests.OpenDashboard(name, new AssetExtendedResponse
            {
                SensorTypeKey = SensorTypeKey.CoMoBasePump, DeviceID = "10150005", FirmwareVersion = "5.7.0", ConfigurationProfiles = profiles.ToList()
            });
            // The replacement checks the profiles against the package drop, which the sync after sign-in has stored.
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.ReplaceSensor);
            WaitFor(() => Render().Contains("<PROCEED>"));
            Do("answer PROCEED");
            WaitFor(() => Render().Contains("<Pair 10150006>"));
            Do("tap Pair 10150006");
            return dashboard;
        }

        [Fact]
        public void ReplaceSensorPairsTheNewSensorAndTheAssetCarriesIt()
        {
            var dashboard = ReplaceSensorOf("Pump 26", new ConfigurationProfile { ConfigurationProfileId = 52, ConfigurationProfileName = "Pump", AssetTypeId = AssetTypeId.Pump });
            // The old sensor is not known to be in range: its measurements are not loaded first.
            WaitFor(() => Render().Contains("-- Old sensor not in range --"));
            Do("answer Continue");

            WaitFor(() => Render().Contains("Replace sensor success"));
            // Waits until the dashboard is back on top and the asset carries the new sensor id.
            WaitFor(() => Screen.Top is IAssetDashboardPage && dashboard.Asset.DeviceID == "10150006");
            // No wait overlay may remain once the replacement is done.
            Assert.DoesNotContain("-- Please wait --", Render());
            var asset = AssetScreenTests.CloudAsset(dashboard.Asset.AssetID);
            // The cloud asset was fetched above, so it is decommissioned before the assertions
            // read it.
            DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(asset)).Wait();
            Assert.Equal(("10150006", "Pump"), (asset.Sensor.SensorIdentifier, asset.ConfigurationProfiles.Single().ConfigurationProfileName));
        }

        [Fact]
        public void ReplaceSensorOfAnAssetWithoutProfileHasNoProfileToCheck()
        {
            // No profiles are passed, so the replacement has none to check against the package
            // drop.
            var dashboard = ReplaceSensorOf("Pump 27");

            WaitFor(() => Render().Contains("-- Old sensor not in range --"));
            Do("answer Continue");
            WaitFor(() => Render().Contains("Replace sensor success"));
            Assert.Equal("10150006", AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).Sensor.SensorIdentifier);
            DependencyManager.Resolve<IApiInvoker>().InvokeAsync(AssetApi.DecommissionAsset(dashboard.Asset)).Wait();
        }

        [Fact]
        public void RegreasingConfiguresOnTheNameplatePage()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 24");

            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.Regreasing);
            // The regreasing item first asks to configure, which is answered here.
            WaitFor(() => Render().Contains("<Configure>"));
            Do("answer Configure");

            WaitFor(() => Screen.Top.BindingContext is SetNameplateViewModel);
            // The nameplate page opens titled Regreasing.
            Assert.Contains("[NameplateTitle: Regreasing]", Render());
        }
    }
}
