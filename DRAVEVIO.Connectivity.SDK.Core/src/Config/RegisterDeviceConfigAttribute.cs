using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    /// <summary>
    /// Marks the config that recognises the devices of a device type in a scan.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterDeviceConfigAttribute : Attribute
    {
        public RegisterDeviceConfigAttribute(string deviceTypeId, Type configType)
        {
            DeviceTypeId = deviceTypeId;
            ConfigType = configType;
        }

        public string DeviceTypeId { get; }

        public Type ConfigType { get; }
    }
}
