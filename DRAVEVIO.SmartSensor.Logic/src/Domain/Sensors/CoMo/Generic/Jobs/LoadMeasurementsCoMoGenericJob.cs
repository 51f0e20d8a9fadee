/*
 * Reads stored measurements from a generic CoMo sensor through the SDK and gives them to a
 * load-measurements callback as app models. ExecuteJobAsync opens a session for the sensor's
 * device and authenticates. It then sends one measurements request, and when a response comes back
 * it fills the shared Result that OnEnd passes to the callback. While the job runs, the SDK
 * listener overrides turn battery, self-test and on-demand events into features built for the
 * parameter's asset and forward them straight away. Each callback call is skipped when no callback
 * is set.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;
using LoadMeasurements = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class LoadMeasurementsCoMoGenericJob : SdkJobCoMoGenericBase<LoadMeasurements.Parameter, LoadMeasurements.ICallback>, LoadMeasurements.ISdkJob
    {
        private readonly MeasurementsMapperCoMoGeneric _measurementsMapper;
        private readonly NameplateMapperCoMoGeneric _nameplateMapper;
        private readonly FeatureFactoryCoMo _featureFactory;

        /// <summary>
        /// Written by MapMeasurements and read by OnEnd, so whatever end is reported carries
        /// whatever this field holds at that moment.
        /// </summary>
        private Result _result;

        public LoadMeasurementsCoMoGenericJob(ILocalization localization, 
            IPopupManager popup, 
            MeasurementsMapperCoMoGeneric measurementsMapper, 
            NameplateMapperCoMoGeneric nameplateMapper,
            FeatureFactoryCoMo featureFactory) : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(LoadMeasurements.Parameter parameter, LoadMeasurements.ICallback callback = null)
        {
            // A new Result for each run stops OnEnd from reporting data from an earlier run; if no
            // response gets mapped, the Result stays empty.
            _result = new Result();

            // Each step runs only if the one before it succeeded, and a false from BeginAsync or
            // AuthenticateAsync stops the job here without this method calling EndAsync.
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if(await AuthenticateAsync())
                {
                    var isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);
                    // The last measurement time goes in as Unix seconds, while the current time is
                    // taken in Unix milliseconds from DateUtils. Self-test is requested only when
                    // both the caller and the asset call for it: SelfTestRequest true with
                    // IsSelfTestRequiredAsync false sends false.
                    var request = new CoMoMeasurementsRequest
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        IsSelfTestRequired = parameter.SelfTestRequest && isSelfTestRequired,
                        IsNewSelfTest = true
                    };

                    var measurements = await ReadMeasurementsAsync(request);

                    // A null response leaves _result empty and skips EndAsync(true) here.
                    if (measurements != null)
                    {
                        MapMeasurements(measurements);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Device device, string status) => Callback?.OnJobStatusChanged(status);

        public override void OnBatteryRead(float batteryVoltage)
        {
            // Battery voltage is wrapped in a feature for the job's asset before it reaches the
            // callback.
            var feature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
            Callback?.OnBatteryRead(feature);
        }

        public override void OnSelfTestComplete(CoMoSelfTest result)
        {
            // A null self-test result is dropped without telling the callback.
            if (result != null)
            {
                var feature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
                Callback?.OnSelfTestComplete(feature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        public override void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
            // A null matrix is dropped in the same way, so the callback only ever gets built
            // features.
            if (batteryMonitoringMatrix != null)
            {
                var feature = _featureFactory.BuildBatteryMatrixFeature(Parameter.Asset, batteryMonitoringMatrix);
                Callback?.OnBatteryMatrixRead(feature);
            }
        }

        public override void OnBatteryModeRead(CoMoBatteryMode mode)
        {
            var feature = _featureFactory.BuildBatteryModeFeature(Parameter.Asset, mode);
            Callback?.OnBatteryModeRead(feature);
        }

        /// <summary>
        /// Fills all three result fields from one response: measurement data is mapped from the
        /// whole response together with the asset, the nameplate from its nameplate part, and the
        /// firmware version is copied as is.
        /// </summary>
        private void MapMeasurements(CoMoGenericMeasurementsResponse measurements)
        {
            _result.MeasurementData = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
