/*
 * A list of asset property responses that stores clones of supplied items and can merge in another
 * nameplate, matching entries by property type.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class NameplateData : List<AssetPropertyResponse>
    {
        public NameplateData() { }

        public NameplateData(IEnumerable<AssetPropertyResponse> collection)
            : base(Clone(collection))
        {
        }

        /// <summary>
        /// Own items matched by type take the other's value only when theirs is null or empty, and
        /// always take its precision; the other's types missing here are appended as clones.
        /// Example: own {A empty, B "5"} merged with {A "3", C "7"} gives A "3", B "5", C "7". A
        /// null argument changes nothing.
        /// </summary>
        public void MergeWith(NameplateData nameplate)
        {
            foreach (var item in this)
            {
                var matchingProp = nameplate?.FirstOrDefault(p => p.AssetPropertyType == item.AssetPropertyType);
                if (matchingProp != null)
                {
                    if (string.IsNullOrEmpty(item.AssetPropertyValue))
                    {
                        item.AssetPropertyValue = matchingProp.AssetPropertyValue;
                    }
                    item.AssetPropertyPrecision = matchingProp.AssetPropertyPrecision;
                }
            }

            var missingProps = nameplate?
                .Where(p => !this.Any(p2 => p2.AssetPropertyType == p.AssetPropertyType))
                .Select(p => p?.Clone());
            if (missingProps != null)
                AddRange(missingProps);
        }

        public object SensorData { get; set; }

        public string OwnerSensorId { get; set; }

        private static IEnumerable<AssetPropertyResponse> Clone(IEnumerable<AssetPropertyResponse> collection)
        {
            return collection?.Select(p => p?.Clone());
        }
    }
}
