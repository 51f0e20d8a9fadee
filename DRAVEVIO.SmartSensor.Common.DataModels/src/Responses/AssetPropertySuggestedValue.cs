using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A value the system proposes for a property, with the property values it was derived from.
    /// </summary>
    public class AssetPropertySuggestedValue
    {
        /// <summary>
        /// Value suggested by system 
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Suggested value stategies used to calculate the value 
        /// </summary>
        public IList<AssetPropertyValueRequest> RelatedProperties { get; set; }
    }
}
