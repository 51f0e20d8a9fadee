/*
 * Describes one asset property: its type, name, description, sequence number, mandatory and
 * enabled flags, data and control types, unit group, precision, allowed and suggested values,
 * groups, and a validation expression with its description.
 */
using DRAVEVIO.DataTransferObjects.Measurement;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class PackageDropAssetPropertyDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public string assetPropertyName { get; set; }
        public string assetPropertyDescription { get; set; }
        public int assetPropertySequenceNr { get; set; }
        public bool isMandatory { get; set; }
        public string assetPropertyDataType { get; set; }
        public string assetPropertyControlType { get; set; }
        public bool isEnabled { get; set; }
        /// <summary>
        /// The unit group appears both as a bare name and as a full MeasurementUnitGroupDTO, and
        /// nothing in this type keeps the two in step.
        /// </summary>
        public string measurementUnitGroupName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public int assetPropertyPrecision { get; set; }
        public IList<AssetPropertyIdentifierValueDTO> availableValues { get; set; }
        public IList<AssetPropertySuggestedValueDTO> suggestedValues { get; set; }
        public IList<string> assetPropertyGroups { get; set; }
        public string validationExpression { get; set; }
        public string validationDescription { get; set; }
    }
}
