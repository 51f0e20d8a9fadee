/*
 * One asset property value as text, with its name, type, data type, precision, unit group and
 * enabled flag.
 */
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetPropertyValueResponseDTO : BaseDTO
    {
        public string assetPropertyValue { get; set; }
        public string assetPropertyName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public string assetPropertyType { get; set; }
        public string assetPropertyDataType { get; set; }
        public int assetPropertyPrecision { get; set; }
        public bool isEnabled { get; set; }
    }
}
