/*
 * Runs the Pump command set against the simulated device named 10150004: the full measurement
 * flow, nameplate read and write, configuration and raw data. Unlike the Motor and Generic
 * commands, the nameplate read and write take request wrappers, and the read carries the firmware
 * version. The nameplate write is checked by joining the last few matching frames from the
 * simulated radio's log and reading the model string out of them.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.CoMoPump
{
    [Collection(SdkTestHost.Name)]
    public class CoMoPumpCommandsTests
    {
        private const string Pump = "10150004";
        private static readonly CoMoPumpCommands Commands = CoMoPumpCommands.Instance;

        [Fact]
        public async Task ReadMeasurementsRunsTheWholeFlow()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ICoMoPumpListener>();

            // Only the time is set, with no on-demand or self-test flags; the flow must return
            // exactly one trend, which Assert.Single also hands back.
            var result = await Commands.ReadMeasurements.ExecuteAsync(device, listener, new CoMoMeasurementsRequest { CurrentUnixTimeMillis = 1700010000000 });

            Assert.Same(CoMoPumpDeviceType.Instance, device.DeviceType);
            Assert.Equal("NB 65-160", result.Nameplate.Model);
            var trend = Assert.Single(result.Trends);
            // Tuple equality checks four fields of that single trend at once.
            Assert.Equal((10, 10, 35f, 2f), (trend.Bearing.X, trend.Cavitation, trend.SkinTemperature, trend.VelocityRmsNB.Z));
            Assert.Equal(4.5f, trend.VibrationKpi.BearingKpi);
            Assert.Same(result, recorder.Args("OnResult")[0]);
            Assert.False(recorder.Has("OnStepFail"));
        }

        [Fact]
        public async Task ReadAndWriteNameplate()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ICoMoPumpListener>();

            // The firmware version 5.7.0 matches the version the simulated sensors report in the
            // other tests.
            var nameplate = await Commands.ReadNameplate.ExecuteAsync(device, listener, new CoMoPumpNameplateReadRequest { FirmwareVersion = "5.7.0" });
            Assert.Equal((2900f, (byte)6), (nameplate.Speed, nameplate.NumberOfBlades));

            nameplate.Model = "NB 80-200";
            // The edited model travels inside CoMoPumpNameplateWriteRequest rather than being
            // passed directly.
            Assert.True(await Commands.WriteNameplate.ExecuteAsync(device, listener, new CoMoPumpNameplateWriteRequest { NameplateModel = nameplate }));
            Assert.True(recorder.Has("OnNameplateWriteSuccess"));
            // Uses the same 0xF1/0x11 frame mask as the Motor test, but keeps only the last three
            // frames. After 2 bytes are dropped from each, the model is 16 ASCII bytes at offset
            // 33, with NUL padding trimmed.
            var written = SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).Written.Select(w => w.Data).Where(w => (w[0] & 0xF1) == 0x11).TakeLast(3);
            Assert.Equal("NB 80-200", System.Text.Encoding.ASCII.GetString(written.SelectMany(w => w.Skip(2)).ToArray(), 33, 16).TrimEnd('\0'));
        }

        [Fact]
        public async Task ReadAndWriteConfig()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ICoMoPumpListener>();

            var config = await Commands.ReadConfig.ExecuteAsync(device, listener);
            Assert.Equal(30, config.RmsThrshldZ);
            // The config read above is written back unchanged; only the OnConfigWrite callback is
            // checked.
            Assert.True(await Commands.WriteConfig.ExecuteAsync(device, listener, config));
            Assert.True(recorder.Has("OnConfigWrite"));
        }

        [Fact]
        public async Task ReadRawData()
        {
            var (listener, recorder) = Recorder.Of<Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common.ICoMoListener>();

            var raw = await Commands.ReadRawData.ExecuteAsync(await SdkTestHost.DeviceAsync(Pump), listener, new CoMoRawDataRequest
            {
                Accelerometer2Request = new CoMoRawDataAccRequest { SamplingRate = 6660, SampleCount = 4, Range = 16 },
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest { SamplingRate = 1660, SampleCount = 4, Range = 4 },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest()
                }
            });

            // Same 112-byte expectation as the other raw-data tests, since the request is
            // identical.
            Assert.Equal(2 * (32 + 4 * 6), raw.Bytes.Length);
            Assert.Same(raw, recorder.Args("OnRawDataEnd")[0]);
        }
    }
}
