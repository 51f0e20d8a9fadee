/*
 * Checks PumpSensorCommands.ReadMeasurements end to end on shared SdkTestHost devices: the pump
 * named in SmartSensorCommandsTests and device "20250009". A Recorder.Of proxy logs every listener
 * call, so the tests can check the returned result, the event payloads, that no step failed and,
 * through SmartSensorCommandsTests.LastWritten, the bytes written back to the sensor.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.PumpSensor
{
    [Collection(SdkTestHost.Name)]
    public class PumpSensorCommandsTests
    {
        [Fact]
        public async Task ReadMeasurementsRunsTheWholeFlow()
        {
            var (listener, recorder) = Recorder.Of<IPumpSensorListener>();
            // Asks for a self test, an on-demand trend and a nameplate to be restored; the current
            // time is given in milliseconds.
            var request = new PumpSensorMeasurementsRequest
            {
                CurrentUnixTimeMillis = 1700010000000,
                IsSelfTestRequired = true,
                MeasurementOnDemand = true,
                NameplateToBeRestored = new PumpSensorNameplate { Model = "KPL-300", NumberOfBlades = 6 }
            };

            var result = await PumpSensorCommands.Instance.ReadMeasurements.ExecuteAsync(await SdkTestHost.DeviceAsync(SmartSensorCommandsTests.Pump), listener, request);

            Assert.Equal(("2.5.1", 3.6f), (result.FirmwareVersion, result.BatteryVoltage));
            // The nameplate reported is the one read from the sensor (model KPL-200), not the
            // KPL-300 being restored.
            Assert.Equal(("KPL-200", PumpType.VortexImpeller, 1480f, SpeedControlType.Variable), (result.Nameplate.Model, result.Nameplate.Type, result.Nameplate.Speed, result.Nameplate.MotorType));
            Assert.Equal(new[] { 31.5f, 32f, 33f }, result.Trends.Select(t => t.SkinTemperature));
            // Trend times are in seconds, unlike the request's milliseconds; TimeIndexData is
            // checked only through its sum.
            Assert.Equal((1700003600L, (byte)40, -1f, 20), (result.Trends[1].DateTime, result.Trends[1].BearingX, result.Trends[1].ExternalSpeed, result.Trends[1].TimeIndexData.Sum()));
            // Events become (id, payload) pairs so the ReadingTrend and ReadingTrendProgress
            // payloads can be picked out.
            var events = recorder.Calls.Where(c => c.Method == "OnEvent").Select(c => (Id: c.Args[0].ToString(), Payload: c.Args[1])).ToList();
            // The payload is boxed, so Equal compares it as an object with the boxed int 2.
            Assert.Equal(2, events.First(e => e.Id == "ReadingTrend").Payload);
            Assert.Equal(1, ((PumpSensorTrendProgress)events.Last(e => e.Id == "ReadingTrendProgress").Payload).Current);
            Assert.Equal(24.5f, ((SmartSensorSelfTest)recorder.Args("OnSelfTestComplete")[0]).SI7055Temperature);
            Assert.Equal(true, recorder.Args("OnReadTrendOnDemandComplete")[0]);
            Assert.Same(result, recorder.Args("OnResult")[0]);
            Assert.False(recorder.Has("OnStepFail"));
            // The last write to 0x12 holds the restored model as 20 NUL-padded ASCII bytes
            // starting at offset 24 (2 + 22).
            Assert.Equal("KPL-300", Encoding.ASCII.GetString(SmartSensorCommandsTests.LastWritten(0x12), 2 + 22, 20).TrimEnd('\0'));
        }

        [Fact]
        public async Task SensorWithoutNameplateOrNewTrendsIsUpToDate()
        {
            var (listener, recorder) = Recorder.Of<IPumpSensorListener>();

            // An empty request: no self test, no on-demand trend and no nameplate to restore.
            var result = await PumpSensorCommands.Instance.ReadMeasurements.ExecuteAsync(await SdkTestHost.DeviceAsync("20250009"), listener, new PumpSensorMeasurementsRequest());

            Assert.Equal(3.4f, result.BatteryVoltage);
            Assert.Null(result.Nameplate);
            Assert.Empty(result.Trends);
            Assert.False(recorder.Has("OnStepFail"));
        }
    }
}
