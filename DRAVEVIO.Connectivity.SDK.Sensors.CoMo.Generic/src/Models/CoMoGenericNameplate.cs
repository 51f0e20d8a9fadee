/*
 * Nameplate text for the sensor, plus internal flags for the unset case and its CRC.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models
{
    public class CoMoGenericNameplate
    {
        public string AssetType { get; set; }

        internal bool NoNameplateSet { get; set; }

        internal ushort Crc { get; set; }
    }
}
