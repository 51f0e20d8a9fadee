/*
 * Runs a self-test on a CoMo sensor. After the device is opened and authenticated, it sends a
 * self-test request built from the parameter, turns the returned test into a self-test feature for
 * the asset and ends the job successfully; OnEnd then hands the collected result to the callback.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class SelfTestCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactoryCoMo _featureFactory;

        private Result _result;

        public SelfTestCoMoJob([NotNull] ILocalization localization,
            [NotNull] IPopupManager popup,
            [NotNull] FeatureFactoryCoMo featureFactory)
            : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A fresh Result is created for each run, so OnEnd never reports an earlier run's
            // feature. Its feature stays unset unless a test result arrives.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var request = new CoMoSelfTestRequest
                    {
                        NewTest = parameter.TriggerNewTest,
                        FirmwareVersion = parameter.FirmwareVersion
                    };

                    var selfTest = await SelfTestAsync(request);
                    // Only a non-null test produces a feature and a successful end. Asset must be
                    // an AssetSensorResponse, or the cast throws.
                    if (selfTest != null)
                    {
                        // Generate result
                        _result.SelfTestFeature = _featureFactory.BuildSelfTestFeature((AssetSensorResponse)parameter.Asset, selfTest);

                        await EndAsync(isSuccessful: true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
