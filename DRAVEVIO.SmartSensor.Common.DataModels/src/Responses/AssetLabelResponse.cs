using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Label attached to an asset.
    /// </summary>
    public class AssetLabelResponse
    {
        /// <summary>
        /// Gets or sets Label ID property.
        /// </summary>
        public int LabelID { get; set; }

        /// <summary>
        /// Gets or sets Label Assigned On property.
        /// </summary>
        public DateTime LabelAssignedOn { get; set; }

        /// <summary>
        /// Gets or sets the Value of the Label.
        /// </summary>
        public string LabelValue { get; set; }
    }
}
