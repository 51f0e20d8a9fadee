/*
 * Loads measurements from a pump sensor. It connects, authenticates, builds a request (optionally
 * asking for a self-test and a nameplate restore), reads the response, and maps it into a Result
 * that OnEnd hands to the callback. While the read runs, intermediate SDK events are forwarded to
 * the callback as they arrive: battery voltage and self-test results are first converted into
 * features by the feature factory, while trend-on-demand completion and status changes pass
 * straight through.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
    public class LoadMeasurementsPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly MeasurementsMapperPumpSensor _measurementsMapper;
        private readonly NameplateMapperPumpSensor _nameplateMapper;
        private readonly FeatureFactoryPump _featureFactory;
        /// <summary>
        /// Holds the job's output. It is recreated at the start of each run and filled only by
        /// MapMeasurements. OnEnd hands it over in whatever state it has reached.
        /// </summary>
        private Result _result;

        public LoadMeasurementsPumpSensorJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperPumpSensor measurementsMapper,
            NameplateMapperPumpSensor nameplateMapper,
            FeatureFactoryPump featureFactory)
            : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reset before connecting, so that an end reported during this run never carries data
            // mapped in an earlier run.
            _result = new Result();

            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
                return;

            if (!await AuthenticateAsync())
                return;

            // The && short-circuits. When SelfTestRequest is false the asset check is never
            // awaited and the result is false. When it is true, the asset check decides.
            var selfTestRequired = Parameter.SelfTestRequest && await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

            // A null restore nameplate stays null in the request. Otherwise it is mapped to the
            // sensor-side model first.
            var sensorNameplate = parameter.NameplateToBeRestored == null ? null : _nameplateMapper.Map(parameter.NameplateToBeRestored);

            // IsNewSelfTest is always true, whatever selfTestRequired turned out to be.
            var request = new PumpSensorMeasurementsRequest
            {
                CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                LastMeasurementUnixTimeSeconds = Parameter.LastMeasurementTimestamp,
                IsSelfTestRequired = selfTestRequired,
                IsNewSelfTest = true,
                MeasurementOnDemand = parameter.MeasurementOnDemand,
                NameplateToBeRestored = sensorNameplate
            };

            var measurements = await ReadMeasurementsAsync(request);
            // A null response ends the method here without mapping anything or calling
            // EndAsync(true).
            if (measurements == null)
                return;

            MapMeasurements(measurements);
            
            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        /// <summary>
        /// Each battery reading is turned into a feature for the asset and forwarded right away,
        /// before the job ends.
        /// </summary>
        public override void OnBatteryRead(float batteryVoltage)
        {
            var batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
            Callback?.OnBatteryRead(batteryFeature);
        }

        public override void OnSelfTestComplete(DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorSelfTest result)
        {
            // A null self-test result is dropped, and the callback is not invoked for it.
            if (result == null)
                return;

            var selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
            Callback?.OnSelfTestComplete(selfTestFeature);
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        /// <summary>
        /// Fills the measurement data, the nameplate reported by the sensor and the firmware
        /// version, all from the single response.
        /// </summary>
        private void MapMeasurements(PumpSensorMeasurementsResponse measurements)
        {
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
