/*
 * Turns off a handheld sensor by calling BeginAsync, then TurnOffAsync, then EndAsync, where each
 * step runs only if the one before it returned true. OnEnd reports success and the message to the
 * callback without any result object.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Disconnect;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    public class DisconnectHandHeldJob : SdkJobHandHeldBase<Parameter, ICallback>, ISdkJob
    {
        #region Constructors

        public DisconnectHandHeldJob(ILocalization localization,
                                     IPopupManager popup)
                                     : base(localization, popup)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// If BeginAsync or TurnOffAsync fails, this returns without calling EndAsync.
        /// </summary>
        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await TurnOffAsync())
                {
                    await EndAsync();
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        #endregion Methods
    }
}
