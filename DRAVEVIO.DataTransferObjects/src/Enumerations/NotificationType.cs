/*
 * Kinds of notification with fixed codes from 0 to 22, each code used once. The string converter
 * writes the member name to JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationType
    {
        Undefined = 0, // Only for using in the mobile app
        UserAddedToGroup = 1,
        LoadMeasurementAlert = 2,
        LoadMeasurementAlarm = 3,
        SubscriptionExpirationReminder = 4,
        MeasurementTakenReminder = 5,
        UserJoinedOrganizationInfo = 6,
        UserOrganizationChange = 7,
        RawDataCollected = 8, 
        AssetNameplateDataEdited = 9,
        AssetDecommissioned = 10,
        AssetCommissioned = 11,
        LowBatteryCapacity = 12,
        LoadMeasurementNotification = 13,
        TransferAssetToGroup = 14,
        AssetNormalOperationStatus = 15,
        SensorReplaced = 16,
        SubscriptionExpired = 17,
        LoadMeasurementComplete = 18,
        ConditionIndexChange = 19,
        GatewayMissedMeasurement = 20,
        LoadMeasurementOnDemandSuccessful = 21,
        /// <summary>
        /// Codes run without gaps from 0 to 22, so a member appended without an explicit value
        /// would take 23.
        /// </summary>
        LoadMeasurementOnDemandUnsuccessful = 22
    }
}
