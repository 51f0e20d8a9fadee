namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldMeasurementRequest
    {
        public HandHeldMeasurementRequestType Type { get; set; }

        public bool EnableContinuousTemperatureMeasurement { get; set; }

        /// <summary>
        /// Set while the measurement runs to move the device to its next state.
        /// </summary>
        public bool IsNextStateRequested { get; set; }
    }
}
