using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The states follow the release order of a firmware file.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FirmwareState
    {
        Undefined = 0,
        Created = 1,     // bin file is uploaded
        Available = 2,   // deployment approve by admin - selected sensors are notified
        Online = 3,      // deployment approve by admin - all sensors are notified
        PhasedOut = 4,   // main is updated - zip queue requests are being terminated
        Deleted = 5
    }
}
