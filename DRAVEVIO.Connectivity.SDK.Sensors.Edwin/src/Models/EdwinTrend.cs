/*
 * Plain record of one trend sample with no decoding logic of its own. Values are stored as given,
 * so units and scaling depend on whatever fills them.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// One trend record; which fields the sensor fills depends on its firmware version.
    /// </summary>
    public class EdwinTrend
    {
        public uint Idx { get; set; }
        /// <summary>
        /// Long, unlike the uint timestamps in this sensor's other records.
        /// </summary>
        public long Timestamp { get; set; }
        public float AccRMS { get; set; }
        public float VelRMS { get; set; }
        public float Peak { get; set; }
        public float Kurtosis { get; set; }
        public float Skewness { get; set; }
        public float FormFactor { get; set; }
        public float TemperatureTop { get; set; }
        public float TemperatureBottom { get; set; }
        public float TemperatureMcu { get; set; }
        /// <summary>
        /// Sixteen flag bits kept packed; nothing here splits them.
        /// </summary>
        public ushort BearingFlags { get; set; }
        public byte VibrationOverRange { get; set; }
        public float IndexInnerRace { get; set; }
        public float IndexOuterRace { get; set; }
        public float IndexRollerRace { get; set; }
        public float IndexCageRace { get; set; }
        public byte BrownoutDetected { get; set; }
        public float BatteryPercentage { get; set; }
    }
}
