/*
 * Connects to a sensor, authenticates, reads its firmware version string and passes it with the
 * outcome to the base class Callback.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;


namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ReadFirmwareVersionSmartSensorJob: SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Set by ExecuteJobAsync and read by OnEnd, which has no other way to get the version.
        /// </summary>
        private string _firmwareVersion;

        public ReadFirmwareVersionSmartSensorJob(
            ILocalization localization,
            IPopupManager popup): base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareAsync();
                    // A null version means the read failed, so EndAsync(true) is skipped; OnEnd
                    // then reports whatever _firmwareVersion holds, which can be null.
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
