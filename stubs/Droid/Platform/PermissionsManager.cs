// Android host stand-in: the phone's permission prompts; every permission is granted and location is on.
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class PermissionsManager : IPermissionsManager
    {
        public Task<bool> CheckPermissionAsync(int permission)
        {
            Console.WriteLine($"(phone grants permission {permission})");
            return Task.FromResult(true);
        }

        public Task<bool> CheckLocationSettingsAsync() => Task.FromResult(true);
    }
}
