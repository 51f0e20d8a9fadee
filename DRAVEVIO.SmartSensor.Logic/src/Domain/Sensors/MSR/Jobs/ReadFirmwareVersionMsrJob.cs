/*
 * Reads the firmware version of an MSR sensor: it opens a session for the parameter's device,
 * authenticates, then reads the version and ends the job as successful only when the read returns
 * a non-null string. Each step runs only when the one before it returned true. OnEnd passes the
 * success flag, message and stored version to the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.SdkJobBase<
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.Parameter,
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback>.DispatchEndEvent;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class ReadFirmwareVersionMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Written on every run that gets past authentication, including with null when the read
        /// fails.
        /// </summary>
        private string _firmwareVersion;

        public ReadFirmwareVersionMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity) : base(localization, popup, connectivity)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A false result here stops the chain without calling EndAsync in this method.
            var beginResult = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (beginResult)
            {
                var authenticateResult = await AuthenticateAsync();

                if (authenticateResult)
                {
                    // A null firmware version means the read failed, so the job is not ended as
                    // successful here.
                    _firmwareVersion = await ReadFirmwareVersionAsync();

                    if (_firmwareVersion != null)
                    {
                        // Default is the DispatchEndEvent member brought in by the using static
                        // directive.
                        await EndAsync(true, dispatchEndEvent: Default);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // On failure _firmwareVersion may hold null or a value from an earlier run on this
            // instance.
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
