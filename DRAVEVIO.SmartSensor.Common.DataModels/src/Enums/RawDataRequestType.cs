/*
 * Raw data sources numbered 0 to 6; Accelerometer is 0, so it is the default.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum RawDataRequestType
    {
        Accelerometer = 0,
        Magnetometer = 1,
        Accelerometer2 = 2,
        Microphone = 3,
        ADC = 4,
        HwSyncBatteryRead = 5,
        Handheld = 6
    }
}
