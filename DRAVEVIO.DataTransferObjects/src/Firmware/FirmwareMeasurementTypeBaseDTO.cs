/*
 * Per-firmware settings for one measurement type, held as flags for editable, health parameter,
 * enabled, visible and calibration enabled.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareMeasurementTypeBaseDTO : BaseDTO
    {
        public int measurementTypeID { get; set; }
        public bool isEditable { get; set; }
        public bool isHealthParameter { get; set; }
        public bool isEnabled { get; set; }
        public bool isVisible { get; set; }
        public bool isCalibrationEnabled { get; set; }
    }
}
