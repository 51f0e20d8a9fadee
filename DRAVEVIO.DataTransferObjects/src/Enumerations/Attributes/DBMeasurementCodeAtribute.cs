/*
 * Attaches a database measurement code to an enum field. GetDBMeasurementTypeCode reads it, using
 * the member name as a fallback.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class DBMeasurementCodeAtribute : System.Attribute
    {
        public DBMeasurementCodeAtribute(string name)
        {
            this.Value = name;
        }

        public string Value { get; set; }
    }
}
