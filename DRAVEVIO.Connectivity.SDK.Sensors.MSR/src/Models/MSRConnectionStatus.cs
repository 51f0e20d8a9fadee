/*
 * Two connection states; Disconnected is the default, zero value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models
{
    public enum MSRConnectionStatus
    {
        Disconnected,
        Connected
    }
}
