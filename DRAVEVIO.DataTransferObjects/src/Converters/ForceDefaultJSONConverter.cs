using System;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Converters
{
    /// <summary>
    /// Used to force to use the standard <see cref="JsonConverter"/>. Useful for deserializing JSON configuration with camelCase standard format
    /// </summary>
    public class ForceDefaultJSONConverter : JsonConverter
    {
        /// <summary>
        /// With CanRead and CanWrite false, Newtonsoft skips this converter and uses default
        /// serialization.
        /// </summary>
        public override bool CanRead => false;
        public override bool CanWrite => false;

        /// <summary>
        /// Only attribute-applied converters skip CanConvert; in a serializer's converter list this
        /// throws.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
