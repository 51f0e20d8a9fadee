/*
 * Registers a gateway of the given device type and device id under a plant identified by its id.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class GatewayAddRequest
    {
        public GatewayDeviceType GatewayTypeId { get; set; }

        public string DeviceUid { get; set; }

        public int PlantId { get; set; }
    }
}
