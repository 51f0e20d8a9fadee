/*
 * Byte-backed kinds of measurement, fixed at 0 and 1.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public enum HandHeldMeasurementRequestType : byte
    {
        INSPECTION = 0,
        QUICK = 1
    }
}
