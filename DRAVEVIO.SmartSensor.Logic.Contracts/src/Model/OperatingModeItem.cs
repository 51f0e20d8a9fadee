/*
 * Wraps an OperatingMode for selection lists, with sensor-on and selection flags.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class OperatingModeItem
    {
        /// <summary>
        /// IsSensorOn defaults to true when omitted; IsSelected starts false and is only set
        /// afterwards.
        /// </summary>
        public OperatingModeItem(OperatingMode operatingMode, bool isSensorOn = true)
        {
            OperatingMode = operatingMode;
            IsSensorOn = isSensorOn;
        }

        public OperatingMode OperatingMode { get; set; }

        public bool IsSensorOn { get; set; }

        public bool IsSelected { get; set; }
    }
}
