/*
 * Names data kinds for a DFU erase; each is one bit, so they can be OR-ed into a mask.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoDfuDataEraseFlag
    {
        Nameplate = 0x01,
        TagConfig = 0x02,
        TrendData = 0x04
    }
}
