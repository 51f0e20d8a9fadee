/*
 * Plain text fields for one Msr channel entry: type, position and channel.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class MsrChannelDetailEntry
    {
        public string Type { get; set; }

        public string Position { get; set; }

        public string Channel { get; set; }
    }
}
