/*
 * Reset causes: the low bits are reset sources, and bits from 0x00010000 upward are wake-up
 * sources.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoResetReason
    {
        /// <summary>
        /// Being zero, this reason sets no bit, so it equals only a value with no bits set.
        /// </summary>
        PoweronOrBrownout       = 0x00,
        ResetFromPin            = 0x01,
        ResetFromWatchdog       = 0x02,
        SoftReset               = 0x04,
        ResetFromCpuLockup      = 0x08,
        WakeupResetFromDetectGpio           = 0x00010000,
        WakeupResetFromAnadetectLpcomp      = 0x00020000,
        WakeupResetFromDebugMode            = 0x00040000,
        WakeupResetFromNfcField             = 0x00080000,
        WakeupResetFromVbusRange            = 0x00100000,
    }
}
