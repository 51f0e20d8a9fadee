/*
 * Reads the nameplate from a handheld sensor. After BeginAsync succeeds it reads the nameplate,
 * maps it into a new Result and calls EndAsync. Status changes are forwarded to the callback as
 * plain strings. OnEnd passes the Result, which has Nameplate set only if the read returned one.
 */
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    public class ReadNameplateHandHeldJob : SdkJobHandHeldBase<Parameter, ICallback>, ISdkJob
    {
        #region Fields

        private readonly NameplateMapperHandHeld _nameplateMapper;

        private Result _result;

        #endregion Fields

        #region Constructors

        public ReadNameplateHandHeldJob(ILocalization localization,
                                       IPopupManager popup,
                                       NameplateMapperHandHeld nameplateMapper)
                                       : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        #endregion Constructors

        #region Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reset on each run so that an earlier run's nameplate is not reported again.
            _result = new Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var sensorNameplate = await ReadNameplateAsync();

                // A null nameplate leaves the Result empty and skips EndAsync.
                if (sensorNameplate != null)
                {
                    _result.Nameplate = _nameplateMapper.Map(sensorNameplate);
                    await EndAsync();
                }
            }
        }

        /// <summary>
        /// Only the status text is passed on, and the device argument is dropped.
        /// </summary>
        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }

        #endregion Methods
    }
}
