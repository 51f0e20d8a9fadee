/*
 * Byte-backed warning codes; DecodeState casts the third state byte to it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants
{
    public enum WarningCode : byte
    {
        None = 0,
        LowBattery = 1,
        NoSpeedDetected = 2
    }
}
