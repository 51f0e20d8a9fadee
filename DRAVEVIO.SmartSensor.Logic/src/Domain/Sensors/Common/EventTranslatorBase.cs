using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    /// <summary>
    /// Turns the flow events of a sensor family into status text; null means no text.
    /// </summary>
    public abstract class EventTranslatorBase
    {
        protected EventTranslatorBase(ILocalization localization)
        {
            Localization = localization;
        }

        protected ILocalization Localization { get; }

        public string Translate(FlowEventType eventType, object payload = null) => eventType == null ? null : GetString(eventType, payload);

        protected abstract string GetString(FlowEventType eventType, object payload);
    }
}
