namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Numbers are explicit; add new types at the end and do not reuse or renumber.
    /// </summary>
    public enum NotificationType
    {
        Undefined = 0,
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
        /// <summary>
        /// Raised only while a mobile app is connected, to report overdue measurement loads on a
        /// gateway early.
        /// </summary>
        GatewayMissedMeasurement = 20,  //Comment: Notify on gateway which measurement loads are overdue, but only if a mobile app is conencted in that moment, to catch critical errors earlier
        LoadMeasurementOnDemandSuccessful = 21,
        LoadMeasurementOnDemandUnsuccessful = 22,
        BugReportedByUser = 23,
    }
}
