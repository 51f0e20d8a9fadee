/*
 * Maps asset property data type names to the DataType enum through a fixed lookup table.
 */
using System;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public static class DataTypeUtils
    {
        private static readonly Dictionary<string, DataType> _types = new Dictionary<string, DataType>
        {
            { "Identifier", DataType.Predefined },
            { "Decimal", DataType.Decimal  },
            { "String", DataType.Text },
            { "Epochtime", DataType.Epochtime },
            { "DateTime", DataType.DateTime },
            { "Boolean", DataType.Boolean },
        };

        public static DataType FromPropertyDataType(this string assetPropertyDataType)
        {
            // The lookup is case-sensitive, so "String" gives DataType.Text but "string" gives
            // default(DataType), the enum's zero value. A null argument makes TryGetValue throw
            // ArgumentNullException.
            return _types.TryGetValue(assetPropertyDataType, out DataType type) ? type : default(DataType);
        }
    }
}
