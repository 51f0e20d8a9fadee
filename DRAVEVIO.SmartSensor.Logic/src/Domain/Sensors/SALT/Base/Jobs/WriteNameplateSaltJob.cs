/*
 * Writes a nameplate to a SALT device in a fixed order: connect, authenticate, write the mapped
 * nameplate, optionally reset the PIN, turn the device on, then end successfully. Each step runs
 * only if the previous one returned true. On a false result, the method returns without calling
 * EndAsync itself.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class WriteNameplateSaltJob : SdkJobSaltBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperSalt _nameplateMapper;

        public WriteNameplateSaltJob(ILocalization localization, IPopupManager popup, NameplateMapperSalt nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Resolved by the sensor type key before connecting, because the reset step below
            // needs its default passkey.
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(parameter.SensorInfo.SensorTypeKey);

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var nameplateVariables = _nameplateMapper.Map(parameter.Nameplate);
                    if (await WriteNameplateAsync(nameplateVariables))
                    {
                        // When WithoutAsset is set, the PIN is reset to the sensor type's default
                        // passkey. The result of the reset does not stop the flow.
                        if (Parameter.WithoutAsset != null)
                        {
                            await AuthenticateResetAsync(sensorUtils.GetPasswordInformation().DefaultPasskey);
                        }

                        // The job ends successfully only after turning the device on succeeds.
                        if (await TurnOnOffAsync(true))
                            await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, null);
        }
    }
}
