using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration for the possible reasons whys an event could have been closed.
    /// These mirror the reason definitions for the ServIS case registration and therefore need to be updated along if changes are required.
    /// </summary>
    public enum EventClosingReason
    {
        /// <summary>
        /// These texts mirror ServIS reasons and change with them.
        /// </summary>
        [Description("Dismiss")]
        Dismiss = 1,
        [Description("False alarm")]
        FalseAlarm = 2,
        [Description("Corrected")]
        Corrected = 3,
        [Description("Automatically dismissed")]
        Auto = 4,
    }
}
