/*
 * Reads nameplate data from an MSR sensor: it opens a session for the parameter's device,
 * authenticates, sends a read request carrying the asset id and firmware version, and maps the
 * response into the Result kept for the lifetime of the job instance. Each step runs only when the
 * one before it returned true or non-null, and only then is the job ended as successful. Status
 * changes reach the callback as plain status text, and OnEnd passes the success flag, message and
 * Result.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.SdkJobBase<
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.Parameter,
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ICallback>.DispatchEndEvent;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class ReadNameplateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Turns the SDK nameplate response into the Nameplate stored on _result.
        /// </summary>
        private readonly NameplateMapperMsr _nameplateMapper;
        /// <summary>
        /// Created once per job instance, so a Nameplate from an earlier run stays if a later read
        /// fails.
        /// </summary>
        private readonly Result _result;

        public ReadNameplateMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity, NameplateMapperMsr nameplateMapper)
            : base(localization, popup, connectivity)
        {
            _nameplateMapper = nameplateMapper;
            _result = new Result();
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var beginResult = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (beginResult)
            {
                var authenticateResult = await AuthenticateAsync();

                if (authenticateResult)
                {
                    // Missing asset or firmware values are sent as null in the request rather than
                    // rejected.
                    var assetId = parameter?.Asset?.AssetID;
                    var firmwareVersion = parameter?.FirmwareVersion;
                    var request = new MSRReadNameplateRequest()
                    {
                        AssetID = assetId,
                        FirmwareVersion = firmwareVersion
                    };

                    // A null return skips both the mapping and EndAsync.
                    var nameplateRequest = await ReadNameplateAsync(request);

                    if (nameplateRequest != null)
                    {
                        // Replaces the Nameplate on the shared Result, so the callback sees the
                        // latest successful read.
                        _result.Nameplate = _nameplateMapper.Map(nameplateRequest);

                        await EndAsync(true, dispatchEndEvent: Default);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            // Only the status text is forwarded; the device argument is not passed on.
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The second argument is always false for this job.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
