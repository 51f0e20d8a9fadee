using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the configuration values used to filter the assets
    /// </summary>
    public class ConfigurationValue
    {
        /// <summary>
        /// Type of configuratiosn used to define values
        /// </summary>
        public AppConfigKey Type { get; set; }
        /// <summary>
        /// Value of configuraiton 
        /// </summary>
        public object Value { get; set; }
    }
}
