/*
 * Opens each popup through IPopupManager on top of the login page, answers it with typed lines on
 * the host's text screen, and checks what reaches the caller's callback or the edited model.
 * Showing a popup completes as soon as it is on screen, so the callback fires only after the typed
 * answers, and each test waits for it with WaitFor. Do returns the screen as it looked before its
 * line ran. That is how tests see a popup's current value, or the rejection message left by the
 * previous OK.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.UI
{
    /// <summary>
    /// The popups as their callers use them, answered through the host's screen.
    /// </summary>
    public class PopupTests
    {
        private readonly IPopupManager _popup;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from the login page.
        /// </summary>
        public PopupTests()
        {
            HostedApp.ShowLogin();
            _popup = DependencyManager.Resolve<IPopupManager>();
        }

        [Fact]
        public async Task AddEventGivesDescriptionAndSubtype()
        {
            (DialogResult Result, string Description, int SubtypeId)? closed = null;
            var subtypes = new[]
            {
                new EventLogSubTypeResponse { EventLogSubTypeID = 4, EventlogSubTypeDisplayName = "Observation" },
                new EventLogSubTypeResponse { EventLogSubTypeID = 7, EventlogSubTypeDisplayName = "Leak" },
            };
            await _popup.ShowAddEventPopupAsync(subtypes, (r, d, id) => closed = (r, d, id));

            // The subtype is chosen by its display name, and the callback receives that subtype's
            // id, 7.
            Do("type Type = Leak");
            Do("type Description = Oil under the pump");
            Do("answer OK");
            WaitFor(() => closed != null);

            Assert.Equal((DialogResult.Confirm, "Oil under the pump", 7), closed);
            // Once answered, the popup is gone and the login page is on top again.
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public async Task AddLabelGivesEnteredLabel()
        {
            string label = null;
            // Any answer other than Confirm yields "-", so a cancel fails the assertion instead of
            // leaving the label null.
            await _popup.ShowAddLabelPopupAsync((r, l) => label = r == DialogResult.Confirm ? l : "-");

            Do("type Label = Critical");
            Do("answer OK");
            WaitFor(() => label != null);

            Assert.Equal("Critical", label);
        }

        [Fact]
        public async Task SpeedRotationGivesChosenDirection()
        {
            SpeedRotationDirection? direction = null;
            await _popup.ShowSpeedRotationDirectionPopupAsync((r, d) => direction = d);

            Do("type Direction = CounterClockwise");
            Do("answer OK");
            WaitFor(() => direction != null);

            Assert.Equal(SpeedRotationDirection.CounterClockwise, direction);
        }

        [Fact]
        public async Task MeasurementIntervalWritesEnteredMinutes()
        {
            var config = new SensorConfigData { MeasurementInterval = TimeSpan.FromMinutes(60) };
            // The flag is cleared after the initializer, so the true value checked at the end can
            // only come from the popup.
            config.IsModifiedFlag = false;
            DialogResult? result = null;
            await _popup.ShowSetMeasurementIntervalPopupAsync(config, r => result = r);

            // The screen before typing shows 60, which proves the popup was filled from the
            // config.
            Assert.Contains("[Minutes: 60]", Do("type Minutes = 90"));
            Do("answer OK");
            WaitFor(() => result != null);

            Assert.Equal(DialogResult.Confirm, result);
            Assert.Equal(TimeSpan.FromMinutes(90), config.MeasurementInterval);
            Assert.True(config.IsModifiedFlag);
        }

        [Fact]
        public async Task AccelerometerRangeWritesChosenRange()
        {
            var config = new SensorConfigData { Range = AccelerometerRange.Four };
            DialogResult? result = null;
            await _popup.ShowSetAccelerometerRangePopupAsync(config, r => result = r);

            Do("type Range = Eight");
            Do("answer OK");
            WaitFor(() => result != null);

            Assert.Equal(AccelerometerRange.Eight, config.Range);
        }

        [Fact]
        public async Task TriAxisRawDataSwitchesReading()
        {
            var config = new SensorConfigData { IsTriAxisRawDataReadEnabled = false };
            DialogResult? result = null;
            await _popup.ShowConfigureTriAxisRawDataPopupAsync(config, r => result = r);

            Do("type Read tri-axis raw data = Yes");
            Do("answer OK");
            WaitFor(() => result != null);

            Assert.True(config.IsTriAxisRawDataReadEnabled);
        }

        [Fact]
        public async Task CalibratedDataTakesNoCurrentBelowMinimum()
        {
            var data = new SensorCalibratedData();
            DialogResult? result = null;
            await _popup.ShowSensorCalibratedDataPopupAsync(data, 0.1f, r => result = r);

            // 0.05 is below the 0.1 A minimum passed in, so OK keeps the popup open, and the next
            // screen shows the rule.
            Do("type Current (A) = 0.05");
            Do("answer OK");
            Assert.Contains("at least 0.1 A", Do("type Current (A) = 2.5"));
            Do("answer OK");
            WaitFor(() => result != null);

            Assert.Equal(DialogResult.Confirm, result);
            Assert.Equal(2.5f, data.MeasuredCurrent);
        }

        [Fact]
        public async Task RunningStateGivesThresholdTheValidatorTakes()
        {
            string threshold = null;
            // The validator rejects 0. The callback receives the accepted threshold as the text
            // that was typed.
            await _popup.ShowRunningStatePopupAsync("Running state", "Vibration threshold", null, "g", t => t > 0, (r, t) => threshold = t);

            Do("type Threshold (g) = 0");
            Do("answer OK");
            // This screen is captured after the rejected OK, so it shows the validator's message.
            Assert.Contains("Enter a valid threshold.", Do("type Threshold (g) = 0.8"));
            Do("answer OK");
            WaitFor(() => threshold != null);

            Assert.Equal("0.8", threshold);
        }

        [Fact]
        public async Task EnterPasswordGivesPasskey()
        {
            string passkey = null;
            await _popup.ShowEnterPasswordPopupAsync(new PasswordInformation(), (r, p) => passkey = p);

            Do("type Passkey = 1234");
            // Before OK, the passkey field shows four stars, while the callback still receives the
            // plain passkey.
            Assert.Contains("[Passkey: ****]", Do("answer OK"));
            WaitFor(() => passkey != null);

            Assert.Equal("1234", passkey);
        }

        [Fact]
        public async Task RawDataShowsStatusUntilClosedAndCancelStopsIt()
        {
            DialogResult? result = null;
            var rawData = await _popup.ShowRetrieveRawDataPopupAsync(r => result = r);
            // Progress set from code appears on screen as a percentage.
            rawData.SetPercentage(40);
            WaitFor(() => Screen.Render().Contains("40 %"));
            Do("answer Cancel");
            WaitFor(() => result != null);

            Assert.Equal(DialogResult.Cancel, result);

            result = null;
            rawData = await _popup.ShowRetrieveRawDataPopupAsync(r => result = r);
            // Closing the popup from code removes it without calling its callback, so result stays
            // null.
            rawData.CloseRawDataPopup();
            WaitFor(() => Screen.Top is ILoginPage);

            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
            Assert.Null(result);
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
                // Asserting inside the UI-thread call fails the test when the screen cannot carry
                // out the line, and uses the line as the failure message.
                Assert.True(Screen.Do(line), line);
            });
            return screen;
        }

        private static void WaitFor(Func<bool> condition) => HostedApp.WaitFor(condition);
    }
}
