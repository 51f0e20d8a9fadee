namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common
{
    /// <summary>
    /// All listeners of the common CoMo commands in one, for a caller that listens to each.
    /// </summary>
    public interface ICoMoListener :
        IAuthenticateListener, IAuthenticateResetListener, IReadBatteryListener, IReadFirmwareListener,
        IChangeSensorProfileListener, IWriteTimeListener, IChangeOperatingModeListener, IReadSelfTestListener,
        ITriggeredAdvancedSelfTestListener, IReadRawDataListener, IConfigureDfuDataEraseListener, IFactoryResetListener,
        IReadBatteryMatrixListener, IWriteBatteryMatrixConfigurationListener, IReadCalibrationOffsetListener,
        IWriteCalibrationOffsetListener, IWriteCalibrationDataListener, IReadBatteryModeListener, IUpdateCalibrationListener,
        IReadCalibrationDataListener, IReadSensorLogListener
    {
    }
}
