/*
 * Carries the asset passed as navigation data to the laser warning page.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class LaserWarningParameters
    {
        public AssetExtendedResponse Asset { get; set; }
    }
}
