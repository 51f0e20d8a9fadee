using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils
{
    public static class MSRUtils
    {
        /// <summary>
        /// The device of an MSR unit, named by its id; it has no Bluetooth side.
        /// </summary>
        public static Device BuildDevice(string deviceId) => Device.Create(null, MSRDeviceType.Instance, deviceId, null);

        /// <summary>
        /// Sends empty texts instead of nulls: the motor format of older firmware wants every
        /// machine value.
        /// </summary>
        public static void FormatNullValues(this IMSRNameplateRequest request)
        {
            if (request?.Machine == null)
                return;
            foreach (var property in typeof(MSRMachine).GetProperties().Where(p => p.PropertyType == typeof(string) && p.GetValue(request.Machine) == null))
                property.SetValue(request.Machine, string.Empty);
        }
    }
}
