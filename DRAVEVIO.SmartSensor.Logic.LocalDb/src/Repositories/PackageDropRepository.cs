using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    /// <summary>
    /// The package drop (asset types, sensor types, app configuration...) stored whole; the lookups
    /// read the one stored in the Default database.
    /// </summary>
    public class PackageDropRepository : SqlRepository<PackageDrop, PackageDropDb>
    {
        protected override Profile ProvideMapProfile() => new PackageDropMapProfile();

        public async Task<SensorTypeResponse> GetSensorTypeAsync(SensorType sensorType) =>
            (await GetPackageDropAsync())?.SensorTypes?.FirstOrDefault(p => p.SensorTypeId == sensorType);

        public async Task<List<PackageDropAssetProperty>> GetEnabledAssetPropertiesAsync(AssetTypeId assetType) =>
            (await GetAssetTypeAsync(assetType))?.AssetProperties?.Where(p => p.IsEnabled).ToList();

        public async Task<string> GetAssetTypeNameAsync(AssetTypeId assetType) =>
            (await GetAssetTypeAsync(assetType))?.AssetTypeName;

        /// <summary>
        /// True when the configuration value of the key reads true (or 1).
        /// </summary>
        public async Task<bool> IsAppConfigurationEnabledAsync(AppConfigKey key)
        {
            var value = (await GetPackageDropAsync())?.Configurations?.FirstOrDefault(p => p.Type == key)?.Value?.ToString().ToLowerInvariant();
            return value == "true" || value == "1";
        }

        /// <summary>
        /// The sensor type's configuration profiles for the key's asset type.
        /// </summary>
        public async Task<List<ConfigurationProfile>> GetConfigurationProfilesAsync(SensorTypeKey key) =>
            (await GetSensorTypeAsync(key.SensorType))?.ConfigurationProfiles?.Where(p => p.AssetTypeId == key.AssetType).ToList();

        /// <summary>
        /// The lowest firmware a new sensor of newSensorType needs to replace an old sensor of
        /// oldSensorType running oldFirmware; null when the compatibility list has no such entry.
        /// </summary>
        public async Task<string> GetMinSupportedReplaceFwVersionAsync(SensorType oldSensorType, string oldFirmware, SensorType newSensorType) =>
            (await GetPackageDropAsync())?.FirmwareUpgradeCompatibility?
                .Where(p => p.SensorTypeID == oldSensorType && p.FirmwareVersion == oldFirmware)
                .SelectMany(p => p.CompatibilityList ?? new List<PackageDropFirmwareResponse>())
                .FirstOrDefault(p => p.SensorTypeID == newSensorType)?.FirmwareVersion;

        private async Task<PackageDrop> GetPackageDropAsync() => (await GetAllAsync()).FirstOrDefault();

        private async Task<PackageDropAssetType> GetAssetTypeAsync(AssetTypeId assetType) =>
            (await GetPackageDropAsync())?.AssetTypes?.FirstOrDefault(p => p.AssetTypeID == assetType);
    }

    internal class PackageDropMapProfile : Profile
    {
        public PackageDropMapProfile()
        {
            this.CreateMapExt<PackageDrop, PackageDropDb>();
        }
    }
}
