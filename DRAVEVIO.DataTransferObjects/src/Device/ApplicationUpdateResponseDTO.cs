/*
 * Reports whether an application update exists and the URL to fetch it from.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class ApplicationUpdateResponseDTO : BaseDTO
    {
        public bool hasUpdate { get; set; }
        public string applicationURL { get; set; }
    }
}
