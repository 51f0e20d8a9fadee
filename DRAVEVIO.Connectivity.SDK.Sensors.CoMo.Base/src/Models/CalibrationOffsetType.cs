/*
 * Names the seven calibration offset kinds, numbered from 0 in declaration order. This is the
 * input type of ReadCalibrationOffset.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CalibrationOffsetType
    {
        BatteryVoltage,
        SkinTemperature,
        CPUTemperature,
        MEMSAccelerometer,
        MEMSMagnetometer,
        PiezoAccelerometer,
        DigitalMicrophone,
    }
}
