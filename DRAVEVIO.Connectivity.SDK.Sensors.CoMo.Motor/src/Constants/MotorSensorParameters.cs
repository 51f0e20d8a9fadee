using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants
{
    /// <summary>
    /// The motor records (little-endian; axis = Y, X, Z halves; CRC = CoMo checksum of the bytes
    /// before it). Nameplate, on the operational channel (type 1): motor type, selected config
    /// (1-3), DS bearing (16 chars), NDS bearing (16 chars), 3 configs of 6 floats (voltage,
    /// current, speed, power factor, power, line frequency), CRC. Trend, on the trend channel
    /// (2-byte big-endian record count first): Unix time (uint), time index (4 bytes), axes
    /// AccRmsVelocity, PeakToPeak, Current, half speed, byte speed quality, half line frequency,
    /// byte line quality, halves skin temperature, magnetic flux KPI, broken rotor index,
    /// eccentricity index, byte data health, the intermediate vibration KPIs (8 axes, 23 halves,
    /// in the order of CoMoMotorDecoder), CRC.
    /// </summary>
    internal class MotorSensorParameters : SensorParameters
    {
        public const byte NameplateRequestType = 1;
        public const int BearingSize = 16;
        public const int NameplateSize = 108;
        public const int TrendDataSize = 137;
    }
}
