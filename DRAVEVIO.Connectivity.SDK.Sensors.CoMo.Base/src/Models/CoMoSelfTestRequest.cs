/*
 * Self-test request input: a new-test flag and a firmware version string.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoSelfTestRequest
    {
        public bool NewTest { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
