using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Firmware measurement types details separately, 
    /// Does not inherit from MeasurementTypeResponse to have Clone fucntion without breaking change. 
    /// </summary>
    public class FirmwareMeasurementTypeResponse
    {
        /// <summary>
        ///     Unique identifier for an existing measurement type.
        /// </summary>
        /// <returns></returns>
        public int MeasurementTypeID { get; set; }

        /// <summary>
        /// Measurement type code
        /// </summary>
        public string MeasurementTypeCode { get; set; }

        /// <summary>
        /// Measurement type name
        /// </summary>
        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// Get or Set the Name of the measurement unit group
        /// </summary>
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
        /// <summary>
        /// Data type of measurement
        /// </summary>
        public string MeasurementTypeDataType { get; set; }

        /// <summary>
        /// Get or set value precision
        /// </summary>
        public int MeasurementTypePrecision { get; set; }

        /// <summary>
        /// Indicates if the value can be edited or is readonly
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Indicates if the value is visible 
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Indicates if the value is used to compute health status
        /// </summary>
        public bool IsHealthParameter { get; set; }

        /// <summary>
        /// True, if this measurement type is enabled to for calculating health. False - Otherwise.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Indicates if the value needs to be cumulated or is the current
        /// </summary>
        public bool IsCumulative { get; set; }

        /// <summary>
        /// Unique identifier of the graph sequence number held by this object.
        /// </summary>
        public int MeasurementTypeSequenceNo { get; set; }

        /// <summary>
        /// Get or ste the  profile that includes the variable and is active. Not populated with downstream message.
        /// </summary>
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }

        /// <summary>
        ///     Asset type id
        /// </summary>
        public AssetTypeId AssetTypeID { get; set; }

        /// <summary>
        ///     Asset name
        /// </summary>
        public string AssetTypeName { get; set; }

        /// <summary>
        ///     Asset description
        /// </summary>
        public string AssetTypeDescription { get; set; }

        /// <summary>
        /// Indicates if calibration is enabled for device to be sent as downstream message. This may be read from configuration page only.
        /// </summary>
        public bool IsCalibrationEnabled { get; set; }

        /// <summary>
        /// Indicates if the measurement received from a device should be used for computing health status
        /// </summary>
        public bool EnableDataValidation { get; set; }
    }
}
