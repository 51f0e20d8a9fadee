/*
 * Two-way contract converting between a sensor's raw data request type and the app's
 * RawDataCollectionRequestsModel.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData.Base
{
    public interface IRawDataRequestMapper<T>
    {
        RawDataCollectionRequestsModel Map(T sensorRequest);

        T Map(RawDataCollectionRequestsModel requestsModel);
    }
}
