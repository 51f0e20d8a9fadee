/*
 * Lists entity kinds such as assets, plants, sensors, firmware, measurements, notifications and
 * raw data, numbered from 0 in declared order.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels
{
    public enum EntityType
    {
        Asset,
        AssetGroup,
        AssetType,
        AuthenticationID,
        ConfigData,
        Events,
        Favorite,
        Firmware,
        LogReport,
        Measurement,
        Passkey,
        Picture,
        Plant,
        Profile,
        SensorFeature,
        Sensor,
        BroadcastNotification,
        RawData
    }
}
