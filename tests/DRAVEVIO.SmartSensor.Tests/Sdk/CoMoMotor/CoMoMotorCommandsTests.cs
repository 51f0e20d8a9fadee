/*
 * Runs the Motor command set against the simulated device named 10150003, covering the full
 * measurement flow, nameplate, configuration and raw data. Each test pairs a listener with a
 * recorder and checks returned models and callbacks. The nameplate test also reassembles a
 * multi-frame write from the simulated radio's log to locate one float inside it. The measurement
 * test additionally checks that resolving the device gave it the Motor device type.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.CoMoMotor
{
    [Collection(SdkTestHost.Name)]
    public class CoMoMotorCommandsTests
    {
        /// <summary>
        /// Name of the simulated Motor device, the same name the discovery test maps to
        /// CoMoMotorDeviceType.
        /// </summary>
        private const string Motor = "10150003";
        private static readonly CoMoMotorCommands Commands = CoMoMotorCommands.Instance;

        [Fact]
        public async Task ReadMeasurementsRunsTheWholeFlow()
        {
            var device = await SdkTestHost.DeviceAsync(Motor);
            var (listener, recorder) = Recorder.Of<ICoMoMotorListener>();
            // Unlike the Generic flow there is no self-test flag; the on-demand flag is what makes
            // OnReadTrendOnDemandComplete receive true.
            var request = new CoMoMeasurementsRequest { CurrentUnixTimeMillis = 1700010000000, MeasurementOnDemand = true };

            var result = await Commands.ReadMeasurements.ExecuteAsync(device, listener, request);

            Assert.Same(CoMoMotorDeviceType.Instance, device.DeviceType);
            Assert.Equal("5.7.0", result.FirmwareVersion);
            Assert.Equal("6205-2RS", result.Nameplate.DsBearing);
            // Three trends come back, the last two sharing 1700003600, so records with equal
            // timestamps are kept as separate entries.
            Assert.Equal(new[] { 1700000000u, 1700003600u, 1700003600u }, result.Trends.Select(t => t.DateTime));
            var trend = result.Trends.First();
            // Tuple equality checks four fields of the first trend in a single assert.
            Assert.Equal((40f, 1.5f, 1480f, 5.25f), (trend.SkinTemperature, trend.AccRmsVelocity.X, trend.Speed, trend.VibrationKpi.BearingKpi));
            Assert.Equal(true, recorder.Args("OnReadTrendOnDemandComplete")[0]);
            Assert.Same(result, recorder.Args("OnResult")[0]);
            Assert.False(recorder.Has("OnStepFail"));
        }

        [Fact]
        public async Task ReadAndWriteNameplate()
        {
            var device = await SdkTestHost.DeviceAsync(Motor);
            var (listener, recorder) = Recorder.Of<ICoMoMotorListener>();

            var nameplate = await Commands.ReadNameplate.ExecuteAsync(device, listener);
            // SelectedMotorConfig is 2, and MotorConfig2 holds the 230 voltage that is edited to
            // 240 below.
            Assert.Equal((MotorType.AM_Synchronous, (byte)2, "6204-2RS"), (nameplate.MotorType, nameplate.SelectedMotorConfig, nameplate.NdsBearing));
            Assert.Equal(230f, nameplate.MotorConfig2.Voltage);
            Assert.Same(nameplate, recorder.Args("OnNameplateRead")[0]);

            nameplate.MotorConfig2.Voltage = 240;
            Assert.True(await Commands.WriteNameplate.ExecuteAsync(device, listener, nameplate));
            Assert.True(recorder.Has("OnNameplateWriteSuccess"));
            // The mask keeps frames whose first byte ANDed with 0xF1 gives 0x11 (for example 0x13
            // & 0xF1 = 0x11). The last six are taken, and each has its first 2 bytes dropped
            // before they are joined into one buffer.
            var written = SdkTestHost.Radio.Devices.Single(d => d.Name == Motor).Written.Select(w => w.Data).Where(w => (w[0] & 0xF1) == 0x11).TakeLast(6);
            // In the joined buffer the edited voltage sits at offset 34 + 24 = 58 and must read
            // 240.
            Assert.Equal(240f, System.BitConverter.ToSingle(written.SelectMany(w => w.Skip(2)).ToArray(), 34 + 24));
        }

        [Fact]
        public async Task ReadAndWriteConfig()
        {
            var device = await SdkTestHost.DeviceAsync(Motor);
            var (listener, recorder) = Recorder.Of<ICoMoMotorListener>();

            var config = await Commands.ReadConfig.ExecuteAsync(device, listener);
            Assert.Equal(1660f, config.AccSampFreq);

            // The config is written back unchanged; only the OnConfigWrite callback is checked.
            Assert.True(await Commands.WriteConfig.ExecuteAsync(device, listener, config));
            Assert.True(recorder.Has("OnConfigWrite"));
        }

        [Fact]
        public async Task ReadRawData()
        {
            var (listener, recorder) = Recorder.Of<Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common.ICoMoListener>();

            var raw = await Commands.ReadRawData.ExecuteAsync(await SdkTestHost.DeviceAsync(Motor), listener, new CoMoRawDataRequest
            {
                Accelerometer2Request = new CoMoRawDataAccRequest { SamplingRate = 6660, SampleCount = 4, Range = 16 },
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest { SamplingRate = 1660, SampleCount = 4, Range = 4 },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest()
                }
            });

            // Same 112-byte expectation as the Generic raw-data test, since the request is
            // identical.
            Assert.Equal(2 * (32 + 4 * 6), raw.Bytes.Length);
            Assert.Same(raw, recorder.Args("OnRawDataEnd")[0]);
        }
    }
}
