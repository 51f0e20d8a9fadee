/*
 * Identifies the hand-held type by a fixed ID string; the private constructor leaves Instance as
 * its only object, which HandHeldConfig returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Configurations
{
    public class HandHeldDeviceType : DeviceType
    {
        public override string ID { get; } = nameof(HandHeldDeviceType);

        /// <summary>
        /// The advertisement carries no measurement.
        /// </summary>
        public override bool HasScanData => false;

        private HandHeldDeviceType() { }

        public static readonly DeviceType Instance = new HandHeldDeviceType();
    }
}
