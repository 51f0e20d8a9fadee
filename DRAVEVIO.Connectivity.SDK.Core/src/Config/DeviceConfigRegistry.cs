/*
 * Finds every device config in the sibling SDK assemblies once, on first use, and answers lookups
 * by device type or by a scanned device. Discovery loads each matching DLL in the base directory
 * that is not loaded yet. It then creates one config for each RegisterDeviceConfig attribute found
 * on any type in those assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
    /// <summary>
    /// The configs marked with [RegisterDeviceConfig] in the SDK assemblies beside this one.
    /// </summary>
    public static class DeviceConfigRegistry
    {
        /// <summary>
        /// Lazy runs discovery once, on first access, even under concurrent callers. DLLs added to
        /// the folder afterwards are never picked up.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<DeviceConfig>> Configs = new Lazy<IReadOnlyList<DeviceConfig>>(FindConfigs);

        public static IReadOnlyList<DeviceConfig> All => Configs.Value;

        /// <summary>
        /// Returns the first match in discovery order, or null when no config has that type.
        /// </summary>
        public static DeviceConfig GetConfig(DeviceType deviceType) => All.FirstOrDefault(c => c.DeviceType == deviceType);

        /// <summary>
        /// The device built by the first config recognising the scanned device, or null.
        /// </summary>
        public static Device Resolve(object discoveredDevice)
        {
            return All.FirstOrDefault(c => c.IsDeviceTypeMatching(discoveredDevice))?.ResolveDeviceModel(discoveredDevice);
        }

        private static IReadOnlyList<DeviceConfig> FindConfigs()
        {
            // Example: an assembly named X.Core gives the prefix X, so the files X.*.dll are
            // matched.
            var prefix = typeof(DeviceConfig).Assembly.GetName().Name.Replace(".Core", string.Empty);
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, prefix + ".*.dll"))
            {
                var name = AssemblyName.GetAssemblyName(file);
                if (AppDomain.CurrentDomain.GetAssemblies().All(a => a.GetName().Name != name.Name))
                    Assembly.Load(name);
            }
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name.StartsWith(prefix))
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetCustomAttributes<RegisterDeviceConfigAttribute>())
                .Select(a => (DeviceConfig)Activator.CreateInstance(a.ConfigType, true))
                .ToList();
        }
    }
}
