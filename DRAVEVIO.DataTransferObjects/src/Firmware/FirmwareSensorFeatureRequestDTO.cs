/*
 * Enabled and visible flags for one sensor feature, named by its type key.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareSensorFeatureRequestDTO : BaseDTO
    {
        public string featureTypeKey { get; set; }
        public bool isEnabled { get; set; }
        public bool isVisible { get; set; }
    }
}
