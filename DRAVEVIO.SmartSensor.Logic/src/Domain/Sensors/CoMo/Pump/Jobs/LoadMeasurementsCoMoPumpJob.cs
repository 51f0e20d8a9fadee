/*
 * Reads stored measurements from a CoMo pump sensor and hands them to a callback as one result.
 * ExecuteJobAsync opens the session, authenticates, builds a measurements request and, if a
 * response comes back, maps it into _result before calling EndAsync. OnEnd then passes that filled
 * result to the callback. While the job runs, the listener overrides forward self-test, battery
 * and on-demand trend events to the callback as they arrive.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class LoadMeasurementsCoMoPumpJob
        : SdkJobCoMoPumpBase<Parameter, ICallback>,
            ISdkJob
    {
        private readonly MeasurementsMapperCoMoPump _measurementsMapper;
        private readonly FeatureFactoryCoMo _featureFactory;
        private readonly NameplateMapperCoMoPump _nameplateMapper;

        /// <summary>
        /// Replaced at the start of every run, so a run never reports the previous run's data;
        /// until mapping happens it is an empty instance.
        /// </summary>
        private Result _result;

        public LoadMeasurementsCoMoPumpJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperCoMoPump measurementsMapper,
            NameplateMapperCoMoPump nameplateMapper,
            FeatureFactoryCoMo featureFactory
        )
            : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            // Each step gates the next: a failed session start or authentication returns at once,
            // with no read and no EndAsync call from here.
            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
                return;

            if (!await AuthenticateAsync())
                return;

            bool isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);

            // A self-test is requested only when the caller asks for one and the asset needs one;
            // SelfTestRequest true with IsSelfTestRequiredAsync false gives false. The last
            // measurement time is in Unix seconds, while the current time is in Unix milliseconds.
            var request = new CoMoMeasurementsRequest()
            {
                LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                MeasurementOnDemand = parameter.MeasurementOnDemand,
                IsSelfTestRequired = parameter.SelfTestRequest && isSelfTestRequired,
                IsNewSelfTest = true
            };

            // A null response ends the method without mapping and without EndAsync.
            var measurements = await ReadMeasurementsAsync(request);
            if (measurements == null)
                return;

            // Mapping has to come before EndAsync, because OnEnd sends _result to the callback.
            MapMeasurements(measurements);

            await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message) =>
            Callback?.OnJobEnd(isSuccessful, message, _result);

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status) =>
            Callback?.OnJobStatusChanged(status);

        #region CoMo Listener methods

        #region ICoMoListener

        /// <summary>
        /// Null self-test results are dropped. Otherwise the result becomes a feature for
        /// Parameter.Asset, and it is forwarded only if a callback is set.
        /// </summary>
        public override void OnSelfTestComplete(CoMoSelfTest result)
        {
            if (result == null)
                return;

            var feature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
            Callback?.OnSelfTestComplete(feature);
        }

        #endregion

        public override void OnReadTrendOnDemandComplete(bool success) => Callback?.OnMeasurementOnDemandComplete(success);

        public override void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix result)
        {
            if (result == null)
                return;

            var feature = _featureFactory.BuildBatteryMatrixFeature(Parameter.Asset, result);
            Callback?.OnBatteryMatrixRead(feature);
        }

        /// <summary>
        /// Unlike the self-test and battery-matrix handlers, this one passes the mode to the
        /// factory without a null check.
        /// </summary>
        public override void OnBatteryModeRead(CoMoBatteryMode mode)
        {
            var feature = _featureFactory.BuildBatteryModeFeature(Parameter.Asset, mode);
            Callback?.OnBatteryModeRead(feature);
        }

        #endregion

        /// <summary>
        /// The measurements mapper gets the whole response together with the asset, but the
        /// nameplate mapper gets only the response's Nameplate part.
        /// </summary>
        private void MapMeasurements(CoMoPumpMeasurementsResponse measurements)
        {
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);

            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
