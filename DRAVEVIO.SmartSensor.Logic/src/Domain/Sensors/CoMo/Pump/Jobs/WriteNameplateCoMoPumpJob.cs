/*
 * Writes a nameplate to a CoMo pump sensor. ExecuteJobAsync opens a session and authenticates. It
 * then maps the app nameplate into a pump write request and ends the session as successful only
 * when the write reports true. OnEnd gives the callback the outcome and message with no result
 * object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using System.Threading.Tasks;
using WriteNameplateParameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.Parameter;
using IWriteNameplateCallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ICallback;
using IWriteNameplateJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class WriteNameplateCoMoPumpJob
        : SdkJobCoMoPumpBase<WriteNameplateParameter, IWriteNameplateCallback>
        , IWriteNameplateJob
    {
        /// <summary>
        /// Converts the app's nameplate model into the pump SDK's model for the write request.
        /// </summary>
        private readonly NameplateMapperCoMoPump _nameplateMapper;

        public WriteNameplateCoMoPumpJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperCoMoPump nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(WriteNameplateParameter parameter, IWriteNameplateCallback? callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The SDK request carries only the mapped nameplate model.
                    var writeRequest = new CoMoPumpNameplateWriteRequest
                    {
                        NameplateModel = _nameplateMapper.Map(parameter.Nameplate)
                    };

                    // If begin, authentication or the write fails, this method makes no EndAsync
                    // call.
                    if (await WriteNameplateAsync(writeRequest))
                        await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// Status changes are not overridden in this class, so only the end of the job reaches the
        /// callback from here.
        /// </summary>
        protected override void OnEnd(Device? device, bool isSuccessful, string? message)
        {
            Callback?.OnJobEnd(isSuccessful, message, null);
        }
    }
}
