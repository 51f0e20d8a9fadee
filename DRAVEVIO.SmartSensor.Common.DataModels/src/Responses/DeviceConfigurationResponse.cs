using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Device configuration response
    /// </summary>
    public class DeviceConfigurationResponse
    {
        /// <summary>
        /// ApiKey
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// Last updated time 
        /// </summary>
        public DateTime LastUpdateTimestamp { get; set; }

        /// <summary>
        /// Device type 
        /// </summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Device category id 
        /// </summary>
        public int DeviceCategoryID { get; set; }

        /// <summary>
        /// Device category name
        /// </summary>
        public string DeviceCategoryName { get; set; }

        /// <summary>
        /// COnfiguration properties
        /// </summary>
        public IList<DeviceConfigurationProperty> DeviceProperties { get; set; }
    }
}
