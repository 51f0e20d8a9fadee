/*
 * Names the stages of a firmware update, declared from ReadingMeasurements to UploadSensorValues.
 * The values are implicit and start at 0, so reordering the members changes their numbers.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum UpdateFirmwareState
    {
        ReadingMeasurements,
        ReadingFirmware,
        ReadingSensorConfig,
        Connecting,
        WritingBootloader,
        WritingFirmware,
        Uploading,
        Rebooting,
        RestoringPasskey,
        CheckFirmwareIsUpdated,
        WritingNameplate,
        WritingSensorConfig,
        WritingTime,
        EraseTrendData,
        ConfigureTrendDataErase,
        ReadSensorValues,
        UploadSensorValues,
    }
}
