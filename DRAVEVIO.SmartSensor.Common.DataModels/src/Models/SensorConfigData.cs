/*
 * A sensor feature list exposing typed settings, each read and written through the base Get and
 * Set on a fixed feature key.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorConfigData : SensorFeatureSetBase
    {
        public SensorConfigData() { }

        public SensorConfigData(IEnumerable<SensorFeatureValueRequest> collection)
            : base(collection) { }

        /// <summary>
        /// Stored as minutes in a double: setting 1.5 hours writes 90.0 and reads back as 1:30:00;
        /// a missing value, or one not boxed as double, reads as zero.
        /// </summary>
        public TimeSpan MeasurementInterval
        {
            get
            {
                var doubleVal = Get<double?>("SensorMeasurementInterval");
                return doubleVal != null ? TimeSpan.FromMinutes(doubleVal.Value) : TimeSpan.Zero;
            }
            set => Set("SensorMeasurementInterval", value.TotalMinutes);
        }

        /// <summary>
        /// Stored as the string "1" or "0"; anything else, including a missing feature, reads as
        /// false.
        /// </summary>
        public bool IsTriAxisRawDataReadEnabled { get => Get<string>("3AxisVibrationRawData") == "1"; set => Set("3AxisVibrationRawData", value ? "1" : "0"); }

        /// <summary>
        /// The setter ignores null and unchanged values, and ignores Auto unless
        /// IsAddingAutoRangeFeatureAllowed is true; the range is stored as an int.
        /// </summary>
        public AccelerometerRange? Range
        {
            get => (AccelerometerRange?)Get<int?>("AccelerometerRangeConfiguration");
            set
            {
                if (value != null
                    && value != Range
                    && (IsAddingAutoRangeFeatureAllowed || value != AccelerometerRange.Auto))
                {
                    Set("AccelerometerRangeConfiguration", (int)value);
                }
            }
        }

        #region Extensions service support

        public bool IsAddingAutoRangeFeatureAllowed { get; set; }
        #endregion

        public object SensorData { get; set; }

        public short TagUptimeCount { get; set; }

        public short TagLifetimeCount { get; set; }
    }
}
