using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    /// <summary>
    /// All listeners of the pump sensor commands in one.
    /// </summary>
    public interface IPumpSensorListener : ISmartSensorListener, IReadMeasurementsListener
    {
    }
}
