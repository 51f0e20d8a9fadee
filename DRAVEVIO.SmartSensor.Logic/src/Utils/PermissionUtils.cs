using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class PermissionUtils
    {
        /// <summary>
        /// Asks the phone for the permission when it is not granted yet; true when granted.
        /// </summary>
        public static Task<bool> CheckPermissionAsync(PermissionType permission) => CrossPermissionsManager.Instance.CheckPermissionAsync((int)permission);
    }
}
