namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// A blank firmware version makes the command read it from the device first.
    /// </summary>
    public class MSRWriteNameplateRequest
    {
        public string FirmwareVersion { get; set; }

        public IMSRNameplateRequest MSRNameplateRequest { get; set; }
    }
}
