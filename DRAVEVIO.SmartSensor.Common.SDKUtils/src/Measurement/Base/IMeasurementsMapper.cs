/*
 * Contract for turning one sensor family's measurement data type into the app's MeasurementData
 * for a given asset.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base
{
    public interface IMeasurementsMapper<TMeasurementData>
    {
        MeasurementData Map(AssetSensorResponse asset, TMeasurementData measurementData);
    }
}
