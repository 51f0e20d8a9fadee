/*
 * Runs the asset dashboard's cloud actions (decommission, favorite, subscription activation,
 * events and labels) through their use cases on the UI thread, then checks the result in three
 * places: the callback recorder, the rendered screen, and the local repositories or the cloud
 * replacement read back through the API invoker. Use cases that open a popup are started without
 * being awaited. The test waits for the popup to render, answers it with Screen.Do, and then waits
 * for the outcome. Every test first gets its own asset or sensor with a distinct identifier, so
 * tests sharing the hosted cloud do not collide. Dispose closes any popup that is left, so the
 * next test starts from an empty screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// The asset dashboard's cloud actions as its view model calls them, against the cloud replacement.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class AssetCloudUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        /// <summary>
        /// Takes the fixture only so that xUnit creates the hosted cloud before these tests run;
        /// the instance itself is not used.
        /// </summary>
        public AssetCloudUseCaseTests(HostedCloudFixture cloud)
        {
        }

        /// <summary>
        /// Hides popups on the UI thread, because a failed test can leave a dialog open that would
        /// otherwise show up in the next test's rendered screen.
        /// </summary>
        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// Starts the use case on the UI thread, as a command does, and waits for it there.
        /// </summary>
        internal static Task OnUiThread(Func<Task> run)
        {
            // The task is captured inside the delegate, so the caller awaits the use case's own
            // task rather than the invocation on the main loop.
            Task running = null;
            MainLoop.Current.Invoke(() => running = run());
            return running;
        }

        /// <summary>
        /// Starts the decommission, confirms its popup, and returns the first screen that shows a
        /// result rather than the confirmation.
        /// </summary>
        private static string Decommission(AssetExtendedResponse asset)
        {
            // Not awaited: the use case stays suspended on its confirmation popup until the tap
            // below.
            _ = OnUiThread(() => DependencyManager.Resolve<DecommissionAssetUseCase>().ExecuteAsync(new DecommissionAssetUseCase.Parameter { Asset = asset }));
            HostedApp.WaitFor(() => Screen.Render().Contains("<Decommission>"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("tap Decommission")));
            string screen = null;
            // The substring "ecommission" matches both "Decommission" and "decommission" in the
            // result text. The "<Decommission>" button must also be gone, so the confirmation
            // screen itself never counts as a result.
            HostedApp.WaitFor(() => (screen = Screen.Render()).Contains("ecommission") && !screen.Contains("<Decommission>"));
            return screen;
        }

        [Fact]
        public async Task DecommissionDetachesTheSensorAndStoresTheAssetUnmonitored()
        {
            var asset = await SyncEngineTests.CommissionAsync("DEC-1");

            // The returned screen is ignored here; success is judged from the asset and the
            // repository instead.
            Decommission(asset);

            // Polls the same asset object passed to the use case, which clears its DeviceID in
            // place once the cloud accepts.
            HostedApp.WaitFor(() => asset.DeviceID == null);
            Assert.False((await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).IsMonitored);
        }

        [Fact]
        public async Task DecommissionTheCloudRefusesKeepsTheSensor()
        {
            var asset = await SyncEngineTests.CommissionAsync("DEC-2");
            // Changes the ID only on the local object, so the cloud request refers to an asset the
            // test expects the cloud to refuse.
            asset.AssetID = 999999;

            Assert.Contains("fail", Decommission(asset), StringComparison.OrdinalIgnoreCase);
            // The sensor stays attached when the cloud refuses: the DeviceID is still the
            // identifier the asset was commissioned with.
            Assert.Equal("DEC-2", asset.DeviceID);
        }

        [Fact]
        public async Task FavoriteIsSetOnTheCloudAndStored()
        {
            var asset = await SyncEngineTests.CommissionAsync("FAV-1");

            // Awaited directly, because this use case opens no popup.
            await OnUiThread(() => DependencyManager.Resolve<AssetFavoriteUseCase>().ExecuteAsync(new AssetFavoriteUseCase.Parameter { Asset = asset, IsFavorite = true }));

            Assert.True((await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).IsFavorite);
        }

        /// <summary>
        /// A sensor's trial is granted once: a second activation shows the cloud's refusal and the trial's end stays.
        /// </summary>
        [Fact]
        public async Task SubscriptionOfRegisteredSensorStartsATrialOnce()
        {
            // Registers the sensor on the cloud. SUB-1 does not start with "1015", so it is
            // registered with the passkey "1234".
            await CommissioningUseCaseTests.RegisterAsync("SUB-1", SensorType.CoMoBase);
            var (callback, recorder) = Recorder.Of<ActivateSubscriptionUseCase.ICallback>();

            await OnUiThread(() => DependencyManager.Resolve<ActivateSubscriptionUseCase>().ExecuteAsync(new ActivateSubscriptionUseCase.Parameters { SensorDetail = new SensorDetailsResponse { SensorIdentifier = "SUB-1" } }, callback));
            // The first argument of the success callback is the subscription the cloud granted;
            // its end date is kept for the check at the end.
            var trial = (SensorSubscriptionDetailsResponse)recorder.Args("OnActivationSuccess")[0];
            Assert.True(trial.IsTrialSubscription);

            var (again, refused) = Recorder.Of<ActivateSubscriptionUseCase.ICallback>();
            // A fresh recorder, so that the check below sees only calls from the second
            // activation.
            await OnUiThread(() => DependencyManager.Resolve<ActivateSubscriptionUseCase>().ExecuteAsync(new ActivateSubscriptionUseCase.Parameters { SensorDetail = new SensorDetailsResponse { SensorIdentifier = "SUB-1" } }, again));

            Assert.False(refused.Has("OnActivationSuccess"));
            HostedApp.WaitFor(() => Screen.Render().Contains("already activated"));
            // Reads the sensor straight from the cloud through the API invoker, bypassing the app,
            // to prove the refused activation did not extend the trial.
            var sensor = await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(SensorApi.GetSensor("SUB-1", SensorType.CoMoBase, null));
            Assert.Equal(trial.EndDate, sensor.Subscription.EndDate);
        }

        [Fact]
        public async Task SubscriptionOfUnknownSensorShowsTheError()
        {
            var (callback, recorder) = Recorder.Of<ActivateSubscriptionUseCase.ICallback>();

            // SUB-X is never registered in this class, so the cloud has no sensor for it.
            await OnUiThread(() => DependencyManager.Resolve<ActivateSubscriptionUseCase>().ExecuteAsync(new ActivateSubscriptionUseCase.Parameters { SensorDetail = new SensorDetailsResponse { SensorIdentifier = "SUB-X" } }, callback));

            Assert.False(recorder.Has("OnActivationSuccess"));
            HostedApp.WaitFor(() => Screen.Render().Contains("not registered"));
            string screen = null;
            // Renders once more on the UI thread, so the assertion runs on a screen captured after
            // the message appeared.
            MainLoop.Current.Invoke(() => screen = Screen.Render());
            Assert.Contains("not registered", screen);
        }

        [Fact]
        public async Task AddEventPostsTheDescriptionFromItsPopup()
        {
            var asset = await SyncEngineTests.CommissionAsync("EVT-1");
            var (callback, recorder) = Recorder.Of<AddEventUseCase.ICallback>();

            // Not awaited: the use case waits for the description popup answered below.
            _ = OnUiThread(() => DependencyManager.Resolve<AddEventUseCase>().ExecuteAsync(new AddEventUseCase.Parameter { Asset = asset }, callback));
            HostedApp.WaitFor(() => Screen.Render().Contains("[Description"));
            // Both steps run in one UI-thread call. The && stops at the first Screen.Do that
            // returns false, and the assertion then fails.
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("type Description = Oil leak") && Screen.Do("answer OK")));

            // Blocks until the success callback arrives, then takes the created event from its
            // first argument.
            var added = (EventLogResponse)SensorUseCaseTests.WaitFor(recorder, "OnAddEventSuccess").Args("OnAddEventSuccess")[0];
            // Compares both fields at once as a tuple, so a failure shows both values.
            Assert.Equal((asset.AssetID, "Oil leak"), (added.AssetID, added.EventDescription));
            // Stored, where the dashboard's event card reads the open events from.
            Assert.Contains(await DependencyManager.Resolve<EventRepository>().FindAllAsync(e => e.AssetID == asset.AssetID), e => e.EventDescription == "Oil leak");
        }

        [Fact]
        public async Task DismissClosesTheEventOnTheCloud()
        {
            var asset = await SyncEngineTests.CommissionAsync("EVT-2");
            EventLogResponse added = null;
            // Adds the event directly through the API, not through a use case, so the dismiss
            // starts from an event that exists only on the cloud. The OnSuccess handler keeps the
            // response for its EventLogId.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(EventLogApi.AddEvent(new EventLogAddRequest { AssetID = asset.AssetID, EventTypeID = (int)EventLogType.Comment }).OnSuccess(e => added = e));
            var dismissed = false;

            // The final lambda is the use case's completion callback; it sets the flag checked
            // below.
            await OnUiThread(() => DependencyManager.Resolve<EventLogCommentOrDismissUseCase>().ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters
            {
                EventLog = added, EventLogComment = new EventLogCommentRequest { EventLogID = added.EventLogId, Comment = "Done" }, IsDismissEnabled = true, ClosingReason = EventClosingReason.Corrected
            }, () => dismissed = true));

            List<EventLogResponse> events = null;
            // Reads the comment events back from the cloud to check the closed state there, not
            // only in the app.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(EventLogApi.GetEventLogs(EventLogType.Comment, null).OnSuccess(e => events = e));
            Assert.True(dismissed);
            // Single also fails the test if the event is missing or listed twice.
            Assert.True(events.Single(e => e.EventLogId == added.EventLogId).IsClosed);
            // Stored closed: the dashboard opened again does not list it as open.
            Assert.True((await DependencyManager.Resolve<EventRepository>().FindAsync(e => e.EventLogId == added.EventLogId))?.IsClosed);
        }

        [Fact]
        public async Task AddLabelStoresTheLabelFromItsPopup()
        {
            var asset = await SyncEngineTests.CommissionAsync("LBL-1");

            // Not awaited: the label popup must be filled in first.
            _ = OnUiThread(() => DependencyManager.Resolve<AddLabelUseCase>().ExecuteAsync(asset));
            HostedApp.WaitFor(() => Screen.Render().Contains("[Label"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("type Label = Critical") && Screen.Do("answer OK")));

            // The ?. makes the comparison false while Labels is still null, so the wait keeps
            // polling until the use case sets the labels on the asset.
            HostedApp.WaitFor(() => asset.Labels?.Count > 0);
            // The stored asset must hold exactly the one label typed into the popup.
            Assert.Equal(new[] { "Critical" }, (await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).Labels);
        }
    }
}
