/*
 * Reads firmware metadata from the local database and derives from it what a sensor can show or be
 * configured with. Each method resolves its repository from DependencyManager on every call, runs
 * one lookup and reshapes the result, keeping no state between calls. A caller can pass profiles
 * returned by GetSupportedConfigProfilesAsync into the profile filter of
 * GetMeasurementsTemplateAsync. When the lookup yields null, both derived results are null too,
 * not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FirmwareRepositoryUtils
    {
        /// <summary>
        /// Gets firmware details for specified sensor type and firmware version
        /// </summary>
        /// <returns>The firmware details async.</returns>
        /// <param name="sensorType">Sensor type.</param>
        /// <param name="firmwareVersion">Firmware version.</param>
        public static async Task<FirmwareDetailsResponse> GetFirmwareDetailsAsync(SensorType sensorType, string firmwareVersion)
        {
            var firmwareDetailsRepository = DependencyManager.Resolve<FirmwareDetailsRepository>();
            // Sensor types are compared by their underlying integer values, so the record's enum
            // and the argument only need to share numbering, while the firmware version must match
            // as an exact string.
            var firmware = await firmwareDetailsRepository.FindAsync(f => (int)f.SensorType == (int)sensorType && f.FirmwareVersion == firmwareVersion);

            // Returned exactly as FindAsync gives it, with no null handling here.
            return firmware;
        }

        /// <summary>
        /// Gets the measurements template.
        /// </summary>
        /// <returns>The measurements template async.</returns>
        /// <param name="firmwareVersion">Firmware version.</param>
        /// <param name="sensorTypeKey">Sensor type key.</param>
        /// <param name="configurationProfiles">Mct configuration profiles</param>
        public static async Task<List<AssetMeasurementResponse>> GetMeasurementsTemplateAsync(string firmwareVersion, SensorTypeKey sensorTypeKey, IList<ConfigurationProfile> configurationProfiles)
        {
            var firmwareDetailsRepository = DependencyManager.Resolve<FirmwareDetailsRepository>();
            // Same lookup as GetFirmwareDetailsAsync, keyed by the sensor type carried in
            // sensorTypeKey.
            var firmware = await firmwareDetailsRepository.FindAsync(f => (int)f.SensorType == (int)sensorTypeKey.SensorType && f.FirmwareVersion == firmwareVersion);

            // A null firmware or measurement list yields null rather than an empty list. A
            // measurement type passes when it is enabled, visible and of the key's asset type, and
            // then passes the profile test. A null caller list or a null profile list on the type
            // lets it through. Otherwise the type needs a profile whose id matches a caller
            // profile, and a caller profile with a null id matches any. Example: caller ids {3}
            // keep a type with ids {3,5} and drop one with {5}. An empty, non-null list on the
            // type is dropped whenever caller profiles are given.
            return firmware?.MeasurementTypes?
                    .Where(mt =>
                        mt.IsEnabled && 
                        mt.IsVisible && 
                        mt.AssetTypeID == sensorTypeKey.AssetType && 
                        (configurationProfiles == null || 
                         mt.ConfigurationProfiles == null 
                         || mt.ConfigurationProfiles.Any(mtcp => configurationProfiles.Any(cp => cp.ConfigurationProfileId == null || mtcp.ConfigurationProfileId == cp.ConfigurationProfileId))
                        ))
                    .Select(m => new AssetMeasurementResponse
                    {
                        IsVisible = m.IsVisible,
                        IsCumulative = m.IsCumulative,
                        IsEditable = m.IsEditable,
                        IsHealthParameter = m.IsHealthParameter,
                        MeasurementTypeID = m.MeasurementTypeID,
                        MeasurementTypeName = m.MeasurementTypeName,
                        MeasurementTypeCode = m.MeasurementTypeCode,
                        MeasurementTypeUnitGroupID = m.MeasurementUnitGroup?.MeasurementUnitGroupID,
                        MeasurementTypeUnitGroupName = m.MeasurementUnitGroup?.MeasurementUnitGroupName,
                        MeasurementTypePrecision = m.MeasurementTypePrecision,
                        MeasurementTypeSequenceNo = m.MeasurementTypeSequenceNo
                    })
                    .ToList();
        }

        /// <summary>
        /// Gets List of config profiles supported by sensor based on Sensor Type and FW Version
        /// </summary>
        /// <returns></returns>
        /// <param name="fwVersion">Firmware version</param>
        /// <param name="sensorType">Sensor type</param>
        public static async Task<IEnumerable<ConfigurationProfile>> GetSupportedConfigProfilesAsync(string fwVersion, SensorType sensorType)
        {
            var repo = DependencyManager.Resolve<PackageDropRepository>();
            var sensorTypeResponse = await repo.GetSensorTypeAsync(sensorType);

            // Only visible profiles are kept, and a null sensor type response makes the whole
            // result null.
            var configProfiles = sensorTypeResponse?.ConfigurationProfiles
                                                    .Where(p => p.IsVisible);

            // The minimum-version filter is deferred LINQ, so FirmwareUtils.IsFwNewerOrEquals runs
            // each time the result is enumerated, not here.
            return configProfiles
                  ?.Where(p => FirmwareUtils.IsFwNewerOrEquals(fwVersion, p.MinimumFirmwareVersion, sensorType));
        }
    }
}
