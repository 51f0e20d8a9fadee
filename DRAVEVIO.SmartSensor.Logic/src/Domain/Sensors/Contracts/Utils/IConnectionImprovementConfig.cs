/*
 * Declares checks for suggested connection values against stored sensor details or a config, plus
 * applying them to a config, expressing them as a feature request for an asset, and whether a
 * reboot is required.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IConnectionImprovementConfig
    {
        bool HasSuggestedValues(SensorDetailsResponse sensorDetails, SensorTypeResponse sensorTypeInfo);

        bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorTypeInfo);

        bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorTypeInfo);

        SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorTypeInfo);

        bool IsRebootRequired();
    }
}
