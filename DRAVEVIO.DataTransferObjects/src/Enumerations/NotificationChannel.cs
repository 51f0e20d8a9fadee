/*
 * Channels a notification can go out on, written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationChannel
    {
        Email = 1,
        Push = 2,
        Webhook = 3
    }
}
