/*
 * Writes commissioning calibration constants to a CoMo sensor. After opening and authenticating,
 * it maps the sensor properties from the settings source into calibration constants and sends them
 * in an update request together with the sensor's base firmware version. On success it records a
 * calibration-completed feature for the asset. IsSupportedAsync uses the same mapping to let
 * callers check beforehand whether the job applies. A CommandNotSupported error counts as success,
 * and OnEnd passes the result to the callback.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.CommissioningSettings;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class WriteCommissioningSettingsCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly CommissioningSettingsMapperCoMo _commissioningSettingsMapper;
        private readonly FeatureFactoryCoMo _featureFactory;

        private Result _result;

        public WriteCommissioningSettingsCoMoJob([NotNull] ILocalization localization,
            [NotNull] IPopupManager popup,
            [NotNull] CommissioningSettingsMapperCoMo commissioningSettingsMapper,
            [NotNull] FeatureFactoryCoMo featureFactory)
            : base(localization, popup)
        {
            _commissioningSettingsMapper = commissioningSettingsMapper;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Get calibration constants
                    var calibrationConstants =
                        _commissioningSettingsMapper.Map(parameter?.SettingsDataSource?.SensorProperties);

                    // BaseFirmwareVersion is null when the asset has no sensor; the cast still
                    // requires Asset to be an AssetSensorResponse or null.
                    var request = new CoMoCalibrationUpdateRequest
                    {
                        BaseFirmwareVersion = ((AssetSensorResponse)parameter.Asset)?.Sensor?.BaseFirmwareVersion,
                        CalibrationData = calibrationConstants
                    };

                    if (await UpdateCalibrationDataAsync(request))
                    {
                        // _result is assigned only here. On the not-supported path, OnEnd receives
                        // whatever _result already holds, which is null on a first run.
                        _result = new Result
                        {
                            FeatureRequest = _featureFactory.BuildCalibrationCompletedFeature((AssetSensorResponse)parameter.Asset)
                        };

                        await EndAsync(isSuccessful: true);
                    }
                }
            }
        }

        public Task<bool> IsSupportedAsync(Parameter.DataSource dataSource, bool isFeatureValueIgnored)
        {
            var calibrationConstants = _commissioningSettingsMapper.Map(dataSource.SensorProperties);

            // The job is supported only when the mapping yields constants and either the caller
            // ignores the feature value or the asset still requires a calibration write. For
            // example, constants present, the flag false and no write required gives false.
            var isSupported = calibrationConstants != null && (isFeatureValueIgnored || SensorFeatureUtils.IsWriteCalibrationRequired(dataSource.Asset));

            return Task.FromResult(isSupported);
        }

        // ReSharper disable once MemberCanBeProtected.Global
        public override async void OnError(CoMoError error)
        {
            // A device that rejects the command as not supported ends successfully without a
            // feature; every other error goes to the base handler.
            if (error.Type == CoMoErrorType.CommandNotSupported)
                await EndAsync(isSuccessful: true); //Note: For Classic loggers (that don't support this command)
            else
                base.OnError(error);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
