/*
 * Singleton device type for the sensor. The protected constructor leaves further instances to
 * subclasses, and the ID is the class name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    public class EdwinDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new EdwinDeviceType();

        protected EdwinDeviceType()
        {
        }

        public override string ID { get; } = nameof(EdwinDeviceType);
    }
}
