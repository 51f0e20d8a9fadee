/*
 * Nameplate write input that wraps the pump nameplate to be encoded.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpNameplateWriteRequest
    {
        public CoMoPumpNameplate NameplateModel { get; set; }
    }
}
