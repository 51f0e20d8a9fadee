/*
 * Switches a CoMo sensor to the profile that matches an asset type. It begins a session,
 * authenticates, maps the asset type to a sensor profile and writes it, and ends successfully only
 * when every step returns true. On a successful end, OnJobEnd is held back for a fixed pause
 * before it is called.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ChangeAssetTypeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeAssetTypeCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The mapping runs after authentication, so an unsupported asset type throws
                    // NotSupportedException only once the session has begun and authentication has
                    // succeeded.
                    CoMoSensorProfile profile = AssetTypeToProfile(parameter.AssetType);
                    if (await ChangeSensorProfileAsync(profile))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        private CoMoSensorProfile AssetTypeToProfile(AssetTypeId assetType)
        {
            // Only Pump, Motor and GenericMachine are mapped, and GenericMachine becomes the
            // Generic profile.
            return assetType switch
            {
                AssetTypeId.Pump => CoMoSensorProfile.Pump,
                AssetTypeId.Motor => CoMoSensorProfile.Motor,
                AssetTypeId.GenericMachine => CoMoSensorProfile.Generic,
                _ => throw new NotSupportedException(),
            };
        }

        protected override async void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // CoMo requires a delay after changing the sensor profile before reading the values again.
            if (isSuccessful)
                await Task.Delay(TimeSpan.FromSeconds(15));

            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
