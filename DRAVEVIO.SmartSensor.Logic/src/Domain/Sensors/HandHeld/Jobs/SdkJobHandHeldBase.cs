/*
 * Gives handheld sensor jobs awaitable wrappers around the handheld SDK commands: read and write
 * nameplate, read measurements, set the clock and turn off. Each wrapper goes through
 * ExecuteCommandAsync from SdkJobBase and passes the job itself as the listener, so SDK callbacks
 * come back to this object. Every listener method except OnError is an empty virtual, so a
 * subclass overrides only the callbacks it cares about. OnError shows a localized message and ends
 * the job as failed. A subclass such as WriteNameplateHandHeldJob calls BeginAsync, then these
 * helpers in order, then EndAsync.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    public abstract class SdkJobHandHeldBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, IReadMeasurementsListener, IHandHeldProcessorListener, IReadNameplateListener, IWriteNameplateListener, IReadTrendListener, IReadRTCListener, IWriteRTCListener, ITurnOffListener
           where TParameter : SdkJobParameterBase
           where TCallback : ISdkJobCallback
    {
        public SdkJobHandHeldBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {

        }

        /// <summary>
        /// Only the two nameplate commands pass a flow event. The measurement, clock and turn-off
        /// commands pass null instead.
        /// </summary>
        protected async Task<HandHeldNameplate> ReadNameplateAsync()
        {
            return await ExecuteCommandAsync(HandHeldCommands.Instance.ReadNameplate,
                CustomFlowEvents.ReadingNameplateEvent, this);
        }

        protected async Task<bool> WriteNameplateAsync(HandHeldNameplate nameplate)
        {
            return await ExecuteCommandAsync(HandHeldCommands.Instance.WriteNameplate,
                CustomFlowEvents.WriteNameplateEvent, this, nameplate);
        }

        protected async Task<HandHeldMeasurement> ReadMeasurementsAsync(HandHeldMeasurementRequest request)
        {
            return await ExecuteCommandAsync(HandHeldCommands.Instance.ReadMeasurements, null, this, request);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // The value written is the UTC time at the moment of the call, not local time.
            return await ExecuteCommandAsync(HandHeldCommands.Instance.WriteRTC, null, this, System.DateTime.UtcNow);
        }

        protected async Task<bool> TurnOffAsync()
        {
            return await ExecuteCommandAsync(HandHeldCommands.Instance.TurnOff, null, this);
        }

        /// <summary>
        /// Default no-op listener callbacks. Overriding them is optional, and a job that ignores an
        /// event needs no code for it.
        /// </summary>
        public virtual void OnEvent(FlowEventType eventType)
        {
        }

        public virtual void OnNameplateRead(HandHeldNameplate handHeldNameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(bool result)
        {
        }

        public virtual void OnReadMeasurementSuccess(HandHeldMeasurement measurement)
        {
        }

        public virtual void OnWriteRTCSuccess()
        {
        }

        public virtual void OnStateRead(HandHeldSensorState state)
        {
        }

        public virtual void OnTemperatureRead(ObjectTemperature temperature)
        {
        }

        public virtual void OnMeasurementRead(HandHeldMeasurement measurement)
        {
        }

        public virtual void OnBatteryPercentageRead(byte batteryPercentage)
        {
        }

        /// <summary>
        /// Only FeatureNotSupported gets its own text. Every other error type falls back to the
        /// generic communication-error text.
        /// </summary>
        public virtual async void OnError(HandHeldError error)
        {
            var message = error.Type == HandHeldErrorType.FeatureNotSupported ?
                Localization.GetString("Text_FeatureNotSupported") : Localization.GetString("Text_CommunicatingError");
            // The message is shown first, and then the job ends as failed with that same text.
            // Because the method is async void, whoever raised OnError does not wait for either
            // step.
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }

        public virtual void OnDeviceTurnedOff()
        {
        }
    }
}
