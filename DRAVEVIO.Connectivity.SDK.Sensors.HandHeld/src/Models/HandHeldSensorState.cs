/*
 * Holds a state frame's three status bytes in the order DecodeState reads them: state, error,
 * warning.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldSensorState
    {
        public ShowOffState State { get; set; }

        public ErrorState Error { get; set; }

        public WarningCode Warning { get; set; }
    }
}
