using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the device response used by the app.
    /// </summary>
    public class UserDeviceResponse
    {
        /// <summary>
        /// Gets or sets the device uid.
        /// </summary>
        /// <value>
        /// The device uid.
        /// </value>
        public string DeviceUid { get; set; }
        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer { get; set; }
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model { get; set; }
        /// <summary>
        /// Gets or sets the OS type.
        /// </summary>
        /// <value>
        /// The OS type.
        /// </value>
        public string OsType { get; set; }
        /// <summary>
        /// Gets or sets the OS version.
        /// </summary>
        /// <value>
        /// The OS version.
        /// </value>
        public string OsVersion { get; set; }
        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        public string AppVersion { get; set; }
        /// <summary>
        /// Gets or sets the device category id.
        /// </summary>
        /// <value>
        /// The device category id.
        /// </value>
        public int? DeviceCategoryId { get; set; }
        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the device category.
        /// </summary>
        /// <value>
        /// The name of the device category.
        /// </value>
        public string DeviceCategoryName { get; set; }

        /// <summary>
        /// Gets or sets the last online status.
        /// </summary>
        /// <value>
        /// The last online status.
        /// </value>
        public bool? LastOnlineStatus { get; set; }

        /// <summary>
        /// Gets or sets the last online time.
        /// </summary>
        /// <value>
        /// The last online time.
        /// </value>
        public DateTime? LastOnlineTime { get; set; }

        /// <summary>
        /// Gets or sets the last device status.
        /// </summary>
        /// <value>
        /// The last device status.
        /// </value>
        public DeviceStatus LastDeviceStatus { get; set; }

        /// <summary>
        /// Gets or sets the organization identifier.
        /// </summary>
        /// <value>
        /// The organization identifier.
        /// </value>
        public int? OrganizationId { get; set; }
        /// <summary>
        /// Gets or sets the name of the organization.
        /// </summary>
        /// <value>
        /// The name of the organization.
        /// </value>
        public string OrganizationName { get; set; }
        /// <summary>
        /// Gets or sets the plant identifier.
        /// </summary>
        /// <value>
        /// The plant identifier.
        /// </value>
        public int? PlantId { get; set; }
        /// <summary>
        /// Gets or sets the name of the plant.
        /// </summary>
        /// <value>
        /// The name of the plant.
        /// </value>
        public string PlantName { get; set; }
    }
}
