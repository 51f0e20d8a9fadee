/*
 * Converts an asset returned by an MSR unit into the app's extended asset response, copying scalar
 * fields one to one and rebuilding nested properties, configuration profiles, firmware update and
 * sensor details as new app objects. A single Map call does all the work and keeps no state, so
 * one instance can serve any number of calls. Missing nested parts become defaults rather than
 * exceptions: zero for IDs, null for objects and most lists.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Asset
{
    /// <summary>
    /// Copies the asset the MSR unit created into the app's asset model; an asset without
    /// properties gets an empty list, as one from the cloud does.
    /// </summary>
    public class AssetMapperMsr
    {
        /// <summary>
        /// Every list and nested object in the result is built new by this call, so later edits to
        /// the result's lists leave the input's collections untouched.
        /// </summary>
        public AssetExtendedResponse Map(MSRAssetResponse asset)
        {
            // A null asset yields null, so callers must check the result before use.
            if (asset == null)
            {
                return null;
            }

            // Null nested parts fall back: no AssetType gives AssetType 0 and a null type name, no
            // Organization gives OrganizationID 0, and no Sensor leaves FirmwareVersion and Sensor
            // null. SensorType is a plain cast of SensorTypeId, so an unknown ID passes through as
            // an unnamed enum value. DeviceID takes the asset's own SensorIdentifier, not the
            // nested sensor's. Property values are turned into strings, with null kept null.
            // ConfigurationProfiles, Features and Properties stay null when their input lists are
            // null, unlike AssetProperties.
            return new AssetExtendedResponse
            {
                AssetID = asset.AssetID,
                UniqueID = asset.UniqueID,
                AssetName = asset.AssetName,
                SerialNumber = asset.SerialNumber,
                Description = asset.Description,
                PlantID = asset.PlantID,
                PlantName = asset.PlantName,
                AssetGroupID = asset.AssetGroupID,
                IsGroup = asset.IsGroup,
                AssetType = (AssetTypeId)(asset.AssetType?.AssetTypeID ?? 0),
                AssetTypeName = asset.AssetType?.AssetTypeName,
                SensorType = (SensorType)asset.SensorTypeId,
                IsFavorite = asset.IsFavorite,
                IsMonitored = asset.IsMonitored,
                LastSyncTimeStamp = asset.LastSyncTimeStamp,
                CreatedOn = asset.CreatedOn,
                LastUpdatedOn = asset.LastUpdatedOn,
                LocationLatitude = asset.LocationLatitude,
                LocationLongitude = asset.LocationLongitude,
                OrganizationID = asset.Organization?.OrganizationID ?? 0,
                AssetResponsibleID = asset.AssetResponsibleID,
                AssetResponsibleName = asset.AssetResponsibleName,
                DeviceID = asset.SensorIdentifier,
                FirmwareVersion = asset.Sensor?.FirmwareVersion,
                AssetProperties = asset.AssetProperties?.Select(p => new AssetPropertyResponse
                {
                    AssetPropertyType = p.AssetPropertyType,
                    AssetPropertyName = p.AssetPropertyName,
                    AssetPropertyDataType = p.AssetPropertyDataType,
                    AssetPropertyPrecision = p.AssetPropertyPrecision,
                    AssetPropertyValue = p.AssetPropertyValue?.ToString(),
                    IsEnabled = p.IsEnabled
                }).ToList() ?? new List<AssetPropertyResponse>(),
                ConfigurationProfiles = asset.ConfigurationProfiles?.Select(p => new ConfigurationProfile
                {
                    ConfigurationProfileId = p.ConfigurationProfileID,
                    ConfigurationProfileName = p.ConfigurationProfileName,
                    ConfigurationProfileCode = p.ConfigurationProfileCode,
                    ConfigurationProfileDescription = p.ConfigurationProfileDescription,
                    AllowMultipleSelection = p.AllowMultipleSelection,
                    IsVisible = p.IsVisible,
                    MinimumFirmwareVersion = p.MinimumFirmwareVersion
                }).ToList(),
                FirmwareUpdate = asset.FirmwareUpdate == null ? null : new FirmwareUpdateResponse
                {
                    UpdateAvailable = asset.FirmwareUpdate.UpdateAvailable,
                    UpdateFirmwareID = asset.FirmwareUpdate.UpdateFirmwareID,
                    UpdateFirmwareVersion = asset.FirmwareUpdate.UpdateFirmwareVersion
                },
                Sensor = asset.Sensor == null ? null : new SensorDetailsResponse
                {
                    SensorIdentifier = asset.Sensor.SensorIdentifier,
                    FirmwareVersion = asset.Sensor.FirmwareVersion,
                    CommissioningDate = asset.Sensor.CommissioningDate,
                    Features = asset.Sensor.Features?.Select(f => new SensorFeatureValueRequest
                    {
                        FeatureKey = f.FeatureKey,
                        FeatureValue = f.FeatureValue,
                        TimeStamp = f.TimeStamp,
                        IsVisible = f.IsVisible,
                        FeatureName = f.FeatureName,
                        FeatureKeySequenceNo = f.FeatureKeySequenceNo
                    }).ToList(),
                    Properties = asset.Sensor.Properties?.Select(p => new SensorPropertyValueResponse
                    {
                        PropertyKey = p.PropertyKey,
                        PropertyName = p.PropertyName,
                        PropertyValue = p.PropertyValue?.ToString(),
                        PropertyIsVisible = p.PropertyIsVisible,
                        PropertyDataType = p.PropertyDataType,
                        PropertyKeySequenceNo = p.PropertyKeySequenceNo
                    }).ToList()
                }
            };
        }
    }
}
