using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    /// <summary>
    /// Listens to reading a pump sensor's measurements: its steps (PumpSensorReadMeasurementEvents),
    /// their partial results and the whole result.
    /// </summary>
    public interface IReadMeasurementsListener : ISmartSensorProcessorListener, IFlowEventListener<PumpSensorMeasurementsResponse>
    {
        void OnBatteryRead(float batteryVoltage);

        void OnSelfTestComplete(SmartSensorSelfTest result);

        /// <summary>
        /// Whether the on-demand measurement was read.
        /// </summary>
        void OnReadTrendOnDemandComplete(bool success);
    }
}
