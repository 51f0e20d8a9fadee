using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants
{
    /// <summary>
    /// The pump records (little-endian; axis = Y, X, Z halves; CRC = CoMo checksum of the bytes
    /// before it). Nameplate, on the operational channel (type 1): floats voltage, current,
    /// speed, power, frequency, rated flow, head pressure, maximum pressure, byte number of
    /// blades, model (16 chars), CRC. Trend, on the trend channel (2-byte big-endian record count
    /// first): Unix time (uint), time index (4 bytes), axes AccRmsVelocity, PeakToPeak, Current,
    /// bearing (3 bytes Y, X, Z), fault indexes in % (blade problem, cavitation, clogging, flow
    /// turbulence, looseness, misalignment, unbalance), halves running speed, skin temperature,
    /// byte data health, axis VelocityRmsNB, half VelocityRmsWB, the intermediate vibration KPIs
    /// (7 axes, 19 halves, in the order of CoMoPumpDecoder), CRC.
    /// </summary>
    internal class PumpSensorParameters : SensorParameters
    {
        public const byte NameplateRequestType = 1;
        public const int ModelSize = 16;
        public const int NameplateSize = 51;
        public const int TrendDataSize = 131;
    }
}
