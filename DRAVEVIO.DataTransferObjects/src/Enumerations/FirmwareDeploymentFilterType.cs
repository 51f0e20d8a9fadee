using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// StartSerialNumber and EndSerialNumber together form one serial range.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FirmwareDeploymentFilterType
    {
        /// <summary>
        /// Defines the hardware revision of the given sensor - if firmware should be deployed to certain hardware revisions only.
        /// </summary>
        HardwareRevision = 1,

        /// <summary>
        /// Defines the list of organizations who should get the firmware update
        /// </summary>
        Organization = 2,

        /// <summary>
        /// Defines the list of properties and their values that should match the given sensor, if the firmware should only be deployed to selected sensors.
        /// </summary>
        AssetProperty = 3,

        /// <summary>
        /// Defines the start serial number of the sensor, if the firmware should only be deployed to a certain range of sensors.
        /// </summary>
        StartSerialNumber = 4,

        /// <summary>
        /// Defines the end serial number of the sensor, if the firmware should only be deployed to a certain range of sensors.
        /// </summary>
        EndSerialNumber = 5
    }
}
