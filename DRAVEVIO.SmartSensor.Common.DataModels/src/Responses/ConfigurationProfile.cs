using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    ///     Class representing a measurement configuration profile
    /// </summary>
    public class ConfigurationProfile
    {
        /// <summary>
        /// Create a configuration profile
        /// </summary>
        public ConfigurationProfile()
        {
        }

        /// <summary>
        ///     Get or set the unique identifier of the profile
        /// </summary>
        /// <returns></returns>
        public int? ConfigurationProfileId { get; set; }

        /// <summary>
        ///     Get or set the profile name
        /// </summary>
        public string ConfigurationProfileName { get; set; }

        /// <summary>
        ///     Get or set the code name of the profile
        /// </summary>
        public string ConfigurationProfileCode { get; set; }

        /// <summary>
        ///     Get or set the Description of the profile
        /// </summary>
        public string ConfigurationProfileDescription { get; set; }

        /// <summary>
        ///     Get or the assect type of profile
        /// </summary>
        public AssetTypeId AssetTypeId { get; set; }

        /// <summary>
        ///     Get or the assect type of profile
        /// </summary>
        public string AssetTypeName { get; set; }

        /// <summary>
        ///     Get or the assect description of profile
        /// </summary>
        public string AssetTypeDescription { get; set; }

        /// <summary>
        ///     Get or the measurement types for the profile
        /// </summary>
        public IList<MeasurementType> MeasurementTypes { get; set; }

        /// <summary>
        /// Get or set allow multiple selection
        /// </summary>
        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Get or set visibility
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Minimum firmware version for this profile
        /// </summary>
        public string MinimumFirmwareVersion { get; set; }
    }
}
