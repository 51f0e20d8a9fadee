/*
 * Internal clock settings: EpochTime, a microseconds part and a status value, all uint.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    internal class ComoRtcConfig
    {
        public uint EpochTime { get; set; }
        public uint MicroSeconds { get; set; }
        public uint Status { get; set; }
    }
}
