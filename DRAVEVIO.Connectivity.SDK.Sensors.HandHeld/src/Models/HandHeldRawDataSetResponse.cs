namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    /// <summary>
    /// The measurement record as the device sent it, with its time.
    /// </summary>
    public class HandHeldRawDataSetResponse
    {
        public uint Timestamp { get; set; }

        public byte[] Data { get; set; }
    }
}
