/*
 * Writes an app-side nameplate to a motor sensor: the job begins a session for the device,
 * authenticates, maps the nameplate to the SDK motor form and writes it. Only a confirmed write
 * calls EndAsync(true); the outcome then reaches the callback through OnEnd with its message and
 * no data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Results;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using WriteNameplate = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    /// <summary>
    /// Inherits the command wrappers and empty listener callbacks, and overrides only job execution
    /// and the end notification.
    /// </summary>
    public class WriteNameplateCoMoMotorJob : SdkJobCoMoMotorBase<WriteNameplate.Parameter, WriteNameplate.ICallback>, WriteNameplate.ISdkJob
    {
        /// <summary>
        /// Turns the app nameplate from the job parameter into the CoMoMotorNameplate that
        /// WriteNameplateAsync sends.
        /// </summary>
        private readonly NameplateMapperCoMoMotor _nameplateMapper;

        /// <summary>
        /// The mapper is the job's only own dependency; localization and popup go to the base.
        /// </summary>
        public WriteNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup, NameplateMapperCoMoMotor nameplateMapper) : base(localization, popup) 
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(WriteNameplate.Parameter parameter, WriteNameplate.ICallback callback = null)
        {
            // The nameplate is mapped and written only after the session has begun and
            // authentication has succeeded.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if(await AuthenticateAsync())
                {
                    // The mapped nameplate is used only for this write and is not kept on the job.
                    var sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);
                    // EndAsync(true) is called only when the sensor confirms the write; a false
                    // result ends nothing here.
                    if (await WriteNameplateAsync(sensorNameplate)) await EndAsync(true);
                }
            }
        }

        /// <summary>
        /// Runs when the base reports the job's end, with whatever success flag and message it
        /// passes.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Unlike the config write job, no data is returned; only the outcome and the message.
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
