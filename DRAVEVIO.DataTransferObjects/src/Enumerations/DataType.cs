using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Identifier values hold personal data, so handle them as such.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataType
    {
        Decimal = 1,
        DateTime = 2,
        Boolean = 3,
        String = 4,
        Identifier = 5, // personal identifiable information of a user: e.g. id, username, email
        EpochTime = 6,
        Integer = 7
    }
}
