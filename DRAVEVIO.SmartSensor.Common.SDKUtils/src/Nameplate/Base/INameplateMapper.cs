/*
 * Two-way contract converting between a sensor's own nameplate type and the app's NameplateData.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base
{
    public interface INameplateMapper<T>
    {
        NameplateData Map(T sensorNameplate);

        T Map(NameplateData nameplateData);
    }
}
