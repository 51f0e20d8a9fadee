/*
 * Names four BLE connection fields, each with a Description equal to its own name; their values
 * run from 0 to 3.
 */
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumerations of BLE Connection Improve Fields
    /// </summary>
    public enum BLEConnectionImproveFields
    {
        [Description("BleMode")]
        BleMode = 0,

        [Description("BleAdvInterval")] 
        BleAdvInterval,

        [Description("BleOnTime")] 
        BleOnTime,

        [Description("BleOffTime")]
        BleOffTime
    }
}
