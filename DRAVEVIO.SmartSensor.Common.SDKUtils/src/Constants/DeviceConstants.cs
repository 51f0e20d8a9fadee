using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Constants
{
    public static class DeviceConstants
    {
        /// <summary>
        /// The device type a sensor takes while its bootloader (DFU) mode is active.
        /// </summary>
        public static readonly DeviceType DFUDeviceType = new DfuDeviceType();

        private class DfuDeviceType : DeviceType
        {
            public override string ID { get; } = nameof(DfuDeviceType);
        }
    }
}
