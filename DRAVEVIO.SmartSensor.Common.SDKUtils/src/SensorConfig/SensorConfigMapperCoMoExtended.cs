/*
 * Binds the shared CoMo trend-interval mapping to the extended CoMo tag configuration.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig
{
    public class SensorConfigMapperCoMoExtended : SensorConfigMapperCoMoBase<CoMoExtendedTagConfig>
    {
    }
}
