namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// The asset dashboard's menu actions; each is handled by one [MenuAction] method of a menu module.
    /// The order is the menu's order.
    /// </summary>
    public enum DashboardMenuAction
    {
        LoadMeasurement,
        UpdateFirmware,
        EditAssetInformation,
        EditNameplateInformation,
        EditAdditionalInformation,
        EditMountingInformation,
        AddEditPhoto,
        AddLabels,
        AddToFavorites,
        RemoveFromFavorites,
        TakeResponsibility,
        TransferAsset,
        SparePartsInfo,
        Regreasing,
        ConfigureOilChange,
        ReplaceCartridge,
        Purge,
        SetMeasurementInterval,
        SetAccelerometerRange,
        SetMeasuredCurrent,
        SaveBatteryPower,
        ChangeOperatingMode,
        SetupWirelessHart,
        SetMasterSlaveSync,
        RemoveMasterSlaveSync,
        CalibrateDirection,
        CalibrateRunningState,
        ConfigureTriAxisRawData,
        RetrieveRawData,
        AdvancedMeasurement,
        ShowChannelConfiguration,
        ChangePassword,
        ActivateSubscription,
        ReplaceSensor,
        Disconnect,
        DecommissionAsset
    }
}
