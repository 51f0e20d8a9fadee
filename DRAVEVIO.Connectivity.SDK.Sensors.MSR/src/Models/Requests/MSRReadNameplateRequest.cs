namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// A blank firmware version makes the command read it from the device first.
    /// </summary>
    public class MSRReadNameplateRequest
    {
        public int? AssetID { get; set; }

        public string FirmwareVersion { get; set; }
    }
}
