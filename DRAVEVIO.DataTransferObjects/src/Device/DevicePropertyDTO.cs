/*
 * A device property with its current value and a separately requested value, both kept as strings.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DevicePropertyDTO : DevicePropertyBaseDTO
    {
        public string devicePropertyValue { get; set; }
        public string devicePropertyRequestedValue { get; set; }
    }
}
