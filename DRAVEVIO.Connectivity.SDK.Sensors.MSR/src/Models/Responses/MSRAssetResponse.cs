/*
 * Plain data classes that Newtonsoft.Json fills from an asset JSON payload. MSRAssetResponse is
 * the root, and its nested objects and arrays bind to the smaller classes below. Each property
 * binds through the key string in its JsonProperty attribute, not its C# name, so keys must match
 * the payload exactly. The classes hold no logic and share no state. A missing key leaves the
 * default (null, 0, false, DateTime.MinValue), while a JSON null for a non-nullable value type
 * makes deserialization fail.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    /// <summary>
    /// Root of the asset payload: scalar asset fields sit directly on it, and grouping, type,
    /// health, sensor and organization details arrive as nested objects or lists.
    /// </summary>
    public class MSRAssetResponse
    {
        /// <summary>
        /// Nullable, so a JSON null or a missing key gives null instead of failing;
        /// AssetResponsibleID follows the same rule, but AssetID and PlantID do not.
        /// </summary>
        [JsonProperty("assetGroupID")]
        public int? AssetGroupID { get; set; }
        [JsonProperty("assetGroupName")]
        public string AssetGroupName { get; set; }
        [JsonProperty("assetID")]
        public int AssetID { get; set; }
        [JsonProperty("assetName")]
        public string AssetName { get; set; }
        /// <summary>
        /// Stays null, not empty, when the key is absent, so code that iterates it must check for
        /// null; Condition and ConfigurationProfiles behave the same way.
        /// </summary>
        [JsonProperty("assetProperties")]
        public List<MSRAssetProperty> AssetProperties { get; set; }
        [JsonProperty("assetResponsibleID")]
        public int? AssetResponsibleID { get; set; }
        [JsonProperty("assetResponsibleName")]
        public string AssetResponsibleName { get; set; }
        [JsonProperty("assetType")]
        public MSRAssetType AssetType { get; set; }
        [JsonProperty("condition")]
        public List<MSRCondition> Condition { get; set; }
        /// <summary>
        /// Newtonsoft parses these from the payload's date strings; an absent key leaves
        /// DateTime.MinValue, which looks like any other date to callers.
        /// </summary>
        [JsonProperty("createdOn")]
        public DateTime CreatedOn { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("healthStatus")]
        public MSRHealthStatus HealthStatus { get; set; }
        /// <summary>
        /// Bound from the key spelled isFavourite while the property is spelled IsFavorite; only
        /// the attribute string has to match the payload.
        /// </summary>
        [JsonProperty("isFavourite")]
        public bool IsFavorite { get; set; }
        [JsonProperty("isGroup")]
        public bool IsGroup { get; set; }
        [JsonProperty("isMonitored")]
        public bool IsMonitored { get; set; }
        [JsonProperty("lastSyncTimeStamp")]
        public DateTime LastSyncTimeStamp { get; set; }
        [JsonProperty("lastUpdatedOn")]
        public DateTime LastUpdatedOn { get; set; }
        /// <summary>
        /// Coordinates are kept as raw strings with no numeric parsing or range check, so a caller
        /// that needs numbers must parse them itself.
        /// </summary>
        [JsonProperty("locationLatitude")]
        public string LocationLatitude { get; set; }
        [JsonProperty("locationLongitude")]
        public string LocationLongitude { get; set; }
        [JsonProperty("configurationProfiles")]
        public List<MSRConfigurationProfile> ConfigurationProfiles { get; set; }
        [JsonProperty("firmwareUpdate")]
        public MSRFirmwareUpdate FirmwareUpdate { get; set; }
        [JsonProperty("organization")]
        public MSROrganization Organization { get; set; }
        [JsonProperty("plantID")]
        public int PlantID { get; set; }
        [JsonProperty("plantName")]
        public string PlantName { get; set; }
        /// <summary>
        /// Nested sensor details; its own SensorIdentifier binds separately from the root-level
        /// SensorIdentifier below, and nothing here checks that the two agree.
        /// </summary>
        [JsonProperty("sensor")]
        public MSRSensor Sensor { get; set; }
        [JsonProperty("sensorIdentifier")]
        public string SensorIdentifier { get; set; }
        [JsonProperty("sensorTypeID")]
        public int SensorTypeId { get; set; }
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
        [JsonProperty("uniqueID")]
        public string UniqueID { get; set; }
    }
    /// <summary>
    /// One entry of the asset's property list, with the declared data type as a string beside an
    /// untyped value.
    /// </summary>
    public class MSRAssetProperty
    {
        [JsonProperty("assetPropertyAvailableValueID")]
        public int AssetPropertyAvailableValueID { get; set; }
        [JsonProperty("assetPropertyDataType")]
        public string AssetPropertyDataType { get; set; }
        [JsonProperty("assetPropertyName")]
        public string AssetPropertyName { get; set; }
        [JsonProperty("assetPropertyPrecision")]
        public int AssetPropertyPrecision { get; set; }
        [JsonProperty("assetPropertySequenceNr")]
        public int AssetPropertySequenceNr { get; set; }
        [JsonProperty("assetPropertyType")]
        public string AssetPropertyType { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft stores whatever JSON arrives: a boxed long, double,
        /// string or bool for scalars (date-like strings may become DateTime under default
        /// settings), or a JObject or JArray for nested data; callers must check the runtime type
        /// before casting.
        /// </summary>
        [JsonProperty("assetPropertyValue")]
        public object AssetPropertyValue { get; set; }
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }
        [JsonProperty("measurementUnitGroup")]
        public MSRMeasurementUnitGroup MeasurementUnitGroup { get; set; }
    }
    public class MSRMeasurementUnitGroup
    {
        [JsonProperty("measurementUnitDefault")]
        public string MeasurementUnitDefault { get; set; }
        [JsonProperty("measurementUnitGroupID")]
        public int MeasurementUnitGroupID { get; set; }
        [JsonProperty("measurementUnitGroupName")]
        public string MeasurementUnitGroupName { get; set; }
    }
    /// <summary>
    /// Uses snake_case keys, unlike the camelCase keys of the root class, so check the key style
    /// per class when adding fields.
    /// </summary>
    public class MSRAssetType
    {
        [JsonProperty("asset_type_description")]
        public string AssetTypeDescription { get; set; }
        [JsonProperty("asset_type_id")]
        public int AssetTypeID { get; set; }
        [JsonProperty("asset_type_name")]
        public string AssetTypeName { get; set; }
    }
    public class MSRCondition
    {
        [JsonProperty("conditionIndexKey")]
        public string ConditionIndexKey { get; set; }
        [JsonProperty("conditionIndexName")]
        public string ConditionIndexName { get; set; }
        [JsonProperty("conditionIndexStatus")]
        public MSRConditionIndexStatus ConditionIndexStatus { get; set; }
    }

    /// <summary>
    /// Status, code and message all stay strings, the code included, so no numeric conversion
    /// happens during binding.
    /// </summary>
    public class MSRConditionIndexStatus
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("statusCode")]
        public string StatusCode { get; set; }
        [JsonProperty("statusCodeMessage")]
        public string StatusCodeMessage { get; set; }
    }
    public class MSRHealthStatus
    {
        [JsonProperty("healthCode")]
        public string HealthCode { get; set; }
        [JsonProperty("healthColor")]
        public string HealthColor { get; set; }
    }
    /// <summary>
    /// Mixes snake_case keys with the camelCase minimumFirmwareVersion in one class, so each key
    /// follows the payload and not a single naming policy.
    /// </summary>
    public class MSRConfigurationProfile
    {
        [JsonProperty("configuration_profile_id")]
        public int ConfigurationProfileID { get; set; }
        [JsonProperty("configuration_profile_name")]
        public string ConfigurationProfileName { get; set; }
        [JsonProperty("is_visible")]
        public bool IsVisible { get; set; }
        [JsonProperty("minimumFirmwareVersion")]
        public string MinimumFirmwareVersion { get; set; }
        [JsonProperty("configuration_profile_code")]
        public string ConfigurationProfileCode { get; set; }
        [JsonProperty("configuration_profile_description")]
        public string ConfigurationProfileDescription { get; set; }
        [JsonProperty("allow_multiple_selection")]
        public bool AllowMultipleSelection { get; set; }
    }
    /// <summary>
    /// When absent, UpdateFirmwareID defaults to 0 and UpdateFirmwareVersion to null, alongside
    /// UpdateAvailable being false.
    /// </summary>
    public class MSRFirmwareUpdate
    {
        [JsonProperty("updateAvailable")]
        public bool UpdateAvailable { get; set; }
        [JsonProperty("updateFirmwareID")]
        public int UpdateFirmwareID { get; set; }
        [JsonProperty("updateFirmwareVersion")]
        public string UpdateFirmwareVersion { get; set; }
    }
    public class MSROrganization
    {
        [JsonProperty("isPrivateOrgarnization")]
        public bool IsPrivateOrgarnization { get; set; }
        [JsonProperty("organizationID")]
        public int OrganizationID { get; set; }
        [JsonProperty("organizationName")]
        public string OrganizationName { get; set; }
    }
    /// <summary>
    /// Sensor detail nested in the asset, holding its own feature and property lists plus hardware
    /// and subscription objects.
    /// </summary>
    public class MSRSensor
    {
        [JsonProperty("commissioningDate")]
        public DateTime CommissioningDate { get; set; }
        /// <summary>
        /// Each feature carries an untyped FeatureValue, which is read under the same rules as
        /// AssetPropertyValue.
        /// </summary>
        [JsonProperty("features")]
        public List<MSRSensorFeature> Features { get; set; }
        [JsonProperty("firmwareVersion")]
        public string FirmwareVersion { get; set; }
        [JsonProperty("hardware")]
        public MSRSensorHardware Hardware { get; set; }
        [JsonProperty("properties")]
        public List<MSRSensorProperty> Properties { get; set; }
        [JsonProperty("sensorIdentifier")]
        public string SensorIdentifier { get; set; }
        [JsonProperty("subscription")]
        public MSRSensorSubscription Subscription { get; set; }
    }
    public class MSRSensorHardware
    {
        [JsonProperty("hardwareRevisionID")]
        public int HardwareRevisionID { get; set; }
        [JsonProperty("hardwareRevisionName")]
        public string HardwareRevisionName { get; set; }
    }
    public class MSRSensorFeature
    {
        [JsonProperty("editAllowedByCurrentSubscription")]
        public bool EditAllowedByCurrentSubscription { get; set; }
        [JsonProperty("featureKey")]
        public string FeatureKey { get; set; }
        [JsonProperty("featureKeySequenceNo")]
        public int FeatureKeySequenceNo { get; set; }
        [JsonProperty("featureName")]
        public string FeatureName { get; set; }
        [JsonProperty("featureValue")]
        public object FeatureValue { get; set; }
        [JsonProperty("isVisible")]
        public bool IsVisible { get; set; }
        [JsonProperty("timeStamp")]
        public DateTime TimeStamp { get; set; }
    }
    /// <summary>
    /// PropertyValue is untyped like AssetPropertyValue, so either a scalar or a list may arrive
    /// and the caller must inspect what it got.
    /// </summary>
    public class MSRSensorProperty
    {
        [JsonProperty("propertyDataType")]
        public string PropertyDataType { get; set; }
        [JsonProperty("propertyIsDataList")]
        public bool PropertyIsDataList { get; set; }
        [JsonProperty("propertyIsVisible")]
        public bool PropertyIsVisible { get; set; }
        [JsonProperty("propertyKey")]
        public string PropertyKey { get; set; }
        [JsonProperty("propertyKeySequenceNo")]
        public int PropertyKeySequenceNo { get; set; }
        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }
        [JsonProperty("propertyValue")]
        public object PropertyValue { get; set; }
    }
    /// <summary>
    /// StartDate and EndDate are non-nullable: a JSON null in either fails deserialization of the
    /// whole asset, and a missing one leaves DateTime.MinValue.
    /// </summary>
    public class MSRSensorSubscription
    {
        [JsonProperty("activationCode")]
        public string ActivationCode { get; set; }
        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }
        [JsonProperty("hasAvailableSubscriptions")]
        public bool HasAvailableSubscriptions { get; set; }
        [JsonProperty("isBasicSubscription")]
        public bool IsBasicSubscription { get; set; }
        [JsonProperty("isLifetimeSubscription")]
        public bool IsLifetimeSubscription { get; set; }
        [JsonProperty("isTrialSubscription")]
        public bool IsTrialSubscription { get; set; }
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }
        [JsonProperty("subscriptionLevel")]
        public MSRSensorSubscriptionLevel SubscriptionLevel { get; set; }
    }
    public class MSRSensorSubscriptionLevel
    {
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
