/*
 * Reads a SmartSensor's damage report and sorts it into damage or no damage. It builds a shock
 * detection feature only when damage entries exist. OnEnd reports the accumulated _result through
 * the base Callback and replaces the status with Error when the job failed.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ShockDetectionSmartSensorJob
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactorySmartSensorBase _featureFactory;

        private Result _result;

        public ShockDetectionSmartSensorJob(ILocalization localization, IPopupManager popup, FeatureFactorySmartSensorBase featureFactory)
            : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A fresh result on each run keeps a previous run's status and feature out. It also
            // ensures OnEnd never sees a null _result.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                if (await AuthenticateAsync() == true)
                {
                    SmartSensorDamageReport damageReport = await DamageReportAsync();
                    // A null report leaves the job without a success end from this method.
                    if (damageReport != null)
                    {
                        // A null or empty damage list counts as NoDamage.
                        _result.Status = (damageReport.DamageReport?.Any() == true) ?
                            ResultStatus.DamageDetected : ResultStatus.NoDamage;

                        if (_result.Status == ResultStatus.DamageDetected)
                        {
                            // The asset must be an AssetSensorResponse; any other type makes this
                            // cast throw.
                            _result.ShockDetectionFeature = _featureFactory.BuildShockDetectionFeature((AssetSensorResponse)parameter.Asset, damageReport);
                        }

                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Any failure overrides the status set above, so callers see Error.
            if (isSuccessful == false)
                _result.Status = ResultStatus.Error;

            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
