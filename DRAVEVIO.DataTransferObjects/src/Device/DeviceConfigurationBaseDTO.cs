/*
 * Configuration payload shared by device configuration requests and responses: an API key, the
 * last update time and a list of device properties.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public abstract class DeviceConfigurationBaseDTO : BaseDTO
    {
        public string apiKey { get; set; }
        public DateTime lastUpdateTimestamp { get; set; }
        public IList<DevicePropertyDTO> deviceProperties { get; set; }
    }
}
