using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enum to define FFT data keys
    /// 0 - FFT Json Data
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FFTDataKey
    {
        /// <summary>
        /// The only key; written by name.
        /// </summary>
        FFTJsonData = 0
    }
}
