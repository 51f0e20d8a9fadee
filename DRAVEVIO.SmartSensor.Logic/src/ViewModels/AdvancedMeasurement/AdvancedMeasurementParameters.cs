/*
 * Carries the asset passed as navigation data to the advanced measurement page.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class AdvancedMeasurementParameters
    {
        public AssetExtendedResponse Asset { get; set; }
    }
}
