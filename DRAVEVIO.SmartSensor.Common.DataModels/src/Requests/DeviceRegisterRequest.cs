using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Represents the register device api request model.
    /// </summary>
    public class DeviceRegisterRequest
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
        /// Gets or sets the os type.
        /// </summary>
        /// <value>
        /// The os type.
        /// </value>
        public string OsType { get; set; }
        /// <summary>
        /// Gets or sets the os version.
        /// </summary>
        /// <value>
        /// The os version.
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
        /// Gets or sets the device category identifier.
        /// </summary>
        /// <value>
        /// The device category identifier.
        /// </value>
        public int? DeviceCategoryID { get; set; }

        /// <summary>
        /// Gets or sets the name of the device category.
        /// </summary>
        /// <value>
        /// The name of the device category.
        /// </value>
        public string DeviceCategoryName { get; set; }
    }
}
