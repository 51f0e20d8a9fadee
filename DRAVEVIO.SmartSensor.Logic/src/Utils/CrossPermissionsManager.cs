/*
 * Resolves the permissions manager from DependencyManager on every access; nothing is cached here.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class CrossPermissionsManager
    {
        public static IPermissionsManager Instance => DependencyManager.Resolve<IPermissionsManager>();
    }
}
