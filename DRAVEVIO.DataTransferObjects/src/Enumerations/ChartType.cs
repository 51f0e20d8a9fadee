using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Written to JSON by name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ChartType
    {
        /// <summary>
        /// Default - unknown 
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Dates on x-Axis
        /// 3 logical layers (alarm, alert, yellow) stacked on itself
        /// </summary>
        TripleStackChart = 1,

        /// <summary>
        /// Dates on x-Axis
        /// Column for every day - same colum height
        /// </summary>
        ColumnChart = 2,

        /// <summary>
        /// One single pie chart
        /// </summary>
        PieChart = 3,

        /// <summary>
        /// Just one single line in the chart
        /// </summary>
        LineChart = 4,

        /// <summary>
        /// Two lines in the diagram
        /// </summary>
        DoubleLineChart = 5,

        /// <summary>
        /// Stacked chart could be with stacked lines / areas
        /// </summary>
        StackChart = 6
    }
}
