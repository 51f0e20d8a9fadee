using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    /// <summary>
    /// The phone's permission requests; a permission is given by its number (Logic.Utils.PermissionType).
    /// </summary>
    public interface IPermissionsManager
    {
        Task<bool> CheckPermissionAsync(int permission);

        /// <summary>
        /// Whether location is permitted and the location service is on.
        /// </summary>
        Task<bool> CheckLocationSettingsAsync();
    }
}
