/*
 * One trend entry of a measurement, holding a unique ID, its creation time and its list of data
 * fields.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementTrendDataDTO : BaseDTO
    {
        public string uniqueID { get; set; }
        public DateTime measurementCreatedOn { get; set; }
        public IList<MeasurementDataFieldDTO> trendValues { get; set; }
    }
}
