/*
 * Covers the Generic sensor's own commands against the simulated Generic device: the full
 * measurement flow, nameplate, trend, configuration and raw data. As elsewhere, each test pairs a
 * listener with a recorder and checks the returned model alongside the logged callbacks. The
 * nameplate write is also checked in the simulated radio's write log. ReadMeasurements is the
 * broadest case: one call gathers firmware, battery, nameplate, trends and battery matrix, raising
 * the matching callbacks along the way.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection(SdkTestHost.Name)]
    public class CoMoGenericCommandsTests
    {
        private static readonly CoMoGenericCommands Commands = CoMoGenericCommands.Instance;

        [Fact]
        public async Task ReadMeasurementsRunsTheWholeFlow()
        {
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();
            // The two flags turn on the self-test and on-demand trend steps that the
            // OnSelfTestComplete and OnReadTrendOnDemandComplete checks below expect.
            var request = new CoMoMeasurementsRequest { CurrentUnixTimeMillis = 1700010000000, MeasurementOnDemand = true, IsSelfTestRequired = true };

            var result = await Commands.ReadMeasurements.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, request);

            Assert.Equal("5.7.0", result.FirmwareVersion);
            Assert.Equal(3.6f, result.BatteryVoltage);
            Assert.Equal("Fan", result.Nameplate.AssetType);
            // Trends must come back in order, with skin temperatures 30, 31 and 32.
            Assert.Equal(new[] { 30f, 31f, 32f }, result.Trends.Select(t => t.SkinTemperature));
            Assert.Equal(1200, result.BatteryMatrixConfiguration.RemainingBatteryLifetime);
            Assert.Equal(CoMoBatteryMode.Normal, recorder.Args("OnBatteryModeRead")[0]);
            Assert.True(recorder.Has("OnSelfTestComplete"));
            Assert.Equal(true, recorder.Args("OnReadTrendOnDemandComplete")[0]);
            // OnResult must carry the same result object, and a clean run logs no OnStepFail.
            Assert.Same(result, recorder.Args("OnResult")[0]);
            Assert.False(recorder.Has("OnStepFail"));
        }

        [Fact]
        public async Task ReadAndWriteNameplate()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.Generic);
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();

            Assert.Equal("Fan", (await Commands.ReadNameplate.ExecuteAsync(device, listener)).AssetType);
            // The asset type changes from Fan to Pump; only the written frame is checked, not a
            // read-back.
            Assert.True(await Commands.WriteNameplate.ExecuteAsync(device, listener, new CoMoGenericNameplate { AssetType = "Pump" }));

            Assert.True(recorder.Has("OnNameplateRead"));
            Assert.True(recorder.Has("OnNameplateWriteSuccess"));
            // The newest frame starting 0x13 holds the asset type as 16 ASCII bytes from offset 2;
            // trailing NULs are trimmed, so Pump padded with zeros reads back as Pump.
            var written = SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last(w => w.Data[0] == 0x13).Data;
            Assert.Equal("Pump", System.Text.Encoding.ASCII.GetString(written, 2, 16).TrimEnd('\0'));
        }

        [Fact]
        public async Task ReadTrend()
        {
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();

            var trends = await Commands.ReadTrend.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, new CoMoReadTrendRequest());

            // Two records one hour apart (1700003600 - 1700000000 = 3600 seconds), and
            // OnTrendStart receives 2, matching the number of records returned.
            Assert.Equal(new[] { 1700000000u, 1700003600u }, trends.Select(t => t.DateTime));
            Assert.Equal(1.5f, trends[0].VelocityRmsNB.X);
            Assert.Equal(2, recorder.Args("OnTrendStart")[0]);
        }

        [Fact]
        public async Task ReadAndWriteConfig()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.Generic);
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();

            var config = await Commands.ReadConfig.ExecuteAsync(device, listener);
            Assert.Equal(60, config.TrendInterval);
            Assert.Equal(3600u, config.BleSlowAdvDuration);

            // Only TrendInterval changes, from 60 to 30; the rest of the config read above is
            // written back as is, and only the callback is checked.
            config.TrendInterval = 30;
            Assert.True(await Commands.WriteConfig.ExecuteAsync(device, listener, config));
            Assert.True(recorder.Has("OnConfigWrite"));
        }

        [Fact]
        public async Task ReadRawData()
        {
            // The raw-data command takes the base ICoMoListener rather than the Generic listener.
            var (listener, recorder) = Recorder.Of<ICoMoListener>();
            var request = new CoMoRawDataRequest
            {
                Accelerometer2Request = new CoMoRawDataAccRequest { SamplingRate = 6660, SampleCount = 4, Range = 16 },
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest { SamplingRate = 1660, SampleCount = 4, Range = 4 },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest()
                }
            };

            var raw = await Commands.ReadRawData.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, request);

            // 2 * (32 + 4 * 6) = 112 bytes; the 4 matches the SampleCount of each of the two
            // accelerometer requests.
            Assert.Equal(2 * (32 + 4 * 6), raw.Bytes.Length);
            Assert.True(recorder.Has("OnRawDataStart"));
            Assert.Same(raw, recorder.Args("OnRawDataEnd")[0]);
        }
    }
}
