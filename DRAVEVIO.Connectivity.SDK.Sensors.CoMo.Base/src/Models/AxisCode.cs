using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Byte enumeration representing the different axis codes.
    /// </summary>
    [Flags]
    public enum AxisCode : byte
    {
        /// <summary>
        /// A flags enum, so values combine: X | Z gives 0x05.
        /// </summary>
        X = 0x01,
        Y = 0x02,
        Z = 0x04,
    }
}
