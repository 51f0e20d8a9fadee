/*
 * Combines ChannelMapping entries of three strings each with a list of int profile IDs and a
 * HasResponse flag. Both lists start null until they are assigned.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class ProfileConnectionInfo
    {
        public List<ChannelMapping> ChannelMappings { get; set; }
        public List<int> ProfileIds { get; set; }
        public bool HasResponse { get; set; }
    }

    public class ChannelMapping
    {
        public string ChannelId { get; set; }
        public string SensorName { get; set; }
        public string SensorPosition { get; set; }
    }
}
