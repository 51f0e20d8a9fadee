/*
 * Identifies SALT sensors to the core model through one shared Instance whose ID is the class name
 * and which reports scan data. HardwareTypes holds the two names SALTConfig resolves.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations
{
    public class SALTDeviceType : DeviceType
    {
        public override string ID { get; } = nameof(SALTDeviceType);

        /// <summary>
        /// Protected, so instances come only from Instance or a subclass.
        /// </summary>
        protected SALTDeviceType()
        {
        }

        public override bool HasScanData => true;

        public static readonly DeviceType Instance = new SALTDeviceType();

        public static class HardwareTypes
        {
            public const string Ultra = nameof(Ultra);
            public const string Star = nameof(Star);
        }
    }
}
