/*
 * Outcome codes for data collection, serialized by name; Success through DegradedMode take 0 to 6,
 * and InternalError stands apart at 999.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataCollectionResponseMessageValue
    {
        Success,
        NotFound,
        WrongPassKey,
        CouldNotConnect,
        NoMeasurementAvailable,
        InvalidParameters,
        DegradedMode,
        InternalError = 999
    }
}
