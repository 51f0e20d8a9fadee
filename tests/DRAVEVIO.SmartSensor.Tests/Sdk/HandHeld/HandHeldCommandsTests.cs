/*
 * Drives HandHeldCommands against the shared SdkTestHost device named "10150010", recording every
 * listener call through Recorder.Of so callbacks can be checked by name and argument after the
 * command. The measurement test starts the command without awaiting it, waits for the battery
 * callback, then sets IsNextStateRequested on the same request to let the command continue. The
 * RTC test inspects the bytes the host saw written last.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.HandHeld
{
    [Collection(SdkTestHost.Name)]
    public class HandHeldCommandsTests
    {
        private const string HandHeld = "10150010";
        private static readonly HandHeldCommands Commands = HandHeldCommands.Instance;

        /// <summary>
        /// Single throws unless exactly one host device has this name, and Last throws if nothing
        /// was written yet, so call it only after a write.
        /// </summary>
        private static byte[] LastWritten() => SdkTestHost.Radio.Devices.Single(d => d.Name == HandHeld).Written.Last().Data;

        [Fact]
        public async Task ReadMeasurementsFollowsTheDeviceStates()
        {
            var device = await SdkTestHost.DeviceAsync(HandHeld);
            var (listener, recorder) = Recorder.Of<IHandHeldListener>();
            var request = new HandHeldMeasurementRequest { Type = HandHeldMeasurementRequestType.INSPECTION };

            // Not awaited yet, so the test can change the request while the command runs.
            var measuring = Commands.ReadMeasurements.ExecuteAsync(device, listener, request);
            // Polls every 20 ms until the battery callback is recorded; the loop has no time bound
            // of its own.
            while (!recorder.Has("OnBatteryPercentageRead"))
                await Task.Delay(20);
            // The command is expected to see this change through the request it was given and move
            // past its waiting state.
            request.IsNextStateRequested = true;
            var measurement = await measuring;

            var states = recorder.Calls.Where(c => c.Method == "OnStateRead").Select(c => ((HandHeldSensorState)c.Args[0]).State);
            // The exact order of the three reported states is checked, not just their presence.
            Assert.Equal(new[] { ShowOffState.AcRemoveM1, ShowOffState.LaserNDE, ShowOffState.Measuring }, states);
            Assert.Equal((byte)90, recorder.Args("OnBatteryPercentageRead")[0]);
            Assert.Equal(41.5f, ((ObjectTemperature)recorder.Args("OnTemperatureRead")[0]).Temperature);
            Assert.Equal((45f, 1480f, (byte)93), (measurement.TemperatureDE, measurement.RunningSpeedM0, measurement.RunningSpeedCalcQualityM2));
            Assert.Equal(1700000000u, measurement.RawData.Timestamp);
            Assert.Same(measurement, recorder.Args("OnReadMeasurementSuccess")[0]);
        }

        [Fact]
        public async Task ReadAndWriteNameplate()
        {
            var device = await SdkTestHost.DeviceAsync(HandHeld);
            var (listener, recorder) = Recorder.Of<IHandHeldListener>();

            var nameplate = await Commands.ReadNameplate.ExecuteAsync(device, listener);
            Assert.Equal((400f, 1480f), (nameplate.Voltage, nameplate.Speed));

            Assert.True(await Commands.WriteNameplate.ExecuteAsync(device, listener, nameplate));
            Assert.True(recorder.Has("OnNameplateWriteSuccess"));
        }

        [Fact]
        public async Task WriteRtcAndTurnOff()
        {
            var device = await SdkTestHost.DeviceAsync(HandHeld);
            var (listener, recorder) = Recorder.Of<IHandHeldListener>();

            Assert.True(await Commands.WriteRTC.ExecuteAsync(device, listener, new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc)));
            // The given UTC time is Unix second 1700000000; it is read as a uint after the frame's
            // first two bytes, in the machine's byte order.
            Assert.Equal(1700000000u, BitConverter.ToUInt32(LastWritten(), 2));
            Assert.True(await Commands.TurnOff.ExecuteAsync(device, listener));

            Assert.True(recorder.Has("OnWriteRTCSuccess"));
            // Both success callbacks must have been recorded, one for each command.
            Assert.True(recorder.Has("OnDeviceTurnedOff"));
        }
    }
}
