/*
 * A configuration profile: an optional ID, name, code and description, the asset type with its
 * name and description, its measurement types, selection and visibility flags, and a minimum
 * firmware version string.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class ConfigurationProfileDTO : BaseDTO
    {
        public int? configurationProfileId { get; set; }
        public string configurationProfileName { get; set; }
        public string configurationProfileCode { get; set; }
        public string configurationProfileDescription { get; set; }
        /// <summary>
        /// The enum is written as Enumerations.AssetType because, inside this namespace, a bare
        /// AssetType would resolve to the DRAVEVIO.DataTransferObjects.AssetType namespace.
        /// </summary>
        public Enumerations.AssetType assetTypeId { get; set; }
        public string assetTypeName { get; set; }
        public string assetTypeDescription { get; set; }
        public IList<MeasurementTypeDTO> measurementTypes { get; set; }
        public bool allowMultipleSelection { get; set; }
        public bool isVisible { get; set; }
        public string minimumFirmwareVersion { get; set; }
    }
}
