/*
 * Reasons for a deletion, numbered 1 to 5; no member has the value zero.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum DeletetionReason
    {
        BrokenAsset = 1,
        Maintenance = 2,
        SensorChange = 3,
        Other = 4,
        AssetUpgrade = 5,
    }
}
