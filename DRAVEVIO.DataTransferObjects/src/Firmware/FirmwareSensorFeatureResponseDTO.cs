/*
 * Feature settings as returned, adding the feature's name, data type and sequence number.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareSensorFeatureResponseDTO : FirmwareSensorFeatureRequestDTO
    {
        public string featureTypeName { get; set; }
        public string featureDataType { get; set; }
        public int featureKeySequenceNo { get; set; }
    }
}
