/*
 * Byte-sized, so the nameplate encoder and decoder carry the mode as one byte.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public enum EdwinOperatingMode : byte
    {
        Normal = 0,
        DeepSleep = 1
    }
}
