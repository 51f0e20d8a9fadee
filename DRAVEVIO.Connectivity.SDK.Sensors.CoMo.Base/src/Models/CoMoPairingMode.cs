/*
 * Pairing modes numbered from 1, so a zero value matches neither.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoPairingMode
    {
        Off = 1,
        JustWorks = 2,
    }
}
