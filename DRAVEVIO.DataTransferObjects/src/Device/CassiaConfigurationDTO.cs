/*
 * Holds a host address plus HTTP and connect timeout settings for a connection.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class CassiaConfigurationDTO : BaseDTO
    {
        public int httpTimeout { get; set; }
        public int connectTimeout { get; set; }
        public string hostAddress { get; set; }
    }
}
