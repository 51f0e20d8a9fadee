/*
 * Uplink kinds; a new MSRNetworkConfigurationRequest starts at Lan, the zero value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations
{
    public enum MSRConnectionType
    {
        Lan,
        Gprs
    }
}
