/*
 * Pairs a sensor type with a firmware version string, and is also the element type of
 * compatibility lists.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class PackageDropFirmwareResponseDTO : BaseDTO
    {
        public Enumerations.SensorType sensorTypeID { get; set; }
        public string firmwareVersion { get; set; }
    }
}
