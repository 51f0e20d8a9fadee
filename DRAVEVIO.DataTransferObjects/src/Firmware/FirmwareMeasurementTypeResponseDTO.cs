/*
 * Measurement type settings as returned. They add the type's code, name, unit group, data type,
 * precision, cumulative flag, sequence number, configuration profiles and asset type.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareMeasurementTypeResponseDTO : FirmwareMeasurementTypeBaseDTO
    {
        public string measurementTypeCode { get; set; }
        public string measurementTypeName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public string measurementTypeDataType { get; set; }
        /// <summary>
        /// A plain int; no range is enforced here.
        /// </summary>
        public int measurementTypePrecision { get; set; }
        public bool isCumulative { get; set; }
        public int measurementTypeSequenceNo { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
        public int assetTypeID { get; set; }
        public string assetTypeName { get; set; }
        public string assetTypeDescription { get; set; }
    }
}
