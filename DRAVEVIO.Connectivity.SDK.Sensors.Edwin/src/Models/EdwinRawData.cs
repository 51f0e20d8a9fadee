/*
 * Raw sample payload plus whether tri-axis reading was enabled.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinRawData
    {
        public bool IsTriAxisReadEnabled { get; set; }

        public byte[] Data { get; set; }
    }
}
