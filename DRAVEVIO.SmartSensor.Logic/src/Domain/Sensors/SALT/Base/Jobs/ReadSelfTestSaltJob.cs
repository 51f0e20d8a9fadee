/*
 * Reads the self-test of one SALT device and turns it into a self-test feature for the asset given
 * in the parameter. The steps are begin, authenticate and ReadSelfTestAsync. FeatureFactorySalt
 * then builds the feature from the asset and the raw result, and EndAsync(true) follows. The
 * result is created fresh on each run and handed to the callback in OnEnd.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using ReadSelfTestJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class ReadSelfTestSaltJob : SdkJobSaltBase<ReadSelfTestJob.Parameter, ReadSelfTestJob.ICallback>, ReadSelfTestJob.ISdkJob
    {
        private readonly FeatureFactorySalt _featureFactory;

        private ReadSelfTestJob.Result _result;

        public ReadSelfTestSaltJob(ILocalization localization, IPopupManager popup,
            FeatureFactorySalt featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(ReadSelfTestJob.Parameter parameter, ReadSelfTestJob.ICallback callback = null)
        {
            // Reset on each run. If any step fails, SelfTestFeature stays unset in the result that
            // OnEnd reports.
            _result = new ReadSelfTestJob.Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    SALTSelfTest selfTest = await ReadSelfTestAsync();
                    if (selfTest != null)
                    {
                        // The explicit cast requires parameter.Asset to be an AssetSensorResponse
                        // at runtime. Any other non-null type throws InvalidCastException before
                        // the job can end.
                        _result.SelfTestFeature = _featureFactory.BuildSelfTestFeature((AssetSensorResponse)parameter.Asset, selfTest);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The callback receives the success flag, the message and the result, in that order.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
