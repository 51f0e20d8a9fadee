using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Object representing a single entry in the battery matrix
    /// </summary>
    public class CoMoBatteryMatrixEntry
    {
        /// <summary>
        /// The number of this entry in the battery matrix
        /// </summary>
        public int Operation { get; set; }

        /// <summary>
        /// Average current during this operation given in Amps
        /// </summary>
        public float AvgCurrentAmps { get; set; }

        /// <summary>
        /// Time duration of the operation given in milliseconds
        /// </summary>
        public ulong TimeMS { get; set; }
    }
}
