/*
 * Identifies a device property key by ID and name, for both the plain and the extended property
 * DTOs.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public abstract class DevicePropertyBaseDTO : BaseDTO
    {
        public int devicePropertyKeyID { get; set; }
        public string devicePropertyKeyName { get; set; }
    }
}
