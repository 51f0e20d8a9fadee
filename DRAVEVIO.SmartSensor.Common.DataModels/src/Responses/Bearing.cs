using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A bearing with the manufacturers that list it.
    /// </summary>
    public class Bearing
    {
        /// <summary>
        /// Unique ID for the Bearing
        /// </summary>
        public int BearingID { get; set; }

        /// <summary>
        /// Bearing Number
        /// </summary>
        public string BearingNo { get; set; }

        /// <summary>
        /// Bearing Manufacturer List(contains mapping b/w Bearing Id and Manufacturer Id)
        /// </summary>
        public IList<BearingManufacturerDetails> Manufacturers { get; set; }
    }
}
