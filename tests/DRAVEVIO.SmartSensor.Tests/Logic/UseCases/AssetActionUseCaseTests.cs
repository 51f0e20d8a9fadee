/*
 * Runs the asset dashboard and event use cases on the UI thread against the cloud replacement.
 * Each test uses an asset commissioned through SyncEngineTests.CommissionAsync. The tests check
 * the callbacks or the popup text the use cases produce, together with the state left on the cloud
 * and in the local asset store. Dispose hides every popup after each test, so the next test's
 * screen starts clear. WaitForScreen blocks until a given text is rendered. The broadcast test
 * replaces the stored user profile and restores the original in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    /// <summary>
    /// The asset dashboard's ownership and event support actions and the broadcast notice, as their
    /// callers run them, against the cloud replacement.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class AssetActionUseCaseTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        /// <summary>
        /// Taking the fixture makes xUnit sign in before these tests run. The body needs nothing
        /// from it.
        /// </summary>
        public AssetActionUseCaseTests(HostedCloudFixture cloud)
        {
        }

        /// <summary>
        /// Runs after every test and hides the popups through the main loop.
        /// </summary>
        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// Blocks until the screen render contains the text, then returns the view-model render
        /// that the assertion searches.
        /// </summary>
        private static string WaitForScreen(string text)
        {
            HostedApp.WaitFor(() => Screen.Render().Contains(text));
            return ViewModelTests.Render();
        }

        [Fact]
        public async Task TransferMovesTheAssetToTheGroupOnTheCloudAndStoresIt()
        {
            var asset = await SyncEngineTests.CommissionAsync("TRF-1");
            var (callback, recorder) = Recorder.Of<TransferAssetUseCase.ICallback>();

            // The result arrives through the callback, which WaitFor reads below.
            await AssetCloudUseCaseTests.OnUiThread(() => DependencyManager.Resolve<TransferAssetUseCase>().ExecuteAsync(new TransferAssetUseCase.Parameter { Asset = asset, AssetGroupID = 7 }, callback));

            // WaitFor returns once either the success or the failure callback is recorded. The
            // assertion then checks which one came.
            Assert.True(SensorUseCaseTests.WaitFor(recorder, "OnTransferSucces", "OnTransferFail").Has("OnTransferSucces"));
            Assert.Equal((int?)7, AssetScreenTests.CloudAsset(asset.AssetID).AssetGroupID);
            // Group 7 must appear both on the cloud copy and on the locally stored copy.
            Assert.Equal((int?)7, (await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).AssetGroupID);
        }

        [Fact]
        public async Task TransferOfAssetTheCloudRefusesFailsAndKeepsTheGroup()
        {
            var asset = await SyncEngineTests.CommissionAsync("TRF-2");
            var group = asset.AssetGroupID;
            asset.AssetID = 999999;
            var (callback, recorder) = Recorder.Of<TransferAssetUseCase.ICallback>();

            await AssetCloudUseCaseTests.OnUiThread(() => DependencyManager.Resolve<TransferAssetUseCase>().ExecuteAsync(new TransferAssetUseCase.Parameter { Asset = asset, AssetGroupID = 7 }, callback));

            Assert.True(SensorUseCaseTests.WaitFor(recorder, "OnTransferSucces", "OnTransferFail").Has("OnTransferFail"));
            // The refused transfer leaves the group on the asset object as it was before the call.
            Assert.Equal(group, asset.AssetGroupID);
        }

        [Fact]
        public async Task TakeResponsibilityMakesTheUserResponsibleOnTheCloudAndStoresIt()
        {
            var asset = await SyncEngineTests.CommissionAsync("RSP-1");

            // Not awaited, because the outcome appears as a popup and the test reads it from the
            // screen.
            _ = AssetCloudUseCaseTests.OnUiThread(() => DependencyManager.Resolve<TakeResponsibilityUseCase>().ExecuteAsync(new TakeResponsibilityUseCase.Parameter { Asset = asset, AssetResponsibleId = 1, AssetResponsibleName = "tester@example.com" }));

            Assert.Contains("Take responsibility successful", WaitForScreen("Take responsibility successful"));
            Assert.Equal((int?)1, AssetScreenTests.CloudAsset(asset.AssetID).AssetResponsibleID);
            Assert.Equal("tester@example.com", (await DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == asset.UniqueID)).AssetResponsibleName);
        }

        [Fact]
        public async Task RequestSupportForAnEventTellsItWasSent()
        {
            var asset = await SyncEngineTests.CommissionAsync("SUP-1");
            EventLogResponse added = null;
            // An event is added on the cloud first, so the support request refers to an existing
            // EventLogId.
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(EventLogApi.AddEvent(new EventLogAddRequest { AssetID = asset.AssetID, EventTypeID = (int)EventLogType.Comment }).OnSuccess(e => added = e));

            await AssetCloudUseCaseTests.OnUiThread(() => DependencyManager.Resolve<EventLogRequestSupportUseCase>().ExecuteAsync(new EventLogRequestSupportUseCase.Parameters
            {
                EventLog = added, EventLogComment = new EventLogCommentRequest { EventLogID = added.EventLogId, Comment = "Please call" }
            }));

            Assert.Contains("Support request sent.", WaitForScreen("Support request sent."));
        }

        [Fact]
        public async Task CommentOnAnEventPostsItAndKeepsTheEventOpen()
        {
            var asset = await SyncEngineTests.CommissionAsync("CMT-1");
            EventLogResponse added = null;
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(EventLogApi.AddEvent(new EventLogAddRequest { AssetID = asset.AssetID, EventTypeID = (int)EventLogType.Comment }).OnSuccess(e => added = e));
            var posted = false;

            await AssetCloudUseCaseTests.OnUiThread(() => DependencyManager.Resolve<EventLogCommentOrDismissUseCase>().ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters
            {
                EventLog = added, EventLogComment = new EventLogCommentRequest { EventLogID = added.EventLogId, Comment = "Checked" }
            }, () => posted = true));

            List<EventLogResponse> events = null;
            await DependencyManager.Resolve<IApiInvoker>().InvokeAsync(EventLogApi.GetEventLogs(EventLogType.Comment, null).OnSuccess(e => events = e));
            // The action passed as the last argument must have run.
            Assert.True(posted);
            // NotEqual(true) accepts any value except true, so the event must not be marked closed
            // after the comment.
            Assert.NotEqual(true, events.Single(e => e.EventLogId == added.EventLogId).IsClosed);
        }

        [Fact]
        public async Task BroadcastNoticeIsShownOnceThenCancelled()
        {
            var profiles = DependencyManager.Resolve<UserProfileRepository>();
            // The current profile is kept so that finally can restore it.
            var stored = await profiles.GetUserProfileAsync();
            // The notice is active now, because it started a day ago and ends in a day. Its
            // content is eight ASCII bytes in Base64, which the screen reports as 8 bytes.
            var notice = new BroadcastMessageResponse { BroadcastMessageID = 41, MessageContent = Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4")), StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) };
            // Stores a profile whose only broadcast message is this notice.
            await profiles.PutAfterCleanAsync(new UserProfileResponse { UserMeasurementUnits = new List<UserMeasurementUnitResponse>(), BroadcastMessages = new List<BroadcastMessageResponse> { notice } });
            var useCase = DependencyManager.Resolve<DownloadBroadcastNotificationUseCase>();
            try
            {
                var (first, shown) = Recorder.Of<DownloadBroadcastNotificationUseCase.ICallback>();
                // Not awaited, because the use case shows the file and the test reads the screen.
                _ = AssetCloudUseCaseTests.OnUiThread(() => useCase.ExecuteAsync(null, first));
                Assert.Contains("8 bytes", WaitForScreen("8 bytes"));
                Assert.True(shown.Has("OnDownloadFileSuccess"));

                var (second, again) = Recorder.Of<DownloadBroadcastNotificationUseCase.ICallback>();
                await AssetCloudUseCaseTests.OnUiThread(() => useCase.ExecuteAsync(null, second));
                // Running the use case again for the same notice records only
                // OnDownloadFileCancel, so the notice is not shown twice.
                Assert.Equal(new[] { "OnDownloadFileCancel" }, again.Calls.Select(c => c.Method));
            }
            finally
            {
                // Restores the saved profile, or an empty one if none was stored, so later tests
                // do not see the notice.
                await profiles.PutAfterCleanAsync(stored ?? new UserProfileResponse { UserMeasurementUnits = new List<UserMeasurementUnitResponse>() });
            }
        }
    }
}
