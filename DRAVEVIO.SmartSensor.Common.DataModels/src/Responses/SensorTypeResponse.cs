/*
 * A sensor type as returned by the sensor types endpoint: enum id, name, description, type
 * properties and configuration profiles.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;


namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Models the API reponse for the endpoint: api/sensortypes?manufacturerId={id}
    /// </summary>
    public class SensorTypeResponse
    {
        public SensorType SensorTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Type properties use the observable sensor property model, the same one sensor details
        /// use.
        /// </summary>
        public IList<SensorPropertyValueResponse> TypeProperties { get; set; }

        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }
    }
}
