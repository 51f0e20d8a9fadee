namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// Where the unit sends its data, and the key it uses there.
    /// </summary>
    public class MSRPlatformEnvironmentRequest
    {
        public string ApiKey { get; set; }

        public string Url { get; set; }
    }
}
