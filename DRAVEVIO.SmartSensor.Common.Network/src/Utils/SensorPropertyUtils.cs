using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    public static class SensorPropertyUtils
    {
        /// <summary>
        /// The sensor's authentication id as the cloud stores it among the sensor properties; null when it has none.
        /// </summary>
        public static string GetAuthenticationId(SensorType sensorType, IList<SensorPropertyValueResponse> properties) =>
            properties?.FirstOrDefault(p => p.PropertyKey == SensorPropertyConstants.AuthenticationID)?.PropertyValue;
    }
}
