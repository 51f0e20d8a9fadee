using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Model for the asset properties payload.
    /// </summary>
    public class PackageDropAssetProperty {
        /// <summary>
        /// Gets or sets the asset prop description.
        /// </summary>
        /// <value>
        /// The asset prop description.
        /// </value>
        public string AssetPropertyDescription { get; set; }

        /// <summary>
        /// Gets or sets the asset property sequence nr.
        /// </summary>
        /// <value>
        /// The asset property sequence nr.
        /// </value>
        public int AssetPropertySequenceNr { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets the type of the asset prop data.
        /// </summary>
        /// <value>
        /// The type of the asset prop data.
        /// </value>
        public string AssetPropertyDataType { get; set; }

        /// <summary>
        /// Gets or sets the type of the asset prop control.
        /// </summary>
        /// <value>
        /// The type of the asset prop control.
        /// </value>
        public string AssetPropertyControlType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the name of the measurement unit group.
        /// </summary>
        /// <value>
        /// The name of the measurement unit group.
        /// </value>
        public string MeasurementUnitGroupName { get; set; }

        /// <summary>
        /// Gets or sets the available values.
        /// </summary>
        /// <value>
        /// The available values.
        /// </value>
        public List<AssetPropertyIdentifierValue> AvailableValues { get; set; }

        /// <summary>
        /// Gets or sets the type of the asset prop.
        /// </summary>
        /// <value>
        /// The type of the asset prop.
        /// </value>
        public string AssetPropertyType { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset prop.
        /// </summary>
        /// <value>
        /// The name of the asset prop.
        /// </value>
        public string AssetPropertyName { get; set; }

        /// <summary>
        /// Gets or sets the measurement unit group.
        /// </summary>
        /// <value>
        /// The measurement unit group.
        /// </value>
        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }

        /// <summary>
        /// Gets or sets the suggested values.
        /// </summary>
        /// <value>
        /// The suggested values.
        /// </value>
        public List<AssetPropertySuggestedValue> SuggestedValues { get; set; }

        /// <summary>
        /// Gets or sets the asset property value precision.
        /// </summary>
        /// <value>
        /// The asset property value precision.
        /// </value>
        public int AssetPropertyPrecision { get; set; }

        /// <summary>
        /// Gets or sets the asset prop groups.
        /// </summary>
        /// <value>
        /// The asset prop groups.
        /// </value>
        public List<string> AssetPropertyGroups { get; set; }

        /// <summary>
        /// Gets or sets the validation expression.
        /// </summary>
        /// <value>
        /// The validation expression.
        /// </value>
        public string ValidationExpression { get; set; }

        /// <summary>
        /// Gets or sets the validation description.
        /// </summary>
        /// <value>
        /// The validation description.
        /// </value>
        public string ValidationDescription { get; set; }
    }
}
