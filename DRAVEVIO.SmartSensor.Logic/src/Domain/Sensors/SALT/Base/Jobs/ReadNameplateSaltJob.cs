/*
 * Reads the firmware version and the nameplate from one SALT device and returns both in one
 * result. The steps are begin, authenticate, read the version, read the raw SALTNameplate, map it
 * with NameplateMapperSalt, then EndAsync(true). Each step runs only if the one before it
 * succeeded. Device status text is forwarded to the callback as it arrives, and the result object
 * is handed over in OnEnd.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using ReadNameplateJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class ReadNameplateSaltJob : SdkJobSaltBase<ReadNameplateJob.Parameter, ReadNameplateJob.ICallback>, ReadNameplateJob.ISdkJob
    {
        private readonly NameplateMapperSalt _nameplateMapper;

        private ReadNameplateJob.Result _result;

        public ReadNameplateSaltJob(ILocalization localization, IPopupManager popup,
            NameplateMapperSalt nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(ReadNameplateJob.Parameter parameter, ReadNameplateJob.ICallback callback = null)
        {
            // A fresh result is made on every run. Any field filled before a later step fails
            // stays in the result passed to OnEnd, for example a firmware version with no
            // nameplate.
            _result = new ReadNameplateJob.Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _result.FirmwareVersion = await ReadFirmwareVersionAsync();
                    // A null or empty version stops the sequence before the nameplate is read.
                    if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                    {
                        SALTNameplate nameplate = await ReadNameplateAsync();
                        if (nameplate != null)
                        {
                            // Mapping happens before EndAsync, so the result is complete by the
                            // time OnEnd reports it.
                            _result.Nameplate = _nameplateMapper.Map(nameplate);
                            await EndAsync(true);
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            // Forwards device status text straight to the caller; the base override is not called.
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The second argument is always passed as false by this job.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
