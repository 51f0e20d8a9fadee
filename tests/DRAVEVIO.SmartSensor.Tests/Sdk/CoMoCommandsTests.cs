/*
 * Runs the common CoMo commands from the shared CoMoCommands instance against the simulated
 * Generic sensor. Each test gets the connected device from SdkTestHost and a listener whose
 * callbacks a recorder logs, then checks both the command's return value and the callbacks it
 * made. Some tests also read the bytes the simulated radio logged for the sensor. That log keeps
 * growing across tests in the collection, so those checks look for a matching write rather than a
 * position.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// The common CoMo commands on the simulated CoMo Generic sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class CoMoCommandsTests
    {
        /// <summary>
        /// A single instance is shared by every test. Each command is reached through one of its
        /// properties.
        /// </summary>
        private static readonly CoMoCommands Commands = CoMoCommands.Instance;

        [Fact]
        public async Task AuthenticateAcceptsThePasskeyAndRejectsAWrongOne()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.Generic);
            // Recorder.Of gives a listener and a recorder that logs each callback by method name
            // with its arguments.
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // The simulator's own passkey is accepted. The same device and listener are then used
            // with a wrong one.
            Assert.True(await Commands.Authenticate.ExecuteAsync(device, listener, SdkTestHost.CoMoPasskey));
            Assert.True(recorder.Has("OnAuthenticateSuccess"));

            Assert.False(await Commands.Authenticate.ExecuteAsync(device, listener, "0000"));
            // A wrong passkey makes ExecuteAsync return false and reports an Auth error through
            // OnError instead of throwing.
            Assert.Equal(CoMoErrorType.Auth, ((CoMoError)recorder.Args("OnError")[0]).Type);
        }

        [Fact]
        public async Task ReadFirmware()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            var firmware = await Commands.ReadFirmware.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener);

            // The version is both returned and passed to OnFirmwareRead.
            Assert.Equal("5.7.0", firmware);
            Assert.Equal("5.7.0", recorder.Args("OnFirmwareRead")[0]);
        }

        [Fact]
        public async Task ReadBatteryAndBatteryMatrix()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.Generic);
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            Assert.Equal(3.6f, await Commands.ReadBattery.ExecuteAsync(device, listener));
            // With a null firmware version the matrix is read in its current layout, which has 17
            // monitoring entries.
            var matrix = await Commands.ReadBatteryMatrix.ExecuteAsync(device, listener, null);

            Assert.Equal(1200, matrix.RemainingBatteryLifetime);
            Assert.Equal(17, matrix.BatteryMatrixConfig.BatteryMonitoringList.Count);
            Assert.Equal(19.0f, matrix.BatteryMatrixConfig.BatteryInitalChargeAh);
            // OnBatteryRead receives the same matrix object that was returned.
            Assert.Contains(recorder.Calls, c => c.Method == "OnBatteryRead" && c.Args[0] == matrix);

            // Before 5.6.6 the matrix comes first, in its 60-byte area of 13 entries.
            var older = await Commands.ReadBatteryMatrix.ExecuteAsync(device, listener, "5.6.0");
            Assert.Equal(13, older.BatteryMatrixConfig.BatteryMonitoringList.Count);
            Assert.Equal(1200, older.RemainingBatteryLifetime);
        }

        [Fact]
        public async Task WriteAndReadTime()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.Generic);
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // The millisecond timestamp 1700000000123 is written as 1700000000 seconds at offset 2
            // and the remaining 123 ms as 123000 at offset 6.
            Assert.True(await Commands.WriteTime.ExecuteAsync(device, listener, 1700000000123));
            Assert.True(recorder.Has("OnTimeWriteSuccess"));
            // Takes the last write that opens with 0x53, so earlier time writes in the log are
            // ignored.
            var written = SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last(w => w.Data[0] == 0x53).Data;
            Assert.Equal(1700000000u, BitConverter.ToUInt32(written, 2));
            Assert.Equal(123000u, BitConverter.ToUInt32(written, 6));

            // Reading the time back gives whole seconds only. The 123 ms are dropped.
            Assert.Equal(1700000000L, await Commands.ReadTime.ExecuteAsync(device, listener));
        }

        [Fact]
        public async Task ReadSelfTest()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // A default self-test request is used. The returned result is the same object that is
            // passed to OnSelfTestComplete.
            var selfTest = await Commands.ReadSelfTest.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, new CoMoSelfTestRequest());

            Assert.Equal(31.5f, selfTest.SensorSelfTestData.TemperatureSelfTest.SkinTemperature);
            Assert.Same(selfTest, recorder.Args("OnSelfTestComplete")[0]);
        }

        [Fact]
        public async Task ReadCalibrationData()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // A null firmware version is passed, and the read must not report any failed step.
            var data = await Commands.ReadCalibrationData.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, null);

            Assert.Equal(1.0f, data.BatteryVoltageConstant);
            Assert.Equal(0.5f, data.CPUTemperatureOffset);
            Assert.Equal(0.98f, data.MEMSAccelerometerConstant);
            Assert.Equal(1.02f, data.PiezoAccelerometerConstant);
            Assert.Same(data, recorder.Args("OnResult")[0]);
            Assert.False(recorder.Has("OnStepFail"));
        }

        [Fact]
        public async Task UpdateCalibrationWritesWhenTheSensorDiffers()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();
            // Only BatteryVoltageConstant (1.1) differs from the 1.0 the sensor returns. The other
            // three values match what it holds.
            var request = new CoMoCalibrationUpdateRequest
            {
                BaseFirmwareVersion = "5.7.0",
                CalibrationData = new CoMoCalibrationData { BatteryVoltageConstant = 1.1f, CPUTemperatureOffset = 0.5f, MEMSAccelerometerConstant = 0.98f, PiezoAccelerometerConstant = 1.02f }
            };

            Assert.True(await Commands.UpdateCalibrationData.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, request));

            Assert.True(recorder.Has("OnSensorCalibrationUpdated"));
            var writes = SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Select(w => w.Data).ToList();
            // The differing constant is written with 0xF3 and 0 in its first two bytes, followed
            // by 1.1 as a float from offset 2.
            Assert.Contains(writes, w => w[0] == 0xF3 && w[1] == 0 && BitConverter.ToSingle(w, 2) == 1.1f);
        }

        [Fact]
        public async Task FactoryReset()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // With the default flag the reset command writes exactly the three bytes checked
            // below.
            Assert.True(await Commands.FactoryReset.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, CoMoFactoryResetFlag.Default));

            Assert.True(recorder.Has("OnFactoryReset"));
            Assert.Contains(SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written, w => w.Data.SequenceEqual(new byte[] { 0xD3, 0, 0x07 }));
        }
    }
}
