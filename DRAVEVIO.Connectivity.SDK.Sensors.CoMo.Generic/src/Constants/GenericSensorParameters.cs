/*
 * Byte sizes the Generic processors use to size their collectors, added to the base sensor
 * parameters.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Constants
{
    internal class GenericSensorParameters : SensorParameters
    {
        public const int NameplateAssetTypeSize = 16;
        public const int NameplateSize = 18;

        public const int TrendDataSize = 36;
    }
}
