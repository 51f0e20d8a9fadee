namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common
{
    /// <summary>
    /// All listeners of the MSR commands in one, for a caller that listens to each.
    /// </summary>
    public interface IMSRListener :
        IAuthenticateListener, IGetDeviceInfoListener, IReadFirmwareListener, IAddNewAssetListener, IDeleteAssetListener,
        IReadNameplateListener, IWriteNameplateListener, ISetPlatformEnvironmentListener, ISetNetworkConfigurationListener,
        IGetProfileConnectionInfoListener, IReadMeasurementIntervalListener, ITriggerMeasurementListener, IUpdateFirmwareListener
    {
    }
}
