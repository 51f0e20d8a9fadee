using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A property value of an asset, as returned together with its unit group and display settings.
    /// </summary>
    public class AssetPropertyResponse
    {
        /// <summary>
        /// Asset Option Value
        /// </summary>
        public string AssetPropertyValue { get; set; }
        public string AssetPropertyName { get; set; }
        /// <summary>
        /// A reference type, so Clone copies it separately rather than sharing it.
        /// </summary>
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
        public string AssetPropertyType { get; set; }
        /// <summary>
        /// Data type of measurement
        /// </summary>
        public string AssetPropertyDataType { get; set; }
        /// <summary>
        /// The Property precision shown in client
        /// </summary>
        public int AssetPropertyPrecision { get; set; }
        /// <summary>
        /// Indicates if the Property is enabled or not from client
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// clone asset property object
        /// </summary>
        /// <returns></returns>
        public AssetPropertyResponse Clone()
        {
            // MemberwiseClone copies strings and value fields as they are, so only the unit group
            // needs its own copy; a null group stays null.
            var clone = this.MemberwiseClone() as AssetPropertyResponse;
            clone.MeasurementUnitGroup = this.MeasurementUnitGroup?.Clone();
            return clone;
        }
    }
}
