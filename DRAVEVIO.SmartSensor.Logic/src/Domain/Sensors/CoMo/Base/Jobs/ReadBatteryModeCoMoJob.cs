/*
 * Reads the battery mode of a CoMo sensor. Once a session has begun and authentication has
 * succeeded, the mode read from the sensor is stored in a Result together with a feature built
 * from the asset, and the job ends successfully. OnEnd hands _result to the callback whatever the
 * outcome.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadBatteryMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadBatteryModeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private readonly FeatureFactoryCoMo _featureFactory;

        /// <summary>
        /// Assigned only after a battery mode has actually been read.
        /// </summary>
        private Result _result;

        public ReadBatteryModeCoMoJob(ILocalization localization, IPopupManager popup, FeatureFactoryCoMo featureFactory) : base(localization, popup)
        {
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(this.Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    CoMoBatteryMode? batteryMode = await ReadBatteryModeAsync();
                    if (batteryMode.HasValue)
                    {
                        _result = new Result();
                        // The CoMo mode is cast numerically to the app's BatteryMode, so the two
                        // enums must share their underlying values.
                        _result.BatteryMode = (BatteryMode)batteryMode.Value;
                        // Parameter.Asset is cast to AssetSensorResponse, so an asset of any other
                        // type throws InvalidCastException here.
                        _result.BatteryModeFeature = _featureFactory.BuildBatteryModeFeature((AssetSensorResponse)Parameter.Asset, batteryMode.Value);

                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }
    }
}
