/*
 * Runs the pump sensor's measurement-loading job, looked up by the pump sensor type key, against
 * the simulated pump and checks that it ends with measurement data. The recorder captures every
 * callback call, so the test can read the arguments of the job's end call.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// The pump sensor's own measurement job, resolved by key, against the simulated pump sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class PumpSensorJobsTests
    {
        public PumpSensorJobsTests()
        {
            // xUnit creates a new instance for every test, so the hosted app is started before
            // each test body runs.
            HostedApp.Start();
        }

        [Fact]
        public async Task LoadMeasurementsMapsTheSensorsMeasurements()
        {
            var (callback, recorder) = Recorder.Of<Contract.LoadMeasurements.ICallback>();
            var asset = new AssetExtendedResponse { DeviceID = SmartSensorCommandsTests.Pump, SensorTypeKey = SensorTypeKey.Pump, AuthenticationPassKey = "1234", AssetID = 12 };

            await DependencyManager.ResolveKeyed<Contract.LoadMeasurements.ISdkJob>(SensorTypeKey.Pump)
                .ExecuteAsync(new Contract.LoadMeasurements.Parameter { Asset = asset, ShowPopups = false }, callback);

            // OnJobEnd's arguments are read by position: success flag, message, then the result.
            // The message serves as the assertion text, so a failure shows the job's own reason.
            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            Assert.NotNull(((Contract.LoadMeasurements.Result)args[2]).MeasurementData);
        }
    }
}
