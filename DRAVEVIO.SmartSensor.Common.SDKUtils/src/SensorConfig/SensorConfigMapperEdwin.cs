/*
 * Reads the Edwin settings into SensorConfigData, exposing only whether tri-axis raw data reading
 * is on and keeping the settings in SensorData; it maps one way only.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperEdwin
    {
        /// <summary>
        /// Bit index within Flags that is passed to ByteUtils.GetBit.
        /// </summary>
        private const int TriAxisRawDataBit = 10;

        public SensorConfigData Map(EdwinSettings settings)
        {
            if (settings == null)
            {
                return null;
            }

            var configData = new SensorConfigData
            {
                IsTriAxisRawDataReadEnabled = ByteUtils.GetBit(settings.Flags, TriAxisRawDataBit),
                SensorData = settings
            };
            configData.IsModifiedFlag = false;
            return configData;
        }
    }
}
