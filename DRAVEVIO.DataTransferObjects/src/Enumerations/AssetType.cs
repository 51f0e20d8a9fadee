using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines the supported asset types. Used in context of a <see cref="DRAVEVIO.DataTransferObjects.Asset.AssetBaseResponseDTO"/>. Maps the values from the underlying database table.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AssetType
    {
        /// <summary>
        /// Values mirror a database table; 12 is not used, so do not renumber.
        /// </summary>
        Motor = 1,
        Pump = 2,
        Bearing = 3,
        Drive = 4,
        Generator = 5,
        Transformer = 6,
        Ambient = 7,
        ECMDrive = 8,
        GenericMachine = 9,
        Gearing = 10,
        WiMon = 11,
        SmartHMIDevice = 13,
        MovingPart = 14,
        Fan = 15,
        Gearbox = 16
    }
}
