/*
 * Workflow kinds coded 0 to 14 without gaps and serialized by name, so a rename changes the JSON
 * text. AddAsset is 0 and is therefore the default value of an uninitialized WorkflowType.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Workflow types in Data Processing Engine.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WorkflowType
    {
        AddAsset = 0,
        AddUnmonitoredAsset = 1,
        BatchMeasurementProcessing = 2,
        PredictionTableUpdate = 3,
        DeleteAsset = 4,
        EditAsset = 5,
        LoadMeasurements = 6,
        LoadMeasurementsAsync = 7,
        ReplaceSensor = 8,
        StatisticsUpdate = 9,
        TransferAssetToGroup = 10,
        UpdateActivationCode = 11,
        UpdateAsset = 12,
        UpdateMonitoredAsset = 13,
        UpdateSensorTag = 14
    }
}
