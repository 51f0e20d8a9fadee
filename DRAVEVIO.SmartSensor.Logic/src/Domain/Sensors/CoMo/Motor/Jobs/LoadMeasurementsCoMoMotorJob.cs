/*
 * Reads measurements from a CoMo motor sensor and turns them into app-side results for a
 * load-measurements callback. ExecuteJobAsync opens a session with the device and authenticates.
 * It then builds a measurements request and, when a response comes back, maps it into _result
 * before ending the session as successful. While the read runs, the battery, self-test, on-demand
 * and battery-mode hooks convert SDK values into features through the feature factory and pass
 * them straight to the callback. OnEnd hands _result to the callback, so what it holds depends on
 * how far ExecuteJobAsync got.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using LoadMeasurementsParameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Parameter;
using ILoadMeasurementsCallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ICallback;
using ILoadMeasurementsJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class LoadMeasurementsCoMoMotorJob : SdkJobCoMoMotorBase<LoadMeasurementsParameter, ILoadMeasurementsCallback>, ILoadMeasurementsJob
    {
        private readonly MeasurementsMapperCoMoMotor _measurementsMapper;
        private readonly NameplateMapperCoMoMotor _nameplateMapper;
        private readonly FeatureFactoryCoMo _featureFactory;
        /// <summary>
        /// Filled during one execution and reported in OnEnd; a fresh instance is created at the
        /// start of each ExecuteJobAsync.
        /// </summary>
        private Result _result;

        public LoadMeasurementsCoMoMotorJob(
            ILocalization localization,
            IPopupManager popup,
            MeasurementsMapperCoMoMotor measurementsMapper,
            NameplateMapperCoMoMotor nameplateMapper,
            FeatureFactoryCoMo  featureFactory)
            : base(localization, popup)
        {
            _measurementsMapper = measurementsMapper;
            _nameplateMapper = nameplateMapper;
            _featureFactory = featureFactory;
        }
        protected override async Task ExecuteJobAsync(LoadMeasurementsParameter parameter, ILoadMeasurementsCallback? callback = null)
        {
            // Reset here so a rerun of the same job instance never reports measurements left over
            // from an earlier run.
            _result = new();
            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var isSelfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(parameter.Asset);
                    
                    // Self-test is asked for only when the caller requests it and the asset check
                    // agrees: SelfTestRequest true with isSelfTestRequired false gives
                    // IsSelfTestRequired false.
                    var request = new CoMoMeasurementsRequest
                    {
                        LastMeasurementUnixTimeSeconds = parameter.LastMeasurementTimestamp,
                        CurrentUnixTimeMillis = DateUtils.GetUtcEpochMillisNow(),
                        MeasurementOnDemand = parameter.MeasurementOnDemand,
                        IsSelfTestRequired = parameter.SelfTestRequest && isSelfTestRequired,
                        IsNewSelfTest = true
                    };
                    
                    CoMoMotorMeasurementsResponse? measurements = await ReadMeasurementsAsync(request);
                    if (measurements != null)
                    {
                        MapMeasurements(measurements);
                        // Success is declared only after mapping; when the response is null, this
                        // method makes no EndAsync call.
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device? device, bool isSuccessful, string? message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        protected override void OnStatusChanged(Device? device, string? status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        /// <summary>
        /// The raw voltage is wrapped as a battery feature tied to the current asset before it is
        /// forwarded.
        /// </summary>
        public override void OnBatteryRead(float batteryVoltage)
        {
            var batteryFeature = _featureFactory.BuildBatteryFeature(Parameter.Asset, batteryVoltage);
            Callback?.OnBatteryRead(batteryFeature);
        }

        /// <summary>
        /// A null self-test result is dropped without notifying the callback; OnBatteryMatrixRead
        /// does the same for a null matrix.
        /// </summary>
        public override void OnSelfTestComplete(CoMoSelfTest? result)
        {
            if (result != null)
            {
                var selfTestFeature = _featureFactory.BuildSelfTestFeature(Parameter.Asset, result);
                Callback?.OnSelfTestComplete(selfTestFeature);
            }
        }

        public override void OnReadTrendOnDemandComplete(bool success)
        {
            Callback?.OnMeasurementOnDemandComplete(success);
        }

        public override void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
            if (batteryMonitoringMatrix != null)
            {
                var batteryMatrix = _featureFactory.BuildBatteryMatrixFeature(Parameter.Asset, batteryMonitoringMatrix);
                Callback?.OnBatteryMatrixRead(batteryMatrix);
            }
        }

        public override void OnBatteryModeRead(CoMoBatteryMode mode)
        {
            var batteryMode = _featureFactory.BuildBatteryModeFeature(Parameter.Asset, mode);
            Callback?.OnBatteryModeRead(batteryMode);
        }

        /// <summary>
        /// Fills _result from one response: measurement data through the mapper for the current
        /// asset, the nameplate from the response's own nameplate section, and the firmware version
        /// as received.
        /// </summary>
        private void MapMeasurements(CoMoMotorMeasurementsResponse measurements)
        {
            var data = _measurementsMapper.Map(Parameter.Asset, measurements);
            _result.MeasurementData = data;
            _result.Nameplate = _nameplateMapper.Map(measurements.Nameplate);
            _result.FirmwareVersion = measurements.FirmwareVersion;
        }
    }
}
