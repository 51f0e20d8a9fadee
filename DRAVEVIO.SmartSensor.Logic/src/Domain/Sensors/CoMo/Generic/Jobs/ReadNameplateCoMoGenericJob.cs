/*
 * Reads the nameplate of a CoMo generic sensor together with its firmware version and returns both
 * to the job callback. After connecting and authenticating, the job writes the time to the sensor.
 * It then takes the caller's firmware version or reads one from the device, and reads and maps the
 * nameplate only when a non-empty version is available. OnEnd forwards the outcome, the collected
 * Result and a flag raised through OnNoNameplateSet.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class ReadNameplateCoMoGenericJob : SdkJobCoMoGenericBase<Contracts.Jobs.ReadNameplate.Parameter, Contracts.Jobs.ReadNameplate.ICallback>, Contracts.Jobs.ReadNameplate.ISdkJob
    {
        private readonly NameplateMapperCoMoGeneric _nameplateMapper;
        private Result _result;
        /// <summary>
        /// Set through OnNoNameplateSet and reported in OnEnd next to the result, so the callback
        /// can tell a sensor without a nameplate from other outcomes.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateCoMoGenericJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperCoMoGeneric nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.ReadNameplate.Parameter parameter, Contracts.Jobs.ReadNameplate.ICallback callback = null)
        {
            _result = new Result();

            // Writing the time is the third gate: a false from any of the three steps skips all
            // reading below.
            if (await BeginAsync(parameter.SensorInfo.DeviceID)
                && await AuthenticateAsync()
                && await WriteTimeAsync())
            {
                // A null, empty or whitespace-only FirmwareVersion in the parameter makes the job
                // read the version from the sensor. Any other value is used as given, with no
                // device read.
                _result.FirmwareVersion = string.IsNullOrWhiteSpace(parameter.FirmwareVersion) ?
                    await ReadFirmwareAsync() :
                    parameter.FirmwareVersion;

                // Without a version the job stops here without calling EndAsync, so the nameplate
                // is only read once a version is known.
                if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                {
#pragma warning disable CS0618
                    CoMoGenericNameplate sensorNameplate = await ReadNameplateAsync();

                    if (sensorNameplate != null)
                    {
                        // Nameplate is set before EndAsync so that OnEnd, which sends _result,
                        // includes it.
                        _result.Nameplate = _nameplateMapper.Map(sensorNameplate);
                        await EndAsync(isSuccessful: true);
                    }
#pragma warning restore CS0618
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        public override void OnNoNameplateSet()
        {
            _noNameplateSet = true;
        }
    }
}
