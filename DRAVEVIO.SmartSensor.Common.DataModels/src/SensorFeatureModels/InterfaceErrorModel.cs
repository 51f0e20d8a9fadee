/*
 * Five independent bool flags, one per named interface, all false on a new instance.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class InterfaceErrorModel
    {
        public bool MIC { get; set; }

        public bool SI7055_TEMP { get; set; }

        public bool BMC_TEMP { get; set; }

        public bool ACC { get; set; }

        public bool MAG { get; set; }
    }
}
