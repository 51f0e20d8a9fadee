/*
 * Names the MSR device type by a fixed ID and reports no scan data. Instance is the shared object,
 * though the protected constructor allows subclasses.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations
{
    public class MSRDeviceType : DeviceType
    {
        public static readonly DeviceType Instance = new MSRDeviceType();

        protected MSRDeviceType()
        {
        }

        public override string ID { get; } = nameof(MSRDeviceType);

        public override bool HasScanData => false;
    }
}
