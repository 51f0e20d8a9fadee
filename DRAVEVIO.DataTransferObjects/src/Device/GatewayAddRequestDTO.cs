/*
 * Gateway creation request naming a device UID, a plant and a gateway type. It does not derive
 * from BaseDTO.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class GatewayAddRequestDTO
    {
        [Required]
        public string deviceUID { get; set; }
        [Required]
        public int plantID { get; set; }
        [Required]
        public int gatewayTypeID;
    }
}
