namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    /// <summary>
    /// All listeners of the SmartSensor base commands in one, for a caller that listens to each.
    /// </summary>
    public interface ISmartSensorListener :
        IAuthenticateListener, IAuthenticateResetListener, IReadFirmwareListener, IWriteTimeListener, ISetTimeZoneListener,
        ISetPowerSavingConfigListener, IReadConfigListener, IWriteConfigListener, IFactoryResetListener, ISetSpeedSyncListener,
        IReadDamageReportListener, IUpdateFirmwareListener
    {
    }
}
