/*
 * Drives the hosted app from its menu into two QR scan flows. Confirming the scan page with no
 * code must show an error dialog and then return to the sensor scan page. A scanned activation
 * link for a sensor that activates only by NFC must lead through activation to the commissioning
 * selection. All tests share one screen stack, so the constructor and Dispose both put the login
 * page back on top. The NFC test also puts its simulated sensor back to sleep however it ends.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection;
using DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.MenuScreenTests;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.SensorScreenTests;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The code page's empty entry and the activation of a CoMo sensor by NFC, from the menu.
    /// </summary>
    public class CodeAndNfcActivationTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// xUnit creates the cloud fixture once for the class and passes it in; each test starts
        /// from the login page whatever the previous test left open.
        /// </summary>
        public CodeAndNfcActivationTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void AnEmptyCodeIsAnsweredByTheErrorMessage()
        {
            SignIn();
            Execute(OpenMenu(), "AddAsset");
            WaitFor(() => Screen.Top.BindingContext is SensorScanViewModel);
            Execute((SensorScanViewModel)Screen.Top.BindingContext, "PairByQRCode");
            WaitFor(() => Screen.Top is IBarcodeScanPage);
            // Done with nothing typed submits an empty code, which the page answers with the error
            // dialog awaited next.
            Do("tap Done");

            WaitFor(() => Render().Contains("QR no valid device id"));
            Do("answer OK");
            // Waiting for the message to disappear as well as for the page makes sure the dialog
            // was dismissed and is not still covering the scan page.
            WaitFor(() => Screen.Top is ISensorScanPage && !Render().Contains("QR no valid device id"));
            Assert.IsAssignableFrom<ISensorScanPage>(Screen.Top);
        }

        [Fact]
        public void NfcActivationOfACoMoWakesItThenCommissionsIt()
        {
            // Looked up before the try so the finally always reaches the same device; Single
            // throws unless exactly one simulated device has this name.
            var sensor = Sdk.SdkTestHost.Radio.Devices.Single(d => d.Name == "C0123456789");
            try
            {
                SignIn();
                Execute(OpenMenu(), "ActivateSensor");
                WaitFor(() => Screen.Top.BindingContext is SensorActivationQrCodeViewModel);
                Execute((SensorActivationQrCodeViewModel)Screen.Top.BindingContext, "ReadQRCode");
                WaitFor(() => Screen.Top is IBarcodeScanPage);
                // The SN in the link is the same serial as the simulated device's name, so
                // activation targets that device.
                Do("type Code = https://example.com/activate?SN=C0123456789");
                Do("tap Done");

                // NFC is the CoMo's one method: its page opens; the scan wakes the sensor, which the
                // BLE scan then finds.
                WaitFor(() => Screen.Top.BindingContext is SensorActivationViewModel);
                var activation = (SensorActivationViewModel)Screen.Top.BindingContext;
                Assert.True(activation.IsActivationMethodNfc);
                Execute(activation, "StartActivation");
                WaitLong(() => activation.ActivationStatus == ActivationStatus.Completed);
                WaitLong(() => Render().Contains("-- Commission sensor --"));
                // Accepting the commission offer leads to the commissioning selection checked
                // below.
                Do("answer Yes");

                WaitLong(() => Screen.Top.BindingContext is CommissioningSelectionViewModel);
                Assert.IsType<CommissioningSelectionViewModel>(Screen.Top.BindingContext);
            }
            finally
            {
                // Other tests' scans find the sensors of the data file as they start.
                sensor.Asleep = true;
            }
        }
    }
}
