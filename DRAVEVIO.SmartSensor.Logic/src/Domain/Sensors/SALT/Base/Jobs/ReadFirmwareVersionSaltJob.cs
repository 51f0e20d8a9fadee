/*
 * Reads the firmware version of one SALT device. It begins, authenticates and reads the version,
 * then calls EndAsync(true) only if a non-null string came back. The version is cached in a field
 * and passed to the callback from OnEnd.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using ReadFirmwareVersionJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class ReadFirmwareVersionSaltJob : SdkJobSaltBase<ReadFirmwareVersionJob.Parameter, ReadFirmwareVersionJob.ICallback>, ReadFirmwareVersionJob.ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {}

        protected override async Task ExecuteJobAsync(ReadFirmwareVersionJob.Parameter parameter, ReadFirmwareVersionJob.ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareVersionAsync();
                    // Only null stops the job here. An empty string still counts as success,
                    // unlike the IsNullOrEmpty check in ReadNameplateSaltJob.
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The callback receives the success flag, then the message, then the cached version.
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
