/*
 * Returns a software file as its name plus its content carried in a string.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceSoftwareFileResponseDTO : BaseDTO
    {
        public string fileName { get; set; }
        public string fileContent { get; set; }
    }
}
