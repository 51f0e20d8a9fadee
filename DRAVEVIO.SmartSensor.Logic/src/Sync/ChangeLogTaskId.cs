/*
 * Identifies each kind of sync task, and every ISyncTask reports one through its Id property. The
 * values are implicit and start at 0 in declared order, so inserting or reordering members shifts
 * the numbers of all later ones.
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogTaskId
    {
        AddAsset,
        AddEvent,
        AddLogReport,
        AddMeasurement,
        AddOrDeletePicture,
        AddPlant,
        AddSensorFeature,
        AddRawData,
        DecommissionAsset,
        DeleteAsset,
        GetAssets,
        GetAssetGroups,
        GetAssetTypes,
        GetConfigData,
        GetEvents,
        GetPlant,
        UpdateAID,
        UpdateAsset,
        UpdateAssetFirmware,
        UpdateBatteryLevel,
        UpdateFavorite,
        UpdatePasskey,
        UpdateProfile
    }
}
