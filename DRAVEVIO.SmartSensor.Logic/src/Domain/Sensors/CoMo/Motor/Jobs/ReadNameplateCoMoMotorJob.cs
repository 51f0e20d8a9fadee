/*
 * Reads the nameplate of a CoMo motor sensor together with its firmware version. After connecting
 * and authenticating, it writes the time to the sensor and takes the firmware version from the
 * parameter or reads it from the device. It then reads the nameplate and maps it into _result
 * before a successful EndAsync. The SDK's OnNoNameplateSet delegate sets a flag, and OnEnd passes
 * that flag to the callback alongside the result.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class ReadNameplateCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoMotor _nameplateMapper;
        /// <summary>
        /// Stays false unless the SDK calls OnNoNameplateSet; OnEnd forwards it to the callback as
        /// its own argument.
        /// </summary>
        private bool _noNameplateSet;
        private Result _result;

        public ReadNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup, NameplateMapperCoMoMotor nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            if (!await WriteTimeAsync())
            {
                return;
            }

            // A parameter version that is null, empty or whitespace is ignored and the version is
            // read from the sensor instead; for example "  " leads to ReadFirmwareAsync.
            _result.FirmwareVersion = !string.IsNullOrWhiteSpace(parameter.FirmwareVersion)
                ? parameter.FirmwareVersion
                : await ReadFirmwareAsync();

            // With no firmware version the run stops before the nameplate is read, and EndAsync is
            // not called here.
            if (string.IsNullOrEmpty(_result.FirmwareVersion))
            {
                return;
            }

            CoMoMotorNameplate sensorNameplate = await ReadNameplateAsync();
            if (sensorNameplate != null)
            {
                _result.Nameplate = _nameplateMapper.Map(sensorNameplate);

                await EndAsync(true, null, false);
            }

        }

        #region Delegates

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        public override void OnNoNameplateSet(CoMoMotorNameplate nameplate)
        {
            _noNameplateSet = true;
        }

        #endregion
    }
}
