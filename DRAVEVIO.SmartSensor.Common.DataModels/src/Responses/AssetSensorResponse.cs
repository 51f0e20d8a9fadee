using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the Asset
    /// </summary>
    public class AssetSensorResponse : ObservableDictionary, ISensorInformation
    {
        /// <summary>
        /// Get or Set the ID for an existing Asset
        /// </summary>
        public int AssetID
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the unique identifier of Asset
        /// </summary>
        public string UniqueID
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Name of the Asset
        /// </summary>
        public string AssetName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set the Serial number of the Asset
        /// </summary>
        public string SerialNumber
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set the External reference of the Asset
        /// </summary>
        public string ExternalReference
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the description
        /// </summary>
        public string Description
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Plant unique identifier
        /// </summary>
        public int PlantID
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Plant name
        /// </summary>
        public string PlantName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the group id
        /// </summary>
        public int? AssetGroupID
        {
            // Null when the asset belongs to no group.
            get { return Get<int?>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set the Asset type id
        /// </summary>
        public AssetTypeId AssetType
        {
            get { return Get<AssetTypeId>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Sensor type
        /// </summary>
        public SensorType SensorType
        {
            get { return Get<SensorType>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Asset type
        /// </summary>
        public string AssetTypeName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Asset is ordered favorite {0,1} 
        /// </summary>
        public bool IsFavorite
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Firmware update response
        /// </summary>
        public FirmwareUpdateResponse FirmwareUpdate
        {
            get { return Get<FirmwareUpdateResponse>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Asset battery level 
        /// </summary>
        public BatteryLevel BatteryLevel
        {
            get { return Get<BatteryLevel>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Asset health status
        /// </summary>
        public AssetHealthStatus HealthStatus
        {
            get { return Get<AssetHealthStatus>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Last sync TimeStamp
        /// </summary>
        public DateTime LastSyncTimeStamp
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Last sensor measurement.
        /// </summary>
        public DateTime LastMeasurementTimeStamp
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the AssetProperties tags
        /// </summary>
        public List<AssetPropertyResponse> AssetProperties
        {
            // Replacing the list raises a notification, but adding to or removing from the same
            // list does not.
            get { return Get<List<AssetPropertyResponse>>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Last measurements
        /// </summary>
        public List<AssetMeasurementResponse> Measurements
        {
            // The same applies here: only assigning a new list is observed.
            get { return Get<List<AssetMeasurementResponse>>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Additional information from sensor
        /// </summary>
        public SensorDetailsResponse Sensor
        {
            get { return Get<SensorDetailsResponse>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Asset geographic location - latitude
        /// </summary>
        public string LocationLatitude
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Asset geographic location - longitude
        /// </summary>
        public string LocationLongitude
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Created on date
        /// </summary>
        public DateTime CreatedOn
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Last updated date.
        /// </summary>
        public DateTime LastUpdatedOn
        {
            get { return Get<DateTime>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Asset organization id.
        /// </summary>
        public int OrganizationID
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Configuration profiles from the asset (filled with details in downstream message)
        /// </summary>
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }

        /// <summary>
        /// Get or set the Asset Responsible Id
        /// </summary>
        public int? AssetResponsibleID
        {
            // Null when no responsible person is set.
            get { return Get<int?>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set the Asset Responsible name
        /// </summary>
        public string AssetResponsibleName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set whether the Asset is monitored
        /// </summary>
        public bool IsMonitored
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or set DeviceId
        /// </summary>
        public string DeviceID
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Authentication pass key 
        /// </summary>
        public string AuthenticationPassKey
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Authentication ID 
        /// </summary>
        public string AuthenticationID
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Asset firmware 
        /// </summary>
        public string FirmwareVersion
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Not stored on its own; it is rebuilt from SensorType and AssetType on every read, so it
        /// always matches them.
        /// </summary>
        public SensorTypeKey SensorTypeKey
        {
            get { return SensorTypeKey.New(SensorType, AssetType); }
            set
            {
                // Setting the key writes both fields, raising one change notification for each.
                SensorType = value.SensorType;
                AssetType = value.AssetType;
            }
        }
    }
}
