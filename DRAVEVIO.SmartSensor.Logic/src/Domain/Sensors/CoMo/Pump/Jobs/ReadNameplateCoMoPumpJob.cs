/*
 * Opens a session, authenticates, writes the device time, settles the firmware version and reads
 * the nameplate for that version, mapping it into the result. Every step returns at its first
 * failure, before EndAsync(true). While the nameplate is read, the OnNoNameplateSet override can
 * raise _noNameplateSet, and OnEnd passes that flag to the callback together with _result.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class ReadNameplateCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperCoMoPump _nameplateMapper;
        private Result _result;
        /// <summary>
        /// Set only by OnNoNameplateSet and cleared at the start of each run.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateCoMoPumpJob(ILocalization localization, IPopupManager popup,
            NameplateMapperCoMoPump nameplateMapper) : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        #region ISdkJob implementation

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();
            _noNameplateSet = false;
            var isSessionStarted = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (!isSessionStarted) return;

            var authSuccessful = await AuthenticateAsync();
            if (!authSuccessful) return;

            var timeSet = await WriteTimeAsync();
            if (!timeSet) return;

            // A caller-supplied version that is not null or whitespace skips the device read. For
            // example, "  " falls through to ReadFirmwareAsync.
            _result.FirmwareVersion = !string.IsNullOrWhiteSpace(parameter.FirmwareVersion) ? 
                parameter.FirmwareVersion : await ReadFirmwareAsync();

            // The nameplate request needs a version, so a null or empty value ends the run here.
            if (string.IsNullOrEmpty(_result.FirmwareVersion)) return;

            // The version in the request is the same one reported in the result.
            var readRequest = new CoMoPumpNameplateReadRequest() { FirmwareVersion = _result.FirmwareVersion };
            CoMoPumpNameplate sensorNameplate = await ReadNameplateAsync(readRequest);
            if (sensorNameplate == null) return;

            _result.Nameplate = _nameplateMapper.Map(sensorNameplate);
            await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        /// <summary>
        /// Only records that no nameplate is set; the nameplate argument is not kept, and the run
        /// goes on.
        /// </summary>
        public override void OnNoNameplateSet(CoMoPumpNameplate nameplate)
        {
            _noNameplateSet = true;
        }

        #endregion
    }
}
